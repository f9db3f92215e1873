/*
 * Lets the player spend coins to raise two plane stats, rate and power, each with its own level in
 * the cached account info. Both buttons first stop at the maximum level read from
 * LevelUpCoinData[1], then compare CurCoin with the cost for the current level. On success they
 * raise the level, subtract the cost, redraw and broadcast UpdateCoin; otherwise they show a
 * toast. updateUI reads every value fresh from the cache, so calling it is the only refresh step
 * needed after any change.
 */
using UnityEngine;
using UnityEngine.UI;
using HS.Base;

public class UI_Plane_LevelUpData : UIPanelData
{
    public UI_Plane_LevelUpData() { }
}

public class UI_Plane_LevelUpPanel : UIPanel
{

    public const string NAME = "UI_Plane_LevelUpPanel";
    private UI_Plane_LevelUpData mPrivateData = null;

    public Button m_btnClose;
    public Button m_btnPlaneRateLevelUp;
    public Button m_btnPlanePowerLevelUp;

    public Text m_textPlaneRateLevel;
    public Text m_textPlanePowerLevel;
    public Text m_textPlaneRateNum;
    public Text m_textPlanePowerNum;
    public Text m_textPlaneRateLevelUp_needCoin;
    public Text m_textPlanePowerLevelUp_needCoin;

    /// <summary>
    /// 初始化面板
    /// </summary>
    /// <param name="uiData"></param>
    protected override void InitUI(IUIData uiData = null)
    {
        mData = uiData as UI_Plane_LevelUpData ?? new UI_Plane_LevelUpData();

        // Fills all six texts from the cache when the panel opens, so the first view matches the
        // current levels and costs.
        updateUI();
    }

    protected override void RegisterUIEvent()
    {
        EventTriggerListener.Get(m_btnPlaneRateLevelUp.gameObject).onClick = delegate (GameObject go, bool p)
        {
            // Both stats share one cap from LevelUpCoinData[1]; at the cap the click does nothing,
            // not even the sound.
            if(GameAccountCahche.GetInstance().GameCacheInfo.CurPlaneRateLevel >= HS_SingletonGameObject<GameCache>.GetInstance().LevelUpCoinData[1].MaxLevel)
            {
                return;
            }
            // The cost is read before the level rises, so the player pays the price of the current
            // level, not the next one.
            int coin = GameAccountCahche.GetInstance().GameCacheInfo.getCurPlaneRateLevelUpCoin();
            SoundManage.GetInstance().PlayerSound(this.gameObject, "button_levelup");
            // Example: with 500 coins and a cost of 300 the level rises and 200 coins remain; with
            // only 200 coins the toast with text 26 appears and nothing changes.
            if (GameAccountCahche.GetInstance().GameCacheInfo.CurCoin >= coin)
            {
                GameAccountCahche.GetInstance().GameCacheInfo.CurPlaneRateLevel++;
                GameAccountCahche.GetInstance().GameCacheInfo.CurCoin -= coin;
                updateUI();
                // Listeners of UpdateCoin can refresh the coin total that was just reduced.
                MsgMgr.SendMessage(UIEventID.UpdateCoin);
            }
            else
            {
                // The common panel opens at the toast level and is then given the localized
                // message.
                UIMgr.ShowUI(UI_CommonPanel.NAME, UILevel.Toast);
                UIMgr.GetUI<UI_CommonPanel>().setTextInfo(SystemLanguage.Instance.GetDescribe(26));
            }
               
        };

        EventTriggerListener.Get(m_btnPlanePowerLevelUp.gameObject).onClick = delegate (GameObject go, bool p)
        {
            if (GameAccountCahche.GetInstance().GameCacheInfo.CurPlanePowerLevel >= HS_SingletonGameObject<GameCache>.GetInstance().LevelUpCoinData[1].MaxLevel)
            {
                return;
            }
            // Here the sound plays before the cost is read; the order has no effect on the
            // outcome.
            SoundManage.GetInstance().PlayerSound(this.gameObject, "button_levelup");
            int coin = GameAccountCahche.GetInstance().GameCacheInfo.getCurPlanePowerLevelUpCoin();
            if (GameAccountCahche.GetInstance().GameCacheInfo.CurCoin >= coin)
            {
                GameAccountCahche.GetInstance().GameCacheInfo.CurPlanePowerLevel++;
                GameAccountCahche.GetInstance().GameCacheInfo.CurCoin -= coin;
                updateUI();
                MsgMgr.SendMessage(UIEventID.UpdateCoin);
            }
            else
            {
                UIMgr.ShowUI(UI_CommonPanel.NAME, UILevel.Toast);
                UIMgr.GetUI<UI_CommonPanel>().setTextInfo(SystemLanguage.Instance.GetDescribe(26));
            }
        };
    }

    /// <summary>
    /// 每帧更新
    /// </summary>
    protected override void OnUpdate()
    {
    }

    private void updateUI()
    {
        // Each label is the localized stat name followed by the level, for example name[Lv3].
        m_textPlaneRateLevel.text = string.Format("{0}[Lv{1}]", SystemLanguage.Instance.GetDescribe(9), GameAccountCahche.GetInstance().GameCacheInfo.CurPlaneRateLevel);
        m_textPlanePowerLevel.text = string.Format("{0}[Lv{1}]", SystemLanguage.Instance.GetDescribe(10), GameAccountCahche.GetInstance().GameCacheInfo.CurPlanePowerLevel);

        m_textPlaneRateNum.text = GameAccountCahche.GetInstance().GameCacheInfo.getCurPlaneRate().ToString();
        m_textPlanePowerNum.text = GameAccountCahche.GetInstance().GameCacheInfo.getCurPlanePower().ToString();
        // The costs are written unconditionally and are overwritten below for any stat already at
        // the cap.
        m_textPlaneRateLevelUp_needCoin.text = GameAccountCahche.GetInstance().GameCacheInfo.getCurPlaneRateLevelUpCoin().ToString();
        m_textPlanePowerLevelUp_needCoin.text = GameAccountCahche.GetInstance().GameCacheInfo.getCurPlanePowerLevelUpCoin().ToString();

        //Max
        if(GameAccountCahche.GetInstance().GameCacheInfo.CurPlaneRateLevel >= HS_SingletonGameObject<GameCache>.GetInstance().LevelUpCoinData[1].MaxLevel)
        {
            // At or past the shared cap, the cost text is replaced by localized text 36.
            m_textPlaneRateLevelUp_needCoin.text = SystemLanguage.Instance.GetDescribe(36);
        }

        if (GameAccountCahche.GetInstance().GameCacheInfo.CurPlanePowerLevel >= HS_SingletonGameObject<GameCache>.GetInstance().LevelUpCoinData[1].MaxLevel)
        {
            m_textPlanePowerLevelUp_needCoin.text = SystemLanguage.Instance.GetDescribe(36);
        }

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
    public UI_Plane_LevelUpData mData
    {
        // The getter creates data lazily on first read; that path sets only mPrivateData, while
        // the setter also sets mUIData.
        get { return mPrivateData ?? (mPrivateData = new UI_Plane_LevelUpData()); }
        set
        {
            mUIData = value;
            mPrivateData = value;
        }
    }
}
