/*
 * Quit confirmation dialog. The close button and the background dismiss it by destroying the
 * panel, and the yes button plays the click sound then calls Application.Quit. Both labels come
 * from SystemLanguage descriptions set in InitUI.
 */
using UnityEngine.UI;
using UnityEngine;

public class UI_ExitData : UIPanelData
{

}
public class UI_ExitPanel : UIPanel
{
    #region 私有字段

    UI_ExitData mPrivateData = null;


    [SerializeField] Button m_btnClose;
    [SerializeField] Button m_btnBg;
    [SerializeField] Button m_btnYes;
    [SerializeField] Text m_textInfo;
    [SerializeField] Text m_textYes;

    #endregion

    #region 公有字段

    public const string NAME = "UI_ExitPanel";

    #endregion

    #region 属性

    public UI_ExitData mData
    {
        get
        {
            // Created on first read, so mData is never null.
            return mPrivateData ?? (mPrivateData = new UI_ExitData());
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
        mData = uiData as UI_ExitData ?? new UI_ExitData();
        refreshByLanguage();
    }

    void refreshByLanguage()
    {
        m_textYes.text = SystemLanguage.Instance.GetDescribe(27);
        m_textInfo.text = SystemLanguage.Instance.GetDescribe(29);
    }

    protected override void RegisterUIEvent()
    {
        // Close uses the Button's own onClick list, while the other two use EventTriggerListener.
        // Dismissing plays no sound.
        m_btnClose.onClick.AddListener(delegate () {
            UIMgr.DestoryUI(NAME);
        });

        EventTriggerListener.Get(m_btnYes.gameObject).onClick = delegate
        {
            HS.Base.HS_SingletonGameObject<SoundManage>.GetInstance().PlayerSound(this.gameObject, ConstData.ClickSoundName);
            // Application.Quit is ignored in the Unity editor, so this path only takes effect in a
            // player build.
            Application.Quit();
        };

        EventTriggerListener.Get(m_btnBg.gameObject).onClick = delegate
        {
            UIMgr.DestoryUI(NAME);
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
