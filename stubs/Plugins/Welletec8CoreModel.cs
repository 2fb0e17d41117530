// Stand-in for the Welletec8 core plug-in (the OS share sheet and the store review dialog, not rebuilt):
// each call prints what it would have asked the OS for.
using UnityEngine;

public static class Welletec8CoreModel
{
    public static void ShareApplication(string text, string url, Object image)
    {
        Debug.Log("share: " + text + " " + url);
    }

    public static void ShowReview(int count, bool force)
    {
        Debug.Log("review requested (" + count + ", " + force + ")");
    }
}
