// An example caller for what the game never calls: the SDK's other calls, the two tween demo
// scripts and the random helpers. It plays the game's and the engine's part and prints what it sees.
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using velrerix.advertising;

public static class Example
{
    /// <summary>Prints each callback it gets.</summary>
    class Handle : AdvertisingCallBack
    {
        static void Got(string callback, AdvertisingInfo info) { Console.WriteLine("  " + callback + " " + info.name); }
        public override void LoadComplete(AdvertisingInfo info) { base.LoadComplete(info); Got("LoadComplete", info); }
        public override void LoadFail(AdvertisingInfo info) { base.LoadFail(info); Got("LoadFail", info); }
        public override void StartShow(AdvertisingInfo info) { base.StartShow(info); Got("StartShow", info); }
        public override void ShowComplete(AdvertisingInfo info) { base.ShowComplete(info); Got("ShowComplete", info); }
        public override void ShowFail(AdvertisingInfo info) { base.ShowFail(info); Got("ShowFail", info); }
        public override void Skip(AdvertisingInfo info) { base.Skip(info); Got("Skip", info); }
        public override void Click(AdvertisingInfo info) { base.Click(info); Got("Click", info); }
        public override void Close(AdvertisingInfo info) { base.Close(info); Got("Close", info); }
    }

    static void Answer(string request, bool ok, string value) { Console.WriteLine("  " + request + ": " + ok + " " + value); }

    static void Main()
    {
        Console.OutputEncoding = Encoding.UTF8;
        new AndroidJavaClass("com.unity3d.player.UnityPlayer").SetStatic("currentActivity", new VelrerixAndroid.UnityPlayerActivity());

        // 1. The SDK, as a game calls it
        var handle = new Handle();
        Action<DisplayEnum, string> shown = (result, name) => Console.WriteLine("  " + result + " " + name);
        Console.WriteLine("HaveCaches(Reward, slot1): " + AdsManager.HaveCaches(AdsType.Reward, "slot1", 1));
        Console.WriteLine("CacheAds(Reward, slot1)");
        AdsManager.CacheAds(AdsType.Reward, "slot1", handle);
        Host.RunFrame();
        Console.WriteLine("DisplayAds(Reward, slot1)");
        AdsManager.DisplayAds(AdsType.Reward, "slot1", 1, handle, shown);
        Host.RunFrame();
        Console.WriteLine("DisplayAds(Reward, slot1) offline");
        Host.Reachability = NetworkReachability.NotReachable;
        AdsManager.DisplayAds(AdsType.Reward, "slot1", 1, handle, shown);
        Host.RunFrame();
        Host.Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        Console.WriteLine("requests");
        DataStatisticsManager.synchronisedTime((ok, value) => Answer("synchronisedTime", ok, value));
        DataStatisticsManager.getGameEnergyComplete((ok, value) => Answer("getGameEnergyComplete", ok, value));
        DataStatisticsManager.getGameDictionary((ok, value) => Answer("getGameDictionary", ok, value));
        Host.RunFrame();
        Console.WriteLine("RwdBreaksTimeCnt: " + DataStatisticsManager.RwdBreaksTimeCnt());
        Console.WriteLine("CanPlayAdsOfType(slot1, 1): " + DataStatisticsManager.CanPlayAdsOfType("slot1", 1));
        Console.WriteLine("AdsArrayWithSoltId(Reward, slot1): " + string.Join(", ", DataStatisticsManager.AdsArrayWithSoltId(AdsType.Reward, "slot1")));
        DataStatisticsManager.ErrorLog("slot1_id", "stimulate", "local", "E1", "example");
        Console.WriteLine("ErrorLog(slot1_id, stimulate, local, E1, example) sent");

        // 2. The tween demo scripts, on objects that hold them; the engine calls Start in a frame
        var basics = new GameObject("Basics").AddComponent<Basics>();
        basics.cubeA = new GameObject("cubeA").transform;
        basics.cubeB = new GameObject("cubeB").transform;
        basics.cubeB.position = new Vector3(0, 1, 3);
        Host.RunFrame();
        for (int i = 0; i <= 4; i++)
        {
            Console.WriteLine("Basics " + i * 0.5f + " s: cubeA " + basics.cubeA.position + " cubeB " + basics.cubeB.position);
            Host.Wait(0.5f);
        }
        var sequences = new GameObject("Sequences").AddComponent<Sequences>();
        sequences.target = new GameObject("target").transform;
        for (int i = 0; i <= 4; i++)
        {
            Transform t = sequences.target;
            Console.WriteLine("Sequences " + i + " s: position " + t.position + " rotation " + t.eulerAngles + " scale " + t.localScale);
            Host.Wait(1);
        }

        // 3. The random helpers on a small list
        var list = new List<MapJson> { new MapJson { type = 1 }, new MapJson { type = 2 }, new MapJson { type = 3 } };
        var picks = new List<int>();
        Algorithm.RandomObject(5, list, m => picks.Add(m.type));
        Console.WriteLine("RandomObject(5 of types 1 2 3): " + string.Join(" ", picks));
        Console.WriteLine("getRandomObj(types 1 2 3): " + Algorithm.getRandomObj(list).type);
        Console.WriteLine("getlitIntbyDiff(3, 8, 5): " + string.Join(" ", Algorithm.getlitIntbyDiff(3, 8, 5)));
    }
}
