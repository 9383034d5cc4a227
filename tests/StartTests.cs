using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void StartReachesMainWithTheHudFilled()
    {
        Assert.NotNull(MainPanel.Instance);
        string screen = Run("screen");
        Assert.Contains("HUDPanel/txtCoin \"0\"", screen);
        Assert.Contains("HUDPanel/txtGem \"0\"", screen);
        Assert.Contains("HUDPanel/txtStar \"0\"", screen);
        Assert.Contains("HUDPanel/txtRabbit \"0\"", screen);
        // Every popup deactivates itself in its Start, so none shows until something opens it.
        Assert.False(MessagePopup.Instance.gameObject.activeSelf);
    }
}
