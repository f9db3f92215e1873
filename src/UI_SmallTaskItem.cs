/*
 * Renders one daily small-task row and handles its buttons. create instantiates the prefab and
 * calls setData; the click handlers read m_smallTaskData, so a row needs data before it is used.
 * The receive button pays the reward and marks the task received through DailyTaskDataManager. The
 * test button pushes progress for the task's type. refreshLayout redraws the row, both on setData
 * and when an UpdateSmallTask message names this task's id; that listener is removed in OnDestroy.
 */
using DG.Tweening;
using HS.Base;
using UnityEngine;
using UnityEngine.UI;

public class UI_SmallTaskItem : MonoBehaviour
{
    const string PrefabPath = "Prefab/UIPrefab/Item/UI_SmallTaskItem";

    DailyTask.SmallTaskData m_smallTaskData;

    [SerializeField]
    Button m_btnReceive;

    [SerializeField]
    Image m_imgReceived;

    [SerializeField]
    Text m_textCoin;

    [SerializeField]
    Text m_textSmallTaskId;

    [SerializeField]
    Text m_textProgress;

    [SerializeField]
    Text m_textDesc;

    [SerializeField]
    Image m_imgProgress;

    [SerializeField]
    Button m_btnTest;

    [SerializeField]
    Image m_imgCoinIcon;

    [SerializeField]
    Text m_textReceive;


    void Awake()
    {

    }

    void Start()
    {
        m_btnReceive.onClick.AddListener(() =>
        {
            // A task that has already been paid out is not paid again.
            if(m_smallTaskData.m_hasReceivedReward)
            {
                return;
            }

            HS_SingletonGameObject<SoundManage>.GetInstance().PlayerSound(m_btnReceive.gameObject, ConstData.ClickSoundName);
            // The coin total changes here, but the row itself redraws only when an UpdateSmallTask
            // message carrying its id arrives.
            GameAccountCahche.GetInstance().GameCacheInfo.CurCoin += m_smallTaskData.m_reward_coin;
            MsgMgr.SendMessage(UIEventID.UpdateCoin);

            // Passes the reward and the coin icon's world position, as separate x, y and z values,
            // along with the fly-coin notification.
            MsgMgr.SendMessage(UIEventID.FlyCoinNotify, m_smallTaskData.m_reward_coin, m_imgCoinIcon.transform.position.x,
                m_imgCoinIcon.transform.position.y, m_imgCoinIcon.transform.position.z);

            DailyTask.DailyTaskDataManager.getInstance().updateIngSmallTaskReceiveStatus(m_smallTaskData.m_id, true);

        });

        m_btnTest.onClick.AddListener(() =>
        {
            if (m_smallTaskData.m_taskComplete)
            {
                return;
            }

            HS_SingletonGameObject<SoundManage>.GetInstance().PlayerSound(m_btnReceive.gameObject, ConstData.ClickSoundName);

            // One test press adds 90 progress for these two task types and 1 for all other types.
            if (m_smallTaskData.m_taskType == DailyTask.TaskType.Type_kill_planet ||
                  m_smallTaskData.m_taskType == DailyTask.TaskType.Type_total_damage)
            {
                DailyTask.DailyTaskDataManager.getInstance().updateIngSmallTaskProcessByType(m_smallTaskData.m_taskType,
                90);
            }
            else
            {
                DailyTask.DailyTaskDataManager.getInstance().updateIngSmallTaskProcessByType(m_smallTaskData.m_taskType, 1);
            }
        });

         MsgMgr.AddListener(UIEventID.UpdateSmallTask, UpdateSmallTaskListener);

        refreshByLanguage();
 
    }

    void refreshByLanguage()
    {
        m_textReceive.text = SystemLanguage.Instance.GetDescribe(4);
    }

    void OnDestroy()
    {
        Debug.Log("UI_SmallTaskItem OnDestroy!");
        MsgMgr.RemoveListener(UIEventID.UpdateSmallTask, UpdateSmallTaskListener);
    }

    void UpdateSmallTaskListener(Message msg)
    {
        // Messages without parameters are ignored. Otherwise the first parameter is parsed as a
        // task id, which becomes 0 when it cannot be parsed.
        if (msg.Params.Length == 0)
        {
            return;
        }
        int id = StringExtention.ToInt(msg.Params[0].ToString(), 0);
        if(id == m_smallTaskData.m_id)
        {
            refreshLayout();
        }
    }

    void setData(DailyTask.SmallTaskData data)
    {
        m_smallTaskData = data;
        refreshLayout();
    }

    void refreshLayout()
    {
        if (m_smallTaskData == null)
        {
            return;
        }
        m_textCoin.text = string.Format("+{0}", m_smallTaskData.m_reward_coin);
        m_textSmallTaskId.text = string.Format("id: {0}", m_smallTaskData.m_id);
        // Multiplying by 1.0f forces float division. For example, 45 of 90 gives 0.5, which leaves
        // the colour alone, while 46 of 90 gives about 0.51, which switches the progress text
        // colour.
        m_imgProgress.fillAmount = m_smallTaskData.m_cur_progress * 1.0f / m_smallTaskData.m_target_num;
        if(m_imgProgress.fillAmount > 0.5f)
        {
            m_textProgress.color = new Color(0x2D / 255.0f, 0x65 / 255.0f, 0x63 / 255.0f);
        }
        m_textProgress.text = string.Format("{0}/{1}", m_smallTaskData.m_cur_progress, m_smallTaskData.m_target_num);
        // The localized description is a format string whose {0} receives the target count.
        m_textDesc.text = string.Format(SystemLanguage.Instance.GetDescribe(m_smallTaskData.m_desc), m_smallTaskData.m_target_num);

        // Receiving is enabled only once the task is complete; until then the button is grey and
        // cannot be clicked.
        if (m_smallTaskData.m_taskComplete)
        {
            m_btnReceive.interactable = true;
            m_btnReceive.GetComponent<Image>().color = Color.white;
        }
        else
        {
            m_btnReceive.interactable = false;
            m_btnReceive.GetComponent<Image>().color = Color.gray;
        }


        // Once the reward has been taken, the received mark replaces the button.
        if (m_smallTaskData.m_hasReceivedReward)
        {
            m_imgReceived.gameObject.SetActive(true);
            m_btnReceive.gameObject.SetActive(false);
        }
        else
        {
            m_imgReceived.gameObject.SetActive(false);
            m_btnReceive.gameObject.SetActive(true);
        }

        if (m_smallTaskData.m_taskComplete)
        {
            m_btnTest.gameObject.SetActive(false);
        }
    }


    public static UI_SmallTaskItem create(Transform parent, DailyTask.SmallTaskData data)
    {
        // Scale and rotation are reset after parenting so the row is not distorted by its parent.
        // The component is added if the prefab lacks it.
        GameObject taskItem = ResLoader.LoadAndCreat<GameObject>(PrefabPath);
        taskItem.transform.SetParent(parent);
        taskItem.transform.localScale = Vector3.one;
        taskItem.transform.localRotation = Quaternion.Euler(Vector3.zero);
        UI_SmallTaskItem smallTaskItem = taskItem.GetComponent<UI_SmallTaskItem>();
        if (smallTaskItem == null)
        {
            smallTaskItem = taskItem.AddComponent<UI_SmallTaskItem>();
        }

        smallTaskItem.setData(data);

        return smallTaskItem;

    }
}
