using System;

namespace DailyTask
{
    /// <summary>
    /// The current big task, saved in GameCacheInfo; its target is a count of claimed small tasks.
    /// </summary>
    public class BigTaskData
    {
        public int m_id;
        public int m_desc;
        public int m_target_num;
        public int m_cur_progress;
        public int m_reward_coin;
        public bool m_taskComplete;
        public bool m_hasReceivedReward;
        /// <summary>
        /// Seconds left until new tasks, counted once the reward is claimed.
        /// </summary>
        public int m_refresh_rest_time;
        public DateTime m_taskReceivedReward_timeStamp;
    }
}
