using System;
using UnityEngine;

/// <summary>
/// One short scene that does the engine's part: it builds the objects that a scene file would hold,
/// sets their inspector values and runs about two minutes of frames.
/// dotnet run --project example -- google|amazon [test "button text" ...]
/// </summary>
public static class ExampleScene
{
    public const float FrameTime = 0.02f;

    static void Main(string[] args)
    {
        var network = args.Length > 0 ? args[0] : "google";
        UnityEngine.Random.InitState(1);
        Basics();
        Marker(new Vector3(60, 40, 0));
        Marker(new Vector3(0, 40, -75));
        Marker(new Vector3(-90, 40, 30));
        Marker(new Vector3(20, 40, 0));
        Marker(new Vector3(150, 40, 0));
        Marker(new Vector3(0, 30, 80));
        var ads = AdRoot(network);
        if (args.Length > 1 && args[1] == "test")
        {
            ((lanridorAmazon)ads).lanridorTest = true;
        }
        EngineHost.Frame(FrameTime);
        for (int i = 2; i < args.Length; i++)
        {
            Console.WriteLine("Pressing \"" + args[i] + "\"");
            EngineHost.Press(args[i]);
            EngineHost.Frame(FrameTime);
        }
        Run(120);
        var manager = GameObject.Find("GameManager").GetComponent<AdsManager>();
        Console.WriteLine("AdsManager chose \"" + manager.AdsType + "\"; final interstitial only if none was counted");
        manager.ShowAds();
        Console.WriteLine("Bots under _SnakeBots:");
        foreach (Transform bot in GameObject.Find("_SnakeBots").transform)
        {
            Console.WriteLine("  " + bot.gameObject.name + " at " + bot.position);
        }
    }

    /// <summary>
    /// The player at height 40, "GameManager" with PlayerController and AdsManager, and "_SnakeBots".
    /// </summary>
    public static void Basics()
    {
        new GameObject("Player").transform.position = new Vector3(0, 40, 0);
        var manager = new GameObject("GameManager");
        manager.AddComponent<PlayerController>();
        manager.AddComponent<AdsManager>();
        new GameObject("_SnakeBots");
    }

    /// <summary>
    /// A spawn-point marker: a mesh with SpawnBot on it.
    /// </summary>
    public static GameObject Marker(Vector3 position)
    {
        var marker = new GameObject("SpawnPoint");
        marker.transform.position = position;
        marker.AddComponent<MeshRenderer>();
        marker.AddComponent<MeshFilter>();
        marker.AddComponent<SpawnBot>();
        return marker;
    }

    /// <summary>
    /// "GoogleAds" with its child "adsChartboost", or "AmazonAds" with its child "lanridorAmazon".
    /// </summary>
    public static MonoBehaviour AdRoot(string network)
    {
        if (network == "amazon")
        {
            var amazon = Child("AmazonAds", "lanridorAmazon").AddComponent<lanridorAmazon>();
            amazon.lanridorAppId = "example-app-id";
            amazon.lanridorIsBanner = true;
            amazon.lanridorIsInter = true;
            amazon.showInGame = true;
            amazon.ShowDelay = 45;
            return amazon;
        }
        var chartboost = Child("GoogleAds", "adsChartboost").AddComponent<adsChartboost>();
        chartboost.showInGame = true;
        chartboost.ShowDelay = 45;
        return chartboost;
    }

    static GameObject Child(string rootName, string name)
    {
        var child = new GameObject(name);
        child.transform.SetParent(new GameObject(rootName).transform);
        return child;
    }

    public static void Run(float seconds)
    {
        for (int frame = (int)Math.Round(seconds / FrameTime); frame > 0; frame--)
        {
            EngineHost.Frame(FrameTime);
        }
    }
}
