// Stand-in for the ConsoliAds ad service: prints what it shows; every placement is available unless
// a test withdraws the rewarded video; a shown rewarded video completes on the next frame, each
// listener called on its own.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum AdTriggers { OFFERWALL_REWARD_VIDEO }

public class ConsoliAds
{
    private static ConsoliAds instance;
    public static event Action onRewardedVideoAdCompletedEvent;
    public static readonly List<string> Shown = new List<string>();
    public static bool rewardedVideoAvailable = true;

    public static ConsoliAds Instance { get { return instance ?? (instance = new ConsoliAds()); } }

    internal static void Reset()
    {
        Shown.Clear();
        rewardedVideoAvailable = true;
        onRewardedVideoAdCompletedEvent = null;
    }

    private static void Show(string what)
    {
        Shown.Add(what);
        EngineHost.Print("[ad] " + what);
    }

    public void LoadRewarded(int index) { }
    public void LoadRewarded(AdTriggers trigger) { }
    public bool IsRewardedVideoAvailable(int index) { return rewardedVideoAvailable; }
    public bool IsRewardedVideoAvailable(AdTriggers trigger) { return rewardedVideoAvailable; }
    public bool IsInterstitialAvailable(int index) { return true; }
    public void ShowInterstitial(int index) { Show("interstitial " + index); }
    public void ShowBanner(int index) { Show("banner " + index); }
    public void HideBanner() { Show("banner hidden"); }

    public void ShowRewardedVideo(int index)
    {
        Show("rewarded video " + index);
        EngineHost.AtEndOfFrame(() =>
        {
            if (onRewardedVideoAdCompletedEvent == null) return;
            foreach (Action handler in onRewardedVideoAdCompletedEvent.GetInvocationList()) EngineHost.Guard(handler);
        });
    }

    public void ShowRewardedVideo(AdTriggers trigger) { ShowRewardedVideo((int)trigger); }
}
