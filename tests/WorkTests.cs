using System.IO;
using System.Text.Json.Nodes;
using Xunit;

// Staff day work: the menu's work button opens UI_Day, a widget per staff desk (0 assistant, 1 coach, 2 leader),
// whose jobs count down on the clock (UI_CountDown) and pay out.
public class WorkTests
{
    const string Day = "Canvas/UI_Day/UI_Day(Clone)/";
    const string Business = "Canvas/UI_BusinessActivities/UI_BusinessActivities(Clone)/";
    const string Training = "Canvas/UI_SpecialTraining/UI_SpecialTraining(Clone)/";
    const string Research = "Canvas/UI_TacticalResearch/UI_TacticalResearch(Clone)/";
    const string Sponsor = "Canvas/UI_Sponsor/UI_Sponsor(Clone)/";

    // Day one of a club with its three staff, past the secretary's welcome and the roster's cards (pause screens), so the
    // club clock runs.
    static HostSession DayOne()
    {
        HostSession game = HostSession.LoadStaffed();
        game.Do("click Canvas/UI_GuideDialogue/UI_GuideDialogue(Clone)/GuideDialogue(Clone)/SkipButton");
        Dismiss(game);
        return game;
    }

    // Clicks through the letters, their events and cards, and the guide's words, until the club screen is clear.
    static void Dismiss(HostSession game, bool readLetters = false)
    {
        string[] screens = { "UI_GuideDialogue/UI_GuideDialogue(Clone)", "UI_Event/UI_Event(Clone)",
            "UI_RoleCard/UI_RoleCard(Clone)/clickNext()", "UI_StaffCard/UI_StaffCard(Clone)/clickNext()",
            "UI_Menu/UI_Menu(Clone)/iconLetter/clickLetter()" };
        for (int step = 0; step < 80; step++)
        {
            game.Do("wait 0.5");
            string shown = game.Do("show Canvas");
            string open = System.Array.Find(screens, name => shown.Contains(name.Split('/')[1].Split('(')[0] + "(") || (readLetters && name.EndsWith("clickLetter()") && shown.Contains("letterCountText")));
            if (open == null)
            {
                return;
            }
            game.Do("click Canvas/" + open);
        }
    }

    // The club clock runs (the guide's words that stop it are clicked away) until the path shows the text.
    static string RunUntil(HostSession game, string path, string text)
    {
        string shown = "";
        for (int second = 0; second < 40 && !shown.Contains(text); second++)
        {
            game.Do("wait 1");
            Dismiss(game);
            shown = game.Do("show " + path);
        }
        return shown;
    }

    // The work runs until its sequence page deals the three result cards, each then turned over.
    static void ClickResults(HostSession game, string sequence)
    {
        RunUntil(game, sequence, "work_result");
        game.Do("wait 2");
        for (int i = 1; i <= 3; i++)
        {
            game.Do("click " + sequence + "/work_result(Clone)#" + i + "/click()");
        }
    }

    // From the assistant's opened desk, behind the day-one lock: one business activity with the first free player, run to its
    // result page (returned), then the activity page again, which shows the activity's experience (returned after it).
    static string RunBusiness(HostSession game)
    {
        game.Do("click " + Day + "desk0/staffWorkButtonWidget(Clone)/showBusinessActivities()");
        game.Do("wait 1");
        game.Do("click " + Business + "head1");
        game.Do("click " + Business + "UI_BusinessActivities3/Scroll View/Viewport/Content/list_player_1(Clone)/onClick()");
        game.Do("click " + Business + "submitPlayerList()");
        int points = Points(game, "OrganizationAbilityLable");
        game.Do("click " + Business + "startButton");
        Assert.True(Points(game, "OrganizationAbilityLable") < points);
        string result = RunUntil(game, Business + "UI_BusinessActivities4", "Image_reward");
        game.Do("wait 3");
        game.Do("click " + Business + "completeButton");
        game.Do("wait 1");
        game.Do("click Canvas/UI_Menu/UI_Menu(Clone)/clickDayWork()");
        game.Do("wait 1");
        game.Do("click " + Day + "desk0/staffWorkButtonWidget(Clone)/showBusinessActivities()");
        game.Do("wait 1");
        return result + game.Do("show " + Business + "UI_BusinessActivities1");
    }

    // A new game's save edited as later play leaves it, loaded from the archive list, past the morning's screens.
    static HostSession LoadEdited(System.Action<JsonNode> edit)
    {
        HostSession loaded = HostSession.LoadStaffed(edit);
        Dismiss(loaded);
        return loaded;
    }

    static JsonNode Find(JsonNode list, int id)
    {
        return System.Linq.Enumerable.First(list.AsArray(), row => (int)row["id"] == id);
    }

