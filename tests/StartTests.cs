using Xunit;

/// <summary>
/// The start, the exit dialog, and progress kept from one run to the next.
/// </summary>
public class StartTests
{
    [Fact]
    public void StartReachesTheMainMenuWithItsTexts()
    {
        if (Fresh.Enter(this)) return;
        Fresh.Start();
        string screen = Fresh.Play("wait 2\nscreen");
        Assert.Contains("UI_GamePanel/m_textCoin: 0", screen);
        Assert.Contains("UI_GamePanel/Start/m_textStart: Start", screen);
        Assert.Contains("UI_OfflineCoinPanel/m_textTitle: Offline coins", screen);
    }
}
