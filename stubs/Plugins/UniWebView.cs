// Stand-in for the UniWebView plug-in (a native web view is a renderer, not rebuilt here): Load keeps the
// URL, Show and Hide print it with the insets and whether it is visible. The other settings are kept as given.
using System;
using UnityEngine;

public enum UniWebViewTransitionEdge
{
    None,
    Top,
    Left,
    Bottom,
    Right
}

public class UniWebViewEdgeInsets
{
    public int top;
    public int left;
    public int bottom;
    public int right;

    public UniWebViewEdgeInsets(int aTop, int aLeft, int aBottom, int aRight)
    {
        top = aTop;
        left = aLeft;
        bottom = aBottom;
        right = aRight;
    }

    public override string ToString()
    {
        return "top " + top + ", left " + left + ", bottom " + bottom + ", right " + right;
    }
}

public class UniWebView : MonoBehaviour
{
    public delegate void LoadCompleteDelegate(UniWebView webView, bool success, string errorMessage);

    public event LoadCompleteDelegate OnLoadComplete;

    public UniWebViewEdgeInsets insets = new UniWebViewEdgeInsets(0, 0, 0, 0);
    public bool openLinksInExternalBrowser;
    public bool backButtonEnable = true;
    public string url;
    public bool visible;

    public void Load(string aUrl)
    {
        url = aUrl;
    }

    public void Show(bool fade, UniWebViewTransitionEdge direction, float duration, Action finishAction)
    {
        visible = true;
        Print();
    }

    public void Hide(bool fade, UniWebViewTransitionEdge direction, float duration, Action finishAction)
    {
        visible = false;
        Print();
    }

    void Print()
    {
        Debug.Log("web view " + url + " (insets " + insets + ") visible: " + visible);
    }
}
