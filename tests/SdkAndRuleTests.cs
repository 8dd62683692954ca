/*
 * Checks the layer beneath the screens: ads, statistics, stand-alone scripts and the game's rules.
 * AdHandle records every ad callback with its slot name, so tests can see which handle heard what
 * and in which order. SdkTests calls AdsManager and DataStatisticsManager directly and compares
 * the calls recorded on the native side. UncalledScriptTests attaches scripts by hand and follows
 * their motion over simulated time, and it also checks the random helpers in Algorithm. Rules
 * reads game state, partly through the reflection helper Field, which the board test also uses.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using velrerix.advertising;
using Xunit;

/// <summary>An ad handle that records which callbacks reached it, for which slot.</summary>
class AdHandle : AdvertisingCallBack
{
    /// <summary>
    /// Entries read "Callback:slot" in arrival order. Each override calls the base first, so
    /// recording adds to the base behaviour rather than replacing it.
    /// </summary>
    public readonly List<string> Got = new List<string>();
    public override void StartShow(AdvertisingInfo i) { base.StartShow(i); Got.Add("StartShow:" + i.name); }
    public override void ShowComplete(AdvertisingInfo i) { base.ShowComplete(i); Got.Add("ShowComplete:" + i.name); }
    public override void Close(AdvertisingInfo i) { base.Close(i); Got.Add("Close:" + i.name); }
    public override void ShowFail(AdvertisingInfo i) { base.ShowFail(i); Got.Add("ShowFail:" + i.name); }
    public override void Skip(AdvertisingInfo i) { base.Skip(i); Got.Add("Skip:" + i.name); }
    public override void Click(AdvertisingInfo i) { base.Click(i); Got.Add("Click:" + i.name); }
    public override void LoadComplete(AdvertisingInfo i) { base.LoadComplete(i); Got.Add("LoadComplete:" + i.name); }
    public override void LoadFail(AdvertisingInfo i) { base.LoadFail(i); Got.Add("LoadFail:" + i.name); }
}

/// <summary>The SDK's ads and statistics calls and the branches they rest on.</summary>
public class SdkTests
{
    [Fact]
    public void Rewarded_ad_starts_at_once_and_completes_a_frame_later_on_its_slot()
    {
        TestGame.Start();
        var h = new AdHandle();
        var results = new List<string>();
        // DisplayAds reports Success from the local network at once and fires StartShow at once.
        // The native adShow call names the slot and its id.
        AdsManager.DisplayAds(AdsType.Reward, "slot", 3, h, (e, name) => results.Add(e + ":" + name));
        Assert.Equal(new[] { "Success:local" }, results);
        Assert.Equal(new[] { "StartShow:slot" }, h.Got);
        Assert.Single(TestGame.Calls("adShow(local, stimulate, slot, slot_id)"));
        // Completion, close and the rewardAdSuccess report, with type code 2, arrive only after
        // one frame.
        Host.RunFrame();
        Assert.Equal(new[] { "StartShow:slot", "ShowComplete:slot", "Close:slot" }, h.Got);
        Assert.Single(TestGame.Calls("rewardAdSuccess(2, slot_id, slot, local)"));
        Assert.True(AdsManager.HaveCaches(AdsType.Reward, "slot", 3));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void CacheAds_loads_only_networks_not_filled_and_keeps_the_slot_load_handle()
    {
        TestGame.Start();
        var h = new AdHandle();
        // Caching only asks whether the local network is ready and issues no adLoad. The handle is
        // kept under the slot name in dicLoadHandle.
        AdsManager.CacheAds(AdsType.Reward, "slot", h);
        Assert.Single(TestGame.Calls("IsReady(local, slot_id, stimulate)"));
        Assert.Empty(TestGame.Calls("adLoad"));
        Assert.True(AdsManager.HaveCaches(AdsType.Reward, "slot", 1));
        Assert.Same(h, AdsManager.dicLoadHandle["slot"]);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void Statistics_reach_the_native_side_and_requests_are_answered_a_frame_later()
    {
        TestGame.Start();
        // Clearing the native log leaves only the nine calls made below.
        TestGame.Native.Calls.Clear();
        // EventComplete with Back reaches native as statUserInfo code 2, the same code the focus
        // test sees when focus is lost.
        DataStatisticsManager.EventComplete(DataStatisticsType.Back, "u", "7");
        DataStatisticsManager.CustomEvent("code", "v");
        DataStatisticsManager.AdsEvent("ShowRewardAd_local", "id1", "slot", "7");
        DataStatisticsManager.AdsShowComplete(AdsType.Reward, "id1", "slot", "local");
        DataStatisticsManager.levelEvent("7", 10, 20, "pass");
        DataStatisticsManager.ErrorLog("id1", "stimulate", "slot", "E1", "msg");
        // The three queries also pass straight through to native calls, last in the expected list,
        // and return true, 60 and a one-entry array.
        Assert.True(DataStatisticsManager.CanPlayAdsOfType("slot", 7));
        Assert.Equal(60, DataStatisticsManager.RwdBreaksTimeCnt());
        Assert.Single(DataStatisticsManager.AdsArrayWithSoltId(AdsType.Reward, "slot"));
        // The list must match exactly, so each call reaches native once, in call order. Argument
        // order can change: AdsEvent(name, "id1", "slot", "7") becomes statAdEvent(name, slot,
        // id1, 7).
        Assert.Equal(new[] {
            "statUserInfo(2, u, 7, )", "customEvent(code, v)", "statAdEvent(ShowRewardAd_local, slot, id1, 7)",
            "rewardAdSuccess(2, id1, slot, local)", "levelEvent(7, 10, 20, pass)", "SendErrorLog(id1, stimulate, slot, E1, msg)",
            "isPlayInterSititial(slot, 7)", "getADShowRewordADNOInterstitialTime()", "getAdArray(stimulate, slot)" }, TestGame.Native.Calls);

        // The three requests answer nothing at once. After one frame the time request succeeds
        // with Unix seconds from the last minute, while energy and config fail with their
        // messages.
        var got = new Dictionary<string, (bool ok, string v)>();
        DataStatisticsManager.synchronisedTime((ok, v) => got["time"] = (ok, v));
        DataStatisticsManager.getGameEnergyComplete((ok, v) => got["energy"] = (ok, v));
        DataStatisticsManager.getGameDictionary((ok, v) => got["config"] = (ok, v));
        Assert.Empty(got);
        Host.RunFrame();
        Assert.True(got["time"].ok);
        Assert.InRange(long.Parse(got["time"].v), DateTimeOffset.UtcNow.ToUnixTimeSeconds() - 60, DateTimeOffset.UtcNow.ToUnixTimeSeconds());
        Assert.Equal((false, "no energy server"), got["energy"]);
        Assert.Equal((false, "no config server"), got["config"]);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void No_network_refuses_the_show_and_logs_NSE_NONET()
    {
        TestGame.Start();
        // Without reachability the show is refused with NotNet after a frame. No callback or
        // adShow reaches anything, and the error log carries NSE_NONET.
        Host.Reachability = NetworkReachability.NotReachable;
        var h = new AdHandle();
        var results = new List<DisplayEnum>();
        AdsManager.DisplayAds(AdsType.Reward, "slot", 3, h, (e, name) => results.Add(e));
        Host.RunFrame();
        Assert.Equal(new[] { DisplayEnum.NotNet }, results);
        Assert.Empty(h.Got);
        Assert.Empty(TestGame.Calls("adShow"));
        Assert.Single(TestGame.Calls("SendErrorLog(slot_id, stimulate, slot, NSE_NONET, no net)"));
    }

    [Fact]
    public void Native_load_and_show_answers_reach_only_the_named_slot()
    {
        TestGame.Start();
        var a = new AdHandle();
        var b = new AdHandle();
        // Both slots get a load handle and a show, so the native messages below have a handle to
        // reach in each slot.
        foreach (var (slot, h) in new[] { ("a", a), ("b", b) })
        {
            AdsManager.CacheAds(AdsType.Reward, slot, h);
            AdsManager.DisplayAds(AdsType.Reward, slot, 1, h, (e, n) => { });
        }
        Host.RunFrame();
        // Callbacks from caching and showing are cleared, leaving only the replies to the messages
        // below.
        a.Got.Clear();
        b.Got.Clear();
        // Each message goes to the fenrirex_adshandle object as a
        // "name:slot;id:1;state:state;error:" string.
        void Send(string method, string slot, string state) =>
            UnityPlayer.UnitySendMessage("fenrirex_adshandle", method, "name:" + slot + ";id:1;state:" + state + ";error:");
        // Expected routing on AdvertisingShow: skip, showfail and click give Skip, ShowFail and
        // Click, and paused gives nothing. On AdvertisingLoad: loadover and loadfail give
        // LoadComplete and LoadFail, and showover gives nothing. close for slot c, which has no
        // handle, reaches neither a nor b.
        Send("AdvertisingShow", "a", "skip");
        Send("AdvertisingShow", "b", "showfail");
        Send("AdvertisingShow", "b", "click");
        Send("AdvertisingShow", "a", "paused");
        Send("AdvertisingShow", "c", "close");
        Send("AdvertisingLoad", "b", "loadover");
        Send("AdvertisingLoad", "a", "loadfail");
        Send("AdvertisingLoad", "a", "showover");
        Host.RunFrame();
        Assert.Equal(new[] { "Skip:a", "LoadFail:a" }, a.Got);
        Assert.Equal(new[] { "ShowFail:b", "Click:b", "LoadComplete:b" }, b.Got);
        Assert.Empty(Host.Errors);
    }
}

/// <summary>Scripts the game never calls, put on objects or called as a caller would.</summary>
public class UncalledScriptTests
{
    /// <summary>
    /// Passes when the straight-line distance is under the tolerance, and prints both points on
    /// failure.
    /// </summary>
    static void Near(Vector3 expected, Vector3 actual, float tolerance = 0.01f)
    {
        Assert.True(Vector3.Distance(expected, actual) < tolerance, "expected " + expected + " got " + actual);
    }

    [Fact]
    public void Basics_moves_both_cubes_by_minus2_2_0_and_back_forever()
    {
        TestGame.Start();
        // cubeA at (1,0,0) and cubeB at (0,1,3) move by (-2,2,0) over one second, reaching
        // (-1,2,0) and (-2,3,3), then return.
        Transform a = new GameObject("cubeA").transform, b = new GameObject("cubeB").transform;
        a.position = new Vector3(1, 0, 0);
        b.position = new Vector3(0, 1, 3);
        var basics = new GameObject("Basics").AddComponent<Basics>();
        basics.cubeA = a;
        basics.cubeB = b;
        Host.RunFrame(); // the engine calls Start on the next frame
        Near(new Vector3(1, 0, 0), a.position, 0.1f);
        Host.Wait(1);
        Near(new Vector3(-1, 2, 0), a.position);
        Near(new Vector3(-2, 3, 3), b.position);
        Host.Wait(0.25f); // on the way back, not restarted from the start
        Assert.True(Vector3.Distance(new Vector3(-1, 2, 0), a.position) < 0.5f, "cubeA " + a.position);
        Host.Wait(0.75f);
        // At 2 s both are home, and at 3 s cubeA is out again, so the motion repeats.
        Near(new Vector3(1, 0, 0), a.position, 0.1f);
        Near(new Vector3(0, 1, 3), b.position, 0.1f);
        Host.Wait(1);
        Near(new Vector3(-1, 2, 0), a.position);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void Sequences_moves_up_turns_squashes_slides_and_yoyos_four_times()
    {
        TestGame.Start();
        Transform t = new GameObject("target").transform;
        new GameObject("Sequences").AddComponent<Sequences>().target = t;
        Host.RunFrame();
        // After 1 s the target has risen to y 2, turned to 135 degrees and kept scale y 1. Its
        // sideways slide is underway, with x between 1 and 3.9.
        Host.Wait(1);
        Assert.Equal(2, t.position.y, 2);
        Assert.Equal(135, t.eulerAngles.y, 1);
        Assert.Equal(1, t.localScale.y, 1);
        Assert.InRange(t.position.x, 1, 3.9f);
        Host.Wait(1);
        // At 2 s it is squashed to 0.2 in y, at x 4 and still y 2.
        Assert.Equal(0.2f, t.localScale.y, 2);
        Assert.Equal(4, t.position.x, 2);
        Assert.Equal(2, t.position.y, 2);
        // At 4 s the yoyo has brought it back to the origin with its scale restored.
        Host.Wait(2);
        Near(Vector3.zero, t.position, 0.1f);
        Assert.Equal(1, t.localScale.y, 1);
        Host.Wait(5); // four loops end back at the start and stop there
        Near(Vector3.zero, t.position, 0.001f);
        Near(Vector3.one, t.localScale, 0.001f);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void Random_helpers_give_each_once_plus_extras_distinct_picks_and_distinct_ints()
    {
        // A fixed seed makes the draws repeatable from run to run.
        UnityEngine.Random.InitState(3);
        var all = new List<MapJson> { new MapJson { type = 1 }, new MapJson { type = 2 }, new MapJson { type = 3 } };
        var got = new List<MapJson>();
        // Asking for 5 items from 3 gives each at least once plus two more, all taken from the
        // list.
        Algorithm.RandomObject(5, all, got.Add);
        Assert.Equal(5, got.Count);
        Assert.All(all, m => Assert.Contains(m, got));
        Assert.All(got, m => Assert.Contains(m, all));
        var ten = Enumerable.Range(0, 10).Select(i => new MapJson { type = i }).ToList();
        got.Clear();
        // Asking for 9 from 10 gives 9 distinct items and leaves the source list's count at 10.
        Algorithm.RandomObject(9, ten, got.Add);
        Assert.Equal(9, got.Distinct().Count());
        Assert.Equal(10, ten.Count);
        // Over 100 draws getRandomObj returns each of the three items.
        Assert.Equal(3, Enumerable.Range(0, 100).Select(_ => Algorithm.getRandomObj(all)).Distinct().Count());
        // getlitIntbyDiff(3, 8, 5) gives five distinct ints from 3 to 7, so all of them in some
        // order.
        Assert.Equal(new[] { 3, 4, 5, 6, 7 }, Algorithm.getlitIntbyDiff(3, 8, 5).OrderBy(i => i));
    }

    [Fact]
    public void MapManager1_fills_the_slots_and_turns_the_board()
    {
        TestGame.Start();
        TestGame.Tap("mBtnStartGame");
        // The first board of the level is read by reflection from FightingManager's non-public
        // maps list.
        var prefab = ((List<MapManager>)Rules.Field(FightingManager.I, "maps"))[0];
        // Each call clones that board, adds MapManager1, and copies the fruitObjs and mtfFurits
        // fields from the clone's own MapManager into it.
        MapManager1 Board()
        {
            var m = UnityEngine.Object.Instantiate(prefab.gameObject).AddComponent<MapManager1>();
            foreach (string f in new[] { "fruitObjs", "mtfFurits" })
                typeof(MapManager1).GetField(f, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(m, Rules.Field(m.GetComponent<MapManager>(), f));
            return m;
        }
        var m1 = Board();
        GameObject board = m1.gameObject;
        // One fruit number per slot, 0 for empty. Slot 1 gets apple (1), slot 4 orange (5) and
        // slot 7 lemon (3), and each FruitItem's type is its number minus one.
        int[] json = { 0, 1, 0, 0, 5, 0, 0, 3, 0 };
        var map = new MapJson { type = 1, json = json.ToList() };
        m1.Init(map);
        Host.RunFrame();
        string[] fruit = { null, "apple", "kiwi", "lemon", "mango", "orange", "pineapple", "watermelon" };
        for (int i = 0; i < 9; i++)
        {
            Transform slot = board.transform.GetChild(i);
            Assert.Equal(json[i] > 0 ? 1 : 0, slot.childCount);
            if (json[i] > 0)
            {
                Assert.Equal(fruit[json[i]] + "(Clone)", slot.GetChild(0).name);
                Assert.Equal(json[i] - 1, slot.GetChild(0).GetComponent<FruitItem>().iType);
            }
        }
        Assert.False(m1.IsOver);
        Host.Wait(0.5f);
        float z1 = board.transform.localEulerAngles.z;
        Host.Wait(0.5f);
        float z2 = board.transform.localEulerAngles.z;
        // At 0.5 s the board has turned away from 0, and half a second later its angle has changed
        // again.
        Assert.InRange(z1, 1, 359);
        Assert.NotEqual(z1, z2, 0);

        // Init for a new map replaces the spin: the board then turns as a fresh one with the same pattern.
        var fresh = Board();
        // The same seed before each Init makes both boards draw the same spin.
        UnityEngine.Random.InitState(4);
        m1.Init(map);
        UnityEngine.Random.InitState(4);
        fresh.Init(map);
        float[] from = { board.transform.localEulerAngles.z, fresh.transform.localEulerAngles.z };
        Host.Wait(1f);
        // Maps an angle change into -180 to 180. From 350 to 10: (10 − 350) % 360 = −340, then
        // +540 gives 200, % 360 gives 200, and −180 gives 20.
        float Turned(float a, MapManager1 m) => ((m.transform.localEulerAngles.z - a) % 360 + 540) % 360 - 180;
        // Equal turns over one second, to one decimal place, show that m1's earlier spin was
        // replaced rather than added to.
        Assert.Equal(Turned(from[1], fresh), Turned(from[0], m1), 1);
        Assert.Empty(Host.Errors);
    }
}

/// <summary>The rules and branches the game rests on.</summary>
public class Rules
{
    /// <summary>
    /// Reads an instance field by name, public or not. An unknown name makes GetField return null,
    /// and the GetValue call then throws.
    /// </summary>
    internal static object Field(object o, string name) =>
        o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(o);

    /// <summary>
    /// Durability of the owned knife with that name, or null when none is owned.
    /// </summary>
    static string Dur(string knife) => UserDataUtil.owenWeapon.Find(w => w.name == knife)?.dur;

    /// <summary>
    /// Marks the current board over, sets the shot count and settles, then waits out the 4.1 s
    /// stage change. This ends a stage without throwing.
    /// </summary>
    static void ClearStage(int shots)
    {
        FightingManager f = FightingManager.I;
        f.mapManager.Over();
        f.thisShot = shots;
        f.Settlement();
        Host.Wait(4.1f);
    }

    [Fact]
    public void AddWeapon_adds_and_equips_sums_trials_keeps_max_and_makes_a_trial_permanent()
    {
        TestGame.Start();
        int actions = 0;
        // A new trial knife is added with its uses and equipped, and getNumOfDataProgress(0)
        // counts 1.
        UserDataUtil.AddWeapon("weapon2_1", "10", () => actions++);
        Assert.Equal("10", Dur("weapon2_1"));
        Assert.Equal("weapon2_1", UserDataUtil.useWeapon);
        Assert.Equal(1, UserDataUtil.getNumOfDataProgress(0));
        // Adding the same trial again sums the uses, 10 + 5 = 15, and leaves progress 0 at 1.
        UserDataUtil.AddWeapon("weapon2_1", "5", () => actions++);
        Assert.Equal("15", Dur("weapon2_1"));
        Assert.Equal(1, UserDataUtil.getNumOfDataProgress(0));
        // weapon1_0 is already permanent, so adding 10 uses keeps "max", yet the knife is still
        // equipped.
        UserDataUtil.AddWeapon("weapon1_0", "10", () => actions++);
        Assert.Equal("max", Dur("weapon1_0"));
        Assert.Equal("weapon1_0", UserDataUtil.useWeapon);
        // "max" makes the trial permanent, and a later trial add keeps "max". Two knives are
        // owned, and the action ran on all five calls.
        UserDataUtil.AddWeapon("weapon2_1", "max", () => actions++);
        UserDataUtil.AddWeapon("weapon2_1", "10", () => actions++);
        Assert.Equal("max", Dur("weapon2_1"));
        Assert.Equal(2, UserDataUtil.owenWeapon.Count);
        Assert.Equal(5, actions);
    }

    [Fact]
    public void Rank_tier_and_stars_at_the_borders_of_the_level_table()
    {
        TestGame.Start();
        // level.json: rank 1 has 3 tiers of 3 stars, rank 2 3×4, ... rank 6 5×5, rank 7 unbounded; a star every 4 levels
        foreach (var (level, dan, tier, stars, title) in new[] {
            (5, 1, 1, 1, "倔强青铜I"), (13, 1, 1, 3, "倔强青铜I"), (17, 1, 2, 1, "倔强青铜II"), (36, 1, 3, 2, "倔强青铜III"),
            (37, 2, 1, 0, "秩序白银I"), (137, 3, 4, 1, "荣耀黄金IV"), (428, 6, 5, 4, "至尊星曜V"), (429, 7, -1, 0, "水果王者"), (433, 7, -1, 1, "水果王者") })
        {
            // The expected values agree with stars earned = (level − 1) / 4. Level 17 earns 4:
            // rank 1 tier 1 holds 3, so tier 2 has 1. Level 37 earns 9, filling rank 1's 3 × 3, so
            // rank 2 opens at 0 stars.
            Assert.Equal(dan, LevelUtil.iDan(level, out int t, out int s));
            Assert.Equal((level, tier, stars), (level, t, s));
            // Rank 7 comes with tier -1, and its title carries no tier.
            Assert.Equal(title, LevelUtil.strDan(dan, t));
        }
    }

    [Fact]
    public void Lucky_draw_follows_the_weights_and_never_draws_a_zero_weight()
    {
        TestGame.Start();
        int[] w = LuckyUtil.luckyItems.Select(i => i.prob).ToArray();
        var n = new int[w.Length];
        // With 100000 draws, n[i] / 1000 is the percentage drawn. It must lie within 0.6 points of
        // the weight's share of the total.
        for (int k = 0; k < 100000; k++) n[LuckyUtil.getLuckyNum]++;
        for (int i = 0; i < w.Length; i++)
            Assert.True(Math.Abs(n[i] / 1000.0 - 100.0 * w[i] / w.Sum()) < 0.6, "prize " + i + " drawn " + n[i] / 1000.0 + "%, weight " + w[i] + " of " + w.Sum());
        // A table weighted 0, 10, 0, 10, 0 must draw only indices 1 and 3. The finally block
        // reloads the shipped lucky.json even when the assert fails.
        string shipped = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "data", "lucky.json"));
        try
        {
            LuckyUtil.InitData("{\"datas\":[{\"icon\":\"coin\",\"num\":1,\"prob\":0},{\"icon\":\"gem\",\"num\":1,\"prob\":10}," +
                "{\"icon\":\"coin\",\"num\":2,\"prob\":0},{\"icon\":\"gem\",\"num\":2,\"prob\":10},{\"icon\":\"coin\",\"num\":3,\"prob\":0}]}");
            Assert.Equal(new[] { 1, 3 }, Enumerable.Range(0, 2000).Select(_ => LuckyUtil.getLuckyNum).Distinct().OrderBy(i => i));
        }
        finally { LuckyUtil.InitData(shipped); }
    }

    [Fact]
    public void A_level_layout_comes_back_after_a_restart_also_for_a_level_reached_by_winning()
    {
        // Seeds 1 and 2 give the same level 1 boards across the restart.
        TestGame.Start(1);
        TestGame.Tap("mBtnStartGame");
        string[] before = GameTests.Boards();
        TestGame.Restart(2);
        TestGame.Tap("mBtnStartGame");
        Assert.Equal(before, GameTests.Boards());
        // Three one-shot clears win level 1. The level 2 layout, reached by winning rather than by
        // a fresh start, must also survive a restart with seed 3.
        for (int i = 0; i < 3; i++) ClearStage(1);
        Assert.Equal(2, UserDataUtil.userLv);
        before = GameTests.Boards();
        TestGame.Restart(3);
        TestGame.Tap("mBtnStartGame");
        Assert.Equal(before, GameTests.Boards());
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void Levels_past_603_wrap_around_the_map_table()
    {
        // 604 is one past 603, and 1206 is twice 603.
        foreach (int level in new[] { 604, 1206 })
        {
            // DeleteAll also removes any saved mapdata, so the level's maps come from the table.
            PlayerPrefs.DeleteAll();
            PlayerPrefs.SetInt("curLevel", level);
            TestGame.Restart();
            TestGame.Tap("mBtnStartGame");
            Assert.True(MapUtil.Prog == 3, "level " + level + ": " + MapUtil.Prog + " stages");
            // Each board must read as a type digit followed by nine slot codes from 0 to 7.
            Assert.All(GameTests.Boards(), b => Assert.Matches(@"^\d:([1-7]|0)(_[0-7]){8}$", b));
            Assert.Empty(Host.Errors);
        }
    }

    [Fact]
    public void Settlement_on_a_partial_board_resets_the_knife_and_on_a_miss_opens_the_fail_window()
    {
        TestGame.Start();
        TestGame.Tap("mBtnStartGame");
        TestGame.Tap("mBtnShoot");
        Host.Wait(1);
        FightingManager f = FightingManager.I;
        // One throw leaves the board uncleared. Settlement has put the knife back at the origin
        // and stayed on stage 0.
        Assert.True(f.thisShot > 0);
        Assert.False(f.mapManager.IsOver);
        Assert.Equal(Vector3.zero, Host.Find("FightingUI/knives/knife").transform.localPosition);
        Assert.Equal(0, f.mIProg);
        Assert.False(TestGame.IsOpen("FailedWindow"));
        // Settling with no hit opens the fail window one frame later.
        f.thisShot = 0;
        f.Settlement();
        Host.RunFrame();
        Assert.True(TestGame.IsOpen("FailedWindow"));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void Settlement_on_a_cleared_board_moves_to_the_next_stage_and_after_the_last_to_the_next_level()
    {
        TestGame.Start();
        // mapRwds lists 0 to 24 joined by underscores.
        UserDataUtil.mapRwds = string.Join("_", Enumerable.Range(0, 25));
        TestGame.Tap("mBtnStartGame");
        FightingManager f = FightingManager.I;
        MapManager first = f.mapManager;
        // A four-shot clear moves to stage 1 on a new, active board and hides the first. It adds 0
        // + 1 + 2 + 3 = 6 to the counter, and the level stays 1.
        ClearStage(4);
        Assert.Equal(1, f.mIProg);
        Assert.NotSame(first, f.mapManager);
        Assert.True(f.mapManager.gameObject.activeSelf);
        Assert.False(first.gameObject.activeSelf);
        Assert.Equal(0 + 1 + 2 + 3, MapUtil.iRwdCnt);
        Assert.Equal(1, UserDataUtil.userLv);
        // Stage 2 clears without the win window yet.
        ClearStage(1);
        Assert.False(TestGame.IsOpen("WinWindow"));
        // All 25 map rewards were drawn before: the draw starts a new round rather than hanging.
        var level = new System.Threading.Thread(() => ClearStage(1)) { IsBackground = true };
        level.Start();
        Assert.True(level.Join(20000));
        Assert.Equal(2, UserDataUtil.userLv);
        Assert.Equal(0, f.mIProg);
        Assert.True(TestGame.IsOpen("WinWindow"));
        // After the new round mapRwds holds a single entry.
        Assert.Single(UserDataUtil.mapRwds.Split('_'));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void Sign_in_is_allowed_once_a_calendar_day()
    {
        TestGame.Start();
        // A sign time at today's midnight counts as signed today, so the claim is refused and the
        // count stays 0.
        UserDataUtil.lastSignTime = GlobalConst.ConvertDateTimeToInt(DateTime.Today);
        TestGame.Tap("mBtnSign");
        Assert.Equal("sign_done", TestGame.Sprite("SignWindow/mBtnGet/mImgGet"));
        TestGame.Tap("SignWindow/mBtnGet");
        Assert.False(TestGame.IsOpen("GetRewardWindow"));
        Assert.Equal(0, UserDataUtil.signCnt);
        TestGame.Tap("SignWindow/mBtnClose");

        // One second before midnight falls on yesterday, so claiming is allowed.
        UserDataUtil.lastSignTime = GlobalConst.ConvertDateTimeToInt(DateTime.Today.AddSeconds(-1));
        TestGame.Tap("mBtnSign");
        Assert.Equal("sign_can", TestGame.Sprite("SignWindow/mBtnGet/mImgGet"));
        TestGame.Tap("SignWindow/mBtnGet");
        Assert.True(TestGame.IsOpen("GetRewardWindow"));
        Assert.Equal(1, UserDataUtil.signCnt);
        // The stored sign time now falls on today's date.
        Assert.Equal(DateTime.Today, GlobalConst.ConvertLongToDateTime(UserDataUtil.lastSignTime).Date);
        // A second tap on the claim in the same window leaves the count at 1.
        TestGame.Tap("SignWindow/mBtnGet");
        Assert.Equal(1, UserDataUtil.signCnt);
        TestGame.Tap("GetRewardWindow/mBtnGet");
        Host.Wait(2.5f);

        // Day 4 lends a knife of pool 2 for 10 throws; a second tap on the claim gives nothing more.
        UserDataUtil.signCnt = 3;
        UserDataUtil.lastSignTime = GlobalConst.ConvertDateTimeToInt(DateTime.Today.AddSeconds(-1));
        TestGame.Tap("mBtnSign");
        TestGame.Tap("SignWindow/mBtnGet");
        TestGame.Tap("GetRewardWindow/mBtnGet");
        // A raw Host.Tap repeats the claim at once. Exactly one pool 2 knife with 10 uses may
        // result.
        Host.Tap("GetRewardWindow/mBtnGet");
        Host.Wait(1.5f);
        Assert.Single(UserDataUtil.owenWeapon, w => w.name.StartsWith("weapon2_") && w.dur == "10");
        TestGame.Tap("SignWindow/mBtnClose");

        // After the seventh day no day is left to claim.
        UserDataUtil.signCnt = 7;
        UserDataUtil.lastSignTime = GlobalConst.ConvertDateTimeToInt(DateTime.Today.AddSeconds(-1));
        TestGame.Tap("mBtnSign");
        Assert.Equal("sign_done", TestGame.Sprite("SignWindow/mBtnGet/mImgGet"));
        TestGame.Tap("SignWindow/mBtnGet");
        Assert.False(TestGame.IsOpen("GetRewardWindow"));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void The_shop_refuses_a_buy_it_cannot_afford()
    {
        // A fresh save one coin and one gem short of the 1500 and 200 prices.
        PlayerPrefs.DeleteAll();
        PlayerPrefs.SetInt("coin", 1499);
        PlayerPrefs.SetInt("diamond", 199);
        TestGame.Restart();
        TestGame.Tap("mBtnEquip");
        TestGame.Tap("EquipScreen/mBtnGet");
        Host.Wait(2);
        Assert.Equal(1499, UserDataUtil.coin);
        // The refused buy leaves exactly one knife owned.
        Assert.Single(UserDataUtil.owenWeapon);
        UserDataUtil.coin = 1500;
        TestGame.Tap("EquipScreen/mBtnGet");
        Host.Wait(2);
        // Exactly 1500 is enough and leaves 0 coins. The bought page 0 knife is permanent and
        // equipped.
        Assert.Equal(0, UserDataUtil.coin);
        WeaponSaveData bought = UserDataUtil.owenWeapon[1];
        Assert.StartsWith("weapon1_", bought.name);
        Assert.Equal("max", bought.dur);
        Assert.Equal(bought.name, UserDataUtil.useWeapon);

        // The pages follow the finger over the whole drag, also when they sit at the local origin.
        Transform pages = Host.Find("EquipScreen/mTfMove").transform;
        // Two drags of -50 from the local origin move the pages to -100.
        pages.localPosition = Vector3.zero;
        var item = pages.GetChild(0).GetChild(0).GetComponent<EquipItem>();
        var move = new UnityEngine.EventSystems.PointerEventData { delta = new Vector2(-50, 0) };
        item.OnDrag(move);
        item.OnDrag(move);
        Assert.Equal(-100f, pages.localPosition.x);
        item.OnEndDrag(move);
        // One more drag reaches the gem page, where the price reads 200.
        Assert.Null(Host.Drag("EquipScreen/mTfMove/0/0", -100));
        Assert.Equal("200", TestGame.Text("EquipScreen/mBtnGet/mTxtCurNum"));
        TestGame.Tap("EquipScreen/mBtnGet");
        Host.Wait(2);
        // With 199 gems the buy is refused, and two knives remain.
        Assert.Equal(199, UserDataUtil.diamond);
        Assert.Equal(2, UserDataUtil.owenWeapon.Count);

        // With every knife of the page owned there is nothing to buy, and the gems stay.
        UserDataUtil.diamond = 200;
        // Owning weapon3_0 to weapon3_3 leaves nothing to buy. The 200 gems stay, and six knives
        // are owned: two before plus four.
        for (int i = 0; i < 4; i++) UserDataUtil.AddWeapon("weapon3_" + i, "max");
        TestGame.Tap("EquipScreen/mBtnGet");
        Host.Wait(2);
        Assert.Equal((200, 6), (UserDataUtil.diamond, UserDataUtil.owenWeapon.Count));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void Currency_shows_thousands_as_k_from_100000()
    {
        PlayerPrefs.DeleteAll();
        PlayerPrefs.SetInt("coin", 123456);
        PlayerPrefs.SetInt("diamond", 99999);
        TestGame.Restart();
        // 123456 shows as 123k, while 99999, below 100000, shows in full.
        Assert.Equal("123k", TestGame.Text("MainUI/currencyItem/mTxtCoinNum"));
        Assert.Equal("99999", TestGame.Text("MainUI/currencyItem/mTxtGemNum"));
        Assert.Empty(Host.Errors);
    }
}
