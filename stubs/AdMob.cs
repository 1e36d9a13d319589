// Stand-in for the AdMob interstitial ad service: a request loads one ad, a show displays the
// loaded one (both printed) and shows nothing when none is loaded.
using System;
using UnityEngine;

public class AdMob : MonoBehaviour
{
    bool loaded;

    public void RequestInterstitial()
    {
        loaded = true;
        Console.WriteLine("ad: interstitial loaded");
    }

    public void ShowInterstitial()
    {
        if (loaded)
        {
            loaded = false;
            Console.WriteLine("ad: interstitial shown");
        }
    }
}
