/*
 * End-of-round reward screen offering the round's score as coins, or triple that after a rewarded
 * video. InitUI fills the two amounts and a three-slot level strip. Either reward path adds coins
 * to the cached account and broadcasts UpdateCoin. It then returns to the game panel through
 * doClose and sends FlyCoinNotify from the pressed button's position, so the effect panel animates
 * the gain.
 */
using UnityEngine.UI;
using UnityEngine;

public class UI_EndPanelData : UIPanelData
{

}
public class UI_EndPanel : UIPanel
{
    #region 私有字段

    UI_EndPanelData mPrivateData = null;

    #endregion

    #region 公有字段

    public const string NAME = "UI_EndPanel";

    public Button m_btnWatchVideo;
    /// <summary>
    /// Multiplier for the video reward, used both for the amount and for the "X3" label.
    /// </summary>
    private int m_watchVideo_multiple = 3;//视频倍数
    public Button m_btnReceive;
    public Text m_textTips;
    public Text m_textNormalCoin;
    public Text m_textWatchVideoCoin;
    public Text m_textXN;

    [SerializeField] Text m_textReceive;

    [SerializeField] Image m_img_level_before;
    [SerializeField] Image m_img_level_cur;
    [SerializeField] Image m_img_level_next;

    [SerializeField] Text m_text_level_before;
    [SerializeField] Text m_text_level_cur;
    [SerializeField] Text m_text_level_next;
    #endregion

    #region 属性

    public UI_EndPanelData mData
    {
        get
        {
            return mPrivateData ?? (mPrivateData = new UI_EndPanelData());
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
        mData = uiData as UI_EndPanelData ?? new UI_EndPanelData();
        m_textNormalCoin.text = GameControl.GetInstance().CurrentScore.ToString();
        m_textWatchVideoCoin.text = (GameControl.GetInstance().CurrentScore*m_watchVideo_multiple).ToString();
        m_textXN.text = string.Format("X{0}", m_watchVideo_multiple);

        int curLevel = GameAccountCahche.GetInstance().GameCacheInfo.CurLevel;
        // On level 1 the 'before' slot is hidden because there is no level 0. Its text is still
        // set, so both branches write the same numbers and differ only in visibility.
        if(curLevel==1)
        {
            m_img_level_before.gameObject.SetActive(false);
            m_img_level_cur.gameObject.SetActive(true);
            m_img_level_next.gameObject.SetActive(true);

            m_text_level_before.text = (curLevel - 1).ToString();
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

        refreshByLanguage();
    }

    void refreshByLanguage()
    {
        m_textReceive.text = SystemLanguage.Instance.GetDescribe(4);
    }

    protected override void RegisterUIEvent()
    {
        EventTriggerListener.Get(m_btnReceive.gameObject).onClick = delegate
        {
            ADSManage.GetInstance().ShowInterstitial();
            // The normal reward is the score 1:1; for example, 50 points add 50 coins.
            int normalCoin = GameControl.GetInstance().CurrentScore;
            HS.Base.HS_SingletonGameObject<SoundManage>.GetInstance().PlayerSound(this.gameObject, ConstData.ClickSoundName);
            GameAccountCahche.GetInstance().GameCacheInfo.CurCoin += normalCoin;
            MsgMgr.SendMessage(UIEventID.UpdateCoin);

            // doClose shows the game panel first. The FlyCoinNotify that follows carries only a
            // count and a source position, so the coins fly to the game panel's recorded coin icon
            // position.
            doClose();

            //飞金币反馈
            MsgMgr.SendMessage(UIEventID.FlyCoinNotify, normalCoin, this.m_btnReceive.transform.position.x, this.m_btnReceive.transform.position.y, this.m_btnReceive.transform.position.z);
        };

        EventTriggerListener.Get(m_btnWatchVideo.gameObject).onClick = delegate
        {
            // Coins are granted only when ShowVideo invokes the callback.
            ADSManage.GetInstance().ShowVideo(watchVideoSucessCallBack, "EndPanel");
        };
    }

    void watchVideoSucessCallBack()
    {
        // The video reward is the score times the multiplier; for example, 50 points give 150
        // coins.
        int watchVideoCoin = GameControl.GetInstance().CurrentScore* m_watchVideo_multiple;
        HS.Base.HS_SingletonGameObject<SoundManage>.GetInstance().PlayerSound(this.gameObject, ConstData.ClickSoundName);
        GameAccountCahche.GetInstance().GameCacheInfo.CurCoin += watchVideoCoin;
        MsgMgr.SendMessage(UIEventID.UpdateCoin);

        doClose();

        //飞金币反馈
        MsgMgr.SendMessage(UIEventID.FlyCoinNotify, watchVideoCoin, this.m_btnWatchVideo.transform.position.x, this.m_btnWatchVideo.transform.position.y, this.m_btnWatchVideo.transform.position.z);

    }

    /// <summary>
    /// Both reward paths call this after the coins are added and before FlyCoinNotify, so the score
    /// has already been read into a local before GameReset runs.
    /// </summary>
    void doClose()
    {
        UIMgr.ShowUI(UI_GamePanel.NAME);
        UIMgr.DestoryUI(UI_EndPanel.NAME);
        GameControl.GetInstance().GameReset();
    }

    protected override void OnUpdate()
    {
        
    }

    protected override void ClearUIComponents()
    {
        
    }

    #endregion
}
