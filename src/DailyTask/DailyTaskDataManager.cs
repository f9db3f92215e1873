/*
 * Keeps the player's current daily tasks: one big task and a set of small tasks drawn at random
 * from GameCache config, with the live objects mirrored into GameAccountCahche's GameCacheInfo.
 * getInstance builds the single instance, restores saved tasks or rolls new ones, deducts the time
 * that passed since the big reward was claimed, and starts a countdown. Progress and claim calls
 * change the shared task objects, write the list back to the account cache and send UI messages
 * through MsgMgr. Claiming a small task adds one step to the big task, and claiming the big task
 * starts the countdown that ends in recreateTask.
 */
using System;
using HS.Base;
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
namespace DailyTask
{
    public class DailyTaskDataManager
    {
        /// <summary>
        /// Single shared instance, created lazily by getInstance and not replaced afterwards.
        /// </summary>
        private static DailyTaskDataManager mInstance = null;
        /// <summary>
        /// Current big task; after loading or rolling it is the same object as
        /// GameCacheInfo.IngBigTaskData, so edits here are what the account cache holds.
        /// </summary>
        BigTaskData m_ingBigTask = null;
        /// <summary>
        /// Current small tasks; after a roll this is the same list object as
        /// GameCacheInfo.IngSmallTaskDataList.
        /// </summary>
        List<SmallTaskData> m_ingSmallTaskList = new List<SmallTaskData>();

        /// <summary>
        /// Config rows with Type 1, the pool that big tasks are drawn from.
        /// </summary>
        List<DailyTaskData> m_bigTaskConfigList = new List<DailyTaskData>();
        /// <summary>
        /// All other config rows, grouped by Type cast to TaskType; small tasks are drawn from
        /// these lists.
        /// </summary>
        Dictionary<TaskType, List<DailyTaskData>> m_smallTaskConfigDic = new Dictionary<TaskType, List<DailyTaskData>>();
        /// <summary>
        /// Countdown component, added to the GameCache object on first use and reused afterwards.
        /// </summary>
        TimeControler m_timeController = null;
        /// <summary>
        /// Sorts every DailyTaskData config entry into the big-task pool or the per-type small-task
        /// lists; it does not roll any tasks.
        /// </summary>
        DailyTaskDataManager()
        {
            foreach (var item in HS_SingletonGameObject<GameCache>.GetInstance().DailyTaskData)
            {
                if (item.Value.Type == 1)
                {
                    m_bigTaskConfigList.Add(item.Value);
                }
                else
                {
                    if (m_smallTaskConfigDic.ContainsKey((TaskType)item.Value.Type))
                    {
                        m_smallTaskConfigDic[(TaskType)item.Value.Type].Add(item.Value);
                    }
                    else
                    {
                        m_smallTaskConfigDic[(TaskType)item.Value.Type] = new List<DailyTaskData>();
                        m_smallTaskConfigDic[(TaskType)item.Value.Type].Add(item.Value);
                    }
                }
            }
        }

