using System.IO;
using System.Linq;
using ChartboostSDK;
using UnityEngine;
using Xunit;

// The scripts share the stand-in's static scene, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class JobTests
{
    // A new scene with the player, "GameManager" and "_SnakeBots", as the example builds it.
    internal static void NewScene()
    {
        // Reset comes first: it destroys the previous test's scene and drops pending coroutines
        // and any unused press. Seeding with 1, as Main does, makes the spawn draws repeat from
        // run to run.
        EngineHost.Reset();
        Chartboost.interstitialsShown = 0;
        EasyAmazonAdsManager.Reset();
        UnityEngine.Random.InitState(1);
        ExampleScene.Basics();
    }

    internal static StringWriter CaptureLog()
    {
        var log = new StringWriter();
        System.Console.SetOut(log);
        return log;
    }

    internal static Transform[] Bots()
    {
        // Enumerating a Transform yields a copy of its direct children, so only bots parented
        // straight under _SnakeBots are counted.
        return GameObject.Find("_SnakeBots").transform.Cast<Transform>().ToArray();
    }

    [Fact]
    public void BotSpawnsAtMarkerInBand()
    {
        NewScene();
        ExampleScene.Marker(new Vector3(60, 40, 0));
        ExampleScene.Run(60);
        var bot = Assert.Single(Bots());
        Assert.Matches("^Bot(Chicken|Fox|Rabbit|Rat|Snake|Wolf)$", bot.gameObject.name);
        // The bot is expected at the marker's x and z, 0.5 above the marker's height of 40.
        Assert.Equal("(60.00, 40.50, 0.00)", bot.position.ToString());
    }

    [Fact]
    public void ChartboostShowsInterstitialAboutOneSecondAfterStart()
    {
        NewScene();
        ExampleScene.AdRoot("google");
        // 0.9 s is 45 frames of 0.02 s, and 0.3 s more makes 60, so the first interstitial is
        // expected between 0.9 and 1.2 s.
        ExampleScene.Run(0.9f);
        Assert.Equal(0, Chartboost.interstitialsShown);
        ExampleScene.Run(0.3f);
        Assert.Equal(1, Chartboost.interstitialsShown);
    }

    [Fact]
    public void AmazonInitialisesShowsBannerAndStartInterstitial()
    {
        NewScene();
        var log = CaptureLog();
        ExampleScene.AdRoot("amazon");
        ExampleScene.Run(2.4f);
        Assert.Contains("Amazon Ads API ready", log.ToString());
        Assert.Equal(0, EasyAmazonAdsManager.interstitialsShown);
        ExampleScene.Run(0.3f);
        Assert.Equal(1, EasyAmazonAdsManager.interstitialsShown);
        Assert.Contains("Interstitial dismissed", log.ToString());
        Assert.Equal(new[] { "Size_320x50 BOTTOM_CENTER" }, EasyAmazonAdsManager.bannersShown);
    }

    static string PressInWindow(string buttonText)
    {
        var log = CaptureLog();
        EngineHost.Press(buttonText);
        EngineHost.Frame(ExampleScene.FrameTime);
        return log.ToString();
    }

    [Fact]
    public void AmazonTestWindowButtons()
    {
        NewScene();
        var amazon = (lanridorAmazon)ExampleScene.AdRoot("amazon");
        amazon.lanridorTest = true;
        ExampleScene.Run(0.1f);
        Assert.Contains("Amazon Ads API ready", PressInWindow("Init"));
        Assert.DoesNotContain("Interstitial failed to load", PressInWindow("Show cached interstitial"));
        Assert.Contains("Interstitial successfully loaded", PressInWindow("Cache an interstitial"));
        Assert.Contains("Interstitial dismissed", PressInWindow("Show cached interstitial"));
        Assert.Equal(1, EasyAmazonAdsManager.interstitialsShown);
        amazon.lanridorTest = false;
        Assert.DoesNotContain("Amazon Ads API ready", PressInWindow("Init"));
    }

    [Fact]
    public void AdsManagerPicksGoogleAndShowsFinalInterstitial()
    {
        NewScene();
        var chartboost = (adsChartboost)ExampleScene.AdRoot("google");
        // With both ad roots present, the manager is expected to take Google, showing one
        // interstitial through Chartboost and none through Amazon.
        var amazon = (lanridorAmazon)ExampleScene.AdRoot("amazon");
        ExampleScene.Run(0.1f);
        var manager = GameObject.Find("GameManager").GetComponent<AdsManager>();
        manager.ShowAds();
        Assert.Equal("google", manager.AdsType);
        Assert.Equal(1, chartboost.showNum);
        Assert.Equal(1, Chartboost.interstitialsShown);
        Assert.Equal(0, amazon.showNum);
    }
}
