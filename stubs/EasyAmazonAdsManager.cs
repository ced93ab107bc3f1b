// Stand-in for the Amazon ads plug-in, not the plug-in: it shows no ad and reaches no server. It logs
// each call, keeps what was shown for a run or a test to read, and answers at once through the
// plug-in's events, as the device would once an ad is loaded, shown or closed.
using System;
using System.Collections.Generic;

public enum AmazonBannerSize { AUTO, Size_320x50, Size_300x250, Size_728x90, Size_1024x50 }

public enum AmazonBannerPlacement { TOP_CENTER, BOTTOM_CENTER }

public class AmazonAdProperties
{
    public string adType;
    public bool canExpand;
    public bool canPlayAudio;
    public bool canPlayVideo;
}

public static class EasyAmazonAdsManager
{
    const string version = "stand-in 1.0";
    public static AmazonBannerSize bannerSize;
    public static AmazonBannerPlacement bannerPlacement;
    public static int targetAge;
    public static bool isGeolocationEnabled;
    public static bool isFixedSize;
    // "<size> <placement>" of each banner shown.
    public static readonly List<string> bannersShown = new List<string>();
    public static int interstitialsCached;
    public static int interstitialsShown;
    static bool interstitialReady;

    public static event Action<string> onInit;
    public static event Action<string> onFailedToInit;
    public static event Action<AmazonAdProperties> onBannerLoaded;
    public static event Action<AmazonAdProperties> onInterstitialLoaded;
    public static event Action<string> onInterstitialFailedToLoad;
    public static event Action onInterstitialDismissed;
#pragma warning disable CS0067 // raised by a device's banner, which the stand-in does not have
    public static event Action<string> onBannerFailedToLoad;
    public static event Action onBannerExpanded;
    public static event Action onBannerCollapsed;
#pragma warning restore CS0067

    public static void Init(string appId, AmazonBannerSize size, AmazonBannerPlacement placement, bool testMode, bool logging)
    {
        Console.WriteLine("Amazon: Init app " + appId + ", test mode " + testMode);
        bannerSize = size;
        bannerPlacement = placement;
        if (string.IsNullOrEmpty(appId))
        {
            onFailedToInit?.Invoke("no app id");
            return;
        }
        onInit?.Invoke(version);
    }

    public static void ShowBanner()
    {
        bannersShown.Add(bannerSize + " " + bannerPlacement);
        Console.WriteLine("Amazon: banner " + bannerSize + " at " + bannerPlacement + ", fixed size " + isFixedSize);
        onBannerLoaded?.Invoke(new AmazonAdProperties { adType = "banner", canExpand = true });
    }

    public static void RefreshBanner()
    {
        Console.WriteLine("Amazon: banner refreshed");
        onBannerLoaded?.Invoke(new AmazonAdProperties { adType = "banner", canExpand = true });
    }

    public static void HideBanner()
    {
        Console.WriteLine("Amazon: banner hidden");
    }

    public static void CacheInterstitial(bool option)
    {
        interstitialsCached++;
        interstitialReady = true;
        Console.WriteLine("Amazon: interstitial cached");
        onInterstitialLoaded?.Invoke(new AmazonAdProperties { adType = "interstitial", canPlayAudio = true, canPlayVideo = true });
    }

    public static void ShowInterstitial(bool option)
    {
        if (!interstitialReady)
        {
            onInterstitialFailedToLoad?.Invoke("no interstitial cached");
            return;
        }
        interstitialReady = false;
        interstitialsShown++;
        Console.WriteLine("Amazon: interstitial shown");
        onInterstitialDismissed?.Invoke();
    }

    // Forgets all that was shown and cached, for a new run in the same process.
    public static void Reset()
    {
        bannersShown.Clear();
        interstitialsCached = 0;
        interstitialsShown = 0;
        interstitialReady = false;
    }
}
