/*
 * Tests of a round, from starting one to the end panel, game over with the revive offer, props and
 * special weapons, plus the rules for planet splits, wave caps and fire columns. Most tests play
 * through Fresh scripts: "touch" puts the finger down, "drag" moves it, "release" lifts it, and
 * "screen" dumps "path: text" lines together with "count Name: n" lines for live objects. The rest
 * call the game directly, creating planets with PlanetCtrl.CreatePlanet, props with
 * PropCtrl.CreateProp, stepping waves through PlanetManager, or setting the ship with
 * PlaneCtrl.updatePlane. TextOf pulls one value out of a screen dump, and SweepUntil keeps the
 * finger moving until an expected line appears.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// A round: passing a level, game over and revive, props, the special weapons, and the
/// rules they rest on: planet split counts, wave limits and fire columns.
/// </summary>
public class RoundTests
{
    /// <summary>
    /// Boots, then closes the offline-coin panel that opens at boot.
    /// </summary>
    const string Menu = "wait 2\nclick UI_OfflineCoinPanel/m_btnClose";

    /// <summary>
    /// The text of the screen line whose path ends with pathEnd, or null.
    /// </summary>
    static string TextOf(string screen, string pathEnd)
    {
        // Trims '\r' so Windows line ends stay out of the text. Any line containing pathEnd
        // followed by ": " matches, and the first such line wins.
        string line = screen.Split('\n').Select(l => l.TrimEnd('\r')).FirstOrDefault(l => l.Contains(pathEnd + ": "));
        // For example, "UI_GamePanel/m_textCoin: 60" with pathEnd "UI_GamePanel/m_textCoin" gives
        // "60".
        return line == null ? null : line.Substring(line.IndexOf(pathEnd + ": ") + pathEnd.Length + 2);
    }

    /// <summary>
    /// Sweeps the finger across the screen until a line ending the wait shows, at most a minute.
    /// </summary>
    static string SweepUntil(string shown)
    {
        string screen = "";
        // At most 30 passes of two 1 s waits each, so the sweep lasts a minute at most.
        for (int i = 0; i < 30 && !screen.Contains(shown); i++)
        {
            screen = Fresh.Play("drag 80 200\nwait 1\ndrag 640 200\nwait 1\nscreen");
        }
        Assert.Contains(shown, screen);
        return screen;
    }

    static PlanetData Data(int hp, int speed, int splitOnce, int splitTimes)
    {
        // Each second value is one above the first, so any call can tell which of the pair was
        // used.
        return new PlanetData { SkinPath = "Planet/planet1", Hp1 = hp, Hp2 = hp + 1, Speed = speed, SplitOnce1 = splitOnce, SplitOnce2 = splitOnce + 1, SplitTimes1 = splitTimes, SplitTimes2 = splitTimes + 1, DeadCoin1 = 1, DeadCoin2 = 2 };
    }

    static PlanetCtrl PlanetAt(Vector3 position, PlanetData data)
    {
        PlanetCtrl.CreatePlanet(MapManager.Instance.GameRoot.transform, position, data, 99999);
        // Returns the last planet exactly at that position, matched with Vector3 ==. Last throws
        // if no planet is there.
        return GameObject.FindGameObjectsWithTag("Planet").Select(p => p.GetComponent<PlanetCtrl>()).Last(p => p.transform.position == position);
    }

    [Fact]
    public void ARoundFromStartPassesToTheEndPanelAndPaysItsCoins()
    {
        if (Fresh.Enter(this)) return;
        Fresh.Start();
        int coins = int.Parse(TextOf(Fresh.Play(Menu + "\nscreen"), "UI_GamePanel/m_textCoin"));
        string screen = Fresh.Play("click UI_GamePanel/Start\nscreen");
        Assert.Contains("UI_PlayPanel/LevelNow: 1", screen);
        Assert.Contains("count Player: 1", screen);
        Fresh.Play("touch 360 200");
        // The finger stays down while sweeping, so the ship keeps firing until the end panel shows
        // its coins.
        screen = SweepUntil("UI_EndPanel/m_btnReceive/m_textNormalCoin");
        int earned = int.Parse(TextOf(screen, "m_textNormalCoin"));
        // The round must pay more than the round-start coin value, which proves that shot planets
        // paid coins.
        Assert.True(earned > GameAccountCahche.GetInstance().GameCacheInfo.getCurCoinValue(), "no planet paid coins");
        Assert.DoesNotContain("UI_PlayPanel", screen);
        screen = Fresh.Play("release\nclick UI_EndPanel/m_btnReceive\nwait 1\nscreen");
        // Receiving adds the round's coins to the menu total, and the level indicators move on by
        // one.
        Assert.Equal((coins + earned).ToString(), TextOf(screen, "UI_GamePanel/m_textCoin"));
        Assert.Contains("UI_GamePanel/m_img_level_before/m_text_level_before: 1", screen);
        Assert.Contains("UI_GamePanel/m_img_level_cur/m_text_level_cur: 2", screen);
        Assert.Contains("UI_GamePanel/m_img_level_next/m_text_level_next: 3", screen);
        Assert.DoesNotContain("UI_EndPanel", screen);
        Assert.DoesNotContain("count Player", screen);
        Assert.DoesNotContain("count Planet", screen);
    }

    [Fact]
    public void GameOverCountsTheReviveOfferDownToTheEndPanel()
    {
        if (Fresh.Enter(this)) return;
        Fresh.Start();
        Fresh.Play(Menu + "\nclick UI_GamePanel/Start\nwait 0.5");
        // Placing a planet on the ship ends the round.
        PlanetCtrl.CreatePlanet(MapManager.Instance.GameRoot.transform, PlaneCtrl.Instance.transform.position, GameCache.GetInstance().PlanetData[1], 99999);
        string screen = Fresh.Play("wait 0.5\nscreen");
        Assert.True(GameControl.GetInstance().IsOver);
        // The revive offer counts down 3, 2, 1 with one second per step, then gives way to the end
        // panel.
        Assert.Equal("3", TextOf(screen, "UI_EndWatchVideoPanel/m_textTime"));
        Assert.DoesNotContain("UI_PlayPanel", screen);
        Assert.DoesNotContain("count Player", screen);
        Assert.Equal("2", TextOf(Fresh.Play("wait 1\nscreen"), "UI_EndWatchVideoPanel/m_textTime"));
        Assert.Equal("1", TextOf(Fresh.Play("wait 1\nscreen"), "UI_EndWatchVideoPanel/m_textTime"));
        screen = Fresh.Play("wait 1\nscreen");
        Assert.DoesNotContain("UI_EndWatchVideoPanel", screen);
        // After a game over, the end panel pays the current score.
        Assert.Equal(GameControl.GetInstance().CurrentScore.ToString(), TextOf(screen, "UI_EndPanel/m_btnReceive/m_textNormalCoin"));
        // A lost round does not pass the level.
        screen = Fresh.Play("click UI_EndPanel/m_btnReceive\nwait 1\nscreen");
        Assert.Contains("UI_GamePanel/m_img_level_cur/m_text_level_cur: 1", screen);
    }

    [Fact]
    public void ReviveByVideoBringsTheShipBackAndPlayGoesOn()
    {
        if (Fresh.Enter(this)) return;
        Fresh.Start();
        // Video ads load some seconds after boot; without a finger the ship never fires.
        Fresh.Play("wait 8\nclick UI_OfflineCoinPanel/m_btnClose\nclick UI_GamePanel/Start");
        string screen = "";
        // With no finger the ship never fires, so planets end the round within the 40 passes.
        for (int i = 0; i < 40 && !screen.Contains("UI_EndWatchVideoPanel"); i++)
        {
            screen = Fresh.Play("wait 1\nscreen");
        }
        Assert.Contains("UI_EndWatchVideoPanel/m_textTime", screen);
        Assert.DoesNotContain("count Player", screen);
        screen = Fresh.Play("click UI_EndWatchVideoPanel/m_btnRevive\nwait 0.5\nscreen");
        Assert.DoesNotContain("UI_EndWatchVideoPanel", screen);
        Assert.Contains("UI_PlayPanel/LevelNow: 1", screen);
        // After the revive, the play panel's coin count continues from the score.
        Assert.Equal(GameControl.GetInstance().CurrentScore.ToString(), TextOf(screen, "UI_PlayPanel/Coin"));
        Assert.Contains("count Player: 1", screen);
        Assert.False(GameControl.GetInstance().IsOver);
        // Past the offer's 3 s the round goes on: planets come back down and the finger shoots them.
        int score = GameControl.GetInstance().CurrentScore;
        Fresh.Play("wait 3\ntouch 360 200");
        // Sweeps at most 15 times until the score rises.
        for (int i = 0; i < 15 && GameControl.GetInstance().CurrentScore == score; i++)
        {
            screen = Fresh.Play("drag 80 200\nwait 1\ndrag 640 200\nwait 1\nscreen");
        }
        Assert.True(GameControl.GetInstance().CurrentScore > score, "no planet was shot after the revive");
        Assert.Equal(GameControl.GetInstance().CurrentScore.ToString(), TextOf(screen, "UI_PlayPanel/Coin"));
        Assert.Contains("count Player: 1", screen);
        Assert.DoesNotContain("UI_EndPanel", screen);
    }

    [Fact]
    public void APropsEffectComesAndGoesAndTheHelperShipFliesAway()
    {
        if (Fresh.Enter(this)) return;
        Fresh.Start();
        Fresh.Play(Menu + "\nclick UI_GamePanel/Start\ntouch 360 200\nwait 0.5");
        bool[] flag = GameControl.GetInstance().PropFlag;
        Transform root = MapManager.Instance.GameRoot.transform;
        // Props placed 0.6 above the ship are expected to be picked up within the 0.5 s wait.
        Vector3 above = PlaneCtrl.Instance.transform.position + new Vector3(0, 0.6f, 0);
        PropCtrl.CreateProp(root, above, GameCache.GetInstance().PropData[(int)PropCtrl.PropType.PropDouble]);
        PropCtrl.CreateProp(root, above, GameCache.GetInstance().PropData[(int)PropCtrl.PropType.PropHelp]);
        string screen = Fresh.Play("wait 0.5\nscreen");
        Assert.True(flag[(int)PropCtrl.PropType.PropDouble]);
        Assert.True(flag[(int)PropCtrl.PropType.PropHelp]);
        Assert.Contains("count PropIcon(Clone): 2", screen);
        Assert.Contains("count PlayerHelp: 1", screen);
        Assert.Contains("count BulletDouble(Clone)", screen);
        // The double shot lasts 6 s, the helper ship 8 s.
        Assert.True(Fresh.Play("wait 5\nscreen").Contains("count BulletDouble(Clone)") && flag[(int)PropCtrl.PropType.PropDouble]);
        screen = Fresh.Play("wait 1.5\nscreen");
        // By 7 s the double shot (6 s) is over, while the helper ship (8 s) and its icon remain.
        Assert.False(flag[(int)PropCtrl.PropType.PropDouble]);
        Assert.DoesNotContain("count BulletDouble(Clone)", screen);
        Assert.Contains("count PropIcon(Clone): 1", screen);
        Assert.Contains("count PlayerHelp: 1", screen);
        float helperY = PlaneHelp.Instance.transform.position.y;
        Assert.True(Fresh.Play("wait 0.5\nscreen").Contains("count PlayerHelp: 1") && flag[(int)PropCtrl.PropType.PropHelp]);
        Fresh.Play("wait 0.6");
        Assert.False(flag[(int)PropCtrl.PropType.PropHelp]);
        // Just after 8 s the helper's flag is off, but the ship still exists and is lower than
        // before as it flies away.
        Assert.True(PlaneHelp.Instance != null && PlaneHelp.Instance.transform.position.y < helperY, "the helper ship did not fly away");
        screen = Fresh.Play("wait 0.6\nscreen");
        Assert.DoesNotContain("count PlayerHelp", screen);
        // By 8.7 s the helper ship and all prop icons are gone.
        Assert.DoesNotContain("PropIcon(Clone)", screen);
    }

    [Fact]
    public void TheHelperShipFiresOnlyWhileTheFingerIsDown()
    {
        if (Fresh.Enter(this)) return;
        Fresh.Start();
        Fresh.Play(Menu + "\nclick UI_GamePanel/Start\nwait 0.5");
        PropCtrl.CreateProp(MapManager.Instance.GameRoot.transform, PlaneCtrl.Instance.transform.position + new Vector3(0, 0.6f, 0), GameCache.GetInstance().PropData[(int)PropCtrl.PropType.PropHelp]);
        string screen = Fresh.Play("wait 1\nscreen");
        Assert.Contains("count PlayerHelp: 1", screen);
        // Without the finger even the helper ship fires no bullets.
        Assert.DoesNotContain("count Bullet", screen);
        Assert.Contains("count Bullet", Fresh.Play("touch 360 200\nwait 0.2\nscreen"));
    }

    [Fact]
    public void NoPlanetIsCreatedPast20LiveOnesNorAPropPast3()
    {
        if (Fresh.Enter(this)) return;
        Fresh.Start();
        Fresh.Play(Menu);
        GameAccountCahche.GetInstance().GameCacheInfo.CurLevel = 3;
        Fresh.Play("click UI_GamePanel/Start");
        // Every wave open: only the caps hold spawning back.
        PlanetManager.Instance.IsOutTimes = 2;
        Transform root = MapManager.Instance.GameRoot.transform;
        while (GameObject.FindGameObjectsWithTag("Planet").Length < 20)
        {
            // Speed 0 keeps these planets where they are put.
            PlanetAt(new Vector3(2, 2, 0), Data(100, 0, 1, 0));
        }
        while (GameObject.FindGameObjectsWithTag("Prop").Length < 3)
        {
            PropCtrl.CreateProp(root, new Vector3(-2, 3, 0), GameCache.GetInstance().PropData[1]);
        }
        int planets = PlanetManager.Instance.IsOutCount;
        Fresh.Play("wait 3");
        Assert.False(GameControl.GetInstance().IsOver);
        // With 20 planets live, three seconds pass without the wave manager creating another.
        Assert.Equal(planets, PlanetManager.Instance.IsOutCount);
        Assert.Equal(3, GameObject.FindGameObjectsWithTag("Prop").Length);
    }

    [Fact]
    public void EachSpecialWeaponHurtsPlanetsWithoutTheFinger()
    {
        if (Fresh.Enter(this)) return;
        Fresh.Start();
        Fresh.Play(Menu);
        GameCacheInfo info = GameAccountCahche.GetInstance().GameCacheInfo;
        info.CurWeaponId = 1;
        Fresh.Play("click UI_GamePanel/Start");
        // The light beam stands a second over the ship's column.
        PlanetCtrl beamed = PlanetAt(new Vector3(0, 1, 0), Data(100, 0, 1, 0));
        Fresh.Play("wait 0.5");
        // It hurts on touching and again every 0.1 s while it stands.
        Assert.True(beamed.hp < beamed.fullhp - 3, "the light beam did no lasting harm");
        // The bouncing shot leaves with the weapon's next turn (every 1/rate s).
        info.CurWeaponId = 2;
        Fresh.Play("wait 1");
        // Placed just above the muzzle after the weapon switch, and still at full hp when created.
        PlanetCtrl shot = PlanetAt(PlaneCtrl.Instance.shotPos.position + new Vector3(0, 0.6f, 0), Data(100, 0, 1, 0));
        Assert.Equal(shot.fullhp, shot.hp);
        Fresh.Play("wait 2");
        Assert.True(shot.hp < shot.fullhp, "the bouncing shot did no harm");
        // The bouncing shot leaves no object tagged Bullet behind.
        Assert.Empty(GameObject.FindGameObjectsWithTag("Bullet"));
    }

    [Fact]
    public void CreatePlanetCountsThePlanetAndAllItsSplits()
    {
        if (Fresh.Enter(this)) return;
        Fresh.Start();
        Transform root = MapManager.Instance.GameRoot.transform;
        // The count is 1 + s + s² + … up to sᵗ, with s = splitOnce and t = splitTimes. For (2, 0)
        // that is 1; for (3, 1) it is 1 + 3; for (2, 2) it is 1 + 2 + 4. So the first values of
        // each pair are the ones used here.
        Assert.Equal(1, PlanetCtrl.CreatePlanet(root, Vector3.zero, Data(5, 4, 2, 0), 1));
        Assert.Equal(1 + 3, PlanetCtrl.CreatePlanet(root, Vector3.zero, Data(5, 4, 3, 1), 2));
        Assert.Equal(1 + 2 + 4, PlanetCtrl.CreatePlanet(root, Vector3.zero, Data(5, 4, 2, 2), 3));
    }

    [Fact]
    public void PlanetWavesStopAt30And60And100PercentAndNothingFollowsTheThird()
    {
        if (Fresh.Enter(this)) return;
        Fresh.Start();
        Fresh.Play("wait 1");
        PlanetManager waves = PlanetManager.Instance;
        MapManager map = MapManager.Instance;
        // Num1 sets the level's planet total (20, not 21), and the first planet comes out at once.
        waves.CreatePlanet(new LevelData { Planet = "1", Num1 = 20, Num2 = 21 }, map.GameRoot.transform, map.PlanetPosL, map.PlanetPosR);
        Assert.Equal(20, GameControl.GetInstance().totalPlanet);
        Assert.Equal(1, waves.IsOutCount);
        Action spawn = () =>
        {
            for (int i = 0; i < 25; i++)
            {
                waves.CreatePlanetOne();
            }
        };
        spawn();
        // The first wave stops at 30% of 20, which is 6, however many spawns are tried.
        Assert.Equal(6, waves.IsOutCount);
        waves.nextRound();
        waves.nextRound();
        // Two nextRound calls move IsOutTimes to 1, the 60% wave: up to 12.
        Assert.Equal(1, waves.IsOutTimes);
        spawn();
        Assert.Equal(12, waves.IsOutCount);
        waves.nextRound();
        for (int i = 0; i < 3; i++)
        {
            waves.CreatePlanetOne();
        }
        // After the next nextRound, three more planets come out, making 15.
        Assert.Equal(15, waves.IsOutCount);
        waves.nextRound();
        Assert.Equal(3, waves.IsOutTimes);
        spawn();
        // With IsOutTimes at 3, no further planet is created, and exactly 15 remain live.
        Assert.Equal(15, waves.IsOutCount);
        Assert.Equal(15, GameObject.FindGameObjectsWithTag("Planet").Length);
        // Within the third wave every group comes out.
        waves.CreatePlanet(new LevelData { Planet = "1", Num1 = 20, Num2 = 21 }, map.GameRoot.transform, map.PlanetPosL, map.PlanetPosR);
        spawn();
        waves.nextRound();
        spawn();
        waves.nextRound();
        spawn();
        // A new level goes through all three waves and reaches its full 20.
        Assert.Equal(20, waves.IsOutCount);
        // Two planets: one a wave, the first at once.
        waves.CreatePlanet(new LevelData { Planet = "1", Num1 = 2, Num2 = 3 }, map.GameRoot.transform, map.PlanetPosL, map.PlanetPosR);
        Assert.Equal(1, waves.IsOutCount);
        waves.nextRound();
        spawn();
        // For 2 planets, 30% is below 1 but the first planet still comes out at once; the next
        // wave brings the second.
        Assert.Equal(2, waves.IsOutCount);
    }

    [Fact]
    public void FireRateAboveTheMaxSplitsIntoColumns()
    {
        if (Fresh.Enter(this)) return;
        Fresh.Start();
        Fresh.Play(Menu + "\nclick UI_GamePanel/Start");
        PlaneCtrl ship = PlaneCtrl.Instance;
        int[][] cases = { new[] { 5, 1 }, new[] { 8, 1 }, new[] { 9, 2 }, new[] { 20, 3 }, new[] { 199, 25 }, new[] { 400, 25 } };
        foreach (int[] c in cases)
        {
            // Rate0 + RateUp gives the rate c[0], and Power0 + PowerUp gives power 5.
            ship.updatePlane(new PlaneData { Power0 = 2, PowerUp = 3, Rate0 = c[0] - 1, RateUp = 1 });
            // The cases fit ceil(rate / 8) columns capped at 25: 9 gives 2, 20 gives 3, 199 gives
            // 25, and 400 also gives 25.
            Assert.Equal(c[1], ship.fireCol);
            // From rate 200 the count is capped at 25; the rate is split evenly over the columns.
            Assert.Equal((float)c[0] / c[1], ship.fireRate, 3);
            Assert.Equal(5, ship.power);
        }
        // Rate and power never drop below 1.
        ship.updatePlane(new PlaneData { Power0 = -9, PowerUp = 1, Rate0 = -9, RateUp = 1 });
        Assert.Equal(1, ship.power);
        Assert.Equal(1, ship.fireCol);
        Assert.Equal(1f, ship.fireRate);
        // Rate 9 fires two columns, each bullet bound half a gap either side of the muzzle (it
        // slides there for 0.1 s, then flies straight up).
        GameAccountCahche.GetInstance().GameCacheInfo.CurPlaneRateLevel = 5;
        Fresh.Play("touch 360 200\nwait 0.05");
        Assert.Equal(2, ship.fireCol);
        // Velocity times the 0.1 s slide gives each bullet's sideways offset from the muzzle.
        float[] x = GameObject.FindGameObjectsWithTag("Bullet").Select(b => b.GetComponent<Rigidbody2D>().velocity.x * 0.1f).OrderBy(v => v).ToArray();
        Assert.Equal(2, x.Length);
        Assert.Equal(-ship.gapCol / 2, x[0], 3);
        Assert.Equal(ship.gapCol / 2, x[1], 3);
        Fresh.Play("wait 0.12");
        // After the 0.1 s slide, no bullet has any sideways speed.
        Assert.All(GameObject.FindGameObjectsWithTag("Bullet"), b => Assert.Equal(0f, b.GetComponent<Rigidbody2D>().velocity.x));
    }
}
