/// <summary>
/// Row of FreeCoin.json: offline coins per 5 s unit and the caps, at level 0 and per level.
/// </summary>
public class FreeCoinData
{
    public int id { get; set; }
    public int Coin0 { get; set; }
    public int CoinUp { get; set; }
    public int MaxCoin0 { get; set; }
    public int MaxCoinUp { get; set; }
}
