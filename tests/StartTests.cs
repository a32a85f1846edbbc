using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void TitleScreenShowsTheSavedBestScore()
    {
        PlayerInfo.Instance.myData.bestScore = 42;
        PlayerInfo.Instance.SaveData();
        Launch();

        string screen = Run("wait 1.5", "show");

        Assert.Contains("BEST 42M", screen);
        Assert.Contains("TitlePlayButton \"PLAY\": can press", screen);
    }
}
