// Stand-ins for the ad SDK (ConsoliAds) and its ad/analytics wrapper (ConsoliGSSUtills). No ad
// network: each call writes what it does to the console; a rewarded video ends at once and raises
// the completion event; once ads are removed no banner or interstitial is shown.
using System;
using UnityEngine;

public class ConsoliAds
{
    public static event Action onRewardedVideoAdCompletedEvent;

    public static ConsoliAds Instance { get; } = new ConsoliAds();

    // The ad settings' more-games address.
    public string moreFunURL = "https://store.example/more-games";

    public string MoreFunURL() => moreFunURL;

    internal static void RewardedVideoCompleted() => onRewardedVideoAdCompletedEvent?.Invoke();
}

public static class ConsoliGSSUtills
{
    static bool AdsRemoved => PlayerPrefs.GetInt("RemoveAds") == 1;

    static void Show(string ad)
    {
        if (!AdsRemoved) Debug.Log("Ad: " + ad);
    }

    public static void showBanner() => Show("banner shown");
    public static void hideBanner() => Debug.Log("Ad: banner hidden");
    public static void showAd(int placement) => Show("interstitial " + placement);
    public static void showExitAd() => Show("exit");
    public static void logScreen(string screen) => Debug.Log("Analytics: " + screen);
    public static void openRateApp() => Debug.Log("Rate app opened");
    public static void removeAds() => PlayerPrefs.SetInt("RemoveAds", 1);

    public static void showRewardedVideo()
    {
        Debug.Log("Ad: rewarded video played");
        ConsoliAds.RewardedVideoCompleted();
    }
}
