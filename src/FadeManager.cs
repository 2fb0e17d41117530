/*
 * Fades a full-screen image to opaque, switches scene, then fades it back to clear, all in one
 * coroutine that LoadLevel starts. The object is kept through the load, so the coroutine keeps
 * running in the new scene. With isRealtime the fade uses unscaled time, so it still runs while
 * the time scale is zero.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Fades the screen out, loads the scene and fades back in. Kept across scenes.
/// </summary>
public class FadeManager : MonoBehaviour
{
    public Image _fadeImage;

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

    public void LoadLevel(string scene, float fadeOutTime, float fadeInTime, bool isRealtime)
    {
        StartCoroutine(LoadLevelCoroutine(scene, fadeOutTime, fadeInTime, isRealtime));
    }

    IEnumerator LoadLevelCoroutine(string scene, float fadeOutTime, float fadeInTime, bool isRealtime)
    {
        for (float time = 0f; time < fadeOutTime; time += isRealtime ? Time.unscaledDeltaTime : Time.deltaTime)
        {
            SetAlpha(time / fadeOutTime);
            yield return null;
        }
        SetAlpha(1f);
        SceneManager.LoadScene(scene);
        // Gives the scene switch a frame before the fade-in starts.
        yield return null;
        for (float time = 0f; time < fadeInTime; time += isRealtime ? Time.unscaledDeltaTime : Time.deltaTime)
        {
            SetAlpha(1f - time / fadeInTime);
            yield return null;
        }
        SetAlpha(0f);
    }

    private void SetAlpha(float alpha)
    {
        Color color = _fadeImage.color;
        color.a = alpha;
        _fadeImage.color = color;
    }
}
