using System.Collections;
using UnityEngine;
using UnityEngine.Audio;

/// <summary>
/// Plays the BGM and jingles. Lives in the boot scene and is kept across scenes.
/// </summary>
public class BGMManager : MonoBehaviour
{
    public static BGMManager InstanceBGMManager;

    public AudioSource _bgmSource;
    public AudioSource _jingleSource;
    public AudioMixer _audioMixer;

    void Awake()
    {
        InstanceBGMManager = this;
        DontDestroyOnLoad(gameObject);
    }

    //マスターボリューム（dB）：0でオン、-80でオフ
    public void SetMasterVolume(float volume)
    {
        _audioMixer.SetFloat("MasterVolume", volume);
    }

    public void PauseBGM(bool isPause)
    {
        if (isPause)
        {
            _bgmSource.Pause();
        }
        else
        {
            _bgmSource.UnPause();
        }
    }

    public void PlayBGM(AudioClip clip, float startTime, bool loop)
    {
        _bgmSource.clip = clip;
        _bgmSource.time = startTime;
        _bgmSource.loop = loop;
        _bgmSource.Play();
    }

    // The same clip already playing goes on unless restart is asked.
    public void StartBGM(AudioClip clip, bool restart)
    {
        if (!restart && _bgmSource.clip == clip && _bgmSource.isPlaying)
        {
            return;
        }
        PlayBGM(clip, 0f, true);
    }

    public IEnumerator PlayJingleCoroutine(AudioClip jingle)
    {
        PauseBGM(true);
        _jingleSource.PlayOneShot(jingle);
        yield return new WaitForSecondsRealtime(jingle.length);
        PauseBGM(false);
    }
}
