// Stand-in for the game's ad service (banner, interstitial, reward video): ads are printed lines; no banner or interstitial while ads are removed.
using System;
using UnityEngine;

public class ADSManager : MonoBehaviour
{
    public static ADSManager Instance { get; private set; }

    public bool isBannerShown;

    void Awake()
    {
        Instance = this;
    }

    public void LineBannerOn()
    {
        if (!isBannerShown && !Unity.Lang.Utils.isC4Mod())
        {
            isBannerShown = true;
            Console.WriteLine("Ad: banner on");
        }
    }

    public void LineBannerOff()
    {
        if (isBannerShown)
        {
            isBannerShown = false;
            Console.WriteLine("Ad: banner off");
        }
    }

    public void ShowInterstitial()
    {
        if (!Unity.Lang.Utils.isC4Mod())
            Console.WriteLine("Ad: interstitial");
    }

    // The video is reported watched at once, as the real service's success callback would.
    public void ShowRewardVideo()
    {
        Console.WriteLine("Ad: reward video watched");
        UIManager.Instance.ShowCoinADSuccess();
    }
}