        /// <summary>
        /// With from_getInstance true, a saved non-empty small-task list is kept as it is; with
        /// false, both the local and cached lists are replaced by fresh empty ones before rolling.
        /// It then picks distinct types that have config rows, as many as the current big task's
        /// m_target_num, and draws one random config row per type as a new task at zero progress.
        /// m_ingBigTask must already be set, which is why callers run random1BigTask first.
        /// </summary>
        void random3SmallTask(bool from_getInstance)
        {
            bool isOk = true;
            m_ingSmallTaskList = GameAccountCahche.GetInstance().GameCacheInfo.IngSmallTaskDataList;
            if (from_getInstance)
            {
                if (m_ingSmallTaskList.Count > 0)
                {
                    return;
                }
            }
            else
            {
                m_ingSmallTaskList.Clear();
                m_ingSmallTaskList = new List<SmallTaskData>();
                GameAccountCahche.GetInstance().GameCacheInfo.IngSmallTaskDataList.Clear();
                GameAccountCahche.GetInstance().GameCacheInfo.IngSmallTaskDataList = new List<SmallTaskData>();
            }


            foreach (var item in m_ingSmallTaskList)
            {
                if (!item.m_taskComplete || !item.m_hasReceivedReward)
                {
                    isOk = false;
                    break;
                }
            }

            if (!isOk)
            {
                return;
            }

            List<int> types = new List<int>();
            do
            {
                // Range(0, 4) returns 0 to 3, so ran_type is 2, 3, 4 or 5; for example a draw of 1
                // gives type 3.
                int ran_type = UnityEngine.Random.Range(0, 4) + 2;
                // A type is taken only once and only if it has at least one config row, so each
                // rolled task has a different TaskType.
                if (!types.Contains(ran_type))
                {
                    if (m_smallTaskConfigDic.ContainsKey((TaskType)ran_type))
                    {
                        if (m_smallTaskConfigDic[(TaskType)ran_type].Count > 0)
                        {
                            types.Add(ran_type);
                        }

                    }
                }
                UnityEngine.Debug.Log(string.Format("random task type = {0}", ran_type));
            }
            while (types.Count < m_ingBigTask.m_target_num);

            // For example, a big task with m_target_num 3 yields three types here and so three
            // small tasks.
            foreach (int type in types)
            {
                var arrays = m_smallTaskConfigDic[(TaskType)type];
                var ran_one = UnityEngine.Random.Range(0, arrays.Count);
                var smallTask = new SmallTaskData();
                smallTask.m_id = arrays[ran_one].id;
                smallTask.m_desc = arrays[ran_one].desc;
                smallTask.m_taskType = (TaskType)arrays[ran_one].Type;
                smallTask.m_target_num = arrays[ran_one].target_num;
                smallTask.m_cur_progress = 0;
                smallTask.m_reward_coin = arrays[ran_one].reward_coin;
                smallTask.m_target_type = arrays[ran_one].target_type;
                smallTask.m_taskComplete = false;
                smallTask.m_hasReceivedReward = false;
                m_ingSmallTaskList.Add(smallTask);
                // Writes the list reference back to the account cache so the new tasks are what
                // the cache holds.
                GameAccountCahche.GetInstance().GameCacheInfo.IngSmallTaskDataList = m_ingSmallTaskList;
            }
        }

        /// <summary>
        /// With from_getInstance true, a saved big task is kept; otherwise the local and cached big
        /// task are cleared and a new one is drawn. The new task gets a random row from the
        /// big-task pool, zero progress and a countdown of 4 * 3600 = 14400 seconds; with an empty
        /// pool nothing is drawn and m_ingBigTask stays null.
        /// </summary>
        void random1BigTask(bool from_getInstance)
        {
            bool isOk = true;
            this.m_ingBigTask = GameAccountCahche.GetInstance().GameCacheInfo.IngBigTaskData;
            if (from_getInstance)
            {
                if (this.m_ingBigTask != null)
                {
                    return;
                }
            }
            else
            {
                this.m_ingBigTask = null;
                GameAccountCahche.GetInstance().GameCacheInfo.IngBigTaskData = null;
            }
            if (m_ingBigTask != null)
            {
                if (!m_ingBigTask.m_taskComplete || !m_ingBigTask.m_hasReceivedReward)
                {
                    isOk = false;
                }
            }

            if (!isOk)
            {
                return;
            }

            if (m_bigTaskConfigList.Count <= 0)
            {
                return;
            }

            var ran = UnityEngine.Random.Range(0, m_bigTaskConfigList.Count);
            var bigTask = new BigTaskData();
            bigTask.m_id = m_bigTaskConfigList[ran].id;
            bigTask.m_desc = m_bigTaskConfigList[ran].desc;
            bigTask.m_reward_coin = m_bigTaskConfigList[ran].reward_coin;
            bigTask.m_target_num = m_bigTaskConfigList[ran].target_num;
            bigTask.m_cur_progress = 0;
            bigTask.m_taskComplete = false;
            bigTask.m_hasReceivedReward = false;
            bigTask.m_refresh_rest_time = 4 * 3600;
            // Initial stamp; updateIngBigTaskReceiveStatus sets it again on claim, and getInstance
            // measures elapsed time from it.
            bigTask.m_taskReceivedReward_timeStamp=DateTime.UtcNow;
            this.m_ingBigTask = bigTask;
            GameAccountCahche.GetInstance().GameCacheInfo.IngBigTaskData = bigTask;
        }

