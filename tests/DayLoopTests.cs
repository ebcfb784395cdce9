using System.IO;
using System.Text.RegularExpressions;
using Xunit;

// The club day loop: the clock, night and sleep, clicks in the club, random events, letters, news,
// the weekly expenses, guides, tips, red points and sounds.
public class DayLoopTests
{
    const string Top = "Canvas/UI_Top/UI_Top(Clone)/";
    const string Menu = "Canvas/UI_Menu/UI_Menu(Clone)/";
    const string Skip = "Canvas/UI_GuideDialogue/UI_GuideDialogue(Clone)/GuideDialogue(Clone)/SkipButton";
    const string Player = "root1(Clone)/man(Clone)";
    const string RandomEvent = "Canvas/UI_RandomEvent/UI_RandomEvent(Clone)/";

    // Day 1 after the story: the secretary's welcome skipped and the players' cards seen, up to the "hire a coach" talk.
    static HostSession ToTheCoachTalk()
    {
        HostSession game = new HostSession();
        game.NewGame();
        game.Do("wait 10");
        game.Do("click " + Skip);
        for (int i = 0; i < 5; i++)
        {
            game.Do("wait 1");
            game.Do("click Canvas/UI_RoleCard/UI_RoleCard(Clone)/clickNext()");
        }
        game.Do("wait 1");
        return game;
    }

    // Day 1 with the "hire a coach" talk skipped (its finger is left waiting) and the coach hired from the market; the clock
    // runs.
    static HostSession Day1()
    {
        HostSession game = ToTheCoachTalk();
        game.Do("click " + Skip);
        game.HireCoach();
        return game;
    }

    // Lets the club live, as a player who skips each guide talk and closes the habits list, until the screen at
    // that path shows the text; returns that screen.
    static string LiveUntil(HostSession game, string path, string text)
    {
        string screen = game.Do("show " + path);
        for (int i = 0; i < 400 && !screen.Contains(text); i++)
        {
            game.Do("click " + Skip);
            game.Do("click Canvas/UI_Habits/UI_Habits(Clone)/DestroyUI()");
            game.Do("wait 2");
            screen = game.Do("show " + path);
        }
        Assert.Contains(text, screen);
        return screen;
    }

    // The top bar's clock, "hh:mm".
    static string Clock(HostSession game)
    {
        string top = game.Do("show " + Top);
        string clock = "";
        for (int i = 0; i < 5; i++)
        {
            clock += Regex.Match(top, "TimeList" + i + " \"(.)\"").Groups[1].Value;
        }
        return clock;
    }

    [Fact]
    public void TheClockPausesUnderATalkNightFallsAt18AndTheNightsSleepSavesTheNextDay()
    {
        using (HostSession game = Day1())
        {
            LiveUntil(game, "Canvas", "A letter has arrived");
            Assert.Equal("16:00", Clock(game));
            game.Do("wait 5");
            Assert.Equal("16:00", Clock(game));
            LiveUntil(game, "Canvas", "Night falls");
            Assert.Equal("18:00", Clock(game));
            Assert.Contains("nightPassGO(Clone)", game.Do("show " + Top));
            Assert.Equal("Tuesday", Regex.Match(LiveUntil(game, "Canvas", "UI_DayPass(Clone)"), "Day2Text \"(\\w+)\"").Groups[1].Value);
            Assert.Contains("\"Day\":2,", File.ReadAllText(Path.Combine(game.DataDir, "archive1.json")));
            LiveUntil(game, Top + "DayOfWeekLable", "Tuesday");
            game.Do("wait 1");
            Assert.StartsWith("08:", Clock(game));
        }
    }

    [Fact]
    public void DraggingMovesTheViewAndClickingAPlayerWakesHimWhenHeSlacksElseOpensHisCard()
    {
        using (HostSession game = Day1())
        {
            string view = game.Do("show CameraPos");
            game.Do("drag 900 500 500 500");
            Assert.NotEqual(view, game.Do("show CameraPos"));
            LiveUntil(game, Top + "DayOfWeekLable", "Tuesday");
            game.Do("wait 3");
            game.Do("click " + Player + "/startDesert()");
            Assert.Equal("", game.Do("click " + Player));
            Assert.Contains("not found", game.Do("show Canvas/UI_Role"));
            game.Do("click " + Player);
            Assert.Matches("nicknameText \"\\w+\"", game.Do("show Canvas/UI_Role"));
            // the coach (the last one in the club) opens his staff card
            game.Do("click Canvas/UI_Role/UI_Role(Clone)/DestroyUI()");
            game.Do("click " + Player + "#5");
            Assert.Contains("nicknameText \"Gus\"", game.Do("show Canvas/UI_Staff"));
        }
    }

