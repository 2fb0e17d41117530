using UnityEngine;

public class SS : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Writes SS.png once when the object starts; a later capture overwrites the same file.
		ScreenCapture.CaptureScreenshot("SS.png");
	}
}
