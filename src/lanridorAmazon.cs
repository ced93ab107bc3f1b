/*
 * Drives Amazon ads through EasyAmazonAdsManager: it initialises on Start, can show one banner and
 * one delayed interstitial from OnGUI, and can repeat interstitials every ShowDelay seconds
 * through ShowIn. Coroutines only set flags or call the manager after delays, and OnGUI consumes
 * each flag once. With lanridorTest set, OnGUI also draws a test window whose buttons call the
 * manager directly. The manager's static events, subscribed while the component is enabled, feed
 * its status text and interstitial-ready state.
 */
using UnityEngine;
using System.Collections;

public class lanridorAmazon : MonoBehaviour
{
    public bool lanridorTest;
    public string lanridorAppId;
    public bool lanridorBannerTop;
    public bool lanridorIsBanner;
    public bool lanridorIsInter;
    private bool lanridorIsCacheInt;
    /// <summary>
    /// Set by DelayInterstetial and cleared by OnGUI, so the start interstitial shows once.
    /// </summary>
    bool showInt;
    /// <summary>
    /// Latch that keeps OnGUI from showing the banner again on every GUI event.
    /// </summary>
    bool showBanner;
    /// <summary>
    /// Status line drawn at the bottom of the test window and replaced by SetMessage.
    /// </summary>
    string message = "Ready...";

    Rect centered;
    /// <summary>
    /// Set by the loaded event and cleared on failure or dismissal; it decides which of the two
    /// cache and show test buttons is enabled.
    /// </summary>
    bool isInterstitialReady;
    public int showNum; //количество показов за игровую сессию
    private float btimer;
    public bool showInGame; //для автоматического показа интере
    public int ShowDelay; //задержка показа в секундах

    void Start()
    {
        // Resets the count each time the component starts, so AdsManager's showNum check sees zero
        // until the first ShowIn.
        showNum = 0;
        // Runs before either coroutine or OnGUI makes any ad call.
        EasyAmazonAdsManager.Init(lanridorAppId, AmazonBannerSize.AUTO, AmazonBannerPlacement.TOP_CENTER, lanridorTest, true);
        if (lanridorIsInter == true)
        {
            StartCoroutine("DelayInterstetial");
        }
    }
    IEnumerator DelayInterstetial()
    {
        //показать интер после загрузки
        yield return new WaitForSeconds(0.5f);
        // Caching starts half a second after Start, and the show flag follows two seconds later
        // whether or not loading has finished.
        EasyAmazonAdsManager.CacheInterstitial(false);
        yield return new WaitForSeconds(2f);
        showInt = true;
    }
    Rect CenterRect(Rect rect)
    {
        // Centres the rect; for example, a 1920×1080 screen with an 80% rect of 1536×864 gives x
        // 192 and y 108.
        rect.x = (Screen.width - rect.width) / 2;
        rect.y = (Screen.height - rect.height) / 2;
        return rect;
    }
    void Update()
    {
        btimer += Time.deltaTime;
        // Example: with ShowDelay 20 and showInGame set, ShowIn runs about every 20 seconds, while
        // 0 turns it off.
        if (btimer > ShowDelay && ShowDelay != 0 && showInGame == true)
        {
            ShowIn();
            btimer = 0;
        }
    }
    void OnGUI()
    {
        if (lanridorIsBanner && !showBanner)
        {
            //показать баннер
            showBanner = true;
            // Both branches force a 320x50 banner, and only the placement follows
            // lanridorBannerTop.
            if (lanridorBannerTop == true)
            {
                EasyAmazonAdsManager.bannerSize = AmazonBannerSize.Size_320x50;
                EasyAmazonAdsManager.bannerPlacement = AmazonBannerPlacement.TOP_CENTER;
                EasyAmazonAdsManager.ShowBanner();
            }
            else
            {
                EasyAmazonAdsManager.bannerSize = AmazonBannerSize.Size_320x50;
                EasyAmazonAdsManager.bannerPlacement = AmazonBannerPlacement.BOTTOM_CENTER;
                EasyAmazonAdsManager.ShowBanner();
            }
        }
        if (lanridorIsInter && showInt)
        {
            //показать интер
            showInt = false;
            // Shown from OnGUI, so it happens on the first GUI event after the flag is set.
            EasyAmazonAdsManager.ShowInterstitial(false);
            Debug.Log("Show interstetial");
        }
        if (lanridorTest)
        {
            // GUILayout.Window calls DoWindow during this OnGUI pass, with window id 0.
            GUILayout.Window(0, CenterRect(new Rect(0, 0, Screen.width * 0.8f, Screen.height * 0.8f)), DoWindow, "Amazon Ads");
        }
    }
    void SetMessage(string msg)
    {
        Debug.LogWarning(msg);
        message = msg;
    }
    
