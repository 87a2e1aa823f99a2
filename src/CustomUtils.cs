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
        if (GalriTraUtils.THIS != null)
        {
            GalriTraUtils.THIS.acVideoRewarded = placement => videoCompleted();
            GalriTraUtils.THIS.acIntersClosed = interstitialClosed;
        }
        else
        {
            Debug.LogWarning("CustomUtils: no ad bridge to hand the callbacks to");
        }

        // A later init replaces the earlier banner handler instead of adding to it.
        if (bannerLoadedHandler != null)
        {
            IronSourceEvents.onBannerAdLoadedEvent -= bannerLoadedHandler;
        }
        bannerLoadedHandler = bannerLoaded;
        if (bannerLoadedHandler != null)
        {
            IronSourceEvents.onBannerAdLoadedEvent += bannerLoadedHandler;
        }
    }

    public static bool IsRewardedVideoReady()
    {
        return GalriTraUtils.THIS != null && GalriTraUtils.THIS.isVideoLoaded;
    }

    public static void ShowRewardedVideo()
    {
        if (GalriTraUtils.THIS != null)
        {
            GalriTraUtils.THIS.CallShowVideoReward();
        }
    }

    public static bool IsInterstitielReady()
    {
        return GalriTraUtils.THIS != null && GalriTraUtils.THIS.isFullLoaded;
    }

    public static void ShowInterstitiel()
    {
        if (GalriTraUtils.THIS != null)
        {
            GalriTraUtils.THIS.ShowAdsInterstitial();
        }
    }

    public static void ShowBanner()
    {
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
        Social.localUser.Authenticate(success =>
        {
            Debug.Log("CustomUtils: sign-in " + (success ? "succeeded" : "failed"));
        });
    }

    public static void SubmitScore(int score)
    {
        Social.ReportScore(score, leaderboardId, success =>
        {
            if (!success)
            {
                Debug.LogWarning("CustomUtils: score not reported");
            }
        });
    }

    public static void SubmitAchievement(string id, int value)
    {
        Social.ReportProgress(id, (double)value, success =>
        {
            if (!success)
            {
                Debug.LogWarning("CustomUtils: achievement " + id + " not reported");
            }
        });
    }

    // Local notifications

    public static void ScheduleNotification(string bodyText, int delay, string actionText)
    {
        LocalNotification notification = new LocalNotification();
        notification.alertBody = bodyText;
        notification.alertAction = actionText;
        notification.fireDate = DateTime.Now.AddSeconds(delay);
        NotificationServices.ScheduleLocalNotification(notification);
    }

    public static void ClearNotifications()
    {
        NotificationServices.CancelAllLocalNotifications();
    }
}
