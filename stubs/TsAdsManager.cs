// Stand-in for the game's ad manager over AdMob interstitials, Chartboost and Unity Ads. There is no
// ad network here: each call prints what it would show.
using UnityEngine;

public static class TsAdsManager
{
    public static void ShowAdmobInterstitial() => Debug.Log("TsAdsManager: AdMob interstitial");
    public static void InitializeAdmobInterstitial() => Debug.Log("TsAdsManager: AdMob interstitial loading");
    public static void HideAdmob() => Debug.Log("TsAdsManager: AdMob hidden");
    public static void ShowChartboost() => Debug.Log("TsAdsManager: Chartboost");
    public static void ShowUnityAd() => Debug.Log("TsAdsManager: Unity Ads");
}
