using Xunit;

// Behind the version check: the archive list, a new game, the story, the Main scene and day 1.
public class StartTests
{
    [Fact]
    public void ANewGameRunsThroughTheStoryIntoDayOneOfTheClub()
    {
        using (HostSession game = new HostSession())
        {
            game.NewGame("Falcons");
            Assert.Contains("LogoAnimation", game.Do("show canvas3D"));
            game.Do("wait 10");
            string screen = game.Do("show Canvas");
            Assert.Contains("MoneyLable \"10000K\"", screen);
            Assert.Contains("Welcome to Falcons", screen);
        }
    }
}
