// Stand-in for the IronSource ad SDK: the agent keeps the banner state and the pause state, and prints each call.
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
    public IronSourceBannerSize bannerSize;
    public IronSourceBannerPosition bannerPosition;
    public bool applicationPaused;

    public void onApplicationPause(bool pause)
    {
        applicationPaused = pause;
        Debug.Log("IronSource: application " + (pause ? "paused" : "resumed"));
    }

    public void loadBanner(IronSourceBannerSize size, IronSourceBannerPosition position)
    {
        bannerSize = size;
        bannerPosition = position;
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
        Action handler = onBannerAdLoadedEvent;
        if (handler != null)
        {
            handler();
        }
    }
}

public class IronSourcePlacement
{
    public string placementName;
}
