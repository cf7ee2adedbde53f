// Stands in for the IronSource ads SDK: ads are always loaded, and showing one raises at once the events of a completed ad.
using System;

public class IronSource
{
    public static IronSourceAgent Agent { get; } = new IronSourceAgent();

    public static string unityVersion() { return "stand-in"; }
}

public class IronSourceAgent
{
    public string getAdvertiserId() { return "00000000-0000-0000-0000-000000000000"; }

    public void validateIntegration() { Console.WriteLine("IronSource: integration valid"); }

    public void setUserId(string userId) { }

    public void init(string appKey, params string[] adUnits) { Console.WriteLine("IronSource: init " + appKey + " (" + string.Join(", ", adUnits) + ")"); }

    public void onApplicationPause(bool isPaused) { }

    public bool bannerShown;

    public void loadBanner(IronSourceBannerSize size, IronSourceBannerPosition position)
    {
        bannerShown = true;
        IronSourceEvents.Raise(IronSourceEvents.onBannerAdLoadedEvent);
    }

    public void displayBanner() { bannerShown = true; }

    public void hideBanner() { bannerShown = false; }

    public void loadInterstitial()
    {
        IronSourceEvents.Raise(IronSourceEvents.onInterstitialAdReadyEvent);
    }

    /// <summary>
    /// Always true in this stub, even before loadInterstitial, while the real SDK reports ready
    /// only once an interstitial has loaded.
    /// </summary>
    public bool isInterstitialReady() { return true; }

    /// <summary>
    /// Opened, show-succeeded and closed all fire synchronously inside this call in this stub,
    /// whereas the real SDK raises them later, as the ad plays and is dismissed.
    /// </summary>
    public void showInterstitial()
    {
        Console.WriteLine("IronSource: interstitial shown");
        IronSourceEvents.Raise(IronSourceEvents.onInterstitialAdOpenedEvent);
        IronSourceEvents.Raise(IronSourceEvents.onInterstitialAdShowSucceededEvent);
        IronSourceEvents.Raise(IronSourceEvents.onInterstitialAdClosedEvent);
    }

    /// <summary>
    /// Always true here, while the real SDK reports availability only when a rewarded video has
    /// loaded.
    /// </summary>
    public bool isRewardedVideoAvailable() { return true; }

    public void showRewardedVideo()
    {
        Console.WriteLine("IronSource: rewarded video shown");
        IronSourcePlacement placement = new IronSourcePlacement();
        IronSourceEvents.Raise(IronSourceEvents.onRewardedVideoAdOpenedEvent);
        IronSourceEvents.Raise(IronSourceEvents.onRewardedVideoAdStartedEvent);
        IronSourceEvents.Raise(IronSourceEvents.onRewardedVideoAdEndedEvent);
        if (IronSourceEvents.onRewardedVideoAdRewardedEvent != null) IronSourceEvents.onRewardedVideoAdRewardedEvent(placement);
        IronSourceEvents.Raise(IronSourceEvents.onRewardedVideoAdClosedEvent);
    }
}

public static class IronSourceEvents
{
    public static Action onBannerAdClickedEvent, onBannerAdLoadedEvent;
    public static Action<IronSourceError> onBannerAdLoadFailedEvent;
    public static Action onInterstitialAdReadyEvent, onInterstitialAdShowSucceededEvent, onInterstitialAdRewardedEvent;
    public static Action onInterstitialAdClickedEvent, onInterstitialAdOpenedEvent, onInterstitialAdClosedEvent;
    public static Action<IronSourceError> onInterstitialAdLoadFailedEvent, onInterstitialAdShowFailedEvent;
    public static Action onRewardedVideoAdOpenedEvent, onRewardedVideoAdClosedEvent, onRewardedVideoAdStartedEvent, onRewardedVideoAdEndedEvent;
    public static Action<IronSourcePlacement> onRewardedVideoAdClickedEvent, onRewardedVideoAdRewardedEvent;
    public static Action<IronSourceError> onRewardedVideoAdShowFailedEvent;

    internal static void Raise(Action e) { if (e != null) e(); }

    // For the host and tests: drops every subscriber, as a fresh app start would.
    public static void Clear()
    {
        foreach (System.Reflection.FieldInfo field in typeof(IronSourceEvents).GetFields()) field.SetValue(null, null);
    }
}

// Never raised here: ads always load and show.
public class IronSourceError
{
    public string getDescription() { return string.Empty; }
}

public class IronSourcePlacement
{
}

public class IronSourceSegment
{
}

public static class IronSourceAdUnits
{
    public const string REWARDED_VIDEO = "rewardedvideo";
    public const string INTERSTITIAL = "interstitial";
    public const string BANNER = "banner";
}

public class IronSourceBannerSize
{
    public static readonly IronSourceBannerSize SMART = new IronSourceBannerSize();
}

public enum IronSourceBannerPosition
{
    BOTTOM = 2
}
