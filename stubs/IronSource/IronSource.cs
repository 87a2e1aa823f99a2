// Stand-in for the IronSource ad SDK: the agent keeps the banner state and prints each call.
using System;
using UnityEngine;

public class IronSource
{
    static IronSource agent;

    public static IronSource Agent
    {
        get
        {
            if (agent == null)
            {
                agent = new IronSource();
            }
            return agent;
        }
    }

    public bool bannerShowing;

    public void onApplicationPause(bool pause)
    {
        Debug.Log("IronSource: application " + (pause ? "paused" : "resumed"));
    }

    public void loadBanner(IronSourceBannerSize size, IronSourceBannerPosition position)
    {
        // Always succeeds at once and raises the loaded event, where the real SDK loads over the
        // network and can fail.
        bannerShowing = true;
        Debug.Log("IronSource: banner " + size + " loaded at " + position);
        IronSourceEvents.RaiseBannerAdLoaded();
    }

    public void destroyBanner()
    {
        bannerShowing = false;
        Debug.Log("IronSource: banner destroyed");
    }
}

public static class IronSourceEvents
{
    public static event Action onBannerAdLoadedEvent;

    internal static void RaiseBannerAdLoaded()
    {
        onBannerAdLoadedEvent?.Invoke();
    }
}

public class IronSourcePlacement
{
}
