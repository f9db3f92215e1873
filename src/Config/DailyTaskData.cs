/// <summary>
/// Row of DailyTask.json: Type 1 is the big task, else a small task's TaskType; desc is a Tips id.
/// </summary>
public class DailyTaskData
{
    public int id { get; set; }
    public int Type { get; set; }
    public int desc { get; set; }
    public int target_num { get; set; }
    public int reward_coin { get; set; }
    public int target_type { get; set; }
}
