/*
 * Drives the game through the Fresh and Host helpers. Each test starts a session and feeds
 * Fresh.Play a newline-separated script of commands such as wait, key, click, pause and screen. It
 * then checks the returned screen text or shared state. The persistence test runs two sessions
 * against one folder, so the second must load what the first saved.
 */
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// The start, the exit dialog, and progress kept from one run to the next.
/// </summary>
public class StartTests
{
    [Fact]
    public void StartReachesTheMainMenuWithItsTexts()
    {
        // When Fresh.Enter returns true, the test returns at once without running its body.
        if (Fresh.Enter(this)) return;
        Fresh.Start();
        Assert.NotNull(UIMgr.GetUI<UI_LoadingPanel>());
        // The loading panel is shown right after Start, so "wait 2" must come before "screen" for
        // it to be gone when the texts are read.
        string screen = Fresh.Play("wait 2\nscreen");
        Assert.Null(UIMgr.GetUI<UI_LoadingPanel>());
        Assert.Contains("UI_GamePanel/m_textCoin: 0", screen);
        Assert.Contains("UI_GamePanel/m_img_level_cur/m_text_level_cur: 1", screen);
        Assert.Contains("UI_GamePanel/m_img_level_next/m_text_level_next: 2", screen);
        Assert.DoesNotContain("m_text_level_before", screen);
        Assert.Contains("UI_GamePanel/Start/m_textStart: Start", screen);
        Assert.Contains("UI_GamePanel/m_btnFreeCoin/m_textFree: Free", screen);
        Assert.Contains("UI_GamePanel/m_btnDaily/m_textDaily: Daily", screen);
        Assert.Contains("UI_GamePanel/m_btnWeaponProp/m_textWeapon: Weapon", screen);
        Assert.Contains("UI_OfflineCoinPanel/m_textTitle: Offline coins", screen);
        Assert.True(HS.Base.HS_SingletonGameObject<SoundManage>.GetInstance().GetComponent<AudioSource>().isPlaying);
    }

    [Fact]
    public void EscapeOpensTheExitDialogThatQuitsOrIsDismissed()
    {
        if (Fresh.Enter(this)) return;
        Fresh.Start();
        Fresh.Play("wait 2");
        Assert.Contains("Forward/UI_ExitPanel/m_textInfo: Quit the game?", Fresh.Play("key Escape\nscreen"));
        // The close button and the background click both dismiss the dialog, and neither requests
        // a quit.
        Assert.DoesNotContain("UI_ExitPanel", Fresh.Play("click UI_ExitPanel/m_btnClose\nscreen"));
        Assert.DoesNotContain("UI_ExitPanel", Fresh.Play("key Escape\nclick UI_ExitPanel/m_btnBg\nscreen"));
        Assert.False(Host.QuitRequested);
        Fresh.Play("key Escape\nclick UI_ExitPanel/m_btnYes");
        Assert.True(Host.QuitRequested);
    }

    [Fact]
    public void WhatOneRunSavesTheNextOneLoads()
    {
        string save = Fresh.NewFolder();
        // Both runs get the same folder by name, in order, and share only what is written there.
        Fresh.Run(this, nameof(FirstRun), save);
        Fresh.Run(this, nameof(SecondRun), save);
    }

    void FirstRun(string save)
    {
        Fresh.Start(save);
        Fresh.Play("wait 2");
        GameAccountCahche.GetInstance().GameCacheInfo.CurCoin = 42;
        // The archive holds CurCoin 42 right after "pause", before any exit.
        Fresh.Play("pause");
        Assert.Contains("\"CurCoin\":42", File.ReadAllText(Path.Combine(save, GameAccountCahche._Archive)));
        Fresh.Play("resume");
        // Level 3 is set after resume and reaches the second run only through the quit path.
        GameAccountCahche.GetInstance().GameCacheInfo.CurLevel = 3;
        Fresh.Play("key Escape\nclick UI_ExitPanel/m_btnYes");
        Host.Shutdown();
    }

    void SecondRun(string save)
    {
        Fresh.Start(save);
        string screen = Fresh.Play("wait 2\nscreen");
        Assert.Contains("UI_GamePanel/m_textCoin: 42", screen);
        Assert.Contains("UI_GamePanel/m_img_level_cur/m_text_level_cur: 3", screen);
    }
}
