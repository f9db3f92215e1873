/*
 * A panel that lets the player spend coins on two upgrades: the start-of-game coin level and the
 * offline coin level. Each button checks the level cap from LevelUpCoinData row 1 and prices the
 * next level through GameCacheInfo. On success it raises the level, deducts the coins, redraws and
 * broadcasts UpdateCoin; otherwise it shows a toast. updateUI reads every label from the shared
 * GameCacheInfo, so it runs after each change to keep the panel current.
 */
using HS.Base;
using UnityEngine;
using UnityEngine.UI;

public class UI_Coin_LevelUpData : UIPanelData
{

}

public class UI_Coin_LevelUpPanel : UIPanel
{
    public const string NAME = "UI_Coin_LevelUpPanel";

    public Button m_btnClose;
    public Button m_btnCoinValueLevelUp;
    public Button m_btnCoinValueOfflineLevelUp;
    public Text m_textCoinValueLevel;
    public Text m_textCoinValueOfflineLevel;
    public Text m_textCoinValueNum;
    public Text m_textCoinValueOfflineNum;
    public Text m_textCoinValueLevelUp_needCoin;
    public Text m_textCoinValueOfflineLevelUp_needCoin;






    UI_Coin_LevelUpData mPrivateData;
    protected override void InitUI(IUIData uiData = null)
    {
        // Falls back to empty data when the caller passes none or another type. Assigning through
        // mData also stores the data as the base class's mUIData.
        mData = uiData as UI_Coin_LevelUpData ?? new UI_Coin_LevelUpData();

        updateUI();
       

    }
    protected override void RegisterUIEvent()
    {

        EventTriggerListener.Get(m_btnCoinValueLevelUp.gameObject).onClick =
        delegate {

            // At or above the cap the click is ignored silently, before any sound is played or
            // coins are charged.
            if (GameAccountCahche.GetInstance().GameCacheInfo.CurCoinValueLevel >= HS_SingletonGameObject<GameCache>.GetInstance().LevelUpCoinData[1].MaxLevel)
            {
                return;
            }

            int coin = GameAccountCahche.GetInstance().GameCacheInfo.getCurCoinValueLevelUpCoin();

            HS_SingletonGameObject<SoundManage>.GetInstance().PlayerSound(this.gameObject, "button_levelup");

            // Example: with 100 coins and a cost of 80, the level goes up by one and 20 coins
            // remain. With 70 coins nothing changes and the toast appears. The sound above plays
            // in both cases.
            if (GameAccountCahche.GetInstance().GameCacheInfo.CurCoin >= coin)
            {
                GameAccountCahche.GetInstance().GameCacheInfo.CurCoinValueLevel += 1;
                GameAccountCahche.GetInstance().GameCacheInfo.CurCoin -= coin;
                updateUI();
                //通知游戏界面更新开始游戏初始钱币数量
                MsgMgr.SendMessage(UIEventID.UpdateCoin);



            }
            else
            {
                UIMgr.ShowUI(UI_CommonPanel.NAME, UILevel.Toast);
                UIMgr.GetUI<UI_CommonPanel>().setTextInfo(SystemLanguage.Instance.GetDescribe(26));
            }
        };

        // Same flow as the first button, applied to the offline coin level and its cost.
        EventTriggerListener.Get(m_btnCoinValueOfflineLevelUp.gameObject).onClick =
        delegate {

            if (GameAccountCahche.GetInstance().GameCacheInfo.CurCoinValueOfflineLevel >= HS_SingletonGameObject<GameCache>.GetInstance().LevelUpCoinData[1].MaxLevel)
            {
                return;
            }

            int coin = GameAccountCahche.GetInstance().GameCacheInfo.getCurCoinValueOfflineLevelUpCoin();

            HS_SingletonGameObject<SoundManage>.GetInstance().PlayerSound(this.m_btnCoinValueOfflineLevelUp.gameObject, "button_levelup");

            if (GameAccountCahche.GetInstance().GameCacheInfo.CurCoin >= coin)
            {
                GameAccountCahche.GetInstance().GameCacheInfo.CurCoinValueOfflineLevel += 1;
                GameAccountCahche.GetInstance().GameCacheInfo.CurCoin -= coin;
                updateUI();

                //通知游戏界面更新开始游戏初始钱币数量
                MsgMgr.SendMessage(UIEventID.UpdateCoin);

            }
            else
            {
                UIMgr.ShowUI(UI_CommonPanel.NAME, UILevel.Toast);
                UIMgr.GetUI<UI_CommonPanel>().setTextInfo(SystemLanguage.Instance.GetDescribe(26));
            }
        };




    }
    protected override void OnUpdate()
    {

    }


    void updateUI()
    {
        m_textCoinValueLevel.text = string.Format("{0}[Lv{1}]", SystemLanguage.Instance.GetDescribe(17), GameAccountCahche.GetInstance().GameCacheInfo.CurCoinValueLevel);
        m_textCoinValueOfflineLevel.text = string.Format("{0}[Lv{1}]", SystemLanguage.Instance.GetDescribe(18), GameAccountCahche.GetInstance().GameCacheInfo.CurCoinValueOfflineLevel);
        m_textCoinValueNum.text = GameAccountCahche.GetInstance().GameCacheInfo.getCurCoinValue().ToString();
        m_textCoinValueOfflineNum.text = GameAccountCahche.GetInstance().GameCacheInfo.getCurCoinOffilineValue().ToString();
        m_textCoinValueLevelUp_needCoin.text = GameAccountCahche.GetInstance().GameCacheInfo.getCurCoinValueLevelUpCoin().ToString();
        m_textCoinValueOfflineLevelUp_needCoin.text = GameAccountCahche.GetInstance().GameCacheInfo.getCurCoinValueOfflineLevelUpCoin().ToString();
        // At the cap, the cost label is replaced with localized text 36, overwriting the number
        // written just above. The offline row follows the same rule.
        if (GameAccountCahche.GetInstance().GameCacheInfo.CurCoinValueLevel >= HS_SingletonGameObject<GameCache>.GetInstance().LevelUpCoinData[1].MaxLevel)
        {
            m_textCoinValueLevelUp_needCoin.text = SystemLanguage.Instance.GetDescribe(36);
        }

        if (GameAccountCahche.GetInstance().GameCacheInfo.CurCoinValueOfflineLevel >= HS_SingletonGameObject<GameCache>.GetInstance().LevelUpCoinData[1].MaxLevel)
        {
            m_textCoinValueOfflineLevelUp_needCoin.text = SystemLanguage.Instance.GetDescribe(36);
        }
    }
    public override UIMoveType MoveType
    {
        get
        {
            return UIMoveType.Fixed;
        }
    }

    protected override void ClearUIComponents()
    {

    }


    /// <summary>
    /// The getter creates empty data on first use, so it never returns null. The setter keeps the
    /// base's mUIData and the typed copy in step.
    /// </summary>
    public UI_Coin_LevelUpData mData
    {
        get { return mPrivateData ?? (mPrivateData = new UI_Coin_LevelUpData()); }
        set
        {
            mUIData = value;
            mPrivateData = value;
        }
    }
}
