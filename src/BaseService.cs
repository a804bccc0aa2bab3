/*
 * Shows ads through Unity Advertisements and sends events to the AppsFlyer and Facebook helpers;
 * both ad methods return at once when Common.IsInAppPurchased holds.
 */
using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// Ads and analytics of the application object. No ad is shown once "RemoveAds" is recorded.
/// </summary>
public class BaseService : MonoBehaviour
{
    public static BaseService _instance;

    private const string PLACEMENT_BANNER = "banner";
    private const string PLACEMENT_INTERSTITIAL = "video";
    private const string PLACEMENT_REWARDED = "rewardedVideo";
    private const string PLACEMENT_CROSS = "crossPromotion";

    void Awake()
    {
        // The first awakened instance is kept; later ones leave _instance as it is.
        if (_instance == null)
            _instance = this;
    }

    public void ShowAds(bool banner, bool interstitial, bool rewarded)
    {
        if (Common.IsInAppPurchased())
            return;
        // The banner is shown without a readiness check, the two full-screen placements only when
        // IsReady is true for them.
        if (banner)
            Advertisement.Banner.Show(PLACEMENT_BANNER);
        if (interstitial && Advertisement.IsReady(PLACEMENT_INTERSTITIAL))
            Advertisement.Show(PLACEMENT_INTERSTITIAL);
        if (rewarded && Advertisement.IsReady(PLACEMENT_REWARDED))
            Advertisement.Show(PLACEMENT_REWARDED);
    }

    public static void ShowCrossAds()
    {
        if (Common.IsInAppPurchased())
            return;
        if (Advertisement.IsReady(PLACEMENT_CROSS))
            Advertisement.Show(PLACEMENT_CROSS);
    }

    public static void LogEvent(string eventName)
    {
        // The same event name goes to both helpers, AppsFlyer first.
        AppsFlyerEventHelper.LogCustomEvent(eventName);
        FacebookEventHelper.LogCustomEvent(eventName);
    }
}
