/*
 * Tests for the game's framework layer: message dispatch through MsgMgr, the panel lifecycle run
 * by UIMgr, the tables GameCache loads, and the save held by GameAccountCahche. Each test boots
 * the game with Fresh.Start and advances it with Fresh.Play scripts such as "wait 2" or "screen".
 * RecordingPanel appends one entry per lifecycle hook to a static list, so a test can check which
 * hooks UIMgr ran and in what order. The save test writes the progress to JSON, destroys the
 * object that owns it, and compares the JSON of the reloaded copy.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LitJson;
using UnityEngine;
using Xunit;

/// <summary>
/// A panel that writes down what UIMgr runs on it (its prefab is tests/Resources/Prefab/UIPrefab).
/// </summary>
public class RecordingPanel : UIPanel
{
    /// <summary>
    /// Static, so every RecordingPanel and every test share this one list. The panel test reads it
    /// by reference and clears it between steps, so each assertion sees only the hooks run since
    /// the last Clear. Nothing here empties it before the first ShowUI, so that test's first
    /// assertion needs it to be empty at that point.
    /// </summary>
    public static List<string> Calls = new List<string>();

    public override UIMoveType MoveType
    {
        get { return UIMoveType.Fixed; }
    }

    protected override void InitUI(IUIData uiData = null)
    {
        Calls.Add("InitUI");
    }

    protected override void RegisterUIEvent()
    {
        Calls.Add("RegisterUIEvent");
    }

    protected override void OnShow()
    {
        Calls.Add("OnShow");
    }

    protected override void OnUpdate()
    {
        Calls.Add("OnUpdate");
    }

    protected override void OnClose()
    {
        Calls.Add("OnClose");
    }

    protected override void ClearUIComponents()
    {
        Calls.Add("ClearUIComponents");
    }
}

/// <summary>
/// The game's framework: messages, panels, the tables and the save.
/// </summary>
public class FrameworkTests
{
    [Fact]
    public void MessagesReachListenersInOrderAndARemovedOneHearsNothing()
    {
        if (Fresh.Enter(this)) return;
        List<string> heard = new List<string>();
        // Kept in a variable so the second listener can remove this exact delegate instance.
        System.Action<Message> last = msg => heard.Add("last");
        // Params holds SendMessage's extra arguments in order, so sending 7 and "x" records "first
        // 7x".
        MsgMgr.AddListener(UIEventID.UpdateCoin, msg => heard.Add("first " + msg.Params[0] + msg.Params[1]));
        // Removes `last` while UpdateCoin is being dispatched; the assertion below expects the
        // removal to already hold for this same message, so `last` never runs.
        MsgMgr.AddListener(UIEventID.UpdateCoin, msg => { heard.Add("second"); MsgMgr.RemoveListener(UIEventID.UpdateCoin, last); });
        MsgMgr.AddListener(UIEventID.UpdateCoin, last);
        MsgMgr.SendMessage(UIEventID.UpdateCoin, 7, "x");
        // Nothing listens to UpdateLevel, so this send must add nothing to heard.
        MsgMgr.SendMessage(UIEventID.UpdateLevel);
        Assert.Equal(new[] { "first 7x", "second" }, heard);
    }

    [Fact]
    public void PanelsAreInitRegisteredShownAndClosedInOrder()
    {
        if (Fresh.Enter(this)) return;
        Fresh.Start();
        Fresh.Play("wait 2");
        List<string> calls = RecordingPanel.Calls;
        UIMgr.ShowUI("RecordingPanel", UILevel.Toast);
        // The first show of a panel runs InitUI, then RegisterUIEvent, then OnShow.
        Assert.Equal(new[] { "InitUI", "RegisterUIEvent", "OnShow" }, calls);
        // A panel shown at UILevel.Toast is expected to sit under the Toast node, which itself
        // sits under S_UIManager.
        Assert.Equal("S_UIManager/Toast", RootPath(UIMgr.GetUI<RecordingPanel>()));
        Fresh.Play("wait 0.1");
        // Expects exactly three OnUpdate calls during the 0.1 s wait while the panel is shown.
        Assert.Equal(3, calls.Count(c => c == "OnUpdate"));
        calls.Clear();
        UIMgr.HideUI("RecordingPanel");
        Fresh.Play("wait 0.1");
        Assert.False(UIMgr.GetUI<RecordingPanel>().gameObject.activeSelf);
        UIMgr.ShowUI("RecordingPanel");
        // Showing a hidden panel again reuses it: InitUI and OnShow run again, but RegisterUIEvent
        // does not, so its events are not registered twice.
        Assert.Equal(new[] { "InitUI", "OnShow" }, calls);
        Assert.True(UIMgr.GetUI<RecordingPanel>().gameObject.activeSelf);
        calls.Clear();
        UIMgr.DestoryUI("RecordingPanel");
        // Destroying runs OnClose before ClearUIComponents, and UIMgr then drops the panel, so
        // GetUI returns null.
        Assert.Equal(new[] { "OnClose", "ClearUIComponents" }, calls);
        Assert.Null(UIMgr.GetUI<RecordingPanel>());
        calls.Clear();
        UIMgr.ShowUI("RecordingPanel");
        // After a destroy, ShowUI builds the panel from scratch, so RegisterUIEvent runs again.
        Assert.Equal(new[] { "InitUI", "RegisterUIEvent", "OnShow" }, calls);
        Fresh.Play("wait 0.1");
        // Only one RecordingPanel object may be left once the wait ends, so the destroyed copy
        // must really be gone.
        Assert.Single(Host.Objects, go => go.name == "RecordingPanel");
    }

    static string RootPath(Component panel)
    {
        // Builds "grandparent/parent", for example "S_UIManager/Toast". It throws a
        // NullReferenceException when the panel has no parent or no grandparent.
        return panel.transform.parent.parent.name + "/" + panel.transform.parent.name;
    }

    [Fact]
    public void TablesLoadFromStreamingAssetsAndTheDownloadFolder()
    {
        if (Fresh.Enter(this)) return;
        string save = Fresh.NewFolder();
        Directory.CreateDirectory(Path.Combine(save, "DownLoad/LocalData/Config"));
        // Row 2 gives EN as a number instead of a string. The assertions below expect that field
        // to be logged and left null, while the row's other fields (CN) are still read.
        File.WriteAllText(Path.Combine(save, "DownLoad/LocalData/Config/Tips.json"), "[{\"id\": 1, \"EN\": \"Go\", \"CN\": \"开始\"}, {\"id\": 2, \"EN\": 7, \"CN\": \"免费\"}]");
        Fresh.Start(save);
        string screen = Fresh.Play("wait 2\nscreen");
        // The Tips row with id 1 from the download folder supplies the start button's text.
        Assert.Contains("UI_GamePanel/Start/m_textStart: Go", screen);
        Assert.Contains("field EN", Fresh.Log.ToString());
        Assert.Null(GameCache.GetInstance().TipsData[2].EN);
        Assert.Equal("免费", GameCache.GetInstance().TipsData[2].CN);
        GameCache cache = GameCache.GetInstance();
        // These tables are not written into the save folder, so their values come from
        // StreamingAssets.
        Assert.Equal(3, cache.LevelData.Count);
        Assert.Equal("Prefab/Plane", cache.PlaneData[1].SkinPath);
        Assert.Equal(2, cache.WeaponData[2].ActType);
        Assert.Equal(6, cache.PropData.Count);
        Assert.Equal(3, cache.DailyTaskData[1].target_num);
        Assert.True(cache.FreeCoinData[1].MaxCoinUp > 0);
        Assert.True(cache.LevelUpCoinData[1].MaxLevel > 1);
        Assert.True(cache.PlanetData[1].Hp2 > cache.PlanetData[1].Hp1);
    }

    [Fact]
    public void SavedProgressLoadsBackEqual()
    {
        if (Fresh.Enter(this)) return;
        Fresh.Start();
        Fresh.Play("wait 2");
        GameCacheInfo info = GameAccountCahche.GetInstance().GameCacheInfo;
        info.CurLevel = 4;
        info.CurCoin = 321;
        info.CurWeaponId = 2;
        info.WeaponLevelUpDataList[1].weaponPowerLevel = 5;
        info.IngSmallTaskDataList[0].m_cur_progress = 6;
        info.IngBigTaskData.m_hasReceivedReward = true;
        info.DateTimeUtcReceiveOfflineCoin = new System.DateTime(2026, 12, 1, 8, 30, 0);
        // Captures every serialized field before the owner is destroyed, as the reference for the
        // reload.
        string saved = JsonMapper.ToJson(info);
        // The test expects destroying the owner to write the save, and the next GetInstance to
        // build a new owner that reads it back.
        Object.Destroy(GameAccountCahche.GetInstance().gameObject);
        Fresh.Play("wait 0.1");
        GameCacheInfo loaded = GameAccountCahche.GetInstance().GameCacheInfo;
        // A different object proves the progress was reloaded rather than kept in memory.
        Assert.NotSame(info, loaded);
        Assert.Equal(saved, JsonMapper.ToJson(loaded));
        // Compared as DateTime values as well, not only through LitJson's text form.
        Assert.Equal(info.DateTimeUtcReceiveOfflineCoin, loaded.DateTimeUtcReceiveOfflineCoin);
    }
}
