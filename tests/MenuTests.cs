/*
 * UI tests for the menu: ship, weapon and coin upgrades, offline coins, settings, daily tasks,
 * flying coins and rewarded videos. Each test boots with Fresh.Start, optionally from a save
 * folder seeded by SaveDir or AllClaimed, then drives clicks, waits and "screen" dumps through
 * Play. The assertions search the dumped "path: text" lines. Tests set up state by writing
 * straight into GameCacheInfo (Info) or the daily-task manager (Tasks), then check both the screen
 * and the stored values. Saved shuts the host down and returns the save file that shutdown left on
 * disk.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using DailyTask;
using UnityEngine;
using Xunit;

/// <summary>
/// The menu's panels: ship, weapon and coin upgrades, offline coins, settings, daily tasks,
/// flying coins and rewarded videos.
/// </summary>
public class MenuTests
{
    /// <summary>
    /// Looked up on every use, so it always follows the current GameAccountCahche instance and its
    /// GameCacheInfo.
    /// </summary>
    static GameCacheInfo Info
    {
        get { return GameAccountCahche.GetInstance().GameCacheInfo; }
    }

    static DailyTaskDataManager Tasks
    {
        get { return DailyTaskDataManager.getInstance(); }
    }

    /// <summary>
    /// Fresh.Play, each click having to find its object.
    /// </summary>
    static string Play(string lines)
    {
        string output = Fresh.Play(lines);
        // Fresh.Play reports a click whose target was not found with this marker; failing here
        // stops a test from going on after a click that did nothing.
        Assert.DoesNotContain("! nothing to click", output);
        return output;
    }

    /// <summary>
    /// A new save folder holding a save from an earlier run (LitJson of GameCacheInfo).
    /// </summary>
    static string SaveDir(string json)
    {
        // CreateDirectory makes sure the folder exists before the save file is written into it.
        string dir = Fresh.NewFolder();
        Directory.CreateDirectory(dir);
        // _Archive is the save file's name inside the folder; Fresh.Start(dir) then boots from
        // this save.
        File.WriteAllText(Path.Combine(dir, GameAccountCahche._Archive), json);
        return dir;
    }

    static string Ago(double seconds)
    {
        // Invariant culture keeps the date text the same on every machine, because it is spliced
        // into save JSON. For example, Ago(3600) is one hour before now.
        return DateTime.UtcNow.AddSeconds(-seconds).ToString(CultureInfo.InvariantCulture);
    }

    static string Saved(string dir)
    {
        // Shuts down first, so the file read is the one written at shutdown rather than an earlier
        // save.
        Host.Shutdown();
        return File.ReadAllText(Path.Combine(dir, GameAccountCahche._Archive));
    }

    /// <summary>
    /// The last offline-coin claim was that long ago.
    /// </summary>
    static void Away(double seconds)
    {
        // Offline coins are counted from this claim time, so Away(60) is worth 12 five-second
        // units.
        Info.DateTimeUtcReceiveOfflineCoin = DateTime.UtcNow.AddSeconds(-seconds);
    }

    static int Count(string name)
    {
        // Counts by exact name, and instantiated objects carry Unity's "(Clone)" suffix.
        return Host.Objects.Count(go => go.name == name);
    }

    static bool[] WeaponMarks()
    {
        // Yields one flag per weapon item, in Host.Objects order, true where the item's selected
        // image is active; the tests expect the first weapon's item first.
        return Host.Objects.Select(go => go.GetComponent<UI_WeaponItem_LevelUp>()).Where(item => item != null)
            .Select(item => item.m_imgSelected.gameObject.activeSelf).ToArray();
    }

    [Fact]
    public void ShipUpgradesSpendCoinsAndOnlyOneUpgradePanelIsOpen()
    {
        if (Fresh.Enter(this)) return;
        Fresh.Start();
        // The offline-coin panel opens at boot, and it is closed here before other panels are
        // used.
        Play("wait 2\nclick UI_OfflineCoinPanel/m_btnClose");
        Info.CurCoin = 100;
        // Each first upgrade costs 20, so 100 coins drop to 60 after the rate and power upgrades.
        string screen = Play("click UI_GamePanel/m_btnPlaneProp\nclick m_btnPlaneRateLevelUp\nclick m_btnPlanePowerLevelUp\nscreen");
        Assert.Contains("LevelUpPanel/m_textPlaneRateNum: 6", screen);
        Assert.Contains("LevelUpPanel/m_textPlanePowerNum: 3", screen);
        Assert.Contains("UI_GamePanel/m_textCoin: 60", screen);
        screen = Play("click UI_GamePanel/m_btnCoinProp\nscreen");
        // Opening the coin upgrades replaces the ship upgrade panel rather than stacking on top of
        // it.
        Assert.DoesNotContain("UI_Plane_LevelUpPanel", screen);
        Assert.Contains("UI_Coin_LevelUpPanel", screen);
    }

    [Fact]
    public void EachUpgradeCostsByTheLevelUpRowShowsTheToastWhenShortAndStopsAtMax()
    {
        if (Fresh.Enter(this)) return;
        Fresh.Start();
        Play("wait 2\nclick UI_OfflineCoinPanel/m_btnClose");
        // Each row lists the button that opens the upgrade panel, the upgrade button, its cost
        // text, and the GameCacheInfo field read back by reflection.
        foreach (string[] u in new[]
        {
            new[] { "m_btnPlaneProp", "m_btnPlaneRateLevelUp", "m_textPlaneRateLevelUp_needCoin", "CurPlaneRateLevel" },
            new[] { "m_btnPlaneProp", "m_btnPlanePowerLevelUp", "m_textPlanePowerLevelUp_needCoin", "CurPlanePowerLevel" },
            new[] { "m_btnWeaponProp", "m_btnWeaponRateLevelUp", "m_textWeaponRateLevelUp_needCoin", "CurWeaponRateLevel" },
            new[] { "m_btnWeaponProp", "m_btnWeaponPowerLevelUp", "m_textWeaponPowerLevelUp_needCoin", "CurWeaponPowerLevel" },
            new[] { "m_btnCoinProp", "m_btnCoinValueLevelUp", "m_textCoinValueLevelUp_needCoin", "CurCoinValueLevel" },
            new[] { "m_btnCoinProp", "m_btnCoinValueOfflineLevelUp", "m_textCoinValueOfflineLevelUp_needCoin", "CurCoinValueOfflineLevel" },
        })
        {
            // Level n costs 3n^2 + 4n (LevelUp row 1): 20 for level 2, then 39 for level 3.
            FieldInfo level = typeof(GameCacheInfo).GetField(u[3]);
            // With 58 coins: 58 − 20 = 38, which is below the next cost of 39, so the second click
            // must raise the Not enough coins toast.
            Info.CurCoin = 58;
            string screen = Play("click UI_GamePanel/" + u[0] + "\nclick " + u[1] + "\nclick " + u[1] + "\nscreen");
            Assert.Equal(2, level.GetValue(Info));
            Assert.Equal(38, Info.CurCoin);
            Assert.Contains(u[2] + ": 39", screen);
            Assert.Contains("Toast/UI_CommonPanel/m_textInfo: Not enough coins", screen);

            // The top level is 10 (MaxLevel): level 10 costs 340, then "Max" and clicks do nothing.
            level.SetValue(Info, 9);
            Info.CurCoin = 400;
            // Starts by confirming away the toast left over from the first half.
            screen = Play("click UI_CommonPanel/m_btnConfirm\nclick UI_GamePanel/" + u[0] + "\nclick " + u[1] + "\nclick " + u[1] + "\nscreen");
            Assert.Equal(10, level.GetValue(Info));
            Assert.Equal(60, Info.CurCoin);
            Assert.Contains(u[2] + ": Max", screen);
            Assert.DoesNotContain("UI_CommonPanel", screen);
            Play("click UI_GamePanel/m_btnCoin");
        }
    }

    [Fact]
    public void WeaponsPanelLocksTheSecondWeaponUntilLevelTwoAndMarksThePickedOne()
    {
        if (Fresh.Enter(this)) return;
        Fresh.Start();
        string screen = Play("wait 2\nclick UI_GamePanel/m_btnWeaponProp\nclick UI_WeaponItem_LevelUp(Clone)/m_btnLocked\nscreen");
        // At CurLevel 1 the second weapon shows its unlock level, and clicking it only raises the
        // toast.
        Assert.Contains("m_btnLocked/m_textUnLockDesc: Lv 2", screen);
        Assert.Contains("UI_CommonPanel/m_textInfo: Unlocks at level 2", screen);
        Assert.Equal(new[] { true, false }, WeaponMarks());

        Info.CurLevel = 2;
        // "m_btnBg 1" clicks the second weapon item, as the marks checked below show.
        screen = Play("click UI_CommonPanel/m_btnConfirm\nclick UI_GamePanel/m_btnWeaponProp\nclick UI_WeaponItem_LevelUp(Clone)/m_btnBg 1\nscreen");
        Assert.DoesNotContain("m_btnLocked", screen);
        Assert.Equal(2, Info.CurWeaponId);
        Assert.Equal(new[] { false, true }, WeaponMarks());
        Assert.Contains("LevelUpPanel/m_textWeaponPowerNum: 2", screen);
    }

    [Fact]
    public void PickingAWeaponBringsBackItsOwnLevels()
    {
        if (Fresh.Enter(this)) return;
        string dir = Fresh.Start();
        Play("wait 2");
        Info.CurLevel = 2;
        Info.CurCoin = 1000;
        // Raises weapon 1's rate twice (1 to 3) and its power once (1 to 2), then switches to
        // weapon 2, whose own levels start at 1.
        Play("click UI_GamePanel/m_btnWeaponProp\nclick m_btnWeaponRateLevelUp\nclick m_btnWeaponRateLevelUp\nclick m_btnWeaponPowerLevelUp\nclick UI_WeaponItem_LevelUp(Clone)/m_btnBg 1");
        Assert.Equal(new[] { 1, 1 }, new[] { Info.CurWeaponRateLevel, Info.CurWeaponPowerLevel });
        // Weapon 2's power goes to 2; switching back to weapon 1 must bring back its Lv3 rate and
        // Lv2 power.
        string screen = Play("click m_btnWeaponPowerLevelUp\nclick UI_WeaponItem_LevelUp(Clone)/m_btnBg 0\nscreen");
        Assert.Contains("m_textWeaponRateLevel: Weapon rate[Lv3]", screen);
        Assert.Contains("m_textWeaponPowerLevel: Weapon power[Lv2]", screen);
        Play("click UI_WeaponItem_LevelUp(Clone)/m_btnBg 1");
        Assert.Equal(new[] { 1, 2 }, new[] { Info.CurWeaponRateLevel, Info.CurWeaponPowerLevel });
        // The save keeps one entry per weapon, each with its own levels.
        Assert.Contains("\"WeaponLevelUpDataList\":[{\"weaponId\":1,\"weaponRateLevel\":3,\"weaponPowerLevel\":2},{\"weaponId\":2,\"weaponRateLevel\":1,\"weaponPowerLevel\":2}]", Saved(dir));
    }

    [Fact]
    public void CoinUpgradesRaiseTheRoundStartCoinsAndTheOfflineCoins()
    {
        if (Fresh.Enter(this)) return;
        Fresh.Start();
        Play("wait 2\nclick UI_OfflineCoinPanel/m_btnClose");
        Info.CurCoin = 100;
        string screen = Play("click UI_GamePanel/m_btnCoinProp\nclick m_btnCoinValueLevelUp\nclick m_btnCoinValueOfflineLevelUp\nscreen");
        // Both upgrade bought, from 100 coins down to 60; the numbers shown are the table's values
        // for the new levels.
        Assert.Contains("LevelUpPanel/m_textCoinValueNum: 2", screen);
        Assert.Contains("LevelUpPanel/m_textCoinValueOfflineNum: 3", screen);
        Assert.Contains("UI_GamePanel/m_textCoin: 60", screen);

        // 60 s away are 12 units of 5 s, now at 3 coins each.
        Away(60);
        screen = Play("click UI_GamePanel/m_btnFreeCoin\nclick UI_GamePanel/m_btnFreeCoin\nscreen");
        Assert.Contains("m_btnReceive/m_textReceiveCoin: 36", screen);
        screen = Play("click UI_OfflineCoinPanel/m_btnClose\nclick UI_GamePanel/Start\nscreen");
        // A new round starts with the round-start coin value that was just upgraded.
        Assert.Contains("UI_PlayPanel/Coin: 2", screen);
    }

    [Fact]
    public void OfflineCoinsFromTheLastRunAreReceivedAndFlyToTheCoinIcon()
    {
        if (Fresh.Enter(this)) return;
        // The save holds only the claim time, one hour back; every other field takes its default.
        Fresh.Start(SaveDir("{\"DateTimeUtcReceiveOfflineCoin\":\"" + Ago(3600) + "\"}"));
        string screen = Play("wait 2\nscreen");
        // 3600 s is 720 five-second units, but the cap limits the claim to 100 coins; the video
        // pays threefold, 300.
        Assert.Contains("m_btnReceive/m_textReceiveCoin: 100", screen);
        Assert.Contains("m_btnWatchVideo/m_textWatchVideoCoin: 300", screen);
        screen = Play("click UI_OfflineCoinPanel/m_btnReceive\nscreen");
        Assert.Equal(100, Info.CurCoin);
        Assert.Contains("UI_GamePanel/m_textCoin: 100", screen);
        Assert.DoesNotContain("UI_OfflineCoinPanel", screen);
        // 100 coins launch the maximum of 15 flying coins (one per three coins, at most 15).
        Assert.Equal(15, Count("UI_CoinAnimation(Clone)"));
        // Receiving resets the claim time, so reopening the panel shows 0.
        Assert.Contains("m_textReceiveCoin: 0", Play("click UI_GamePanel/m_btnFreeCoin\nscreen"));
    }

    [Fact]
    public void OfflineCoinsGrowEveryFiveSecondsUpToBothCaps()
    {
        if (Fresh.Enter(this)) return;
        Fresh.Start();
        // Without a save, nothing has built up at boot.
        Assert.Contains("m_textReceiveCoin: 0", Play("wait 2\nscreen"));
        Away(60);
        // 60 s is 12 units of 2 coins at offline level 1, giving 24. After 65 s (13 units) the
        // panel, refreshed by the 5 s wait, shows 26.
        Assert.Contains("m_textReceiveCoin: 24", Play("wait 5\nscreen"));
        Away(65);
        Assert.Contains("m_textReceiveCoin: 26", Play("wait 5\nscreen"));

        // An hour away: at most MaxCoinUp (50) units of 2 coins...
        FreeCoinData row = GameCache.GetInstance().FreeCoinData[1];
        row.MaxCoin0 = 1000;
        Away(3600);
        string screen = Play("wait 5\nscreen");
        // 720 units are capped at 50 units × 2 = 100, and the video shows 300. MaxCoin0 is set
        // high so the second cap does not bind.
        Assert.Contains("m_textReceiveCoin: 100", screen);
        Assert.Contains("m_textWatchVideoCoin: 300", screen);

        // ...and at most MaxCoinUp x offline level + MaxCoin0 coins.
        row.MaxCoin0 = 0;
        screen = Play("wait 5\nscreen");
        // With MaxCoin0 at 0 the second cap is 50 × 1 + 0 = 50 coins, which the video triples to
        // 150.
        Assert.Contains("m_textReceiveCoin: 50", screen);
        Assert.Contains("m_textWatchVideoCoin: 150", screen);
    }

    [Fact]
    public void SettingsSwitchMusicWithSoundAndVibrationAndKeepThemInTheSave()
    {
        if (Fresh.Enter(this)) return;
        string dir = Fresh.Start();
        Play("wait 2");
        Assert.Contains(SoundManage.GetInstance().GetComponents<AudioSource>(), s => s.isPlaying);
        string screen = Play("click UI_GamePanel/m_btnSetting\nclick UI_SettingPanel/m_btnMusic\nclick UI_SettingPanel/m_btnShake\nscreen");
        Assert.Contains("m_btnMusic/m_textMusicOff: Off", screen);
        Assert.Contains("m_btnShake/m_textShakeOff: Off", screen);
        // Turning music off also turns sound off, so no AudioSource may still be playing.
        Assert.DoesNotContain(SoundManage.GetInstance().GetComponents<AudioSource>(), s => s.isPlaying);
        Assert.Contains("\"IsOpenSound\":false,\"IsOpenMusic\":false,\"IsOpenShake\":false", Saved(dir));
    }

    [Fact]
    public void DailyTasksAreProgressedClaimedCountedDownAndRenewedByVideo()
    {
        if (Fresh.Enter(this)) return;
        Fresh.Start();
        // The longer wait gives the video ads time to load before the big task's video is used.
        Play("wait 8\nclick UI_OfflineCoinPanel/m_btnClose\nclick UI_GamePanel/m_btnDaily");
        Play(string.Concat(Enumerable.Repeat("click m_btnTest\nclick m_btnReceive\n", 3)));
        // Each m_btnTest and m_btnReceive pair claims one small task; their rewards of 20, 50 and
        // 30 add up to 100.
        Assert.Equal(20 + 50 + 30, Info.CurCoin);
        Assert.Contains("m_layoutBigTask/m_imgBigTaskProgress/m_textBigTaskProgress: 3/3", Play("screen"));
        string screen = Play("click m_btnBigTaskReceive\nwait 1\nscreen");
        // The big task pays the other 100 and starts its four-hour countdown; one second later it
        // shows 03:59:59.
        Assert.Equal(200, Info.CurCoin);
        Assert.Contains("m_layoutBigTaskWatchVideo/m_textRestTime: 03:59:59", screen);

        screen = Play("click m_btnBigTaskWatchVideo\nscreen");
        Assert.Contains("m_textBigTaskProgress: 0/3", screen);
        Assert.Equal(3, Regex.Matches(screen, "m_textProgress: 0/").Count);
        // The video renews the big task and all three small tasks, but pays no coins.
        Assert.Equal(200, Info.CurCoin);

        Play("click UI_TaskPanel/m_btnClose\nclick UI_GamePanel/Start\ntouch 360 300\nwait 5");
        // Playing a round with the finger down must add progress to the total-damage task.
        Assert.True(Tasks.getIngSmallTask().Single(t => t.m_taskType == TaskType.Type_total_damage).m_cur_progress > 0);
    }

    [Fact]
    public void ClaimsBelowTheirTargetAreRefusedAndAcceptedAtIt()
    {
        if (Fresh.Enter(this)) return;
        Fresh.Start();
        Play("wait 2\nclick UI_OfflineCoinPanel/m_btnClose\nclick UI_GamePanel/m_btnDaily");
        SmallTaskData kill = Tasks.getIngSmallTask().Single(t => t.m_taskType == TaskType.Type_kill_planet);
        // Leaves the kill task one short of its target, shown as 9/10.
        Tasks.updateIngSmallTaskProcessByType(TaskType.Type_kill_planet, kill.m_target_num - 1);
        string screen = Play("click m_btnReceive 0\nclick m_btnReceive 1\nclick m_btnReceive 2\nclick m_btnBigTaskReceive\nscreen");
        // None of the claims below their targets pays anything.
        Assert.Equal(0, Info.CurCoin);
        Assert.Contains("m_textProgress: 9/10", screen);
        Assert.Contains("m_textBigTaskProgress: 0/3", screen);
        Assert.DoesNotContain("m_textRestTime", screen);
        Assert.False(Tasks.updateIngSmallTaskReceiveStatus(kill.m_id, true));
        Assert.False(Tasks.updateIngBigTaskReceiveStatus(true));
        // Brings the big task to its target of 3, after which the claim is accepted.
        Tasks.updateIngBigTask(3);
        Assert.True(Tasks.updateIngBigTaskReceiveStatus(true));
    }

    /// <summary>
    /// A save whose tasks are all claimed, the big one that long ago.
    /// </summary>
    static string AllClaimed(double seconds)
    {
        // Single quotes keep the JSON readable and are swapped for double quotes. The big task was
        // claimed `seconds` ago with a 14400 s (four-hour) countdown, and the only small task is
        // claimed too.
        return SaveDir(("{'IngBigTaskData':{'m_desc':37,'m_target_num':3,'m_cur_progress':3,'m_taskComplete':true,'m_hasReceivedReward':true,"
            + "'m_refresh_rest_time':14400,'m_taskReceivedReward_timeStamp':'" + Ago(seconds) + "'},'IngSmallTaskDataList':[{'m_desc':40,'m_taskType':4,"
            + "'m_target_num':1,'m_cur_progress':1,'m_taskComplete':true,'m_hasReceivedReward':true}]}").Replace('\'', '"'));
    }

    [Fact]
    public void TheFourHourCountdownGoesOnWhileAwayAndItsEndBringsNewTasks()
    {
        if (Fresh.Enter(this)) return;
        // The countdown has 6 s left when the game boots.
        Fresh.Start(AllClaimed(4 * 3600 - 6));
        string screen = Play("wait 1\nclick UI_OfflineCoinPanel/m_btnClose\nclick UI_GamePanel/m_btnDaily\nscreen");
        // The accepted range 01 to 06 allows for the time spent booting and clicking.
        Assert.Matches("m_textRestTime: 00:00:0[1-6]", screen);
        screen = Play("wait 6\nscreen");
        Assert.DoesNotContain("m_textRestTime", screen);
        Assert.Contains("m_textBigTaskProgress: 0/3", screen);
        Assert.Equal(3, Regex.Matches(screen, "m_textProgress: 0/").Count);
        // After the countdown ends, three fresh small tasks are waiting to be claimed.
        Assert.Equal(3, Tasks.getIngSmallTask().Count(t => !t.m_hasReceivedReward));
    }

    [Fact]
    public void ACountdownEndedWhileTheGameWasClosedBringsNewTasksAtStart()
    {
        if (Fresh.Enter(this)) return;
        // The countdown ended a minute before this start, so new tasks are expected as soon as the
        // game boots.
        Fresh.Start(AllClaimed(4 * 3600 + 60));
        Play("wait 2\nclick UI_OfflineCoinPanel/m_btnClose\nclick UI_GamePanel/Start\ntouch 360 300\nwait 5");
        Assert.False(Tasks.getIngBigTask().m_hasReceivedReward);
        Assert.Equal(3, Tasks.getIngSmallTask().Count(t => !t.m_hasReceivedReward));
        Assert.True(Tasks.getIngSmallTask().Single(t => t.m_taskType == TaskType.Type_total_damage).m_cur_progress > 0);
    }

    [Fact]
    public void NewTasksDrawAnyConfiguredRowAsManyAsTheNewBigTaskAsks()
    {
        if (Fresh.Enter(this)) return;
        string dir = Fresh.NewFolder();
        Directory.CreateDirectory(Path.Combine(dir, "DownLoad/LocalData/Config"));
        // Two Type 1 rows (targets 2 and 3) and two Type 2 rows (ids 2 and 6); this file in the
        // download folder takes the place of the shipped table.
        File.WriteAllText(Path.Combine(dir, "DownLoad/LocalData/Config/DailyTask.json"), "[{'id': 1, 'Type': 1, 'desc': 37, 'target_num': 2, 'reward_coin': 100},"
            + "{'id': 5, 'Type': 1, 'desc': 37, 'target_num': 3, 'reward_coin': 100}, {'id': 2, 'Type': 2, 'desc': 38, 'target_num': 10, 'reward_coin': 20},"
            + "{'id': 6, 'Type': 2, 'desc': 38, 'target_num': 20, 'reward_coin': 40}, {'id': 3, 'Type': 3, 'desc': 39, 'target_num': 90, 'reward_coin': 30},"
            + "{'id': 4, 'Type': 4, 'desc': 40, 'target_num': 1, 'reward_coin': 50}]".Replace('\'', '"'));
        Fresh.Start(dir);
        Play("wait 2");
        HashSet<int> drawn = new HashSet<int>();
        HashSet<int> targets = new HashSet<int>();
        for (int i = 0; i < 10; i++)
        {
            Tasks.recreateTask();
            targets.Add(Tasks.getIngBigTask().m_target_num);
            // The number of small tasks drawn always equals the new big task's target, 2 or 3.
            Assert.Equal(Tasks.getIngBigTask().m_target_num, Tasks.getIngSmallTask().Count);
            drawn.UnionWith(Tasks.getIngSmallTask().Select(t => t.m_id));
        }
        // Over ten random draws, both big-task targets are expected to appear, and both Type 2
        // rows are expected among the small tasks.
        Assert.Equal(2, targets.Count);
        Assert.Contains(2, drawn);
        Assert.Contains(6, drawn);
    }

    [Fact]
    public void FlyingCoinsAreOneForThreeCoinsFromOneToFifteen()
    {
        if (Fresh.Enter(this)) return;
        Fresh.Start();
        Play("wait 2");
        foreach (int[] c in new[] { new[] { 0, 0 }, new[] { 2, 1 }, new[] { 30, 10 }, new[] { 90, 15 } })
        {
            // Pairs run as coins sent → flying coins expected: 0 gives none, 2 gives 1 (at least
            // one), 30 gives 10, and 90 gives 15 (capped from 30).
            MsgMgr.SendMessage(UIEventID.FlyCoinNotify, c[0]);
            Assert.Equal(c[1], Count("UI_CoinAnimation(Clone)"));
            Play("wait 3");
            // Each flying coin is gone within 3 s.
            Assert.Equal(0, Count("UI_CoinAnimation(Clone)"));
        }
    }

    [Fact]
    public void AVideoIsShownOnceLoadedAndPaysTheOfflineCoinsThreefoldOnce()
    {
        if (Fresh.Enter(this)) return;
        Fresh.Start();
        Play("wait 2");
        Away(60);
        Play("click UI_OfflineCoinPanel/m_btnWatchVideo");
        // Right after boot the video has not loaded, so the click pays nothing.
        Assert.Equal(0, Info.CurCoin);

        string screen = Play("wait 6\nclick UI_OfflineCoinPanel/m_btnWatchVideo\nscreen");
        // 60 s is 12 units of 2 coins, 24, paid threefold: 72. The 15 flying coins are the cap.
        Assert.Equal(72, Info.CurCoin);
        Assert.DoesNotContain("UI_OfflineCoinPanel", screen);
        Assert.Equal(15, Count("UI_CoinAnimation(Clone)"));
        Assert.Single(Regex.Matches(Fresh.Log.ToString(), "rewardVideoAd show"));

        // The video shown is gone until the next load: no second show, no second pay.
        Away(60);
        Play("click UI_GamePanel/m_btnFreeCoin\nclick UI_OfflineCoinPanel/m_btnWatchVideo\nwait 1");
        // A second video click pays nothing and logs no second show until a new video loads.
        Assert.Equal(72, Info.CurCoin);
        Assert.Single(Regex.Matches(Fresh.Log.ToString(), "rewardVideoAd show"));
    }

    [Fact]
    public void WithAdsOffInTheSaveNoVideoIsShownAndNothingIsPaid()
    {
        if (Fresh.Enter(this)) return;
        Fresh.Start(SaveDir("{\"IsShowADS\":false,\"DateTimeUtcReceiveOfflineCoin\":\"" + Ago(3600) + "\"}"));
        string screen = Play("wait 10\nclick UI_OfflineCoinPanel/m_btnWatchVideo\nwait 1\nscreen");
        // With ads off the threefold amount is still displayed, but clicking shows no video and
        // pays nothing.
        Assert.Contains("m_btnWatchVideo/m_textWatchVideoCoin: 300", screen);
        Assert.Equal(0, Info.CurCoin);
        Assert.DoesNotContain("rewardVideoAd show", Fresh.Log.ToString());
    }
}
