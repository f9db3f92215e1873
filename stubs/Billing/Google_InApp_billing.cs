// Stand-in for the in-app billing plug-in: unpaid, nothing is ever bought.
public class Google_InApp_billing
{
    public static readonly Google_InApp_billing Instance = new Google_InApp_billing();

    public bool IsReady { get; private set; }

    /// <summary>
    /// Only notes that billing is ready.
    /// </summary>
    public void Init()
    {
        IsReady = true;
    }
}
