using System.IO;
using Xunit;

// Behind the version check: the archive list, a new game, the story, the Main scene and day 1; the saves; the in-game settings.
public class StartTests
{
    const string Start = "Canvas/UI_Start/";
    const string Slot1 = "Canvas/UI_Start/start2/archive1";
    const string TeamLogo = "Canvas/UI_TeamLogo(Clone)/";
    const string SetUp = "Canvas/UI_SetUpPC/UI_SetUpPC(Clone)/";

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

    static void OpenArchiveList(HostSession game)
    {
        game.Do("wait 13");
        game.Do("click " + Start + "intoArchiveList()");
        game.Do("wait 1");
    }

    [Fact]
    public void AnEmptyOrBannedTeamNameGetsItsTip()
    {
        using (HostSession game = new HostSession())
        {
            game.Do("wait 13");
            game.Do("click Canvas/UI_PC_Start/Steam1/2");
            game.Do("click Canvas/UI_PC_Start/UI_StartPC/onClickLanguage(-1)");
            game.Do("click Canvas/UI_PC_Start/UI_StartPC/returnToStartList()");
            game.Do("click " + Start + "intoArchiveList()");
            game.Do("wait 1");
            game.Do("click " + Slot1 + "/createNewArchive()");
            game.Do("click " + Start + "submitCreateNewTeamName()");
            Assert.Contains("请输入战队名", game.Do("show Canvas/UI_Tip2(Clone)"));
            game.Do("wait 3");
            game.Do("type " + Start + "teamNameInput 笨蛋fuck");
            game.Do("click " + Start + "submitCreateNewTeamName()");
            Assert.Contains("名字含有非法字符", game.Do("show Canvas/UI_Tip2(Clone)"));
            Assert.Contains("start3", game.Do("show Canvas/UI_Start"));
        }
    }

    [Fact]
    public void TheChosenSeasonDifficultyAndLogoAreTheNewClubs()
    {
        using (HostSession game = new HostSession())
        {
            OpenArchiveList(game);
            Assert.DoesNotContain("recoveryButton", game.Do("show " + Slot1));
            game.Do("click " + Slot1 + "/createNewArchive()");
            game.Do("click " + Start + "onClickSelectSeason(-1)");
            Assert.Contains("seasonDesText \"Season S6\"", game.Do("show " + Start + "seasonDesText"));
            game.Do("click " + Start + "onSelectGameDifficulty(1)");
            game.Do("type " + Start + "teamNameInput Falcons");
            game.Do("click " + Start + "submitCreateNewTeamName()");
            Assert.DoesNotContain("colorImageList9", game.Do("show " + TeamLogo));
            game.Do("click " + TeamLogo + "Button_Texture1");
            game.Do("click " + TeamLogo + "selectTexturePanel/scrollViewContent/23");
            game.Do("click " + TeamLogo + "onCloseTexturePanel()");
            game.Do("click " + TeamLogo + "Button_Color2");
            game.Do("click " + TeamLogo + "selectColorPanel/colorImageList9");
            game.Do("click " + TeamLogo + "onCloseColorPanel()");
            game.Do("click " + TeamLogo + "submitCreateNewArchive()");
            game.Do("wait 4");
            game.Do("click Canvas/story");
            game.Do("wait 4");
            string save = File.ReadAllText(Path.Combine(game.DataDir, "archive1.json"));
            Assert.Contains("\"teamSeason\":6,", save);
            Assert.Contains("\"gameDifficulty\":1,", save);
            Assert.Contains("\"logoId\":23,\"logoPanelId\":6,\"color1\":\"FFFFFF\",\"color2\":\"FFFFFF\",\"color3\":\"4955B6\"", save);
        }
    }

    // The night's last clip (sunrise) fires TouchController.changeToWhite, which passes the day at midnight.
    static HostSession GameSavedAtDayTwo()
    {
        HostSession game = new HostSession();
        game.NewGame("Falcons");
        game.Do("click Controller/changeToWhite()");
        game.Do("wait 5");
        game.Dispose();
        return new HostSession(game.DataDir);
    }

