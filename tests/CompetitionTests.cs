using System.IO;
using System.Text.Json.Nodes;
using Xunit;

// Competition: the map and schedule (UI_CompetitionMap, UI_CompetitionManagement), sign-up, the league table,
// the leaderboard and the title's simulations (UI_MatchSimulation and its single-match and LPL siblings).
public class CompetitionTests
{
    const string Menu = "Canvas/UI_Menu/UI_Menu(Clone)/";
    const string Map = "Canvas/UI_CompetitionMap/UI_CompetitionMap(Clone)/";
    const string Schedule = Map + "ui_CompetitionManagement/";
    const string LeagueIcon = Map + "root/map/1/liansaiIconPrefab(Clone)/";
    const string StartPC = "Canvas/UI_PC_Start/UI_StartPC/";
    const string World = "Canvas/UI_Game/UI_Game(Clone)/ui_MatchSimulation/";

    // From day 1's map, the coach hired: the schedule's league application (5 players are enough for City League), then
    // the map again.
    static string ApplyForCityLeague(HostSession game)
    {
        game.NewGame();
        game.HireCoach();
        string told = game.ApplyForCityLeague();
        game.Do("click " + Menu + "clickMatch()");
        game.Do("wait 1");
        return told;
    }

    static void SignUpFromTheIcon(HostSession game)
    {
        game.Do("click " + LeagueIcon + "onClick()");
        game.Do("click " + Schedule + "signUpDtailPanel/clickSignUp()");
        game.Do("wait 1");
    }

    // The saved game edited (as later play would have left it), loaded from the archive list, the map opened.
    static HostSession LoadEdited(string dataDir, System.Action<JsonNode> edit)
    {
        HostSession game = HostSession.LoadEdited(edit, dataDir);
        game.Do("click " + Menu + "clickMatch()");
        game.Do("wait 1");
        return game;
    }

    [Fact]
    public void CityLeagueIsAppliedForThenSignedUpOnTheMap()
    {
        using (HostSession game = new HostSession())
        {
            Assert.Contains("Your team may now enter City League.", ApplyForCityLeague(game));
            Assert.Contains("matchNameText \"City League\"", game.Do("show " + LeagueIcon));
            game.Do("click " + LeagueIcon + "onClick()");
            string detail = game.Do("show " + Schedule + "signUpDtailPanel");
            Assert.Contains("nameText \"City League\"", detail);
            Assert.Contains("nameText \"RKS\"", detail);
            game.Do("click " + Schedule + "signUpDtailPanel/clickSignUp()");
            game.Do("wait 1");
            Assert.Contains("Sign up for City League", game.Do("show Canvas/UI_Event"));
            Assert.Contains("signUpText \"Signed up\"", game.Do("show " + LeagueIcon));
        }
    }

    [Fact]
    public void TheScheduleTeamInfoAndLeagueTableShowTheSignedLeague()
    {
        using (HostSession game = new HostSession())
        {
            ApplyForCityLeague(game);
            SignUpFromTheIcon(game);
            game.Do("click Canvas/UI_Event/UI_Event(Clone)");
            game.Do("click " + Map + "onClickSchedule()");
            game.Do("wait 2");
            string week = game.Do("show " + Schedule + "listParent");
            Assert.Matches("dayText \"Day 4\"[^\"]*(\"[^\"]*\"[^\"]*)?nameText \"RKS\"", week);
            Assert.Matches("dayText \"Day 7\"[^\"]*(\"[^\"]*\"[^\"]*)?nameText \"DWL\"", week);
            game.Do("click " + LeagueIcon + "onClick()");
            string table = game.Do("show " + Schedule + "New Game Object/panel_league_rank(Clone)");
            Assert.Contains("nameText \"City League\"", table);
            Assert.Equal(6, table.Split("rankText \"--\"").Length - 1);
            Assert.Contains("nameText \"NTG\"", table);
            game.Do("click " + Schedule + "New Game Object/panel_league_rank(Clone)/leagueDetailScrollViewContent/listLeagueRankPrefab(Clone)/onClick()");
            Assert.Contains("teamNameText \"Falcons\"", game.Do("show Canvas/UI_TeamInfo"));
        }
    }

