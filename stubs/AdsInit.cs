// Stand-in for the ad service: each call is logged; no ad is shown.
using UnityEngine;

public static class AdsInit
{
    public static void InitBanner() { Debug.Log("Ads banner started"); }
    public static void InitIntl() { Debug.Log("Ads interstitial started"); }
    public static void CloseBanner() { Debug.Log("Ads banner closed"); }
}