    // Day 1 at night: the random-event icon, and the event it opens.
    static HostSession RandomEventAtNight()
    {
        HostSession game = Day1();
        LiveUntil(game, "Canvas/UI_Menu", "iconRandomEvent");
        game.Do("click " + Menu + "iconRandomEvent/click()");
        Assert.Contains("wants to skip practice to watch a pro match", game.Do("show " + RandomEvent + "questionText"));
        return game;
    }

    [Fact]
    public void ARandomEventAtNightOffersTwoChoicesAndChoiceAGivesItsReward()
    {
        using (HostSession game = RandomEventAtNight())
        {
            game.Do("click " + RandomEvent + "showAnswer(1)");
            string answer = game.Do("show " + RandomEvent);
            Assert.Contains("answerText \"They came back full of ideas.\"", answer);
            Assert.Contains("rewardCountText \"+3\"", answer);
            Assert.Contains("rewardNameText \"Reaction\"", answer);
            game.Do("wait 1.5");
            game.Do("click Canvas/UI_RandomEvent/UI_RandomEvent(Clone)");
            game.Do("wait 1");
            Assert.Contains("not found", game.Do("show Canvas/UI_RandomEvent"));
        }
    }

    [Fact]
    public void ChoiceBOfARandomEventTakesSpiritAndIsMarkedBad()
    {
        using (HostSession game = RandomEventAtNight())
        {
            game.Do("click " + RandomEvent + "showAnswer(2)");
            string answer = game.Do("show " + RandomEvent);
            Assert.Contains("rewardCountText \"-5\"", answer);
            Assert.Contains("rewardNameText \"Spirit\"", answer);
            Assert.Contains("Text \"Bad result\"", game.Do("show " + RandomEvent + "answerAnimator/Image1"));
        }
    }

    [Fact]
    public void TheLetterOfNewPlayersShowsTheirCardsAndMarksTheDayWorkMenu()
    {
        using (HostSession game = Day1())
        {
            Assert.Contains("letterCountText \"5\"", game.Do("show Canvas/UI_Menu"));
            game.Do("click " + Menu + "iconLetter/clickLetter()");
            game.Do("wait 1");
            Assert.Contains("New players are on the transfer list.", game.Do("show Canvas/UI_Event"));
            game.Do("click Canvas/UI_Event/UI_Event(Clone)");
            game.Do("wait 1");
            Assert.Matches("nicknameText \"\\w+\"", game.Do("show Canvas/UI_RoleCard"));
            Assert.Contains("[sound button5 1]", game.Do("show AudioCenter"));
            Assert.Contains("letterCountText \"0\"", game.Do("show " + Menu + "iconLetter"));
            Assert.Contains("_RPNew", game.Do("show " + Menu + "buttonWork"));
        }
    }

    // The league application unlocks the first staff of the market (Bob, Hana, Nora): their letter shows each one's card.
    [Fact]
    public void AfterTheLeagueApplicationTheLetterOfNewStaffShowsTheirCards()
    {
        using (HostSession game = Day1())
        {
            game.ApplyForCityLeague();
            // the players' letter comes first, then the staff's
            game.Do("click " + Menu + "iconLetter/clickLetter()");
            game.Do("wait 1");
            game.Do("click Canvas/UI_Event/UI_Event(Clone)");
            game.Do("wait 1");
            game.Do("click " + Menu + "iconLetter/clickLetter()");
            game.Do("wait 1");
            Assert.Contains("New staff are looking for a job.", game.Do("show Canvas/UI_Event"));
            game.Do("click Canvas/UI_Event/UI_Event(Clone)");
            game.Do("wait 1");
            string card = game.Do("show Canvas/UI_StaffCard");
            Assert.Contains("nicknameText \"Bob\"", card);
            Assert.Contains("occupationText \"Assistant\"", card);
            game.Do("click Canvas/UI_StaffCard/UI_StaffCard(Clone)/clickNext()");
            game.Do("wait 1");
            Assert.Contains("nicknameText \"Hana\"", game.Do("show Canvas/UI_StaffCard"));
        }
    }