    [Fact]
    public void TheNextLeagueAndMatchesOutsideTheTrialAreRefused()
    {
        using (HostSession game = new HostSession())
        {
            ApplyForCityLeague(game);
            game.Do("click " + Schedule + "clickSignUpCD()");
            game.Do("wait 1");
            string apply = game.Do("show Canvas/UI_LeagueMatchApply");
            Assert.Contains("title \"Have 6 players\"", apply);
            Assert.Contains("count \"5/6\"", apply);
            Assert.Contains("bigCancelButton", apply);
            Assert.DoesNotContain("applyButton", apply);
            game.Do("click Canvas/UI_LeagueMatchApply/UI_LeagueMatchApply(Clone)/DestroyUI()");
            game.Do("click " + Schedule + "showMatchSignUpDetail(2)");
            game.Do("click " + Schedule + "signUpDtailPanel/clickSignUp()");
            game.Do("wait 1");
            Assert.Contains("UI_Announcement(Clone)", game.Do("show Canvas/UI_Announcement"));
            Assert.DoesNotContain("Sign up for Regional", game.Do("show Canvas"));
        }
    }

    // The first round's other matches are played with the club's (UI_Battle writes every pair's winner): the table counts them.
    [Fact]
    public void TheStandingsCountThePlayedRoundOnTheFollowingDays()
    {
        string dataDir;
        using (HostSession game = new HostSession())
        {
            dataDir = game.DataDir;
            ApplyForCityLeague(game);
            SignUpFromTheIcon(game);
            game.Do("click Canvas/UI_Event/UI_Event(Clone)");
            game.Do("click Controller/changeToWhite()");
            game.Do("wait 5");
        }
        using (HostSession game = LoadEdited(dataDir, delegate (JsonNode save)
        {
            JsonNode round = save["matchList"][0];
            Assert.Equal("0_1_2_3_4_5", (string)round["result"]);
            round["result"] = "0_1_2_3_4_5-0_3_4";
            round["step"] = 1;
            save["Day"] = 5;
        }))
        {
            game.Do("click " + LeagueIcon + "onClick()");
            string table = game.Do("show " + Schedule + "New Game Object/panel_league_rank(Clone)");
            Assert.Matches("rankText \"1\"\\s+nameText \"Falcons\"\\s+winCountText \"1\"\\s+loseCountText \"0\"\\s+scoreText \"3\"", table);
            Assert.Matches("rankText \"3\"\\s+nameText \"BCM\"", table);
            Assert.Matches("rankText \"4\"\\s+nameText \"RKS\"\\s+winCountText \"0\"\\s+loseCountText \"1\"", table);
            game.Do("click " + Map + "onClickSchedule()");
            game.Do("wait 2");
            string week = game.Do("show " + Schedule + "listParent");
            Assert.Matches("(?s)dayText \"Day 4\"(?:(?!dayText).)*matchObject\\s+winObject\\s(?:(?!dayText).)*nameText \"RKS\"", week);
            Assert.Matches("dayText \"Day 5\"\\s+payDayText \"Day 5\"\\s+todayNormalObject", week);
        }
    }

    [Fact]
    public void TheLeaderboardPagesThroughASavedGamesTitlesByDay()
    {
        string dataDir;
        using (HostSession game = new HostSession())
        {
            dataDir = game.DataDir;
            game.NewGame();
        }
        using (HostSession game = LoadEdited(dataDir, delegate (JsonNode save)
        {
            JsonArray titles = new JsonArray();
            foreach (int day in new int[] { 90, 40, 70, 20, 60 })
            {
                titles.Add(new JsonObject { ["winDay"] = day, ["winTime"] = 1700000000, ["clubName"] = "Club" + day, ["compositeScore"] = 100 + day, ["teamScore"] = 500 + day });
            }
            save["leaderBoardList"] = titles;
        }))
        {
            game.Do("click " + Schedule + "showPassGameRank()");
            game.Do("wait 1");
            string page = game.Do("show Canvas/UI_LeaderBoard");
            Assert.Matches("No.1\"\\s+winDayText \"20\"\\s+nameText \"Club20\"", page);
            Assert.Contains("rankText \"No.4\"", page);
            Assert.DoesNotContain("Club90", page);
            game.Do("click Canvas/UI_LeaderBoard/UI_LeaderBoard(Clone)/showNextPage(1)");
            Assert.Matches("No.5\"\\s+winDayText \"90\"\\s+nameText \"Club90\"", game.Do("show Canvas/UI_LeaderBoard"));
        }
    }