        /// <summary>
        /// Starts a countdown only when the big task's reward has been claimed and time is left;
        /// otherwise it just makes sure the TimeControler component exists.
        /// </summary>
        void startTimer()
        {
            if (m_timeController == null)
            {
                m_timeController = HS_SingletonGameObject<GameCache>.GetInstance().gameObject.AddComponent<TimeControler>();
            }

            if (m_ingBigTask != null)
            {
                if (m_ingBigTask.m_hasReceivedReward)
                {
                    if (m_ingBigTask.m_refresh_rest_time > 0)
                    {
                        // The first callback counts the stored remainder down by one and refreshes
                        // the big-task UI; the second recreates the tasks only if that remainder
                        // has reached zero.
                        m_timeController.Init(m_ingBigTask.m_refresh_rest_time, str =>
                        {
                            m_ingBigTask.m_refresh_rest_time--;
                            MsgMgr.SendMessage(UIEventID.UpdateBigTask);
                        }, () =>
                        {
                            if (m_ingBigTask.m_refresh_rest_time <= 0)
                            {
                                recreateTask();
                            }
                        }, true, 1);
                    }
                }
            }
        }

        /// <summary>
        /// Builds the instance on the first call; later calls return it without reloading or
        /// rolling.
        /// </summary>
        public static DailyTaskDataManager getInstance()
        {
            if (mInstance == null)
            {
                mInstance = new DailyTaskDataManager();
                // Passing true keeps tasks saved in the account cache; the big task comes first
                // because random3SmallTask reads its m_target_num.
                mInstance.random1BigTask(true);
                mInstance.random3SmallTask(true);
                if(mInstance.m_ingBigTask.m_hasReceivedReward)
                {
                    // Subtracts the wall-clock time since the claim. For example, 14400 seconds
                    // remaining and a claim 3600 seconds ago leaves 10800; anything at or over the
                    // remainder clamps to 0 and recreates the tasks.
                    var total_seconds=(DateTime.UtcNow-mInstance.m_ingBigTask.m_taskReceivedReward_timeStamp).TotalSeconds;
                    if(total_seconds>=mInstance.m_ingBigTask.m_refresh_rest_time)
                    {
                        mInstance.m_ingBigTask.m_refresh_rest_time=0;
                        // The countdown ended while the game was closed: new tasks are due now.
                        mInstance.recreateTask();
                    }
                    else
                    {
                        mInstance.m_ingBigTask.m_refresh_rest_time-=(int)total_seconds;
                    }
                }

                // Runs after the offline adjustment so the countdown resumes from the reduced
                // remainder.
                mInstance.startTimer();
            }
            return mInstance;
        }

        /// <summary>
        /// The big task is replaced before the small tasks are rolled, so their count follows the
        /// new big task's m_target_num.
        /// </summary>
        public void recreateTask()
        {
            random1BigTask(false);
            random3SmallTask(false);
            MsgMgr.SendMessage(UIEventID.ReCreateTask);
        }

