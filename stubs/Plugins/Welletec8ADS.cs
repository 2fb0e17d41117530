// Stand-in for the Welletec8 ad service (an ad network is not rebuilt): asking for an interstitial prints
// the request; no ad is shown.
using UnityEngine;
using Welletec.Singleton;

public class Welletec8ADS : SingletonMono<Welletec8ADS>
{
    public void IntersAdShow(bool isShow, System.Action callback)
    {
        Debug.Log("interstitial ad requested (" + isShow + ")");
    }
}
