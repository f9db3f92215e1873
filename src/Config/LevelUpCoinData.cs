/// <summary>
/// Row of LevelUp.json: the cost of level n is Needa*n*n + Needb*n + Needc, up to MaxLevel.
/// </summary>
public class LevelUpCoinData
{
    public int id { get; set; }
    public int Needa { get; set; }
    public int Needb { get; set; }
    public int Needc { get; set; }
    public int MaxLevel { get; set; }
}
