namespace DailyTask
{
    /// <summary>
    /// One current small task, saved in GameCacheInfo.
    /// </summary>
    public class SmallTaskData
    {
        public int m_id;
        public int m_desc;
        public TaskType m_taskType;
        public int m_target_num;
        public int m_cur_progress;
        public int m_reward_coin;
        public int m_target_type;
        public bool m_taskComplete;
        public bool m_hasReceivedReward;
    }
}
