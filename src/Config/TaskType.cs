namespace DailyTask
{
    /// <summary>
    /// Small task types, the DailyTask.json Type of a small task (the big task is Type 1).
    /// </summary>
    public enum TaskType
    {
        Type_kill_planet = 2,
        Type_total_damage = 3,
        Type_eat_prop = 4,
    }
}
