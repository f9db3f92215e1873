/*
 * Revive offer shown when a run ends. A 3-second countdown leads to the end panel unless the
 * player watches a rewarded video, which reopens the play panel and revives through GameControl.
 * InitUI clears the static CanShow flag, which UI_GamePanel.InitUI sets back to true.
 */
using UnityEngine.UI;
using UnityEngine;

public class UI_EndWatchVideoData : UIPanelData
{

}
public class UI_EndWatchVideoPanel : UIPanel
{
    #region 私有字段

    UI_EndWatchVideoData mPrivateData = null;

    #endregion

    #region 公有字段

    public const string NAME = "UI_EndWatchVideoPanel";

    public static bool CanShow = true;

    public Button m_btnRevive;
    public Text m_textTime;

    [SerializeField] Text m_textRevive;

    private int m_totalTime = 3;
    private int m_restTime = 3;
    #endregion

    #region 属性

    public UI_EndWatchVideoData mData
    {
        get
        {
            return mPrivateData ?? (mPrivateData = new UI_EndWatchVideoData());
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
        mData = uiData as UI_EndWatchVideoData ?? new UI_EndWatchVideoData();

        m_textTime.text = m_totalTime.ToString();
        // The method is invoked by name, so renaming timeCountDown breaks this silently. The first
        // tick comes after 1 s, then one every second.
        InvokeRepeating("timeCountDown", 1, 1);
        CanShow = false;
        refreshByLanguage();
    }

    void refreshByLanguage()
    {
        m_textRevive.text = SystemLanguage.Instance.GetDescribe(32);
    }

    protected override void RegisterUIEvent()
    {
        EventTriggerListener.Get(m_btnRevive.gameObject).onClick = delegate
        {
            // The button itself changes nothing; revival waits for the video callback.
            ADSManage.GetInstance().ShowVideo(watchVideoSucessCallBack, "EndWatchVideoRevive");
        };
    }

    void watchVideoSucessCallBack()
    {
        HS.Base.HS_SingletonGameObject<SoundManage>.GetInstance().PlayerSound(this.gameObject, ConstData.ClickSoundName);
        UIMgr.ShowUI(UI_PlayPanel.NAME);
        UIMgr.DestoryUI(UI_EndWatchVideoPanel.NAME);
        GameControl.GetInstance().Revive();
    }

    protected override void OnUpdate()
    {
        
    }

    void timeCountDown()
    {
        // Starting from 3, the label reads 3, 2, 1, 0. On the tick that reaches 0 (after 3 s), the
        // repeat is cancelled and the end panel replaces this one.
        m_restTime--;
        m_textTime.text = m_restTime.ToString();
        if(m_restTime<=0)
        {
            CancelInvoke("timeCountDown");
            UIMgr.ShowUI(UI_EndPanel.NAME);
            UIMgr.DestoryUI(UI_EndWatchVideoPanel.NAME);
        }
    }

    protected override void ClearUIComponents()
    {
        
    }

    #endregion
}
