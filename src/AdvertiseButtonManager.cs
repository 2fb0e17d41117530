/*
 * Public handlers for UI button clicks. Two of them open a fixed web page through
 * Application.OpenURL. Two pass a fixed share text and link to
 * Welletec8CoreModel.ShareApplication. The rest have empty bodies.
 */
using UnityEngine;

public class AdvertiseButtonManager : MonoBehaviour
{
    [SerializeField]
    private string _twitterWord;

    public void clickRankingButton()
    {
        // Same page as clickSytalorButton; OpenURL hands it to the system browser.
        string url = "http://www.publisher.example/library/?hot=1";

        Application.OpenURL(url);
    }

    public void clickSytalorButton()
    {
        string url = "http://www.publisher.example/library/?hot=1";

        Application.OpenURL(url);
    }

    public void clickSytalorCloseButton()
    {
    }

    void OnApplicationPause(bool pauseStatus)
    {
    }

    public void clickFacebookButton()
    {
        string url = "http://www.publisher.example/library/10629/";

        // The third argument is passed as null.
        Welletec8CoreModel.ShareApplication("#激斗！陀螺竞技场# 你能战胜我吗？快来向我挑战吧！@示例工作室", url, null);
    }

    public void clickDataDeleteButton()
    {
    }

    public void clickTwitterButton()
    {
        string url = "http://www.publisher.example/library/10629/";

        // Sends exactly the same text and link as clickFacebookButton.
        Welletec8CoreModel.ShareApplication("#激斗！陀螺竞技场# 你能战胜我吗？快来向我挑战吧！@示例工作室", url, null);
    }
}
