using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The title screen (UI_StartPC, UI_Start, VersionManage, ArchiveController.globalData).
public class TitleTests
{
    const string Menu = "Canvas/UI_PC_Start/Steam1/";
    const string StartPC = "Canvas/UI_PC_Start/UI_StartPC/";

    [Fact]
    public void OptionsAreSavedAndBackOnTheNextStart()
    {
        string dataDir;
        using (HostSession game = new HostSession())
        {
            dataDir = game.DataDir;
            game.Do("wait 13");
            game.Do("click " + Menu + "2");
            Assert.Contains("optionSubGO", game.Do("show Canvas"));
            game.Do("click " + StartPC + "onClickMusic(1)");
            game.Do("click " + StartPC + "onClickResolution(1)");
            game.Do("click " + StartPC + "returnToStartList()");
        }
        using (HostSession game = new HostSession(dataDir))
        {
            game.Do("wait 13");
            Assert.Contains("musicSlider [slider 0]", game.Do("show " + StartPC + "musicSlider"));
            Assert.Contains("\"1920x1080\"", game.Do("show " + StartPC + "resolutionSetText"));
        }
    }

    [Fact]
    public void TheVersionServerRefusesAndTheArchiveListStaysShut()
    {
        using (HostSession game = new HostSession())
        {
            game.Do("wait 13");
            game.Do("click " + Menu + "1");
            game.Do("wait 0.5");
            Assert.Contains("the version server refuses play", game.Do("show Canvas/UI_Tip2(Clone)"));
            Assert.DoesNotContain("start2", game.Do("show Canvas/UI_Start"));
        }
    }
}
