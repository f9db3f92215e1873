/*
 * Shows the coins earned while away and lets the player claim them either normally or, after a
 * rewarded video, at a multiple. InitUI starts calculateCoin on a 5-second repeat, and each run
 * derives both amounts from the time since the stored last-claim UTC timestamp and redraws the
 * texts. Both claim paths add their amount to the cached coin total, reset that timestamp to now,
 * restart the timer, broadcast UpdateCoin, destroy the panel and then send FlyCoinNotify with the
 * amount and the pressed button's position. The two amounts live in fields that the timer writes
 * and the click handlers read.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using HS.Base;

public partial class UI_OfflineCoinData : UIPanelData
{
    public UI_OfflineCoinData() { }
}

public class UI_OfflineCoinPanel : UIPanel
{

    public const string NAME = "UI_OfflineCoinPanel";
    private UI_OfflineCoinData mPrivateData = null;

    public Button m_btnClose;
    public Button m_btnBg;
    public Button m_btnReceive;
    public Button m_btnWatchVideo;
    public Text m_textReceiveCoin;
    public Text m_textWatchVideoCoin;
    public Text m_textWatchVideoXN;
    [SerializeField] Text m_textTitle;
    [SerializeField] Text m_textReceive;

    /// <summary>
    /// Factor applied to the normal amount for the video reward; it also drives the multiplier
    /// label written in updateUI.
    /// </summary>
    private int m_watchVideo_multiple = 3;

    private int m_coin_normal;
    private int m_coin_watchVideo;


    /// <summary>
    /// 初始化面板
    /// </summary>
    /// <param name="uiData"></param>
    protected override void InitUI(IUIData uiData = null)
    {
        mData = uiData as UI_OfflineCoinData ?? new UI_OfflineCoinData();

        // The 5-second repeat matches the 5-second unit used in calculateCoin, so each run can add
        // at most one unit to the shown amount.
        InvokeRepeating("calculateCoin", 0.0f, 5.0f);
        // Draws whatever the amount fields hold at this point; calculateCoin redraws them on each
        // of its runs.
        updateUI();

        refreshByLanguage();
    }

    private void refreshByLanguage()
    {
        m_textTitle.text = SystemLanguage.Instance.GetDescribe(18);
        m_textReceive.text = SystemLanguage.Instance.GetDescribe(4);
    }

    protected override void RegisterUIEvent()
    {
        //按钮绑定事件
        m_btnClose.onClick.AddListener(delegate ()
        {
            SoundManage.GetInstance().PlayerSound(this.gameObject, ConstData.ClickSoundName);
            UIMgr.DestoryUI(NAME);
        });

        EventTriggerListener.Get(m_btnBg.gameObject).onClick = delegate (GameObject go, bool p)
        {
            // Tapping the background closes the panel without the click sound and without granting
            // any coins.
            UIMgr.DestoryUI(NAME);
        };

        EventTriggerListener.Get(m_btnReceive.gameObject).onClick = delegate (GameObject go, bool p)
        {
            SoundManage.GetInstance().PlayerSound(this.gameObject, ConstData.ClickSoundName);
            GameAccountCahche.GetInstance().GameCacheInfo.CurCoin += m_coin_normal;
            // Resetting the timestamp makes the next calculation start again from zero elapsed
            // seconds.
            GameAccountCahche.GetInstance().GameCacheInfo.DateTimeUtcReceiveOfflineCoin = DateTime.UtcNow;
            CancelInvoke("calculateCoin");
            InvokeRepeating("calculateCoin", 0.0f, 5.0f);
            MsgMgr.SendMessage(UIEventID.UpdateCoin);
            UIMgr.DestoryUI(NAME);
            MsgMgr.SendMessage(UIEventID.FlyCoinNotify, m_coin_normal, m_btnReceive.transform.position.x, m_btnReceive.transform.position.y, m_btnReceive.transform.position.z);
        };

        EventTriggerListener.Get(m_btnWatchVideo.gameObject).onClick = delegate (GameObject go, bool p)
        {
            // Coins are granted only through watchVideoSucessCallBack, which is passed to the ad
            // manager together with a placement label.
            ADSManage.GetInstance().ShowVideo(watchVideoSucessCallBack, "OfflineCoinPanel");
        };



    }

    private void watchVideoSucessCallBack()
    {
        SoundManage.GetInstance().PlayerSound(this.gameObject, ConstData.ClickSoundName);
        GameAccountCahche.GetInstance().GameCacheInfo.CurCoin += m_coin_watchVideo;
        GameAccountCahche.GetInstance().GameCacheInfo.DateTimeUtcReceiveOfflineCoin = DateTime.UtcNow;
        CancelInvoke("calculateCoin");
        InvokeRepeating("calculateCoin", 0.0f, 5.0f);
        MsgMgr.SendMessage(UIEventID.UpdateCoin);
        UIMgr.DestoryUI(NAME);
        MsgMgr.SendMessage(UIEventID.FlyCoinNotify, m_coin_watchVideo, m_btnWatchVideo.transform.position.x, m_btnWatchVideo.transform.position.y, m_btnWatchVideo.transform.position.z);
    }

    /// <summary>
    /// 每帧更新
    /// </summary>
    protected override void OnUpdate()
    {
    }

    private void updateUI()
    {
        m_textReceiveCoin.text = m_coin_normal.ToString();
        m_textWatchVideoCoin.text = m_coin_watchVideo.ToString();
        m_textWatchVideoXN.text = string.Format("x{0}", m_watchVideo_multiple);
    }

    private void calculateCoin()
    {
        // Index 1 picks a fixed FreeCoinData entry, whose MaxCoinUp and MaxCoin0 bound the reward
        // below.
        FreeCoinData data = HS_SingletonGameObject<GameCache>.GetInstance().FreeCoinData[1];

        double totalSeconds = (DateTime.UtcNow - GameAccountCahche.GetInstance().GameCacheInfo.DateTimeUtcReceiveOfflineCoin).TotalSeconds;

        // Per-unit coin value from the account cache, multiplied by the number of whole 5-second
        // units.
        int unitCoin = GameAccountCahche.GetInstance().GameCacheInfo.getCurCoinOffilineValue();


        // Only full 5-second units count, so 12.9 units are 12. The unit count is capped at
        // MaxCoinUp.
        m_coin_normal = unitCoin * Math.Min((int)(totalSeconds / 5), data.MaxCoinUp);
        m_coin_watchVideo = m_coin_normal * m_watchVideo_multiple;

        // This is a second cap: MaxCoinUp times the offline level plus MaxCoin0. For example,
        // unitCoin 10 and 62 s give 12 units and 120 coins; with MaxCoinUp 100, level 2 and
        // MaxCoin0 50 the cap is 250, so 120 stays and the video amount becomes 360.
        m_coin_normal = Math.Min(m_coin_normal, data.MaxCoinUp* GameAccountCahche.GetInstance().GameCacheInfo.CurCoinValueOfflineLevel+data.MaxCoin0);
        m_coin_watchVideo = m_coin_normal * m_watchVideo_multiple;

        updateUI();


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
    }

    /// <summary>
    /// 面板数据
    /// </summary>
    public UI_OfflineCoinData mData
    {
        // The getter creates data lazily on first read; that path sets only mPrivateData, while
        // the setter also sets mUIData.
        get { return mPrivateData ?? (mPrivateData = new UI_OfflineCoinData()); }
        set
        {
            mUIData = value;
            mPrivateData = value;
        }
    }
}
