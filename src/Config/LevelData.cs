/// <summary>
/// Row of Level.json: Planet and Propid are comma separated ids; Num1/Num2 the range of planet
/// groups, PropNum the props that fall.
/// </summary>
public class LevelData
{
    public int id { get; set; }
    public string Planet { get; set; }
    public int Num1 { get; set; }
    public int Num2 { get; set; }
    public string Propid { get; set; }
    public int PropNum { get; set; }
}
