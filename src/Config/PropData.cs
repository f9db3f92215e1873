/// <summary>
/// Row of Prop.json: the falling prop's sprite, its timer icon and the effect time in seconds.
/// </summary>
public class PropData
{
    public int id { get; set; }
    public string SkinPath { get; set; }
    public string IconSkinPath { get; set; }
    public int Time { get; set; }
}
