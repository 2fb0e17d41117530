/*
 * On start, asks the scene's FadeManager to fade into TitleScene with the given timings.
 */
using UnityEngine;
using UnityEngine.UI;

public class DammyScene : MonoBehaviour
{
	void Start ()
    {
        FindObjectOfType<FadeManager>().LoadLevel("TitleScene", 0.2f, 0.4f, true);
    }
}