    [Fact]
    public void TheGameSavesAndTheSlotLoadsTheClubBack()
    {
        using (HostSession game = GameSavedAtDayTwo())
        {
            // The save's one letter (the guide's) not read yet: the loaded club shows it on its menu.
            string path = Path.Combine(game.DataDir, "archive1.json");
            File.WriteAllText(path, File.ReadAllText(path).Replace("\"status\":1}", "\"status\":0}"));
            OpenArchiveList(game);
            string slot = game.Do("show " + Slot1);
            Assert.Contains("teamNameText \"Falcons\"", slot);
            Assert.Contains("dayText \"Day 2\"", slot);
            Assert.Matches("saveTime2Text \"\\d\\d:\\d\\d:\\d\\d\"", slot);
            game.Do("click " + Slot1 + "/selectOldArchive()");
            game.Do("wait 5");
            string top = game.Do("show Canvas/UI_Top");
            Assert.Contains("MoneyLable \"10000K\"", top);
            Assert.Contains("DayOfWeekLable \"Tuesday\"", top);
            Assert.Contains("letterCountText \"1\"", game.Do("show Canvas/UI_Menu"));
            game.Do("click Canvas/UI_Menu/UI_Menu(Clone)/clickTeamInformation()");
            Assert.Contains("nameText \"Falcons\"", game.Do("show Canvas/UI_TeamInformation"));
        }
    }

    [Fact]
    public void ADamagedSaveIsRestoredFromItsBackupAndADeletedSlotIsEmpty()
    {
        using (HostSession game = GameSavedAtDayTwo())
        {
            File.WriteAllText(Path.Combine(game.DataDir, "archive1.json"), "{\"teamName\":\"Fal");
            OpenArchiveList(game);
            Assert.Contains("recoveryButton", game.Do("show " + Slot1));
            game.Do("click " + Slot1 + "/selectOldArchive()");
            game.Do("click " + Slot1 + "/hasRepairArchiveTipsGO/Image_submit");
            string slot = game.Do("show " + Slot1);
            Assert.Contains("dayText \"Day 1\"", slot);
            Assert.DoesNotContain("recoveryButton", slot);
            game.Do("click " + Slot1 + "/tryDeleteArchive()");
            game.Do("click Canvas/UI_Tip1(Clone)/Image_submit");
            slot = game.Do("show " + Slot1);
            Assert.Contains("newObj", slot);
            Assert.DoesNotContain("oldObj", slot);
        }
    }

    [Fact]
    public void InGameSettingsSetVolumesAndLanguageAndGoBackToTheTitle()
    {
        using (HostSession game = new HostSession())
        {
            // The game in Chinese (chosen on the title), then 英文 chosen in the in-game settings.
            game.Do("wait 13");
            game.Do("click Canvas/UI_PC_Start/Steam1/2");
            game.Do("click Canvas/UI_PC_Start/UI_StartPC/onClickLanguage(-1)");
            game.Do("click Canvas/UI_PC_Start/UI_StartPC/returnToStartList()");
            game.NewGame("Falcons");
            game.Do("click Canvas/UI_Menu/UI_Menu(Clone)/clickSetup()");
            game.Do("click " + SetUp + "onClickMusic(-1)");
            game.Do("click " + SetUp + "onClickSound(-1)");
            game.Do("click " + SetUp + "onClickLanguage(1)");
            Assert.Contains("languageSetText \"英文\"", game.Do("show " + SetUp + "languageSetText"));
            game.Do("click " + SetUp + "saveOption()");
            game.Do("wait 1");
            Assert.Contains("NearestMatchText \"Sign up for a match\"", game.Do("show Canvas/UI_Top"));
            game.Do("click Canvas/UI_Menu/UI_Menu(Clone)/clickSetup()");
            string setUp = game.Do("show Canvas/UI_SetUpPC");
            Assert.Contains("musicSlider [slider 0]", setUp);
            Assert.Contains("soundSlider [slider 0]", setUp);
            Assert.Contains("resolutionSetText \"Fullscreen\"", setUp);
            game.Do("click " + SetUp + "clickBackMainMenu()");
            Assert.Contains("Back to the main menu?", game.Do("show Canvas/UI_Tip1(Clone)"));
            game.Do("click Canvas/UI_Tip1(Clone)/Image_submit");
            game.Do("wait 5");
            string screen = game.Do("show");
            Assert.Contains("UI_StartPC", screen);
            Assert.DoesNotContain("UI_Top", screen);
        }
    }
}
