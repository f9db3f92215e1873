/*
 * Runs the in-game HUD: the level number, a progress slider with a percent label, the coin count
 * and prop icons. It reacts only to messages: RegisterUIEvent adds five listeners and OnDestroy
 * removes the same five, so each new listener needs a matching removal. Showing the panel sends
 * UpdateLevel to fill the level text. On GameOver it opens either the video-offer end panel or the
 * plain end panel, then destroys itself.
 */
using System;
using System.Collections.Generic;
using HS.Base;
using UnityEngine;
using UnityEngine.UI;

public class UI_PlayPanelData : UIPanelData
{
    public UI_PlayPanelData() { }
}

public class UI_PlayPanel : UIPanel
{

    public const string NAME = "UI_PlayPanel";
    private UI_PlayPanelData mPrivateData = null;

    public Text LevelNow;

    public Slider Fore;

    public Text Coin;
    public Text Remaining;///描述还要多少

    public Button TestDead;

    public List<GameObject> PropPosList;

    /// <summary>
    /// 初始化面板
    /// </summary>
    /// <param name="uiData"></param>
    protected override void InitUI(IUIData uiData = null)
    {
        mData = uiData as UI_PlayPanelData ?? new UI_PlayPanelData();

        // Stores the coin text's world position in a static field, so other code can read it
        // without a reference to this panel.
        CoinPos = Coin.transform.position;
    }

    protected override void OnShow()
    {
        // CB_UpdateLevel handles this message once it is registered, so the level text is refilled
        // each time the panel is shown.
        MsgMgr.SendMessage(UIEventID.UpdateLevel);
    }

    public static Vector3 CoinPos;

    void OnDestroy()
    { 
        MsgMgr.RemoveListener(UIEventID.UpdateLevel, CB_UpdateLevel);
        MsgMgr.RemoveListener(UIEventID.UpdateProgress, CB_UpdateProgress);
        MsgMgr.RemoveListener(UIEventID.UpdateCoinInPlay, CB_UpdateCoin);
        MsgMgr.RemoveListener(UIEventID.GameOver, CB_GameOver);
        MsgMgr.RemoveListener(UIEventID.PropEffectStart, CB_PropEffect);
      

    }

    protected override void RegisterUIEvent()
    {
        //按钮绑定事件
        TestDead.onClick.AddListener(() => {
            // Clears the running flag, opens the game panel and only hides this one, so its
            // listeners stay registered.
            GameControl.GetInstance().IsRunning = false;

            UIMgr.ShowUI(UI_GamePanel.NAME, UILevel.Common);

            UIMgr.HideUI(NAME);
        });

        MsgMgr.AddListener(UIEventID.UpdateLevel, CB_UpdateLevel);
        MsgMgr.AddListener(UIEventID.UpdateProgress, CB_UpdateProgress);
        MsgMgr.AddListener(UIEventID.UpdateCoinInPlay, CB_UpdateCoin);
        MsgMgr.AddListener(UIEventID.GameOver, CB_GameOver);
        MsgMgr.AddListener(UIEventID.PropEffectStart, CB_PropEffect);
       
    }

    /// <summary>
    /// 每帧更新
    /// </summary>
    protected override void OnUpdate()
    {

    }

    private void CB_UpdateLevel(Message msg)
    {
        Debug.Log("PlayPanel UpdateLevel");
        int tLevel = GameAccountCahche.GetInstance().GameCacheInfo.CurLevel;
        LevelNow.text = string.Format("{0}", tLevel);
    }

    private void CB_UpdateProgress(Message msg)
    {
        Debug.Log("PlayPanel UpdateProgress");
        Fore.value = GameControl.GetInstance().getPlanetRate();
        if (Remaining != null && Fore != null)
        {
            // Example: a rate of 0.456 becomes 45.6 and is cast down to 45, shown as text 31
            // followed by ":45%".
            Remaining.text = string.Format("{0}:{1}%", SystemLanguage.Instance.GetDescribe(31), (int)(Fore.value * 100));
        }
    }

    private void CB_UpdateCoin(Message msg)
    {
        Debug.Log("PlayPanel UpdateCoinInPlay");
        // Shows the first message parameter as text; the sender supplies the coin value.
        Coin.text = msg.Params[0].ConverToString();
    }

    private void CB_GameOver(Message msg)
    {
        Debug.Log("PlayPanel GameOver");

        if (UI_EndWatchVideoPanel.CanShow)
        {
            UIMgr.ShowUI(UI_EndWatchVideoPanel.NAME, UILevel.Common);

            
        }
        else
        {
            // The end panel is opened before this HUD is destroyed.
            UIMgr.ShowUI(UI_EndPanel.NAME, UILevel.Common);
        }

        UIMgr.DestoryUI(NAME);

    }

    private void CB_PropEffect(Message msg)
    {
        // Prop ids start at 1: PropData is indexed by the id and the position list by the id minus
        // 1, so id 1 uses the first slot.
        int idx = Convert.ToInt32(msg.Params[0]);
        PropData pd = HS_SingletonGameObject<GameCache>.GetInstance().PropData[idx];
        if(pd == null)
        {
            // An id whose prop data is null leaves the screen unchanged.
            return;
        }
        GameObject parent = PropPosList[idx-1];
        // The icon is created with the game root's transform and the slot's world position.
        PropIconTimer.CreatePropIcon(MapManager.Instance.GameRoot.transform, parent.transform.position, pd);
    }

    /// <summary>
    /// 面板显示类型
    /// </summary>
    public override UIMoveType MoveType
    {
        get
        {
            return UIMoveType.Fixed;
        }
    }

    /// <summary>
    /// 反初始化面板上的UI组件，以优化重新显示界面的速度
    /// </summary>
    protected override void ClearUIComponents()
    {
        // Only the test button reference is cleared here.
        TestDead = null;
    }

    /// <summary>
    /// 面板数据
    /// </summary>
    public UI_PlayPanelData mData
    {
        // The getter creates data lazily on first read; that path sets only mPrivateData, while
        // the setter also sets mUIData.
        get { return mPrivateData ?? (mPrivateData = new UI_PlayPanelData()); }
        set
        {
            mUIData = value;
            mPrivateData = value;
        }
    }
}
