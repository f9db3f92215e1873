/*
 * Main menu hub shown between runs. InitUI starts the music, prepares cached account data, re-arms
 * the revive flag, and fills the coin, power and level displays. It also opens the offline-coin
 * panel on the first visit per process and publishes the coin icon's world position for the
 * coin-fly effect. Button handlers open sub-panels, tracking one level-up panel at a time in
 * m_curLevelUpPanel; while one is open, most buttons only close it. The UpdateCoin listener keeps
 * the coin label current until OnClose removes it.
 */
using UnityEngine.UI;
using UnityEngine;

public class UI_GamePanelData : UIPanelData
{
    public bool IsOpen;
    public Vector3 LeftPos;

}
public class UI_GamePanel : UIPanel
{
    #region 私有字段

    UI_GamePanelData mPrivateData = null;

    #endregion

    #region 公有字段

    public const string NAME = "UI_GamePanel";

    public Image BossStage;
    public RectTransform Start;
    public Button m_btnPlaneProp;
    public Button m_btnWeaponProp;
    public Button m_btnCoinProp;
    public Button m_btnSetting;
    public Button m_btnCoin;
    public Button m_btnPower;
    public Button m_btnDaily;
    public Button m_btnFreeCoin;

    public Text m_textCoin;
    public Text m_textPower;

    public Image m_img_level_before;
    public Image m_img_level_cur;
    public Image m_img_level_next;

    public Text m_text_level_before;
    public Text m_text_level_cur;
    public Text m_text_level_next;

    [SerializeField] Text m_textStart;
    [SerializeField] Text m_textFree;
    [SerializeField] Text m_textDaily;
    [SerializeField] Image m_imgLogo;
    [SerializeField] Text m_textWeapon;
    public Image m_imgCoinIcon;

    /// <summary>
    /// Static, so it survives this panel being destroyed and reopened. The offline-coin panel
    /// therefore auto-opens only on the first InitUI in the process.
    /// </summary>
    private static bool m_canAutoShow_offlineCoinUI = true;

    /// <summary>
    /// Name of the open level-up panel, or empty when none is open. It is set by the three prop
    /// buttons and cleared by destoryLevelUpPanel.
    /// </summary>
    private string m_curLevelUpPanel = "";
    #endregion

    #region 属性

    public UI_GamePanelData mData
    {
        get
        {
            return mPrivateData ?? (mPrivateData = new UI_GamePanelData());
        }
        set
        {
            mUIData = value;
            mPrivateData = value;
        }
    }
    public override UIMoveType MoveType
    {
        get{ return UIMoveType.Fixed; }
    }

    #endregion

    #region 继承 UIPanel 的逻辑

