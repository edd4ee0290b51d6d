// Stand-in for the ad service's AdsDemo script: no ads are shown, each call logs what was asked.
using UnityEngine;

public class AdsDemo : MonoBehaviour
{
    private bool bannerShown;
    private bool interstitialReady;

    public void RequestBanner()
    {
        bannerShown = true;
        Debug.Log("AdsDemo: banner requested and shown");
    }

    public void RequestInterstitial()
    {
        interstitialReady = true;
        Debug.Log("AdsDemo: interstitial requested");
    }

    public void ShowInterstitial()
    {
        if (interstitialReady)
        {
            interstitialReady = false;
            Debug.Log("AdsDemo: interstitial shown");
        }
        else
        {
            Debug.Log("AdsDemo: show interstitial asked, none requested and not yet shown: nothing shown");
        }
    }

    public void DestroyBanner()
    {
        Debug.Log(bannerShown ? "AdsDemo: banner destroyed" : "AdsDemo: destroy banner asked, no banner shown");
        bannerShown = false;
    }
}