    // A point counter of the top bar (organization, guidance, management).
    static int Points(HostSession game, string label)
    {
        string top = game.Do("show Canvas/UI_Top/UI_Top(Clone)/" + label);
        return int.Parse(top.Substring(top.IndexOf('"') + 1).Split('"')[0]);
    }

    // The work button, then one staff's widget opened; returns what the widget shows.
    static string OpenDesk(HostSession game, int desk)
    {
        game.Do("click Canvas/UI_Menu/UI_Menu(Clone)/clickDayWork()");
        game.Do("wait 1");
        game.Do("click " + Day + "desk" + desk + "/staffWorkButtonWidget(Clone)/showButton()");
        return game.Do("show " + Day + "desk" + desk);
    }

    [Fact]
    public void BusinessIsLockedOnDayOneAndBehindTheLockItPaysTheClubAndGainsExperience()
    {
        using (HostSession game = DayOne())
        {
            string widget = OpenDesk(game, 0);
            Assert.Contains("buttonTextList0 \"Assistant\"", widget);
            Assert.DoesNotContain("Business activity", widget);
            string result = RunBusiness(game);
            Assert.Contains("Text \"Falcons\"", result);
            Assert.Matches("Image_reward1_1\\s+Text \"\\+[1-9]", result);
            Assert.Matches("UI_BusinessActivities1[^%]*percentText \"33%\"", result);
            // The activity chosen again from the list shows its card as it was: one effect image beside each reward.
            string card = game.Do("show " + Business + "UI_BusinessActivities1/business_activities");
            game.Do("click " + Business + "UI_BusinessActivities1/business_activities");
            game.Do("click " + Business + "UI_BusinessActivities2/Scroll View/Viewport/Content/business_activities(Clone)/onClick()");
            Assert.Equal(card, game.Do("show " + Business + "UI_BusinessActivities1/business_activities"));
        }
    }

    [Fact]
    public void ALevelTwoBusinessActivityGivesNoExperienceInTheTrial()
    {
        // Street Promotion (unlock 2) at level 2.
        using (HostSession game = LoadEdited(archive => Find(archive["unlockList"], 2)["level"] = 2))
        {
            OpenDesk(game, 0);
            Assert.Matches("UI_BusinessActivities1[^%]*percentText \"0%\"", RunBusiness(game));
        }
    }

    [Fact]
    public void SponsorTalksOnDayOneFindNoSponsorYet()
    {
        using (HostSession game = DayOne())
        {
            OpenDesk(game, 0);
            game.Do("click " + Day + "desk0/staffWorkButtonWidget(Clone)/twoThingsGameObject/button1");
            string screen = game.Do("show Canvas");
            Assert.Contains("UI_Sponsor(Clone)", screen);
            Assert.Contains("There are no unsigned sponsors.", screen);
        }
    }

    [Fact]
    public void AfterTheLeagueApplicationASponsorsLetterOpensTalksThatRaiseTheDeal()
    {
        using (HostSession game = DayOne())
        {
            game.ApplyForCityLeague();
            Dismiss(game, true);
            OpenDesk(game, 0);
            game.Do("click " + Day + "desk0/staffWorkButtonWidget(Clone)/twoThingsGameObject/button1");
            game.Do("wait 1");
            game.Do("click " + Sponsor + "scroll_view_content/list_sponsor(Clone)/onClick()");
            Assert.Contains("Text \"PixelNet Cafe\"", game.Do("show " + Sponsor + "UI_Sponsor2"));
            int points = Points(game, "OrganizationAbilityLable");
            game.Do("click " + Sponsor + "startButton");
            Assert.True(Points(game, "OrganizationAbilityLable") < points);
            ClickResults(game, Sponsor + "UI_Seq3");
            game.Do("wait 3");
            string deal = game.Do("show " + Sponsor + "compelete_list_sponsor");
            Assert.Matches("completePercentText \"[1-9][0-9]*%\"", deal);
            Assert.DoesNotContain("completeObject", deal);
            game.Do("click " + Sponsor + "completeButton");
            game.Do("wait 1");
            Assert.DoesNotContain("UI_Sponsor(Clone)", game.Do("show Canvas"));
        }
    }

