/*
 * Checks the rules behind spawning and ad timing: where markers may spawn, the cap on tagged
 * objects, the gap to the nearest dino, the Chartboost timer switches, the Amazon top banner, init
 * failure and unsubscribing, and the ads manager's fallback. Each test starts from NewScene and
 * reads bots, counters or the log.
 */
using ChartboostSDK;
using UnityEngine;
using Xunit;
using static JobTests;

public class RuleTests
{
    static GameObject Dino(Vector3 position)
    {
        var dino = new GameObject("Dino");
        dino.tag = "dino";
        dino.transform.position = position;
        return dino;
    }

    [Fact]
    public void NoSpawnAtBandEndsOrBelowWaterLine()
    {
        NewScene();
        var marker = ExampleScene.Marker(new Vector3(50, 40, 0));
        ExampleScene.Marker(new Vector3(0, 40, 120));
        ExampleScene.Marker(new Vector3(-80, 39, 0));
        ExampleScene.Run(120);
        Assert.Empty(Bots());
        Assert.Null(marker.GetComponent<MeshRenderer>());
        Assert.Null(marker.GetComponent<MeshFilter>());
    }

    [Fact]
    public void SpawnCapCountsTaggedObjectsAndSpawnedBots()
    {
        NewScene();
        GameObject last = null;
        for (int i = 0; i < 7; i++)
        {
            last = Dino(new Vector3(i * 20, 500, 0));
        }
        ExampleScene.Marker(new Vector3(60, 40, 0));
        ExampleScene.Marker(new Vector3(-60, 40, 0));
        ExampleScene.Run(60);
        // Seven tagged objects block spawning. Once one is destroyed, a single bot appears even
        // though two markers wait, because that bot is itself tagged dino and refills the count.
        Assert.Empty(Bots());
        Object.Destroy(last);
        ExampleScene.Run(120);
        Assert.Equal("dino", Assert.Single(Bots()).gameObject.tag);
    }

    [Fact]
    public void SpawnNeedsNearestTaggedObjectMoreThanEightAway()
    {
        NewScene();
        ExampleScene.Marker(new Vector3(0, 40, -70));
        // This dino is 5 from the first marker, inside the gap of 8, so only the second marker is
        // expected to spawn.
        Dino(new Vector3(5, 40, -70));
        // An object exactly on a marker is not its nearest neighbour.
        ExampleScene.Marker(new Vector3(0, 40, 70));
        Dino(new Vector3(0, 40, 70));
        ExampleScene.Run(120);
        Assert.Equal("(0.00, 40.50, 70.00)", Assert.Single(Bots()).position.ToString());
    }

    [Fact]
    public void ChartboostTimedShowsWhileShowInGameAndShowDelaySet()
    {
        NewScene();
        var chartboost = (adsChartboost)ExampleScene.AdRoot("google");
        chartboost.ShowDelay = 3;
        // With a 3 s delay over 10 s, the test expects three timed shows plus the start
        // interstitial near one second, giving 4 in all.
        ExampleScene.Run(10);
        Assert.Equal(3, chartboost.showNum);
        Assert.Equal(4, Chartboost.interstitialsShown);
        chartboost.showInGame = false;
        ExampleScene.Run(5);
        chartboost.showInGame = true;
        chartboost.ShowDelay = 0;
        ExampleScene.Run(5);
        Assert.Equal(3, chartboost.showNum);
        Assert.Equal(4, Chartboost.interstitialsShown);
    }

    [Fact]
    public void AmazonTopBannerAndTimedShowWithoutStartInterstitial()
    {
        NewScene();
        var amazon = (lanridorAmazon)ExampleScene.AdRoot("amazon");
        amazon.lanridorBannerTop = true;
        amazon.lanridorIsInter = false;
        amazon.ShowDelay = 3;
        // At 2.9 s, before the 3 s delay, only the top banner is up. By 3.9 s one timed show has
        // cached an interstitial, which is expected to be shown within a further second.
        ExampleScene.Run(2.9f);
        Assert.Equal(new[] { "Size_320x50 TOP_CENTER" }, EasyAmazonAdsManager.bannersShown);
        Assert.Equal(0, EasyAmazonAdsManager.interstitialsCached);
        ExampleScene.Run(1);
        Assert.Equal(1, amazon.showNum);
        Assert.Equal(1, EasyAmazonAdsManager.interstitialsCached);
        Assert.Equal(0, EasyAmazonAdsManager.interstitialsShown);
        ExampleScene.Run(1);
        Assert.Equal(1, EasyAmazonAdsManager.interstitialsShown);
    }

    [Fact]
    public void AmazonReportsInitFailureAndStopsListeningOnceDestroyed()
    {
        NewScene();
        var log = CaptureLog();
        var amazon = (lanridorAmazon)ExampleScene.AdRoot("amazon");
        amazon.lanridorAppId = string.Empty;
        ExampleScene.Run(0.1f);
        Assert.Contains("Amazon Ads API failed to initialise", log.ToString());
        Object.Destroy(amazon);
        // With the script destroyed, raising this loaded event is expected to log nothing, which
        // holds only if its handlers are gone.
        EasyAmazonAdsManager.CacheInterstitial(false);
        Assert.DoesNotContain("Interstitial successfully loaded", log.ToString());
    }

    [Fact]
    public void AdsManagerFallsBackToAmazonAndShowsNoFinalOnceCounted()
    {
        NewScene();
        var manager = GameObject.Find("GameManager").GetComponent<AdsManager>();
        ExampleScene.Run(0.1f);
        manager.ShowAds();
        Assert.Equal(string.Empty, manager.AdsType);

        NewScene();
        manager = GameObject.Find("GameManager").GetComponent<AdsManager>();
        var amazon = (lanridorAmazon)ExampleScene.AdRoot("amazon");
        ExampleScene.Run(0.1f);
        manager.ShowAds();
        manager.ShowAds();
        Assert.Equal("amazon", manager.AdsType);
        Assert.Equal(1, amazon.showNum);
    }
}