    [Fact]
    public void TheNewsIconOpensTheReportOfTheDay()
    {
        using (HostSession game = Day1())
        {
            Assert.Contains("reportCountText \"1\"", LiveUntil(game, "Canvas/UI_Menu", "iconReport"));
            string time = Clock(game);
            game.Do("click " + Menu + "iconReport/click()");
            string report = game.Do("show Canvas/UI_Report");
            Assert.Contains("titleText \"A New Club Is Born\"", report);
            Assert.Contains("content1Text \"Falcons enters the esports scene.\"", report);
            Assert.Contains("timeText \"" + time + "\"", report);
        }
    }

    [Fact]
    public void OnSundayMorningTheWeeksExpensesAreShownAndPaid()
    {
        using (HostSession game = Day1())
        {
            string expenses = LiveUntil(game, "Canvas", "UI_Expenditure(Clone)");
            Assert.Contains("Sunday", game.Do("show " + Top + "DayOfWeekLable"));
            Assert.Contains("oldMoneyText \"10000K\"", expenses);
            string paid = Regex.Match(expenses, "newMoneyText \"(\\d+K)\"").Groups[1].Value;
            Assert.NotEqual("10000K", paid);
            game.Do("click Canvas/UI_Expenditure/UI_Expenditure(Clone)/closeButton");
            Assert.Contains("MoneyLable \"" + paid + "\"", game.Do("show " + Top));
            // closed, the screen lets the morning go on
            game.Do("wait 5");
            Assert.DoesNotContain("UI_Expenditure(Clone)", game.Do("show Canvas"));
            Assert.NotEqual("08:00", Clock(game));
        }
    }

    [Fact]
    public void GuidesRunFromTheTableWithTheirFingerAndTheDoneOnesAreSavedAndTheManualOpensFromTheMenu()
    {
        using (HostSession game = new HostSession())
        {
            game.NewGame();
            game.Do("wait 10");
            Assert.Contains("Welcome to Falcons! I'm your club secretary.", game.Do("show Canvas/UI_GuideDialogue"));
            game.Do("click " + Skip);
            Assert.Contains("UI_RoleCard(Clone)", game.Do("show Canvas"));
            for (int i = 0; i < 5; i++)
            {
                game.Do("wait 1");
                game.Do("click Canvas/UI_RoleCard/UI_RoleCard(Clone)/clickNext()");
            }
            game.Do("wait 1");
            Assert.Contains("Let's hire a coach first.", game.Do("show Canvas/UI_GuideDialogue"));
            game.Do("click " + Skip);
            game.Do("wait 1");
            Assert.Contains("button2 [click]", game.Do("show " + Menu + "button2"));
            Assert.DoesNotContain("menu_button_shop", game.Do("show " + Menu));
            Assert.Contains("fingerObject", game.Do("show Controller"));
            LiveUntil(game, Top + "DayOfWeekLable", "Tuesday");
            Assert.Matches("\"doneGuideList\":\\[1,.*8", File.ReadAllText(Path.Combine(game.DataDir, "archive1.json")));
            game.Do("click " + Menu + "clickTutorial()");
            Assert.Contains("titleText \"Day and Night\"", game.Do("show Canvas/UI_Tutorial"));
        }
    }

    // A hiring guide's talk read, then each finger's button pressed (with what the button opens) up to the staff market,
    // whose first offer is hired; returns the name the market showed.
    static string HireAsTheGuideShows(HostSession game)
    {
        foreach (string command in new string[] { "click Canvas/UI_GuideDialogue/UI_GuideDialogue(Clone)", "wait 1",
            "click Canvas/UI_GuideDialogue/UI_GuideDialogue(Clone)", "wait 2", "click " + Menu + "button2",
            "click " + Menu + "clickMenu(2)", "wait 2", "click " + Menu + "menu_button_role", "click " + Menu + "clickTeamInformation()",
            "wait 2", "click Canvas/UI_TeamInformation/UI_TeamInformation(Clone)/recruitStaffButton",
            "click Canvas/UI_TeamInformation/UI_TeamInformation(Clone)/showStaffMarket()", "wait 2" })
        {
            game.Do(command);
        }
        string offer = game.Do("show Canvas/UI_Staff/UI_Staff(Clone)/nicknameText");
        game.Do("click Canvas/UI_Staff/UI_Staff(Clone)/buyButton");
        game.Do("click Canvas/UI_Staff/UI_Staff(Clone)/clickBuy()");
        game.Do("wait 1");
        game.Do("click Canvas/UI_Tip1(Clone)/Image_submit");
        game.Do("wait 3");
        return offer;
    }

