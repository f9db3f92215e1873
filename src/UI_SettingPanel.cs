/*
 * Shows and toggles the music and vibration settings stored in the cached account info. InitUI
 * draws both toggles from the stored flags and sets the localized labels. The music button flips
 * IsOpenMusic and IsOpenSound together and then stops or starts audio; the shake button flips
 * IsOpenShake. Each toggle redraws its own texts and sprite through its status method, so that
 * method is the one place where each flag is shown.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_SettingPanelData : UIPanelData
{
    public UI_SettingPanelData() { }
}

public class UI_SettingPanel : UIPanel
{

    public const string NAME = "UI_SettingPanel";
    private UI_SettingPanelData mPrivateData = null;

    public Button m_btnClose;
    public Button m_btnBg;
    public Button m_btnMusic;
    public Button m_btnShake;
    public Text m_textMusicOn;
    public Text m_textMusicOff;
    public Text m_textShakeOn;
    public Text m_textShakeOff;
    [SerializeField] Text m_textTitle;

    /// <summary>
    /// 初始化面板
    /// </summary>
    /// <param name="uiData"></param>
    protected override void InitUI(IUIData uiData = null)
    {
        mData = uiData as UI_SettingPanelData ?? new UI_SettingPanelData();

        // Both toggles are drawn from the stored flags before any click, so the panel opens
        // showing the saved state.
        updateMusicStatus();
        updateShakeStatus();

        refreshByLanguage();
    }

    private void refreshByLanguage()
    {
        m_textTitle.text = SystemLanguage.Instance.GetDescribe(5);
        m_textMusicOn.text = SystemLanguage.Instance.GetDescribe(6);
        m_textMusicOff.text = SystemLanguage.Instance.GetDescribe(7);
        // Both toggles reuse texts 6 and 7 for their on and off labels.
        m_textShakeOn.text = SystemLanguage.Instance.GetDescribe(6);
        m_textShakeOff.text = SystemLanguage.Instance.GetDescribe(7);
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
            // Tapping the background closes the panel without the click sound.
            UIMgr.DestoryUI(NAME);
        };

        EventTriggerListener.Get(m_btnMusic.gameObject).onClick = delegate (GameObject go, bool p)
        {
            // Both flags are flipped, so they stay equal only if they were equal before; the
            // branch below follows the music flag alone.
            GameAccountCahche.GetInstance().GameCacheInfo.IsOpenMusic = !GameAccountCahche.GetInstance().GameCacheInfo.IsOpenMusic;
            GameAccountCahche.GetInstance().GameCacheInfo.IsOpenSound = !GameAccountCahche.GetInstance().GameCacheInfo.IsOpenSound;
            if (GameAccountCahche.GetInstance().GameCacheInfo.IsOpenMusic == false)
            {
                // When audio is turned off, background music and sound effects are both stopped.
                SoundManage.GetInstance().StopMusic();
                SoundManage.GetInstance().StopSound();
            }
            else
            {
                // The click sound plays only when audio is turned on, after the flags are set.
                SoundManage.GetInstance().PlayerSound(this.gameObject, ConstData.ClickSoundName);
                SoundManage.GetInstance().PlayMusic(ConstData.BgMusicName);
            }
            updateMusicStatus();
        };

        EventTriggerListener.Get(m_btnShake.gameObject).onClick = delegate (GameObject go, bool p)
        {
            // The click plays before the shake flag changes; the shake flag does not gate it here.
            SoundManage.GetInstance().PlayerSound(this.gameObject, ConstData.ClickSoundName);
            GameAccountCahche.GetInstance().GameCacheInfo.IsOpenShake = !GameAccountCahche.GetInstance().GameCacheInfo.IsOpenShake;
            updateShakeStatus();
        };
    }

    /// <summary>
    /// 每帧更新
    /// </summary>
    protected override void OnUpdate()
    {
    }

    /// <summary>
    /// Only the music flag decides what is shown.
    /// </summary>
    private void updateMusicStatus()
    {
        if (GameAccountCahche.GetInstance().GameCacheInfo.IsOpenMusic)
        {
            m_textMusicOn.gameObject.SetActive(true);
            m_textMusicOff.gameObject.SetActive(false);
            // The sprites are loaded from Resources by path on every redraw, and the same on/off
            // pair serves both toggles.
            m_btnMusic.gameObject.GetComponent<Image>().sprite = Resources.Load<Sprite>("UI/Common/setting_on");
        }
        else
        {
            m_textMusicOn.gameObject.SetActive(false);
            m_textMusicOff.gameObject.SetActive(true);
            m_btnMusic.gameObject.GetComponent<Image>().sprite = Resources.Load<Sprite>("UI/Common/setting_off");
        }
    }

    private void updateShakeStatus()
    {
        if (GameAccountCahche.GetInstance().GameCacheInfo.IsOpenShake)
        {
            m_textShakeOn.gameObject.SetActive(true);
            m_textShakeOff.gameObject.SetActive(false);
            m_btnShake.gameObject.GetComponent<Image>().sprite = Resources.Load<Sprite>("UI/Common/setting_on");
        }
        else
        {
            m_textShakeOn.gameObject.SetActive(false);
            m_textShakeOff.gameObject.SetActive(true);
            m_btnShake.gameObject.GetComponent<Image>().sprite = Resources.Load<Sprite>("UI/Common/setting_off");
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
    public UI_SettingPanelData mData
    {
        // The getter creates data lazily on first read; that path sets only mPrivateData, while
        // the setter also sets mUIData.
        get { return mPrivateData ?? (mPrivateData = new UI_SettingPanelData()); }
        set
        {
            mUIData = value;
            mPrivateData = value;
        }
    }
}
