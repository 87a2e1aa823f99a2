/*
 * Gathers the game's platform services behind static calls: rewarded video and interstitials
 * through GalriTraUtils.THIS, the banner through the IronSource agent, debug and pause calls
 * through HeyzapAds, the leaderboard and achievements through Unity's Social API, and local
 * notifications through UnityEngine.iOS NotificationServices. InitAds connects the game's three ad
 * callbacks. The only state kept here is the banner handler, so that a later InitAds can remove
 * the earlier one.
 */
using System;
using Heyzap;
using UnityEngine;
using UnityEngine.iOS;

/// <summary>
/// One place for the platform services the game uses: ads, the leaderboard and achievements, and
/// local notifications.
/// </summary>
public static class CustomUtils
{
    public enum CustomAdFunction
    {
        HEYZAP_SHOW_TEST_SUITE,
        HEYZAP_RESUME_EXPENSIVE_WORK,
        HEYZAP_PAUSE_EXPENSIVE_WORK
    }

    public const string leaderboardId = "best_score";

    static Action bannerLoadedHandler;

    // Ads

    public static void InitAds(Action bannerLoaded, Action videoCompleted, Action interstitialClosed)
    {
        // The placement argument of the reward event is dropped, since the game's callback takes
        // none.
        GalriTraUtils.THIS.acVideoRewarded = placement => videoCompleted();
        GalriTraUtils.THIS.acIntersClosed = interstitialClosed;

        // A later init replaces the earlier banner handler instead of adding to it.
        IronSourceEvents.onBannerAdLoadedEvent -= bannerLoadedHandler;
        // Kept so the next InitAds can remove exactly this delegate; on the first call the field
        // is null, and removing null from a C# event does nothing.
        bannerLoadedHandler = bannerLoaded;
        IronSourceEvents.onBannerAdLoadedEvent += bannerLoadedHandler;
    }

    public static bool IsRewardedVideoReady()
    {
        return GalriTraUtils.THIS.isVideoLoaded;
    }

    public static void ShowRewardedVideo()
    {
        GalriTraUtils.THIS.CallShowVideoReward();
    }

    public static bool IsInterstitielReady()
    {
        return GalriTraUtils.THIS.isFullLoaded;
    }

    public static void ShowInterstitiel()
    {
        GalriTraUtils.THIS.ShowAdsInterstitial();
    }

    public static void ShowBanner()
    {
        // Loads a standard-size banner at the bottom of the screen; the bannerLoaded callback
        // given to InitAds runs through onBannerAdLoadedEvent once it loads.
        IronSource.Agent.loadBanner(IronSourceBannerSize.BANNER, IronSourceBannerPosition.BOTTOM);
    }

    public static void DestroyBanner()
    {
        IronSource.Agent.destroyBanner();
    }

    public static void CallCustomAdFunction(CustomAdFunction function)
    {
        switch (function)
        {
            case CustomAdFunction.HEYZAP_SHOW_TEST_SUITE:
                HeyzapAds.ShowMediationTestSuite();
                break;
            case CustomAdFunction.HEYZAP_RESUME_EXPENSIVE_WORK:
                HeyzapAds.ResumeExpensiveWork();
                break;
            case CustomAdFunction.HEYZAP_PAUSE_EXPENSIVE_WORK:
                HeyzapAds.PauseExpensiveWork();
                break;
        }
    }

    // Game services

    public static void InitGameCenter()
    {
        // The sign-in result is only logged, so later score and achievement reports are sent
        // whether or not sign-in succeeded.
        Social.localUser.Authenticate(success => Debug.Log("Sign-in: " + success));
    }

    public static void SubmitScore(int score)
    {
        Social.ReportScore(score, leaderboardId, success => { });
    }

    public static void SubmitAchievement(string id, int value)
    {
        Social.ReportProgress(id, value, success => { });
    }

    // Local notifications

    public static void ScheduleNotification(string bodyText, int delay, string actionText)
    {
        LocalNotification notification = new LocalNotification();
        notification.alertBody = bodyText;
        notification.alertAction = actionText;
        // delay is seconds from the local clock's now; for example, 3600 fires one hour after
        // scheduling.
        notification.fireDate = DateTime.Now.AddSeconds(delay);
        NotificationServices.ScheduleLocalNotification(notification);
    }

    public static void ClearNotifications()
    {
        // Cancels every scheduled local notification of the app, including any that were not made
        // through ScheduleNotification.
        NotificationServices.CancelAllLocalNotifications();
    }
}