        public BigTaskData getIngBigTask()
        {
            return this.m_ingBigTask;
        }
        public List<SmallTaskData> getIngSmallTask()
        {
            return this.m_ingSmallTaskList;
        }
        /// <summary>
        /// Adds add_progress to the first small task with this id, clamps at its target and sets
        /// m_taskComplete from the result; for example target 5, progress 3, add 4 gives 7, stored
        /// as 5 and complete. Because the flag is recomputed, a negative add that drops below
        /// target clears it. Returns false, with nothing saved or sent, when no task has the id.
        /// </summary>
        public bool updateIngSmallTask(int id, int add_progress)
        {
            bool found = false;
            foreach (var item in m_ingSmallTaskList)
            {
                if (item.m_id == id)
                {
                    item.m_cur_progress += add_progress;
                    found = true;
                    if (item.m_cur_progress >= item.m_target_num)
                    {
                        item.m_cur_progress = item.m_target_num;
                        item.m_taskComplete = true;
                    }
                    else
                    {
                        item.m_taskComplete = false;
                    }
                    GameAccountCahche.GetInstance().GameCacheInfo.IngSmallTaskDataList = m_ingSmallTaskList;
                    MsgMgr.SendMessage(UIEventID.UpdateSmallTask, id);
                    break;
                }
            }
            return found;
        }
        /// <summary>
        /// Sets the claim flag of the first small task with this id. Claiming is refused with false
        /// while progress is below target, for example 2 of 5; unclaiming is accepted for a found
        /// task. Returns false when the id is not found.
        /// </summary>
        public bool updateIngSmallTaskReceiveStatus(int id, bool receiveStatus)
        {
            bool found = false;
            foreach (var item in m_ingSmallTaskList)
            {
                if (item.m_id == id)
                {
                    if (item.m_cur_progress < item.m_target_num)
                    {
                        if (receiveStatus)
                        {
                            return false;
                        }
                    }
                    // Remembered so that claiming an already claimed task again does not add
                    // big-task progress twice.
                    bool claimedBefore = item.m_hasReceivedReward;
                    item.m_hasReceivedReward = receiveStatus;
                    found = true;
                    GameAccountCahche.GetInstance().GameCacheInfo.IngSmallTaskDataList = m_ingSmallTaskList;
                    MsgMgr.SendMessage(UIEventID.UpdateSmallTask, id);
                    if (receiveStatus && !claimedBefore)
                    {
                        // Each claimed small task counts once as one step of big-task progress.
                        updateIngBigTask(1);
                    }
                    break;
                }
            }
            return found;
        }
        /// <summary>
        /// Adds progress to every small task of the given type, clamping each at its target; unlike
        /// the by-id version it only sets m_taskComplete and never clears it. Returns true if at
        /// least one task matched, sending one UpdateSmallTask message per match.
        /// </summary>
        public bool updateIngSmallTaskProcessByType(TaskType type, int add_progress)
        {
            bool pushMsg = false;
            foreach (var item in m_ingSmallTaskList)
            {
                if (item.m_taskType == type)
                {
                    pushMsg = true;
                    item.m_cur_progress += add_progress;
                    if (item.m_cur_progress >= item.m_target_num)
                    {
                        item.m_cur_progress = item.m_target_num;
                        item.m_taskComplete = true;
                    }

                    GameAccountCahche.GetInstance().GameCacheInfo.IngSmallTaskDataList = m_ingSmallTaskList;
                    MsgMgr.SendMessage(UIEventID.UpdateSmallTask, item.m_id);
                }
            }
            return pushMsg;
        }
        /// <summary>
        /// Adds to the big task's progress without clamping, so it can pass m_target_num;
        /// completion is only set here, not cleared. Returns false when there is no big task.
        /// </summary>
        public bool updateIngBigTask(int add_progress)
        {
            bool result = false;
            if (m_ingBigTask != null)
            {
                this.m_ingBigTask.m_cur_progress += add_progress;
                result = true;
                if (this.m_ingBigTask.m_cur_progress >= this.m_ingBigTask.m_target_num)
                {
                    m_ingBigTask.m_taskComplete = true;
                }
                MsgMgr.SendMessage(UIEventID.UpdateBigTask);
            }
            return result;
        }
        /// <summary>
        /// Claiming is refused while progress is below target; unclaiming is accepted. A successful
        /// claim restarts the 14400-second refresh countdown from now.
        /// </summary>
        public bool updateIngBigTaskReceiveStatus(bool receiveStatus)
        {
            bool result = false;
            if (m_ingBigTask != null)
            {
                if (m_ingBigTask.m_cur_progress < m_ingBigTask.m_target_num)
                {
                    if (receiveStatus)
                    {
                        return false;
                    }
                }
                m_ingBigTask.m_hasReceivedReward = receiveStatus;
                result = true;
                if (receiveStatus)
                {
                    // getInstance later subtracts the UTC time elapsed since this stamp to cover
                    // time spent with the game closed.
                    m_ingBigTask.m_taskReceivedReward_timeStamp = DateTime.UtcNow;
                    m_ingBigTask.m_refresh_rest_time = 3600 * 4;
                    // startTimer sees m_hasReceivedReward already true and a full remainder, so
                    // the countdown starts on the shared TimeControler.
                    startTimer();
                }                
                MsgMgr.SendMessage(UIEventID.UpdateBigTask);
            }
            return result;
        }

    }

}
