/*
 * A modal notice panel with an info label and a localized confirm label; each of its three buttons
 * closes it by destroying the panel registered under NAME. InitUI stores the passed data, falling
 * back to a fresh UI_CommonData, then fills the confirm label.
 */
using UnityEngine.UI;
using UnityEngine;

public class UI_CommonPanel : UIPanel
{
    #region 私有字段

    UI_CommonData mPrivateData = null;

    [SerializeField] Button m_btnClose;
    [SerializeField] Button m_btnConfirm;
    [SerializeField] Button m_btnBg;
    [SerializeField] Text m_textInfo;
    [SerializeField] Text m_textYes;

    #endregion

    #region 公有字段

    public const string NAME = "UI_CommonPanel";

    #endregion

    #region 属性

    public UI_CommonData mData
    {
        // The getter creates an empty data object on first read, so callers never get null. The
        // setter also writes the base mUIData, so the framework's copy and this typed field stay
        // the same object.
        get
        {
            return mPrivateData ?? (mPrivateData = new UI_CommonData());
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

    #region 公有方法

    public void setTextInfo(string info)
    {
        // Unity's Object-to-bool conversion skips the write when the label is unassigned or
        // destroyed.
        if(m_textInfo)
        {
            m_textInfo.text = info;
        }
    }

    #endregion

    #region 继承 UIPanel 的逻辑

    protected override void InitUI(IUIData uiData = null)
    {
        mData = uiData as UI_CommonData ?? new UI_CommonData();
        refreshByLanguage();
    }

    void refreshByLanguage()
    {
        m_textYes.text = SystemLanguage.Instance.GetDescribe(27);
    }

    protected override void RegisterUIEvent()
    {
        m_btnClose.onClick.AddListener(delegate ()
        {
            HS.Base.HS_SingletonGameObject<SoundManage>.GetInstance().PlayerSound(this.gameObject, ConstData.ClickSoundName);
            UIMgr.DestoryUI(UI_CommonPanel.NAME);
        });

        EventTriggerListener.Get(m_btnConfirm.gameObject).onClick = delegate
        {
            HS.Base.HS_SingletonGameObject<SoundManage>.GetInstance().PlayerSound(this.gameObject, ConstData.ClickSoundName);
            UIMgr.DestoryUI(UI_CommonPanel.NAME);
        };

        // Tapping the background dismisses the panel without the click sound that the two buttons
        // play.
        EventTriggerListener.Get(m_btnBg.gameObject).onClick = delegate
        {
            UIMgr.DestoryUI(UI_CommonPanel.NAME);
        };
    }

    protected override void OnUpdate()
    {
        
    }

    protected override void ClearUIComponents()
    {
        
    }
    #endregion
}