    // A new club has no staff: day one's guide has the coach hired, for 0K; the next guide has him run a special training
    // for two players, and once it is done the leader (not in the market before) is hired the same way.
    [Fact]
    public void DayOnesGuidesHaveTheCoachHiredAndAfterHisFirstTrainingTheLeader()
    {
        using (HostSession game = ToTheCoachTalk())
        {
            Assert.Contains("A team needs staff. Let's hire a coach first.", game.Do("show Canvas/UI_GuideDialogue"));
            Assert.Contains("\"Gus\"", HireAsTheGuideShows(game));
            Assert.Contains("I'll make these kids champions.", game.Do("show Canvas/UI_Event"));
            Assert.Contains("MoneyLable \"10000K\"", game.Do("show " + Top + "MoneyLable"));
            game.Do("click Canvas/UI_Event/UI_Event(Clone)");
            game.Do("wait 3");
            Assert.Contains("The coach can run special training for the players.", game.Do("show Canvas/UI_GuideDialogue"));
            game.Do("click " + Menu + "clickTeamInformation()");
            game.Do("click Canvas/UI_TeamInformation/UI_TeamInformation(Clone)/showStaffMarket()");
            Assert.Contains("No staff looking for a job right now.", game.Do("show Canvas"));
            game.Do("click Canvas/UI_TeamInformation/UI_TeamInformation(Clone)/DestroyUI()");
            const string Desk = "Canvas/UI_Day/UI_Day(Clone)/desk0/staffWorkButtonWidget(Clone)/";
            const string Training = "Canvas/UI_SpecialTraining/UI_SpecialTraining(Clone)/";
            const string Rows = Training + "UI_specialTraining3/scrollview/content/list_player_2(Clone)";
            foreach (string command in new string[] { "click Canvas/UI_GuideDialogue/UI_GuideDialogue(Clone)", "wait 1",
                "click Canvas/UI_GuideDialogue/UI_GuideDialogue(Clone)", "wait 2", "click " + Menu + "buttonWork",
                "click " + Menu + "clickDayWork()", "wait 2", "click " + Desk + "buttonHiden", "click " + Desk + "showButton()", "wait 2",
                "click " + Desk + "twoThingsGameObject/button1", "wait 2", "click " + Training + "UI_specialTraining1/Panel2/HeadFrame2",
                "wait 2", "click " + Rows, "click " + Rows + "/onClick()", "wait 1", "click " + Rows + "#2", "click " + Rows + "#2/onClick()",
                "wait 1", "click " + Training + "submitPlayerButton", "click " + Training + "submitPlayerList()", "wait 1",
                "click " + Training + "startButton", "wait 16" })
            {
                game.Do(command);
            }
            game.Do("click " + Training + "completeButton");
            game.Do("wait 2");
            Assert.Contains("Training done! Now let's hire a team leader.", game.Do("show Canvas/UI_GuideDialogue"));
            Assert.Contains("\"Ming\"", HireAsTheGuideShows(game));
            Assert.Contains("Leave the team to me.", game.Do("show Canvas/UI_Event"));
        }
    }

    [Fact]
    public void TheTrialNoticeAfterTheFirstTitleAsksToVisitTheStoreAndCancelCloses()
    {
        using (HostSession game = Day1())
        {
            // Behind the trial's first league title: the code that runs then (VersionManage.showExperienceTips).
            game.Do("click Controller/showNode(UI_Announcement)");
            string tip = game.Do("show Canvas/UI_Tip1(Clone)");
            Assert.Contains("体验版", tip);
            Assert.Contains("前往Steam", tip);
            game.Do("click Canvas/UI_Tip1(Clone)/Image_cancel");
            game.Do("wait 1");
            Assert.DoesNotContain("UI_Tip1(Clone)", game.Do("show Canvas"));
            Assert.DoesNotContain("UI_Announcement(Clone)", game.Do("show Canvas"));
        }
    }

    [Fact]
    public void WithTheSoundOffInTheOptionsNoSoundPlays()
    {
        using (HostSession game = Day1())
        {
            game.Do("click " + Menu + "clickSetup()");
            game.Do("click Canvas/UI_SetUpPC/UI_SetUpPC(Clone)/onClickSound(1)");
            game.Do("click Canvas/UI_SetUpPC/UI_SetUpPC(Clone)/saveOption()");
            game.Do("click " + Menu + "iconLetter/clickLetter()");
            game.Do("wait 1");
            game.Do("click Canvas/UI_Event/UI_Event(Clone)");
            game.Do("wait 1");
            Assert.Contains("UI_RoleCard(Clone)", game.Do("show Canvas"));
            Assert.DoesNotContain("button5", game.Do("show AudioCenter"));
        }
    }
}
