/// <summary>
/// Row of Plane.json: the ship's prefab and its power and fire rate (shots per second) at level 0
/// and per level.
/// </summary>
public class PlaneData
{
    public int id { get; set; }
    public string SkinPath { get; set; }
    public int Power0 { get; set; }
    public int PowerUp { get; set; }
    public int Rate0 { get; set; }
    public int RateUp { get; set; }
}