    [Fact]
    public void SpecialTrainingTrainsThePickedPlayer()
    {
        using (HostSession game = DayOne())
        {
            Assert.Contains("Text \"Special training\"", OpenDesk(game, 1));
            game.Do("click " + Day + "desk1/staffWorkButtonWidget(Clone)/twoThingsGameObject/button1");
            game.Do("wait 1");
            game.Do("click " + Training + "UI_specialTraining1/Panel2/HeadFrame2");
            string player = game.Do("show " + Training + "UI_specialTraining3/scrollview/content/list_player_2(Clone)/Text_name");
            game.Do("click " + Training + "UI_specialTraining3/scrollview/content/list_player_2(Clone)/onClick()");
            game.Do("click " + Training + "submitPlayerList()");
            int points = Points(game, "GuideAbilityLable");
            game.Do("click " + Training + "startButton");
            Assert.Contains("titleText \"Special training\"", game.Do("show Canvas/UI_CountDown"));
            Assert.True(Points(game, "GuideAbilityLable") < points);
            string settle = RunUntil(game, Training + "UI_specialTraining4", "nicknameText");
            Assert.Contains("nicknameText " + player.Substring(player.IndexOf('"')).Trim(), settle);
            Assert.Contains("Text_add \"+", settle);
            Assert.DoesNotContain("Text_add \"+0\"", settle);
        }
    }

    [Fact]
    public void TacticalResearchIsLockedOnDayOneAndBehindTheLockItAdvancesATactic()
    {
        using (HostSession game = DayOne())
        {
            Assert.DoesNotContain("Tactic research", OpenDesk(game, 1));
            game.Do("click " + Day + "desk1/staffWorkButtonWidget(Clone)/showTacticalResearch()");
            game.Do("wait 1");
            Assert.DoesNotContain("completedObj", game.Do("show " + Research + "scroll_view_content"));
            game.Do("click " + Research + "scroll_view_content/list_TacticalResearch(Clone)/onClick()");
            Assert.Contains("Text \"Bounty Hunter\"", game.Do("show " + Research + "select_obj"));
            int points = Points(game, "GuideAbilityLable");
            game.Do("click " + Research + "startButton");
            Assert.True(Points(game, "GuideAbilityLable") < points);
            ClickResults(game, Research + "UI_Seq3");
            game.Do("wait 2");
            string result = game.Do("show " + Research + "UI_Seq3");
            Assert.Contains("nameText \"Bounty Hunter\"", result);
            Assert.Matches("currentPercentText \"[1-9][0-9]*%\"", result);
            game.Do("click " + Research + "completeButton");
            game.Do("wait 1");
            Assert.DoesNotContain("UI_TacticalResearch(Clone)", game.Do("show Canvas"));
        }
    }

    [Fact]
    public void TrainingIsRefusedWithoutAPlayerAndWithTooFewCoachingPoints()
    {
        // The club's coaching points (resource item 5) all spent.
        using (HostSession game = LoadEdited(archive => Find(archive["itemList"], 5)["count"] = 0))
        {
            OpenDesk(game, 1);
            game.Do("click " + Day + "desk1/staffWorkButtonWidget(Clone)/twoThingsGameObject/button1");
            game.Do("wait 1");
            game.Do("click " + Training + "startButton");
            Assert.Contains("Please select at least one player.", game.Do("show Canvas"));
            game.Do("click " + Training + "UI_specialTraining1/Panel2/HeadFrame2");
            game.Do("click " + Training + "UI_specialTraining3/scrollview/content/list_player_2(Clone)/onClick()");
            game.Do("click " + Training + "submitPlayerList()");
            game.Do("click " + Training + "startButton");
            string screen = game.Do("show Canvas");
            Assert.Contains("Not enough coaching points.", screen);
            Assert.DoesNotContain("titleText \"Special training\"", screen);
        }
    }

    [Fact]
    public void AStaffAtWorkShowsTheWorkClockAndTheRunningJobInsteadOfNewJobs()
    {
        using (HostSession game = DayOne())
        {
            OpenDesk(game, 1);
            game.Do("click " + Day + "desk1/staffWorkButtonWidget(Clone)/twoThingsGameObject/button1");
            game.Do("wait 1");
            game.Do("click " + Training + "UI_specialTraining1/Panel2/HeadFrame2");
            game.Do("click " + Training + "UI_specialTraining3/scrollview/content/list_player_2(Clone)/onClick()");
            game.Do("click " + Training + "submitPlayerList()");
            game.Do("click " + Training + "startButton");
            game.Do("click Canvas/UI_Menu/UI_Menu(Clone)/clickDayWork()");
            game.Do("wait 1");
            string widget = game.Do("show " + Day + "desk1");
            Assert.Contains("loadingText \"Special training\"", widget);
            Assert.DoesNotContain("buttonHiden", widget);
            game.Do("click " + Day + "closeButton");
            game.Do("wait 1");
            game.Do("click Canvas/UI_CountDown/UI_CountDown(Clone)/countDownPrefab(Clone)/onClick()");
            string running = game.Do("show " + Training);
            Assert.Contains("ProgressBar", running);
            Assert.DoesNotContain("startButton", running);
        }
    }
}
