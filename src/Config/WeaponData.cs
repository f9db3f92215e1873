/// <summary>
/// Row of Weapon.json: ActType 1 light beam, 2 bouncing shot; Speed is shots per second; Unlock is
/// the level that unlocks it.
/// </summary>
public class WeaponData
{
    public int id { get; set; }
    public string SkinPath { get; set; }
    public int ActType { get; set; }
    public double Speed0 { get; set; }
    public double SpeedUp { get; set; }
    public float Power0 { get; set; }
    public float PowerUp { get; set; }
    public int Unlock { get; set; }
}
