/*
 * Plays the game through Host and TestGame the way a player would. Each test starts or restarts
 * the game, taps objects by path, and moves time on with Host.Wait or Host.RunFrame. It then
 * checks what the scene, PlayerPrefs, UserDataUtil and the recorded native calls show. Saves that
 * must be in place at load are written between TestGame.Start and TestGame.Restart, so the game
 * reads them on its next load. Small helpers read the scene, and Boards turns each stage board
 * into a code that can be matched against mapdata.json or across restarts. Every test ends by
 * asserting that Host.Errors is empty.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>One test for each thing the game does, driven through the host as the console does.</summary>
public class GameTests
{
    /// <summary>
    /// Fruit names in fruit-number order: index 0 is fruit 1. A slot holding "lemon" therefore
    /// codes as 3 in Boards, and Array.IndexOf(Fruits, name) gives the zero-based index passed to
    /// getColor.
    /// </summary>
    static readonly string[] Fruits = { "apple", "kiwi", "lemon", "mango", "orange", "pineapple", "watermelon" };

    /// <summary>
    /// Returns the direct children of the node at path, in sibling order, as an array so tests can
    /// count, index or compare them.
    /// </summary>
    static Transform[] Children(string path)
    {
        Transform t = Host.Find(path).transform;
        return Enumerable.Range(0, t.childCount).Select(t.GetChild).ToArray();
    }

    /// <summary>
    /// Instantiated objects carry a "(Clone)" suffix. Removing it lets tests compare against plain
    /// names such as fruit names, "NumAnimator" or "Eff_...".
    /// </summary>
    static string Name(Transform t) { return t.name.Replace("(Clone)", ""); }

    /// <summary>The game's own spelling of a fruit in prefs keys and effect names.</summary>
    static string Kivi(string fruit) { return fruit.Replace("kiwi", "kivi"); }

    /// <summary>Each stage board of the fight as "type:slots", slots coded like mapdata (fruit number or 0).</summary>
    internal static string[] Boards()
    {
        // Character 3 of each board's name is its type, so "map2" gives '2'. Each slot codes as 0
        // when empty, or as its fruit's position in Fruits plus one. A type 2 board with slots
        // empty, apple and lemon reads "2:0_1_3". A name missing from Fruits gets IndexOf -1 and
        // so also codes as 0.
        return Children("mtfPointMap").Select(m => Name(m)[3] + ":" + string.Join("_", Enumerable.Range(0, m.childCount)
            .Select(i => m.GetChild(i)).Select(s => s.childCount == 0 ? 0 : Array.IndexOf(Fruits, Name(s.GetChild(0))) + 1))).ToArray();
    }

    /// <summary>Skips stages; three pass the level.</summary>
    static void PassLevel(int stages = 3)
    {
        // Each tap on mBtnNext skips the current stage. The 4.1 s wait outlasts the stage change,
        // so the next tap lands on the next board.
        for (int i = 0; i < stages; i++) { TestGame.Tap("mBtnNext"); Host.Wait(4.1f); }
    }

    static void ThrowUntilMiss()
    {
        // Throws at most 30 times, 0.7 s apart, and stops as soon as the fail window opens. The
        // cap keeps the loop finite, and the assert then fails the test if no throw ever missed.
        for (int i = 0; i < 30 && !TestGame.IsOpen("FailedWindow"); i++) { TestGame.Tap("mBtnShoot"); Host.Wait(0.7f); }
        Assert.True(TestGame.IsOpen("FailedWindow"));
    }

    static void StartWithSave(params (string key, int value)[] prefs)
    {
        // Starts the game, writes each pair as an int pref, then restarts so the game loads with
        // those values.
        TestGame.Start();
        foreach (var (key, value) in prefs) PlayerPrefs.SetInt(key, value);
        TestGame.Restart();
    }

    [Fact]
    public void Start_shows_the_saved_game_on_the_menu()
    {
        // Checks the fresh-save menu first, so the later check shows the title and stars really
        // change with the saved level.
        TestGame.Start();
        Assert.Equal(("初学乍练", "dan1"), (TestGame.Text("levelItem/mTxtLv"), TestGame.Sprite("levelItem/mImgIcon")));
        PlayerPrefs.SetInt("coin", 1234);
        PlayerPrefs.SetInt("diamond", 56);
        PlayerPrefs.SetInt("curLevel", 17);
        UserDataUtil.AddWeapon("weapon2_1", "max");
        // The restart makes the game load the coins, gems, level and permanent knife written just
        // above.
        TestGame.Restart();

        Assert.True(TestGame.IsOpen("MainUI"));
        Assert.Equal(("1234", "56"), (TestGame.Text("MainUI/currencyItem/mTxtCoinNum"), TestGame.Text("MainUI/currencyItem/mTxtGemNum")));
        // Level 17 shows a new title but keeps the dan1 icon, and exactly one of the three stars
        // is lit.
        Assert.Equal(("倔强青铜II", "dan1"), (TestGame.Text("levelItem/mTxtLv"), TestGame.Sprite("levelItem/mImgIcon")));
        Assert.Equal(new[] { "star_on", "star_off", "star_off" }, Children("levelItem/starItems").Select(s => s.GetComponent<Image>().overrideSprite.name));
        Assert.Equal("weapon2_1", TestGame.Sprite("MainUI/mImgKnife"));
        Assert.Equal("第17关", TestGame.Text("MainUI/progressItem/mTextLv"));
        Assert.Single(TestGame.Calls("initSdk("));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void Play_builds_the_level_and_keeps_its_layout_across_a_restart()
    {
        TestGame.Start();
        // Starting play swaps the menu for the fighting screen and reports statUserInfo twice,
        // with codes 0 and 4, both at level 1.
        TestGame.Tap("mBtnStartGame");
        Assert.True(TestGame.IsOpen("FightingUI") && !TestGame.IsOpen("MainUI"));
        Assert.Equal(new[] { "statUserInfo(0, , 1, )", "statUserInfo(4, , 1, )" }, TestGame.Calls("statUserInfo("));
        string[] boards = Boards();
        // Each board's slot code must appear verbatim as a map entry of its own type in the
        // shipped mapdata.json, so every stage is one of the file's layouts.
        string mapdata = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "data", "mapdata.json"));
        Assert.Equal(new[] { '1', '2', '3' }, boards.Select(b => b[0]));
        Assert.All(boards, b => Assert.Contains("{\"type\":" + b[0] + ",\"maps\":\"" + b.Substring(2) + "\"}", mapdata));
        // Only the first stage's board is active when play begins.
        Assert.True(TestGame.IsOpen("mtfPointMap/map1") && !TestGame.IsOpen("mtfPointMap/map2") && !TestGame.IsOpen("mtfPointMap/map3"));

        // A restart with another random seed must rebuild the very same boards, so the level's
        // layout does not depend on a fresh random draw.
        TestGame.Restart(seed: 2);
        TestGame.Tap("mBtnStartGame");
        Assert.Equal(boards, Boards());
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void Throw_cuts_fruit_and_wears_a_trial_knife_out()
    {
        TestGame.Start();
        // A trial knife with two uses is added and, as AddWeapon does, equipped. The restart loads
        // it.
        UserDataUtil.AddWeapon("weapon2_0", "2");
        TestGame.Restart();
        TestGame.Tap("mBtnStartGame");
        // Slot 4 of the first board is read before the throw, because the checks below expect the
        // throw to cut that fruit.
        string centre = Name(Host.Find("mtfPointMap/map1/4").transform.GetChild(0));
        TestGame.Tap("mBtnShoot");
        Host.Wait(0.3f);
        // Total cuts over all fruits, read from the per-fruit "cut_" prefs, which use the game's
        // "kivi" spelling.
        int cuts = Fruits.Sum(f => PlayerPrefs.GetInt("cut_" + Kivi(f)));
        Assert.InRange(PlayerPrefs.GetInt("cut_" + Kivi(centre)), 1, cuts);
        // One number popup appears per cut, labelled +1, +2 and so on up to the total, in child
        // order.
        Assert.Equal(Enumerable.Range(1, cuts).Select(i => "+" + i), Children("AnimatorMgr").Where(c => Name(c) == "NumAnimator").Select(c => c.GetChild(0).GetComponent<Text>().text));
        // The effect name is "Eff_" plus the fruit with its first letter raised, so "kiwi" gives
        // "Eff_Kivi".
        Assert.Contains(Children("EffectMgr"), e => Name(e) == "Eff_" + char.ToUpper(centre[0]) + Kivi(centre).Substring(1));
        Assert.Contains(Children("AnimatorMgr"), a => Name(a) == "FruitAnimator" && a.GetChild(0).GetComponent<Image>().overrideSprite.name == centre);
        // After 1.2 s there is one progress bar per cut in mtfGrid, and one of them has the centre
        // fruit's colour.
        Host.Wait(1.2f);
        Assert.Equal(cuts, Children("mtfGrid").Length);
        Assert.Contains(Children("mtfGrid"), bar => bar.GetComponent<Image>().color.Equals(SpriteManager.I.getColor(Array.IndexOf(Fruits, centre))));
        // The first throw took the trial knife from two uses to one.
        Assert.Equal("1", UserDataUtil.owenWeapon.Single(w => w.name == "weapon2_0").dur);
        Assert.Equal("weapon2_0", TestGame.Sprite("FightingUI/knives/knife"));

        // The second throw spends the last use. The knife leaves the owned list, and weapon1_0
        // becomes both the equipped knife and the one on screen.
        TestGame.Tap("mBtnShoot");
        Assert.DoesNotContain(UserDataUtil.owenWeapon, w => w.name == "weapon2_0");
        Assert.Equal(("weapon1_0", "weapon1_0"), (UserDataUtil.useWeapon, TestGame.Sprite("FightingUI/knives/knife")));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void Triple_knife_charges_come_from_an_ad_and_are_spent_per_throw()
    {
        TestGame.Start();
        // Stage 1 is one vertical line of fruit, so the triple throw clears it.
        PlayerPrefs.SetString("mapdata", "{\"level\":1,\"maps\":[{\"type\":1,\"idx\":0},{\"type\":1,\"idx\":0},{\"type\":1,\"idx\":0}]}");
        TestGame.Restart();
        TestGame.Tap("mBtnStartGame");
        // The first tap opens the get window, and closing it must give no charges.
        TestGame.Tap("mBtnThree");
        TestGame.Tap("ThreeKnifeGetWindow/mBtnClose");
        Assert.False(TestGame.IsOpen("ThreeKnifeGetWindow"));
        TestGame.Tap("mBtnThree");
        TestGame.Tap("ThreeKnifeGetWindow/mBtnGet");
        // The reward ad completes one frame after it starts, so a frame runs before the three
        // charges and the closed window can be seen.
        Host.RunFrame();
        Assert.Single(TestGame.Calls("statAdEvent(ShowRewardAd_local, "));
        Assert.Equal((3, "3", false), (UserDataUtil.threeCnt, TestGame.Text("mTxtThree"), TestGame.IsOpen("ThreeKnifeGetWindow")));

        // With charges held, the triple tap shows three knives.
        TestGame.Tap("mBtnThree");
        Assert.Equal(3, Children("FightingUI/knives").Count(k => k.gameObject.activeSelf));
        TestGame.Tap("mBtnShoot");
        Host.Wait(0.3f);
        // After 0.3 s all three knives have flown above y 500.
        Assert.All(Children("FightingUI/knives"), k => Assert.True(k.localPosition.y > 500));
        Assert.Equal((2, "2"), (UserDataUtil.threeCnt, TestGame.Text("mTxtThree")));

        // After the cleared stage's delay the next stage begins. The three knives are back at y 0
        // with x at 0, -120 and 120. A hidden or still-moving knife would read NaN and fail the
        // compare.
        Host.Wait(4.7f);
        Assert.Equal(1, FightingManager.I.mIProg);
        Assert.Equal(new[] { 0f, -120f, 120f }, Children("FightingUI/knives").Select(k => k.gameObject.activeSelf && k.localPosition.y == 0 ? k.localPosition.x : float.NaN));
        TestGame.Tap("mBtnShoot");
        Host.Wait(0.3f);
        Assert.All(Children("FightingUI/knives"), k => Assert.True(k.localPosition.y > 500));
        // Each triple throw spends one charge: 3, then 2, then 1, and the label follows.
        Assert.Equal((1, "1"), (UserDataUtil.threeCnt, TestGame.Text("mTxtThree")));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void Skip_counts_as_a_three_cut_clear()
    {
        TestGame.Start();
        TestGame.Tap("mBtnStartGame");
        TestGame.Tap("mBtnNext");
        // Skipping adds 0 + 1 + 2 = 3 to the counter, the same sum a three-cut clear adds. Rules
        // shows a four-cut clear adding 0 + 1 + 2 + 3.
        Assert.Equal(0 + 1 + 2, MapUtil.iRwdCnt);
        Host.Wait(4.1f);
        Assert.True(TestGame.IsOpen("mtfPointMap/map2") && !TestGame.IsOpen("mtfPointMap/map1"));
        // After one of three stages the progress bar is 100 wide, compared to one decimal place.
        Assert.Equal(100f, Host.Find("FightingUI/progressItem/mImgProg").GetComponent<Image>().rectTransform.sizeDelta.x, 1);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void Back_returns_to_a_refreshed_menu()
    {
        TestGame.Start();
        // A one-use trial knife is equipped, so the first throw uses it up before the return to
        // the menu.
        UserDataUtil.AddWeapon("weapon2_0", "1");
        TestGame.Restart();
        TestGame.Tap("mBtnStartGame");
        TestGame.Tap("mBtnShoot");
        TestGame.Tap("mBtnMain");
        Assert.True(TestGame.IsOpen("MainUI") && !TestGame.IsOpen("FightingUI"));
        // The menu shows the fallback weapon1_0, so it redraws its knife on return rather than
        // keeping the old one.
        Assert.Equal("weapon1_0", TestGame.Sprite("MainUI/mImgKnife"));
        TestGame.Tap("mBtnStartGame");
        // Across both starts of play only one statUserInfo call with code 0 is recorded.
        Assert.Single(TestGame.Calls("statUserInfo(0, "));
        Assert.Empty(Host.Errors);
    }

    [Theory]
    [InlineData(0, "FailedWindow/mObj1/mBtnNo", 2)]
    [InlineData(2, "FailedWindow/mObj2/mBtnGetReward", 2)]
    [InlineData(2, "FailedWindow/mBtnDouble", 4)]
    public void Fail_window_pays_the_reward_counter_and_returns_to_the_menu(int skips, string button, int factor)
    {
        TestGame.Start();
        TestGame.Tap("mBtnStartGame");
        // Skipped stages give the counter something to pay. Each skip adds 3, hence the lower
        // bound of 3 × skips.
        PassLevel(skips);
        ThrowUntilMiss();
        int counter = MapUtil.iRwdCnt;
        Assert.True(counter >= 3 * skips);
        Assert.Single(TestGame.Calls("levelEvent(1, "), c => c.EndsWith("FAILURE)"));
        TestGame.Tap(button);
        // Buttons that pay double are tapped twice, yet the payout below stays 2 × counter, so the
        // second tap adds nothing.
        if (factor == 2) TestGame.Tap(button);
        Host.Wait(3.5f);
        // Coins paid are factor × counter. A counter of 6 pays 12 through either doubling button,
        // or 24 through mBtnDouble.
        Assert.Equal(factor * counter, PlayerPrefs.GetInt("coin"));
        Assert.True(TestGame.IsOpen("MainUI") && !TestGame.IsOpen("FailedWindow"));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void Fail_window_revive_resets_the_knives_and_play_goes_on()
    {
        TestGame.Start();
        TestGame.Tap("mBtnStartGame");
        ThrowUntilMiss();
        // One frame runs after the revive tap. Then the fighting screen is back, the fail window
        // is closed, and the knife sits at y 0.
        TestGame.Tap("FailedWindow/mBtnRecive");
        Host.RunFrame();
        Assert.True(TestGame.IsOpen("FightingUI") && !TestGame.IsOpen("FailedWindow"));
        Assert.Equal(0f, Host.Find("FightingUI/knives/knife").transform.localPosition.y);
        Assert.Empty(Host.Errors);
    }

    [Theory]
    [InlineData("WinWindow/mBtnRwd", 2)]
    [InlineData("WinWindow/mBtnDouble", 4)]
    public void Win_window_shows_the_map_reward_and_pays_then_opens_the_wheel(string button, int factor)
    {
        TestGame.Start();
        TestGame.Tap("mBtnStartGame");
        // Two skips and a third tap on next finish the level.
        PassLevel(2);
        TestGame.Tap("mBtnNext");
        Host.Wait(2f);
        // The sprite is "reward" plus mapRwds as it stands once the level ends. The same sprite
        // must appear on the fighting screen at 2 s and in the win window.
        string reward = "reward" + UserDataUtil.mapRwds;
        Assert.Equal(reward, TestGame.Sprite("FightingUI/mImgJuc"));
        Host.Wait(2.1f);
        Assert.True(TestGame.IsOpen("WinWindow") && !TestGame.IsOpen("UnLockLevelWindow"));
        // The level counter already reads 2 when the win window opens.
        Assert.Equal((2, "第2关"), (UserDataUtil.userLv, TestGame.Text("FightingUI/progressItem/mTextLv")));
        Assert.Equal(reward, TestGame.Sprite("WinWindow/mImgIcons"));
        Assert.Single(TestGame.Calls("levelEvent("), c => c.EndsWith("PASS)"));
        TestGame.Tap(button);
        Host.Wait(2.5f);
        // Three skipped stages give a counter of 9, so mBtnRwd pays 18 and mBtnDouble pays 36.
        Assert.Equal(factor * 9, PlayerPrefs.GetInt("coin"));
        Assert.True(TestGame.IsOpen("LuckySpin") && !TestGame.IsOpen("WinWindow"));
        Assert.Empty(Host.Errors);
    }

    /// <summary>
    /// Spins once with the given button. Then checks that coins, gems and permanent knives each
    /// grew by exactly the prize the wheel stopped on.
    /// </summary>
    static void SpinPays(string button)
    {
        int coin = UserDataUtil.coin, gem = UserDataUtil.diamond, knives = UserDataUtil.owenWeapon.Count;
        TestGame.Tap(button);
        // mBtnStart gets a second, raw Host.Tap straight away. The checks below then show the spin
        // still paid only one prize.
        if (button.EndsWith("mBtnStart")) Host.Tap(button);
        Host.Wait(6f);
        // Of the six sectors, the one highest on screen after 6 s is taken as the prize, and its
        // label is child 1.
        string prize = Enumerable.Range(0, 6).Select(i => Host.Find("LuckySpin/mTfZQ/" + i))
            .OrderBy(g => g.transform.position.y).Last().transform.GetChild(1).GetComponent<Text>().text;
        // Coin and gem labels carry the amount after a three-character prefix, parsed with
        // Substring(3). Any other prize leaves that currency unchanged.
        Assert.Equal(coin + (prize.StartsWith("金币x") ? int.Parse(prize.Substring(3)) : 0), UserDataUtil.coin);
        Assert.Equal(gem + (prize.StartsWith("钻石x") ? int.Parse(prize.Substring(3)) : 0), UserDataUtil.diamond);
        Assert.Equal(knives + (prize == "永久" ? 1 : 0), UserDataUtil.owenWeapon.Count(w => w.dur == "max"));
    }

    [Fact]
    public void Lucky_wheel_pays_the_prize_it_stops_on()
    {
        TestGame.Start();
        TestGame.Tap("mBtnStartGame");
        // Passing the level and taking the plain reward opens the wheel after 2.5 s.
        PassLevel();
        TestGame.Tap("WinWindow/mBtnRwd");
        Host.Wait(2.5f);
        SpinPays("LuckySpin/mBtnStart");
        SpinPays("LuckySpin/mBtnAgain");
        SpinPays("LuckySpin/mBtnAgain");
        // By now exactly two adShow calls are recorded, and rotary_draw has counted all three
        // spins.
        Assert.Equal(2, TestGame.Calls("adShow(").Length);
        Assert.Equal(3, PlayerPrefs.GetInt("rotary_draw"));
        TestGame.Tap("LuckySpin/mBtnNo");
        Assert.False(TestGame.IsOpen("LuckySpin"));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void Rank_unlock_names_the_new_tier_then_opens_the_win_window()
    {
        // Level 4 passes to level 5, tier 1 of rank 1 in the table Rules checks. The unlock window
        // shows first, and the win window waits for its confirm.
        StartWithSave(("curLevel", 4));
        TestGame.Tap("mBtnStartGame");
        PassLevel();
        Assert.False(TestGame.IsOpen("WinWindow"));
        Assert.Equal(("恭喜达到倔强青铜I", "dan1"), (TestGame.Text("UnLockLevelWindow/mTxtLv"), TestGame.Sprite("UnLockLevelWindow/mImgDan")));
        Assert.Equal("1_1", UserDataUtil.userDan);
        TestGame.Tap("UnLockLevelWindow/mBtnSure");
        Assert.True(TestGame.IsOpen("WinWindow") && !TestGame.IsOpen("UnLockLevelWindow"));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void Sign_in_pays_today_once()
    {
        // A saved count of 2 means days 1 and 2 are claimed. Their masks show, day 3 has none, and
        // the button is claimable.
        StartWithSave(("signcnt", 2));
        TestGame.Tap("mBtnSign");
        Assert.Equal(Enumerable.Range(1, 7).Select(d => "第" + d + "天"), Enumerable.Range(1, 7).Select(i => TestGame.Text("SignWindow/" + i + "/mTxtTitle")));
        Assert.Equal(new[] { true, true, false }, new[] { 1, 2, 3 }.Select(i => TestGame.IsOpen("SignWindow/" + i + "/mObjMask")));
        Assert.Equal("sign_can", TestGame.Sprite("SignWindow/mBtnGet/mImgGet"));
        // Day 3 pays 300 coins. After the reward window closes, the count is 3 and both windows
        // are shut.
        TestGame.Tap("SignWindow/mBtnGet");
        Assert.Equal("金币x300\n", TestGame.Text("GetRewardWindow/mTxtDesc"));
        TestGame.Tap("GetRewardWindow/mBtnGet");
        Host.Wait(2.5f);
        int coins = UserDataUtil.coin;
        Assert.True(coins >= 300 && UserDataUtil.signCnt == 3, coins + " coins, day " + UserDataUtil.signCnt);
        Assert.False(TestGame.IsOpen("GetRewardWindow") || TestGame.IsOpen("SignWindow"));

        // A second claim on the same day is refused. Day 3 stays masked, the button shows done, no
        // reward window opens, and coins and count are unchanged.
        TestGame.Tap("mBtnSign");
        Assert.True(TestGame.IsOpen("SignWindow/3/mObjMask"));
        Assert.Equal("sign_done", TestGame.Sprite("SignWindow/mBtnGet/mImgGet"));
        TestGame.Tap("SignWindow/mBtnGet");
        Assert.False(TestGame.IsOpen("GetRewardWindow"));
        Assert.Equal((coins, 3), (UserDataUtil.coin, UserDataUtil.signCnt));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void Achievements_count_wheel_triple_video_and_level_and_pay_a_reached_tier()
    {
        // One triple charge is saved so a triple throw can be made later without getting charges
        // first.
        StartWithSave(("three", 1));
        TestGame.Tap("mBtnStartGame");
        PassLevel();
        TestGame.Tap("WinWindow/mBtnDouble");
        Host.Wait(2.5f);
        TestGame.Tap("LuckySpin/mBtnStart");
        Host.Wait(6f);
        TestGame.Tap("LuckySpin/mBtnNo");
        TestGame.Tap("mBtnThree");
        TestGame.Tap("mBtnShoot");
        Host.Wait(2f);
        TestGame.Tap("mBtnMain");
        int coin = UserDataUtil.coin;
        TestGame.Tap("mBtnAchive");

        // The window lists 13 achievements. The first four track wheel spins, triple throws,
        // videos and levels, and each stands at 1/1 with 50 coins to claim.
        Assert.Equal(13, Children("AchieveWindow/mTfGrid").Length);
        string[] titles = { "累计转盘抽奖1次", "累计使用三叉戟1次", "累计观看视频1次", "累计解锁关卡1次" };
        for (int g = 1; g <= 4; g++)
        {
            Assert.Equal((titles[g - 1], "1/1", "50"), (TestGame.Text($"mTfGrid/{g}/mTxtTitle"), TestGame.Text($"mTfGrid/{g}/mTxtProg"), TestGame.Text($"mTfGrid/{g}/mTxtRwdNum")));
            Assert.True(TestGame.IsOpen($"mTfGrid/{g}/mBtnGet"));
        }
        // Claiming the first pays its 50 coins and moves it to its next goal of 10. Progress
        // carries over as 1/10 and the claim button hides.
        TestGame.Tap("mTfGrid/1/mBtnGet");
        Host.Wait(1f);
        Assert.Equal(coin + 50, UserDataUtil.coin);
        Assert.Equal(("累计转盘抽奖10次", "1/10", false), (TestGame.Text("mTfGrid/1/mTxtTitle"), TestGame.Text("mTfGrid/1/mTxtProg"), TestGame.IsOpen("mTfGrid/1/mBtnGet")));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void Knife_shop_pages_equips_buys_and_lends_a_trial_knife()
    {
        TestGame.Start();
        // Sets 1600 coins and one more permanent knife. weapon1_0 is re-equipped because AddWeapon
        // equips what it adds.
        PlayerPrefs.SetInt("coin", 1600);
        UserDataUtil.AddWeapon("weapon1_2", "max");
        UserDataUtil.useWeapon = "weapon1_0";
        TestGame.Restart();
        TestGame.Tap("mBtnEquip");
        // Page 0 sells for 1500 coins.
        Assert.Equal(("金币购买", "1500", "coin"), (TestGame.Text("mTxtTitle"), TestGame.Text("mTxtCurNum"), TestGame.Sprite("mImgCurIcon")));
        Assert.Equal("weapon1_0", TestGame.Sprite("EquipScreen/mImgShow"));
        // Paths are mTfMove/page/item. Choosing item 2 of page 0 equips weapon1_2 and shows it.
        TestGame.Tap("mTfMove/0/2/mBtnChoose");
        Assert.Equal(("weapon1_2", "weapon1_2"), (UserDataUtil.useWeapon, TestGame.Sprite("EquipScreen/mImgShow")));

        // Buying takes 1500 of the 1600 coins, leaving 100. It equips a knife of page 0 other than
        // the weapon1_2 already held, and shows it.
        TestGame.Tap("EquipScreen/mBtnGet");
        Host.Wait(1.5f);
        string bought = UserDataUtil.useWeapon;
        Assert.Equal((100, "100"), (UserDataUtil.coin, TestGame.Text("EquipScreen/currencyItem/mTxtCoinNum")));
        Assert.Matches("^weapon1_[013]$", bought);
        Assert.Equal(bought, TestGame.Sprite("EquipScreen/mImgShow"));

        // Two leftward drags of 200 move two pages on, to the page sold for 200 gems.
        Assert.Null(Host.Drag("mTfMove/0/0", -200));
        Assert.Null(Host.Drag("mTfMove/0/0", -200));
        Assert.Equal(("钻石购买", "200", "gem"), (TestGame.Text("mTxtTitle"), TestGame.Text("mTxtCurNum"), TestGame.Sprite("mImgCurIcon")));
        // The video lends one pool-3 knife with 10 uses and equips it. Its item, found by the last
        // digit of its name, shows the trial count.
        TestGame.Tap("EquipScreen/mBtnVideo");
        Host.Wait(1.5f);
        var trial = UserDataUtil.owenWeapon.Single(w => w.name.StartsWith("weapon3_"));
        Assert.Equal((trial.name, "10"), (UserDataUtil.useWeapon, trial.dur));
        Assert.Equal("试用x10", TestGame.Text("mTfMove/2/" + trial.name.Last() + "/mtfPar/mTxtDesc"));

        // The lent knife carries over to the menu and then into play.
        TestGame.Tap("mBtnBack");
        Assert.Equal(trial.name, TestGame.Sprite("MainUI/mImgKnife"));
        TestGame.Tap("mBtnStartGame");
        Assert.Equal(trial.name, TestGame.Sprite("FightingUI/knives/knife"));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void Settings_flip_sound_and_vibration()
    {
        TestGame.Start();
        TestGame.Tap("mBtnSetting");
        // Both switches start on. The sprite and label of each switch change together.
        Assert.Equal(("switch_on", "关闭"), (TestGame.Sprite("mBtnSound"), TestGame.Text("mBtnSound/Text")));
        TestGame.Tap("mBtnSound");
        TestGame.Tap("mBtnShake");
        Assert.Equal(("switch_off", "打开"), (TestGame.Sprite("mBtnSound"), TestGame.Text("mBtnSound/Text")));
        Assert.Equal(("switch_off", "打开"), (TestGame.Sprite("mBtnShake"), TestGame.Text("mBtnShake/Text")));
        // The flags follow the switches, and reopening the window still shows sound off.
        Assert.False(GameManager.I.bOpenSound || GameManager.I.bOpenShake);
        TestGame.Tap("SettingWindow/mBtnSure");
        Assert.False(TestGame.IsOpen("SettingWindow"));
        TestGame.Tap("mBtnSetting");
        Assert.Equal("switch_off", TestGame.Sprite("mBtnSound"));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void Video_button_flies_gems_to_the_currency_bar()
    {
        TestGame.Start();
        TestGame.Tap("MainUI/mBtnVideo");
        // The first five children of CurrencyAnimator use the gem sprite. A child without an
        // override gives null through ?. and fails the compare.
        Assert.All(Children("CurrencyAnimator").Take(5), i => Assert.Equal("gem", i.GetComponent<Image>().overrideSprite?.name));
        Host.Wait(1.8f);
        // After 1.8 s all five sit at (0, 580, 0), and 0.2 s later the animator is hidden.
        Assert.All(Children("CurrencyAnimator").Take(5), i => Assert.Equal(new Vector3(0, 580, 0), i.position));
        Host.Wait(0.2f);
        Assert.False(TestGame.IsOpen("CurrencyAnimator"));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void Focus_reports_back_and_return_with_the_level()
    {
        // Losing focus reports code 2 and regaining it code 3, both with the saved level 7. These
        // are the only statUserInfo calls, since play never started.
        StartWithSave(("curLevel", 7));
        Host.Focus(false);
        Host.Focus(true);
        Assert.Equal(new[] { "statUserInfo(2, , 7, )", "statUserInfo(3, , 7, )" }, TestGame.Calls("statUserInfo("));
        Assert.Empty(Host.Errors);
    }
}