    /// <summary>
    /// Caches and then shows the ad 1.25 seconds later; unlike the start path it does not consult
    /// isInterstitialReady.
    /// </summary>
    IEnumerator ShowInterstetial()
    {
        yield return new WaitForSeconds(0.5f);
        EasyAmazonAdsManager.CacheInterstitial(false);
        yield return new WaitForSeconds(1.25f);
        EasyAmazonAdsManager.ShowInterstitial(false);
    }
    public void ShowIn()
    {
        // Counted when requested, before the coroutine's delays, so showNum rises even if the ad
        // never appears.
        showNum++;
        StartCoroutine("ShowInterstetial");
    }
    #region amazon test
    // Skinnable UI, showing off available functionality
    void DoWindow(int windowID)
    {
        // One sixteenth of the window height; on a 1080-pixel screen that is 864 / 16 = 54 pixels.
        var btnHeight = Screen.height * 0.8f / 16;

        // These change the shared GUI skin, so any IMGUI drawn afterwards also uses size 24.
        GUI.skin.button.fontSize = 24;
        GUI.skin.label.fontSize = 24;
        GUI.skin.toggle.fontSize = 24;

        if (GUILayout.Button("Init", GUILayout.Height(btnHeight)))
        {
            EasyAmazonAdsManager.Init(lanridorAppId, AmazonBannerSize.AUTO, AmazonBannerPlacement.TOP_CENTER, lanridorTest, true);
        }
        if (GUILayout.Button("Create Auto Banner, top-center", GUILayout.Height(btnHeight)))
        {
            EasyAmazonAdsManager.bannerSize = AmazonBannerSize.AUTO;
            EasyAmazonAdsManager.bannerPlacement = AmazonBannerPlacement.TOP_CENTER;
            EasyAmazonAdsManager.ShowBanner();
        }
        if (GUILayout.Button("Create 1024x50 banner, top-center", GUILayout.Height(btnHeight)))
        {
            EasyAmazonAdsManager.bannerSize = AmazonBannerSize.Size_1024x50;
            EasyAmazonAdsManager.bannerPlacement = AmazonBannerPlacement.TOP_CENTER;
            EasyAmazonAdsManager.ShowBanner();
        }

        if (GUILayout.Button("Create 300x250 banner, top-center", GUILayout.Height(btnHeight)))
        {
            EasyAmazonAdsManager.bannerSize = AmazonBannerSize.Size_300x250;
            EasyAmazonAdsManager.bannerPlacement = AmazonBannerPlacement.TOP_CENTER;
            EasyAmazonAdsManager.ShowBanner();
        }

        if (GUILayout.Button("Create 728x90 banner, bottom-center", GUILayout.Height(btnHeight)))
        {
            EasyAmazonAdsManager.bannerSize = AmazonBannerSize.Size_728x90;
            EasyAmazonAdsManager.bannerPlacement = AmazonBannerPlacement.BOTTOM_CENTER;
            EasyAmazonAdsManager.ShowBanner();
        }

        if (GUILayout.Button("Refresh banner", GUILayout.Height(btnHeight)))
        {
            EasyAmazonAdsManager.RefreshBanner();
        }

        if (GUILayout.Button("Test Geolocation, Age", GUILayout.Height(btnHeight)))
        {
            EasyAmazonAdsManager.targetAge = 1;
            EasyAmazonAdsManager.isGeolocationEnabled = true;
            EasyAmazonAdsManager.bannerSize = AmazonBannerSize.AUTO;
            EasyAmazonAdsManager.bannerPlacement = AmazonBannerPlacement.TOP_CENTER;
            EasyAmazonAdsManager.ShowBanner();
        }

        // The button text names the current mode; clicking flips it and shows the banner again.
        if (EasyAmazonAdsManager.isFixedSize)
        {
            if (GUILayout.Button("Ads use fixed pixel size", GUILayout.Height(btnHeight)))
            {
                EasyAmazonAdsManager.isFixedSize = !EasyAmazonAdsManager.isFixedSize;
                EasyAmazonAdsManager.ShowBanner();
            }
        }
        else
        {
            if (GUILayout.Button("Scale ads to fill screen width", GUILayout.Height(btnHeight)))
            {
                EasyAmazonAdsManager.isFixedSize = !EasyAmazonAdsManager.isFixedSize;
                EasyAmazonAdsManager.ShowBanner();
            }
        }

        if (GUILayout.Button("Hide banner", GUILayout.Height(btnHeight)))
        {
            EasyAmazonAdsManager.HideBanner();
        }

        GUILayout.Label(string.Empty);

        // Only one of the next two buttons is live: cache while nothing is ready, and show once
        // the loaded event has fired.
        GUI.enabled = !isInterstitialReady;
        if (GUILayout.Button("Cache an interstitial", GUILayout.Height(btnHeight)))
        {
            EasyAmazonAdsManager.CacheInterstitial(false);
        }

        // GUI.enabled stays at this value for the message label below.
        GUI.enabled = isInterstitialReady;
        if (GUILayout.Button("Show cached interstitial", GUILayout.Height(btnHeight)))
        {
            EasyAmazonAdsManager.ShowInterstitial(false);
        }

        GUILayout.Label(message);
    }

