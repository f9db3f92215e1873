/// <summary>
/// Row of Tips.json: one UI text in Chinese and English.
/// </summary>
public class TipsData
{
    public int id { get; set; }
    public string CN { get; set; }
    public string EN { get; set; }
}
