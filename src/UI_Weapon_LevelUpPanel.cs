/*
 * Lets the player buy upgrades to weapon fire rate and weapon power with coins. Levels, coins and
 * costs live in GameAccountCahche, and the level cap comes from GameCache.LevelUpCoinData[1]. Each
 * purchase checks the cap and the balance, raises the level, subtracts the cost, redraws the panel
 * through updateUI, sends UpdateCoin, and records the upgrade. InitUI also adds one item per
 * weapon to the scroll view. The panel redraws when UpdateChangeWeapon is received.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using HS.Base;
/// <summary>
/// This data class carries no fields; it exists only to match the panel's data type.
/// </summary>
public class UI_Weapon_LevelUpData : UIPanelData
{
}
public class UI_Weapon_LevelUpPanel:UIPanel
{
    public const string NAME = "UI_Weapon_LevelUpPanel";

    public Button m_btnClose;

    public Button m_btnWeaponRateLevelUp;
    public Button m_btnWeaponPowerLevelUp;

    public Text m_textWeaponRateLevel;
    public Text m_textWeaponPowerLevel;
    public Text m_textWeaponRateNum;
    public Text m_textWeaponPowerNum;
    public Text m_textWeaponRateLevelUp_needCoin;
    public Text m_textWeaponPowerLevelUp_needCoin;

    public Transform m_scrollViewContent;

    #region 界面初始化相关
    private UI_Weapon_LevelUpData mPrivateData = null;
    public override UIMoveType MoveType
    {
        get
        {
            return UIMoveType.Fixed;
        }
    }
    /// <summary>
    /// The getter creates an empty data object the first time it is read. The setter keeps the base
    /// panel's mUIData pointing at the same object.
    /// </summary>
    public UI_Weapon_LevelUpData mData
    {
        get { return mPrivateData ?? (mPrivateData = new UI_Weapon_LevelUpData()); }
        set
        {
            mUIData = value;
            mPrivateData = value;
        }
    }
    protected override void InitUI(IUIData uiData = null)
    {
        mData = uiData as UI_Weapon_LevelUpData ?? new UI_Weapon_LevelUpData();

        updateUI();

        // Adds one UI_WeaponItem_LevelUp for each entry in GameCache.WeaponData.
        foreach (var item in GameCache.GetInstance().WeaponData)
        {
            UI_WeaponItem_LevelUp.createWeaponItem(item.Value, m_scrollViewContent);
        }
    }
    #endregion

    #region 事件监听
    protected override void RegisterUIEvent()
    {
        MsgMgr.AddListener(UIEventID.UpdateChangeWeapon, changeWeaponListener);
        EventTriggerListener.Get(m_btnWeaponRateLevelUp.gameObject).onClick = delegate
        {
            // Both upgrade buttons compare against the same cap, LevelUpCoinData[1].MaxLevel. At
            // the cap, a click returns before any sound plays or coins change.
            if (GameAccountCahche.GetInstance().GameCacheInfo.CurWeaponRateLevel >= GameCache.GetInstance().LevelUpCoinData[1].MaxLevel)
            {
                return;
            }
            // The cost is read before the level is raised, so the player pays the price of the
            // current level. For example, with 100 coins and a cost of 80, the level goes up by
            // one and 20 coins remain.
            int coin = GameAccountCahche.GetInstance().GameCacheInfo.getCurWeaponRateLevelUpCoin();
            SoundManage.GetInstance().PlayerSound(m_btnWeaponRateLevelUp.gameObject, "button_levelup");
            //判断金币是否足够
            if (GameAccountCahche.GetInstance().GameCacheInfo.CurCoin >= coin)
            {
                GameAccountCahche.GetInstance().GameCacheInfo.CurWeaponRateLevel++;
                GameAccountCahche.GetInstance().GameCacheInfo.CurCoin -= coin;
                // updateUI runs after the level change, so the labels show the new level and the
                // cost of the next upgrade.
                updateUI();
                MsgMgr.SendMessage(UIEventID.UpdateCoin);
                //记录购买武器日志
                GameAccountCahche.GetInstance().GameCacheInfo.updateWeaponLevelUpList();
              }
            else
            {
                //飘字提醒金币不足
                UIMgr.ShowUI(UI_CommonPanel.NAME, UILevel.Toast, null);
                UIMgr.GetUI<UI_CommonPanel>().setTextInfo(SystemLanguage.Instance.GetDescribe(26));
            }
        };

        EventTriggerListener.Get(m_btnWeaponPowerLevelUp.gameObject).onClick = delegate
        {
            // This mirrors the fire-rate handler: the same cap, the cost read before the level is
            // raised, then refresh, coin message and log entry.
            if (GameAccountCahche.GetInstance().GameCacheInfo.CurWeaponPowerLevel >= GameCache.GetInstance().LevelUpCoinData[1].MaxLevel)
            {
                return;
            }
            int coin = GameAccountCahche.GetInstance().GameCacheInfo.getCurWeaponPowerLevelUpCoin();
            SoundManage.GetInstance().PlayerSound(m_btnWeaponPowerLevelUp.gameObject, "button_levelup");
            //判断金币是否足够
            if (GameAccountCahche.GetInstance().GameCacheInfo.CurCoin >= coin)
            {
                GameAccountCahche.GetInstance().GameCacheInfo.CurWeaponPowerLevel++;
                GameAccountCahche.GetInstance().GameCacheInfo.CurCoin -= coin;
                updateUI();
                MsgMgr.SendMessage(UIEventID.UpdateCoin);
                //记录购买武器日志
                GameAccountCahche.GetInstance().GameCacheInfo.updateWeaponLevelUpList();
            }
            else
            {
                //飘字提醒金币不足
                UIMgr.ShowUI(UI_CommonPanel.NAME, UILevel.Toast, null);
                UIMgr.GetUI<UI_CommonPanel>().setTextInfo(SystemLanguage.Instance.GetDescribe(26));
            }
        };
    }

    /// <summary>
    /// The panel has no per-frame work.
    /// </summary>
    protected override void OnUpdate()
    {
        
    }
    /// <summary>
    /// Removes the listener that RegisterUIEvent added.
    /// </summary>
    protected override void OnClose()
    {
        MsgMgr.RemoveListener(UIEventID.UpdateChangeWeapon, changeWeaponListener);
    }

    private void changeWeaponListener(Message msg)
    {
        // Any weapon change refreshes the whole panel.
        //刷新界面
        updateUI();
    }

    /// <summary>
    /// Rebuilds every label from the account cache. The rate is shown with two decimals, so 1.5
    /// becomes "1.50". At the cap, the cost label is replaced with description 36.
    /// </summary>
    private void updateUI()
    {
        m_textWeaponRateLevel.text =string.Format("{0}[Lv{1}]", SystemLanguage.Instance.GetDescribe(11), GameAccountCahche.GetInstance().GameCacheInfo.CurWeaponRateLevel);
        m_textWeaponPowerLevel.text = string.Format("{0}[Lv{1}]", SystemLanguage.Instance.GetDescribe(12), GameAccountCahche.GetInstance().GameCacheInfo.CurWeaponPowerLevel);
        m_textWeaponRateNum.text = string.Format("{0:0.00}", GameAccountCahche.GetInstance().GameCacheInfo.getCurWeaponRate());
        m_textWeaponPowerNum.text = GameAccountCahche.GetInstance().GameCacheInfo.getCurWeaponPower().ToString();
        m_textWeaponRateLevelUp_needCoin.text = GameAccountCahche.GetInstance().GameCacheInfo.getCurWeaponRateLevelUpCoin().ToString();
        m_textWeaponPowerLevelUp_needCoin.text = GameAccountCahche.GetInstance().GameCacheInfo.getCurWeaponPowerLevelUpCoin().ToString();
        if(GameAccountCahche.GetInstance().GameCacheInfo.CurWeaponRateLevel >= GameCache.GetInstance().LevelUpCoinData[1].MaxLevel)
        {
            m_textWeaponRateLevelUp_needCoin.text = SystemLanguage.Instance.GetDescribe(36);
        }
        if (GameAccountCahche.GetInstance().GameCacheInfo.CurWeaponPowerLevel >= GameCache.GetInstance().LevelUpCoinData[1].MaxLevel)
        {
            m_textWeaponPowerLevelUp_needCoin.text = SystemLanguage.Instance.GetDescribe(36);
        }
    }
    #endregion
    protected override void ClearUIComponents()
    {
    }
}
