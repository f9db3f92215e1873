/*
 * Shows the daily big task and the list of small tasks. InitUI reads the current big task from
 * DailyTaskDataManager, draws it in refreshLayout, and rebuilds the small-task items. Claiming the
 * big-task reward adds coins and tells the manager it was received. After that, the panel shows a
 * countdown to the next refresh and a watch-video button, and either one calls recreateTask. The
 * UpdateBigTask and ReCreateTask messages redraw the panel; they are subscribed in RegisterUIEvent
 * and removed in OnClose.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using HS.Base;
using DailyTask;
public class UI_TaskPanel:UIPanel
{
    public const string NAME = "UI_TaskPanel";

    public Button m_btnClose;

    public Button m_btnBg;

    public Button m_btnBigTaskReceive;

    public Image m_imgBigTaskProgress;
    public Text m_textBigTaskProgress;

    [SerializeField] private Text m_textDesc;
    [SerializeField] private Text m_textCoin;
    [SerializeField] private Text m_textBigTask_id;
    [SerializeField] private Transform m_scrollViewContent;

    /// <summary>
    /// The big task currently on display. Every drawing and click handler reads it, and only InitUI
    /// and ReCreateTaskListener replace it.
    /// </summary>
    private BigTaskData m_ingBigTask;
    private Color m_progressColor;

    [SerializeField] private Image m_imgCoinIcon;

    [SerializeField] private GameObject m_layoutBigTask;//每日大任务布局
    [SerializeField] private GameObject m_layoutBigTaskWatchVideo;//每日大任务看视频布局
    [SerializeField] private Button m_btnBigTaskWatchVideo;//观看广告按钮
    [SerializeField] private Text m_textRestTime;//剩余时间
    [SerializeField] private Text m_textWatchAds;
    [SerializeField] private Text m_textWatchAdDesc;
    [SerializeField] private Text m_textTitle;
	[SerializeField] private Text m_textReceive;
    #region 界面初始化相关
    private UI_TaskData mPrivateData = null;
    public override UIMoveType MoveType
    {
        get
        {
            return UIMoveType.Fixed;
        }
    }
    /// <summary>
    /// The getter creates an empty data object the first time it is read. The setter also stores
    /// the value in the base panel's mUIData, so both fields hold the same object.
    /// </summary>
    public UI_TaskData mData
    {
        get { return mPrivateData ?? (mPrivateData = new UI_TaskData()); }
        set
        {
            mUIData = value;
            mPrivateData = value;
        }
    }
    void Awake()
    {
        // The prefab's colour, restored when progress falls back to half or less.
        m_progressColor = m_textBigTaskProgress.color;
    }

    /// <summary>
    /// The big task must be fetched before refreshLayout runs, because refreshLayout dereferences
    /// m_ingBigTask immediately.
    /// </summary>
    protected override void InitUI(IUIData uiData = null)
    {
        mData = uiData as UI_TaskData ?? new UI_TaskData();
        m_ingBigTask = DailyTaskDataManager.getInstance().getIngBigTask();
        refreshLayout();
        createSmallTask();
    }

    /// <summary>
    /// Object.Destroy only takes effect at the end of the frame, so childCount stays the same
    /// during the loop and every old item is removed before the new ones are added.
    /// </summary>
    private void createSmallTask()
    {
        //清除子物体
        for(int i=0;i< m_scrollViewContent.childCount;i++)
        {
            Object.Destroy(m_scrollViewContent.GetChild(i).gameObject);
        }

        List<SmallTaskData> taskList = DailyTaskDataManager.getInstance().getIngSmallTask();
        foreach (var item in taskList)
        {
            UI_SmallTaskItem.create(m_scrollViewContent, item);
        }
    }

    /// <summary>
    /// Redraws everything that depends on the big task: the progress text and bar, reward,
    /// description, claim button state, and whether the normal layout or the watch-video layout is
    /// shown.
    /// </summary>
    private void refreshLayout()
    {
        //每日大任务
        m_textBigTaskProgress.text = string.Format("{0}/{1}", m_ingBigTask.m_cur_progress, m_ingBigTask.m_target_num);
        m_imgBigTaskProgress.fillAmount =(float) m_ingBigTask.m_cur_progress / m_ingBigTask.m_target_num;
        // If the bar is more than half full the text turns dark teal for contrast. For example, 3
        // of 5 gives 0.6 and the dark colour, while 2 of 4 gives 0.5 and the prefab colour.
        if (m_imgBigTaskProgress.fillAmount>0.5f)
        {
            m_textBigTaskProgress.color=new Color(45f/255f,101f/255f,99f/255f);
        }
        else
        {
            m_textBigTaskProgress.color = m_progressColor;
        }
        m_textCoin.text = string.Format("+{0}", m_ingBigTask.m_reward_coin);
        m_textDesc.text = SystemLanguage.Instance.GetDescribe(m_ingBigTask.m_desc);
        m_textBigTask_id.text = string.Format("id: {0}", m_ingBigTask.m_id);

        // The claim button is enabled and white only when the task is complete. Otherwise it is
        // disabled and greyed.
        if (m_ingBigTask.m_taskComplete)
        {
            m_btnBigTaskReceive.interactable = true;
            m_btnBigTaskReceive.GetComponent<Image>().color = Color.white;
        }
        else
        {
            m_btnBigTaskReceive.interactable = false;
            m_btnBigTaskReceive.GetComponent<Image>().color = Color.gray;
        }

        // After the reward has been received, the normal layout is hidden and the countdown is
        // shown. The countdown is in seconds; for example, 3725 is shown as 01:02:05.
        if (m_ingBigTask.m_hasReceivedReward)
        {
            m_layoutBigTask.SetActive(false);
            m_layoutBigTaskWatchVideo.SetActive(true);
            m_textRestTime.text = string.Format("{0:00}:{1:00}:{2:00}",m_ingBigTask.m_refresh_rest_time/60/ 60, m_ingBigTask.m_refresh_rest_time/60%60, m_ingBigTask.m_refresh_rest_time%60);
        }
        else
        {
            m_layoutBigTask.SetActive(true);
            m_layoutBigTaskWatchVideo.SetActive(false);
        }
        refreshByLanguage();
    }

    /// <summary>
    /// Fills the static labels from fixed SystemLanguage description ids.
    /// </summary>
    private void refreshByLanguage()
    {
        m_textWatchAds.text = SystemLanguage.Instance.GetDescribe(25);
        m_textWatchAdDesc.text = SystemLanguage.Instance.GetDescribe(20);
        m_textTitle.text = SystemLanguage.Instance.GetDescribe(19);
		m_textReceive.text = SystemLanguage.Instance.GetDescribe(4);
    }
    #endregion

    #region 事件监听
    protected override void RegisterUIEvent()
    {
        // Both listeners must be removed in OnClose, or they would keep calling into a closed
        // panel.
        MsgMgr.AddListener(UIEventID.UpdateBigTask, UpdateBigTaskListenter);
        MsgMgr.AddListener(UIEventID.ReCreateTask, ReCreateTaskListener);
        m_btnClose.onClick.AddListener(() =>
            {
                SoundManage.GetInstance().PlayerSound(gameObject, ConstData.ClickSoundName);
                UIMgr.DestoryUI(NAME);
            }
            );
        // Tapping the background closes the panel like the close button, but it plays no click
        // sound.
        EventTriggerListener.Get(m_btnBg.gameObject).onClick = delegate
        {
            UIMgr.DestoryUI(NAME);
        };

        //大任务监听
        EventTriggerListener.Get(m_btnBigTaskReceive.gameObject).onClick = delegate
        {
            // The handler repeats the completion check because it is attached with
            // EventTriggerListener, which does not check the Button's interactable flag.
            if (!m_ingBigTask.m_taskComplete)
            {
                return;
            }
            SoundManage.GetInstance().PlayerSound(gameObject, ConstData.ClickSoundName);
            // The coins are added before the manager is told the reward was received. The coin
            // display and the fly-coin effect are triggered by messages, and the fly-coin effect
            // starts at the coin icon's world position.
            GameAccountCahche.GetInstance().GameCacheInfo.CurCoin +=m_ingBigTask.m_reward_coin;
            MsgMgr.SendMessage(UIEventID.UpdateCoin);
            MsgMgr.SendMessage(UIEventID.FlyCoinNotify, m_ingBigTask.m_reward_coin, m_imgCoinIcon.transform.position.x, m_imgCoinIcon.transform.position.y, m_imgCoinIcon.transform.position.z);

            DailyTaskDataManager.getInstance().updateIngBigTaskReceiveStatus(true);
        };
        //大任务看视频
        EventTriggerListener.Get(m_btnBigTaskWatchVideo.gameObject).onClick = delegate
        {
            // watchVideoSucessCallBack runs only when the ad manager invokes it.
            ADSManage.GetInstance().ShowVideo(watchVideoSucessCallBack, "TaskPanel");
        };

    }

    private void watchVideoSucessCallBack()
    {
        SoundManage.GetInstance().PlayerSound(m_btnBigTaskWatchVideo.gameObject, ConstData.ClickSoundName);
        // This is the same call the countdown makes when it reaches zero.
        DailyTaskDataManager.getInstance().recreateTask();
    }

    /// <summary>
    /// The panel only reads m_refresh_rest_time and never changes it, so the countdown advances
    /// only if something else updates that field. Once it reaches zero, recreateTask is called
    /// instead of drawing the time.
    /// </summary>
    protected override void OnUpdate()
    {
        //观看视频倒计时,刷新剩余时间
        if (m_ingBigTask.m_hasReceivedReward)
        {
            if (m_ingBigTask.m_refresh_rest_time <= 0)
            {
                DailyTaskDataManager.getInstance().recreateTask();
                return;
            }
            m_textRestTime.text = string.Format("{0:00}:{1:00}:{2:00}", m_ingBigTask.m_refresh_rest_time / 60 / 60, m_ingBigTask.m_refresh_rest_time / 60 % 60, m_ingBigTask.m_refresh_rest_time % 60);
        }

    }
    protected override void OnClose()
    {
        base.OnClose();
        MsgMgr.RemoveListener(UIEventID.UpdateBigTask, UpdateBigTaskListenter);
        MsgMgr.RemoveListener(UIEventID.ReCreateTask, ReCreateTaskListener);
    }

    /// <summary>
    /// This only redraws. It does not fetch the big task again, so it relies on the stored object
    /// having been updated in place.
    /// </summary>
    private void UpdateBigTaskListenter(Message msg)
    {
        refreshLayout();
    }

    /// <summary>
    /// This fetches the big task from the manager again before redrawing and also rebuilds the
    /// small-task list.
    /// </summary>
    private void ReCreateTaskListener(Message msg)
    {
        m_ingBigTask = DailyTaskDataManager.getInstance().getIngBigTask();
        refreshLayout();
        createSmallTask();
    }
    #endregion
    protected override void ClearUIComponents()
    {
    }
}