    [Fact]
    public void TheWorldChampionshipFromTheTitleTakesATrialTeamToItsGroup()
    {
        using (HostSession game = new HostSession())
        {
            game.Do("wait 13");
            game.Do("click " + StartPC + "simulationChampionButton");
            game.Do("wait 5");
            game.Do("click " + World + "teamSelectList1");
            game.Do("click " + World + "onSelectTeamClick()");
            game.Do("wait 0.5");
            Assert.Contains("该队伍将在正式版开放", game.Do("show Canvas/UI_Tip2(Clone)"));
            game.Do("click " + World + "teamSelectList12");
            string info = game.Do("show " + World + "teamInfo");
            Assert.Contains("teamNameText \"SBL-W18\"", info);
            Assert.Equal(5, info.Split("nicknameText").Length - 1);
            game.Do("click " + World + "onSelectTeamClick()");
            game.Do("click " + World + "submitSelectTeamAndStart()");
            game.Do("wait 1");
            string group = game.Do("show " + World);
            Assert.Contains("titleText \"S8 Group Stage\"", group);
            Assert.Contains("startMatchText \"Group round 1\"", group);
            Assert.Contains("integralList3 \"0\"", group);
            Assert.Contains("rankList3 \"Rank --\"", group);
            Assert.DoesNotContain("cupMatchRestartButton", group);
            game.Do("click " + World + "onClickStartMtach()");
            game.Do("wait 3");
            Assert.Contains("vsTeamNameText2 \"RKS-W18\"", game.Do("show Canvas/UI_Game"));
            // the match plays on: the coach drafts, the battle runs at speed, the statistics (and the MVP on a win) lead back
            const string Game = "Canvas/UI_Game/UI_Game(Clone)/";
            foreach (string command in new string[] { "click " + Game + "node_battle_show", "wait 3", "click " + Game + "node_hall",
                "wait 2", "click " + Game + "showHeroSelect()", "wait 1" })
            {
                game.Do(command);
            }
            // all heroes of the season are open in the simulation: 7 a lane, each owned by the lane's players (none left to pick unowned)
            string heads = game.Do("show " + Game + "ui_MatchSelectHero/banPickList/headListGrid");
            Assert.Equal(35, heads.Split("heroHeadBanPickPrefab(Clone)").Length - 1);
            foreach (string command in new string[] { "click " + Game + "ui_MatchSelectHero/onClickAutoBanPickButton()",
                "wait 30", "click " + Game + "showConfirmPlayer()", "wait 2", "click " + Game + "startMatch()", "wait 2",
                "click Canvas/UI_Battle/UI_Battle(Clone)/onClickSpeedUp(10)", "wait 600" })
            {
                game.Do(command);
            }
            bool won = game.Do("show Canvas/UI_Battle/UI_Battle(Clone)/resultObject").Contains("winObject");
            game.Do("wait 3");
            game.Do("click Canvas/UI_Battle/UI_Battle(Clone)/leaveBattle()");
            game.Do("wait 3");
            for (int i = won ? 0 : 1; i < 2; i++)
            {
                game.Do("click Canvas/UI_BattleStatistics/UI_BattleStatistics(Clone)/clickNextStep()");
                game.Do("wait 3");
            }
            group = game.Do("show " + World);
            // SBL-W18 stands first in its group, RKS-W18 second
            Assert.Contains("integralList0 \"" + (won ? 3 : 0) + "\"", group);
            Assert.Contains("integralList1 \"" + (won ? 0 : 3) + "\"", group);
            Assert.DoesNotContain("Rank --", group);
            Assert.Contains("startMatchText \"Group round 2\"", group);
        }
    }

    [Fact]
    public void TheSingleMatchAndLplSimulationsAreRefusedInTheTrial()
    {
        using (HostSession game = new HostSession())
        {
            game.Do("wait 13");
            game.Do("click " + StartPC + "simulationSingleButton");
            game.Do("wait 0.5");
            Assert.Contains("单场模拟将在正式版开放", game.Do("show Canvas/UI_Tip2(Clone)"));
            Assert.Contains("UI_PC_Start", game.Do("show Canvas"));
            game.Do("wait 2");
            game.Do("click " + StartPC + "simulationLPLButton");
            game.Do("wait 5");
            string lpl = "Canvas/UI_Game/UI_Game(Clone)/ui_MatchSimulationLPL/";
            game.Do("click " + lpl + "teamSelectList0");
            Assert.Contains("teamNameText \"JDR-LPL\"", game.Do("show " + lpl + "teamInfo"));
            game.Do("click " + lpl + "onSelectTeamClick()");
            game.Do("wait 0.5");
            Assert.Contains("该队伍将在正式版开放", game.Do("show Canvas/UI_Tip2(Clone)"));
            Assert.DoesNotContain("submitSelectButton", game.Do("show " + lpl));
        }
    }
}