    protected override void InitUI(IUIData uiData = null)
    {
        mData = uiData as UI_GamePanelData ?? new UI_GamePanelData();
        HS.Base.HS_SingletonGameObject<SoundManage>.GetInstance().PlayMusic(ConstData.BgMusicName);
        GameAccountCahche.GetInstance().GameCacheInfo.CheckIsIncludeSkinDataID(GameAccountCahche.GetInstance().GameCacheInfo.CurSkinDataID);
        GameAccountCahche.GetInstance().GameCacheInfo.initWeaponLevelUpList();

        DailyTask.DailyTaskDataManager.getInstance();//手动调用实例方法，以防初始化任务重置条件失去保证

        // Re-arms the one-shot revive offer that UI_EndWatchVideoPanel disables when it opens.
        UI_EndWatchVideoPanel.CanShow = true;
        m_textCoin.text = GameAccountCahche.GetInstance().GameCacheInfo.CurCoin.ToString();
        m_textPower.text = GameAccountCahche.GetInstance().GameCacheInfo.CurPower.ToString();
        int curLevel = GameAccountCahche.GetInstance().GameCacheInfo.CurLevel;
        // Level 1 hides the 'before' slot since there is no level 0, though its text still reads
        // 0. Otherwise all three slots show; for example, level 5 gives 4, 5, 6.
        if(curLevel==1)
        {
            m_img_level_before.gameObject.SetActive(false);
            m_img_level_cur.gameObject.SetActive(true);
            m_img_level_next.gameObject.SetActive(true);

            m_text_level_before.text = (curLevel-1).ToString();
            m_text_level_cur.text = (curLevel).ToString();
            m_text_level_next.text = (curLevel + 1).ToString();
        }
        else
        {
            m_img_level_before.gameObject.SetActive(true);
            m_img_level_cur.gameObject.SetActive(true);
            m_img_level_next.gameObject.SetActive(true);

            m_text_level_before.text = (curLevel - 1).ToString();
            m_text_level_cur.text = (curLevel).ToString();
            m_text_level_next.text = (curLevel + 1).ToString();
        }

        if(m_canAutoShow_offlineCoinUI)
        {
            m_canAutoShow_offlineCoinUI = false;
            UIMgr.ShowUI(UI_OfflineCoinPanel.NAME);
        }

        // UI_EffectPanel reads this static as its default coin destination, so it holds
        // Vector3.zero until the first InitUI.
        m_coinIconPos_worldSpace = m_imgCoinIcon.transform.position;

        refreshByLanguage();
    }

    void refreshByLanguage()
    {
        m_textStart.text = SystemLanguage.Instance.GetDescribe(1);
        m_textFree.text = SystemLanguage.Instance.GetDescribe(2);
        m_textDaily.text = SystemLanguage.Instance.GetDescribe(8);
        m_textWeapon.text = SystemLanguage.Instance.GetDescribe(35);

        var lan = Application.systemLanguage;
        // Chinese, whether simplified or traditional, selects the Chinese logo; every other system
        // language gets the English one.
        if (lan == UnityEngine.SystemLanguage.Chinese || lan == UnityEngine.SystemLanguage.ChineseSimplified || lan == UnityEngine.SystemLanguage.ChineseTraditional)
        {
            m_imgLogo.sprite = ResLoader.Load<Sprite>("UI/Common/logo_ch");
            // SetNativeSize resizes the Image to the new sprite's pixel size, since the two logos
            // may differ.
            m_imgLogo.SetNativeSize();
        }
        else
        {
            m_imgLogo.sprite = ResLoader.Load<Sprite>("UI/Common/logo_en");
            m_imgLogo.SetNativeSize();
        }
    }

