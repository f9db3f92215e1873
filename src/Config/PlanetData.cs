/// <summary>
/// Row of Planet.json: ranges (max exclusive) for hp, splits and coins; Speed / 5 is world units
/// per second.
/// </summary>
public class PlanetData
{
    public int id { get; set; }
    public string SkinPath { get; set; }
    public int Hp1 { get; set; }
    public int Hp2 { get; set; }
    public int Type { get; set; }
    public int Speed { get; set; }
    public int SplitOnce1 { get; set; }
    public int SplitOnce2 { get; set; }
    public int SplitTimes1 { get; set; }
    public int SplitTimes2 { get; set; }
    public int DeadCoin1 { get; set; }
    public int DeadCoin2 { get; set; }
}