    /// <summary>
    /// Subscribes here and removes the same handlers in OnDisable, so a disabled or destroyed
    /// component stops receiving the static events.
    /// </summary>
    void OnEnable()
    {
        EasyAmazonAdsManager.onInit += OnInit;
        EasyAmazonAdsManager.onFailedToInit += OnFailedToInit;
        EasyAmazonAdsManager.onBannerLoaded += OnBannerLoaded;
        EasyAmazonAdsManager.onBannerFailedToLoad += OnBannerFailedToLoad;
        EasyAmazonAdsManager.onBannerExpanded += OnBannerExpanded;
        EasyAmazonAdsManager.onBannerCollapsed += OnBannerCollapsed;
        EasyAmazonAdsManager.onInterstitialLoaded += OnInterstitialLoaded;
        EasyAmazonAdsManager.onInterstitialFailedToLoad += OnInterstitialFailedToLoad;
        EasyAmazonAdsManager.onInterstitialDismissed += OnInterstitialDismissed;
    }

    void OnDisable()
    {
        EasyAmazonAdsManager.onInit -= OnInit;
        EasyAmazonAdsManager.onFailedToInit -= OnFailedToInit;
        EasyAmazonAdsManager.onBannerLoaded -= OnBannerLoaded;
        EasyAmazonAdsManager.onBannerFailedToLoad -= OnBannerFailedToLoad;
        EasyAmazonAdsManager.onBannerExpanded -= OnBannerExpanded;
        EasyAmazonAdsManager.onBannerCollapsed -= OnBannerCollapsed;
        EasyAmazonAdsManager.onInterstitialLoaded -= OnInterstitialLoaded;
        EasyAmazonAdsManager.onInterstitialFailedToLoad -= OnInterstitialFailedToLoad;
        EasyAmazonAdsManager.onInterstitialDismissed -= OnInterstitialDismissed;
    }

    /// <summary>
    /// The handlers below only update message and isInterstitialReady, and none of them triggers a
    /// show.
    /// </summary>
    void OnInit(string version)
    {
        SetMessage("Amazon Ads API ready: " + version);
    }

    void OnFailedToInit(string error)
    {
        SetMessage("Amazon Ads API failed to initialise: " + error);
    }

    private void OnBannerLoaded(AmazonAdProperties props)
    {
        SetMessage("Banner successfully loaded" +
            "\n  adType: " + props.adType +
            "\n  canExpand: " + props.canExpand +
            "\n  canPlayAudio: " + props.canPlayAudio +
            "\n  canPlayVideo: " + props.canPlayVideo +
            "\n");
    }

    void OnBannerFailedToLoad(string error)
    {
        SetMessage("Banner failed to load: " + error);
    }

    void OnBannerExpanded()
    {
        SetMessage("Banner expanded");
    }

    void OnBannerCollapsed()
    {
        SetMessage("Banner collapsed");
    }

    void OnInterstitialFailedToLoad(string error)
    {
        // Failure clears readiness, so the cache button becomes usable again.
        isInterstitialReady = false;
        SetMessage("Interstitial failed to load: " + error);
    }

    void OnInterstitialLoaded(AmazonAdProperties props)
    {
        isInterstitialReady = true;
        SetMessage("Interstitial successfully loaded" +
            "\n  adType: " + props.adType +
            "\n  canExpand: " + props.canExpand +
            "\n  canPlayAudio: " + props.canPlayAudio +
            "\n  canPlayVideo: " + props.canPlayVideo +
            "\n");

    }

    void OnInterstitialDismissed()
    {
        // After dismissal a new cache is needed before the show button enables again.
        isInterstitialReady = false;
        SetMessage("Interstitial dismissed");
    }
    #endregion
}