    protected override void OnClose()
    {
        base.OnClose();
        // Pairs with AddListener in RegisterUIEvent, so the destroyed panel stops receiving
        // UpdateCoin.
        MsgMgr.RemoveListener(UIEventID.UpdateCoin,UpdateCoinListener);
    }
    private void UpdateCoinListener(Message msg)
    {
        m_textCoin.text = GameAccountCahche.GetInstance().GameCacheInfo.CurCoin.ToString();
    }
    protected override void RegisterUIEvent()
    {
        MsgMgr.AddListener(UIEventID.UpdateCoin, UpdateCoinListener);

        EventTriggerListener.Get(Start.gameObject).onClick = delegate
        {
            // If a level-up panel is open, the tap only closes it; the game starts only on a tap
            // when none is open.
            if(!destoryLevelUpPanel())
            {
                HS.Base.HS_SingletonGameObject<SoundManage>.GetInstance().PlayerSound(this.gameObject, ConstData.ClickSoundName);
                UIMgr.ShowUI(UI_PlayPanel.NAME);
                UIMgr.DestoryUI(UI_GamePanel.NAME);
                GameControl.GetInstance().Restart();
            }
        };

        EventTriggerListener.Get(m_btnPlaneProp.gameObject).onClick = delegate
        {
            HS.Base.HS_SingletonGameObject<SoundManage>.GetInstance().PlayerSound(this.gameObject, ConstData.ClickSoundName);
            // Prop buttons swap rather than toggle. Any open level-up panel is closed first, then
            // this one opens and is recorded, so the next tap elsewhere can close it.
            destoryLevelUpPanel();
            UIMgr.ShowUI(UI_Plane_LevelUpPanel.NAME, UILevel.Common);
            m_curLevelUpPanel = UI_Plane_LevelUpPanel.NAME;
        };
        EventTriggerListener.Get(m_btnWeaponProp.gameObject).onClick = delegate
        {
            HS.Base.HS_SingletonGameObject<SoundManage>.GetInstance().PlayerSound(this.gameObject, ConstData.ClickSoundName);
            destoryLevelUpPanel();
            UIMgr.ShowUI(UI_Weapon_LevelUpPanel.NAME, UILevel.Common);
            m_curLevelUpPanel = UI_Weapon_LevelUpPanel.NAME;
        };
        EventTriggerListener.Get(m_btnCoinProp.gameObject).onClick = delegate
        {
            HS.Base.HS_SingletonGameObject<SoundManage>.GetInstance().PlayerSound(this.gameObject, ConstData.ClickSoundName);
            destoryLevelUpPanel();
            UIMgr.ShowUI(UI_Coin_LevelUpPanel.NAME, UILevel.Common);
            m_curLevelUpPanel = UI_Coin_LevelUpPanel.NAME;
        };

        EventTriggerListener.Get(m_btnCoin.gameObject).onClick = delegate
        {
            if(!destoryLevelUpPanel())
            {
                // The coin and power buttons only close a level-up panel or write a debug log.
                Debug.Log("展示金币面板");
            }
        };
        EventTriggerListener.Get(m_btnPower.gameObject).onClick = delegate
        {
            if (!destoryLevelUpPanel())
            {
                Debug.Log("展示体力面板");
            }
        };


        EventTriggerListener.Get(m_btnSetting.gameObject).onClick = delegate
        {
            if (!destoryLevelUpPanel())
            {
                HS.Base.HS_SingletonGameObject<SoundManage>.GetInstance().PlayerSound(this.gameObject, ConstData.ClickSoundName);
                UIMgr.ShowUI(UI_SettingPanel.NAME);
            }
        };
        EventTriggerListener.Get(m_btnDaily.gameObject).onClick = delegate
        {
            if (!destoryLevelUpPanel())
            {
                HS.Base.HS_SingletonGameObject<SoundManage>.GetInstance().PlayerSound(this.gameObject, ConstData.ClickSoundName);
                UIMgr.ShowUI(UI_TaskPanel.NAME);
            }
        };

        // Reopens the same offline-coin panel that InitUI auto-shows once per process.
        EventTriggerListener.Get(m_btnFreeCoin.gameObject).onClick = delegate
        {
            if (!destoryLevelUpPanel())
            {
                HS.Base.HS_SingletonGameObject<SoundManage>.GetInstance().PlayerSound(this.gameObject, ConstData.ClickSoundName);
                UIMgr.ShowUI(UI_OfflineCoinPanel.NAME);
            }
        };
    }

    protected override void OnUpdate()
    {
        
    }

    /// <summary>
    /// Returns true when it closed a level-up panel, which callers use to swallow the click. When
    /// no name is recorded, it returns false and changes nothing.
    /// </summary>
    bool destoryLevelUpPanel()
    {
        if(StringExtention.IsNotNullAndEmpty(m_curLevelUpPanel))
        {
            UIMgr.DestoryUI(m_curLevelUpPanel);
            m_curLevelUpPanel = "";
            return true;
        }
        return false;
    }

    protected override void ClearUIComponents()
    {
        // Clears the references to the two scene objects exposed as public fields.
        BossStage = null;
        Start = null;
    }

    /// <summary>
    /// Written in InitUI from m_imgCoinIcon and read by UI_EffectPanel; shared across instances.
    /// </summary>
    public static Vector3 m_coinIconPos_worldSpace = Vector3.zero;
    #endregion
}
