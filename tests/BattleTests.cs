using System.Text.RegularExpressions;
using Xunit;

// Match day: a signed-up league match, the bus, the VS screen and commentary, the five starters, ban/pick, the battle.
public class BattleTests
{
    const string Game = "Canvas/UI_Game/UI_Game(Clone)";
    const string BanPick = Game + "/ui_MatchSelectHero";
    const string Guide = "Canvas/UI_GuideDialogue/UI_GuideDialogue(Clone)";

    // Behind the day-one guide (closed), the coach hired: signs up for City League in the competition screen, passes the
    // days to the match day (the night is passed behind), sends the team by bus, clicks through the VS screen and the
    // commentary to the hall.
    static string ToMatchHall(HostSession game)
    {
        game.NewGame("Falcons");
        game.HireCoach();
        foreach (string command in new string[] { "wait 10",
            "click Canvas/UI_GuideDialogue/UI_GuideDialogue(Clone)/DestroyUI()",
            "click Canvas/UI_Menu/UI_Menu(Clone)/clickMatch()", "wait 1",
            "click Canvas/UI_CompetitionMap/UI_CompetitionMap(Clone)/ui_CompetitionManagement/clickSignUpCD()", "wait 1",
            "click Canvas/UI_LeagueMatchApply/UI_LeagueMatchApply(Clone)/clickApply()", "wait 1",
            "click Canvas/UI_CompetitionMap/UI_CompetitionMap(Clone)/ui_CompetitionManagement/clickSignUpMatch(1)",
            "click Canvas/UI_CompetitionMap/UI_CompetitionMap(Clone)/ui_CompetitionManagement/signUpDtailPanel/clickSignUp()", "wait 1",
            "click Canvas/UI_Event/UI_Event(Clone)", "wait 1", "click Canvas/UI_Event/UI_Event(Clone)", "wait 1",
            "click Canvas/UI_CompetitionMap/UI_CompetitionMap(Clone)/DestroyUI()", "wait 1",
            "click Canvas/UI_GuideDialogue/UI_GuideDialogue(Clone)/DestroyUI()",
            "click Controller/passDay()", "wait 6", "click Canvas/UI_GuideDialogue/UI_GuideDialogue(Clone)/DestroyUI()",
            "click Controller/passDay()", "wait 6", "click Controller/passDay()", "wait 6",
            "click Canvas/UI_Event/UI_Event(Clone)", "wait 15" })
        {
            game.Do(command);
        }
        string vs = game.Do("show " + Game);
        game.Do("click " + Game + "/node_battle_show");
        game.Do("wait 1");
        game.Do("click Canvas/UI_GuideDialogue/UI_GuideDialogue(Clone)");
        for (int i = 0; i < 10; i++)
        {
            game.Do("wait 1.1");
            game.Do("click " + Game + "/node_MatchDialogue");
        }
        game.Do("wait 3");
        return vs;
    }

    // From the hall: the starters page (its guide points at the details), then the ban/pick page.
    static void ToBanPick(HostSession game)
    {
        game.Do("click " + Game + "/node_hall");
        game.Do("wait 1");
        game.Do("click Canvas/UI_GuideDialogue/UI_GuideDialogue(Clone)");
        game.Do("wait 1");
        game.Do("click " + Game + "/showHeroSelect()");
        game.Do("wait 1");
    }

    [Fact]
    public void OnTheMatchDayTheBusBringsTheTeamToTheHallWhereItsFiveStartersTakeTheirLanes()
    {
        using (HostSession game = new HostSession())
        {
            string vs = ToMatchHall(game);
            Assert.Contains("vsTeamNameText1 \"Falcons\"", vs);
            Assert.Contains("vsTeamNameText2 \"RKS\"", vs);
            string hall = game.Do("show " + Game);
            Assert.Contains("node_hall [click]", hall);
            Assert.Contains("titleText \"City LeagueRegular season\"", hall);
            Assert.Contains("teamNameText2 \"RKS\"", hall);
            game.Do("click " + Game + "/node_hall");
            game.Do("wait 1");
            Assert.Equal(5, Count(game.Do("show " + Game + "/playerList1"), "list_player_5(Clone)"));
            game.Do("click Canvas/UI_GuideDialogue/UI_GuideDialogue(Clone)");
            game.Do("wait 1");
            game.Do("click " + Game + "/showHeroSelect()");
            game.Do("wait 1");
            string lanes = game.Do("show " + BanPick);
            foreach (string lane in new string[] { "Top", "Jungle", "Mid", "ADC", "Support" })
            {
                // one of ours and one of theirs on each lane
                Assert.Equal(2, Count(lanes, "TextPos \"" + lane + "\""));
            }
        }
    }

    [Fact]
    public void BansAndPicksAlternateUntilEachPlayerHasAHeroOfHisLane()
    {
        using (HostSession game = new HostSession())
        {
            ToMatchHall(game);
            ToBanPick(game);
            Assert.Contains("actionTitleText \"Blue side bans\"", game.Do("show " + BanPick));
            game.Do("click " + BanPick + "/banPickList/headListGrid/heroHeadBanPickPrefab(Clone)");
            game.Do("click " + BanPick + "/banPickList/submitHero()");
            game.Do("wait 0.1");
            Assert.Contains("actionTitleText \"Red side bans\"", game.Do("show " + BanPick));
            Assert.Contains("headImage", game.Do("show " + BanPick + "/banPickList/BAN/Blue1"));
            // the coach finishes the draft; the enemy bans and picks by its own code meanwhile
            game.Do("wait 3");
            game.Do("click " + BanPick + "/onClickAutoBanPickButton()");
            game.Do("wait 30");
            Assert.Contains("actionTitleText \"Ban/pick finished\"", game.Do("show " + BanPick));
            Assert.Equal(6, Count(game.Do("show " + BanPick + "/banPickList/BAN"), "headImage"));
            game.Do("click " + Game + "/showConfirmPlayer()");
            game.Do("wait 2");
            Assert.Equal(10, Count(game.Do("show " + Game + "/node_confirmPlayer"), "heroNameText \""));
        }
    }

    [Fact]
    public void ABanWithNoHeroChosenIsRefused()
    {
        using (HostSession game = new HostSession())
        {
            ToMatchHall(game);
            ToBanPick(game);
            game.Do("click " + BanPick + "/banPickList/submitHero()");
            Assert.Contains("Please choose a hero first.", game.Do("show Canvas"));
            Assert.Contains("actionTitleText \"Blue side bans\"", game.Do("show " + BanPick));
            Assert.DoesNotContain("headImage", game.Do("show " + BanPick + "/banPickList/BAN/Blue1"));
        }
    }

    // From the hall: the guide's question is answered "the coach drafts" (and each later guide page read), the starters are
    // confirmed, the battle starts at ten times speed and runs to its end.
    static string ToBattleEnd(HostSession game)
    {
        string start = ToBattleStart(game);
        game.Do("click Canvas/UI_Battle/UI_Battle(Clone)/onClickSpeedUp(10)");
        game.Do("wait 600");
        return start;
    }

    // From the hall to the battle's first moments (the guide's pages read).
    static string ToBattleStart(HostSession game)
    {
        ToBanPick(game);
        game.Do("click " + Guide + "/GuideDialogue(Clone)/clickButton2()");
        game.Do("wait 1");
        game.Do("click " + Guide);
        game.Do("click " + BanPick + "/onClickAutoBanPickButton()");
        game.Do("wait 30");
        game.Do("click " + Game + "/showConfirmPlayer()");
        game.Do("wait 2");
        game.Do("click " + Guide);
        game.Do("wait 1");
        game.Do("click " + Game + "/startMatch()");
        game.Do("wait 2");
        string start = game.Do("show Canvas/UI_Battle");
        Assert.Contains("\"The battle begins!\"", start);
        game.Do("click " + Guide);
        game.Do("wait 1");
        return start;
    }

    // The battle's clock, in seconds (its five characters "mm:ss").
    static int BattleClock(HostSession game)
    {
        Match clock = Regex.Match(game.Do("show Canvas/UI_Battle/UI_Battle(Clone)/timeFixedObj"), "charTextList0 \"(\\d)\"\\n *charTextList1 \"(\\d)\"\\n *charTextList2 \":\"\\n *charTextList3 \"(\\d)\"\\n *charTextList4 \"(\\d)\"");
        Assert.True(clock.Success);
        return int.Parse(clock.Groups[1].Value + clock.Groups[2].Value) * 60 + int.Parse(clock.Groups[3].Value + clock.Groups[4].Value);
    }

    [Fact]
    public void SpeedingUpTheBattleRunsItsClockFaster()
    {
        using (HostSession game = new HostSession())
        {
            ToMatchHall(game);
            ToBattleStart(game);
            int before = BattleClock(game);
            game.Do("wait 2");
            int atFirst = BattleClock(game);
            game.Do("click Canvas/UI_Battle/UI_Battle(Clone)/onClickSpeedUp(10)");
            game.Do("wait 2");
            int speeded = BattleClock(game);
            Assert.True(speeded - atFirst > atFirst - before, before + " " + atFirst + " " + speeded);
        }
    }

    // Where our four lane heroes stand on the battle map (the lane is z: top 1.5, mid 0, bot -1.5; the base is x < -5).
    static MatchCollection LaneHeroes(HostSession game)
    {
        MatchCollection heroes = Regex.Matches(game.Do("show BattleRoot(Clone)"), "Hero_blue_(top|mid|adc|sup) \\[at (\\S+) (\\S+)\\]");
        Assert.Equal(4, heroes.Count);
        return heroes;
    }

    // The push tactic "all to the middle" takes hold once the AI push is turned off (two enemy turrets down first): the lane
    // heroes leave the top and bottom lanes for the middle one.
    [Fact]
    public void ThePushToTheMiddleTacticGathersTheLaneHeroesOnTheMiddleLane()
    {
        using (HostSession game = new HostSession())
        {
            ToMatchHall(game);
            ToBattleStart(game);
            game.Do("click Canvas/UI_Battle/UI_Battle(Clone)/onClickSpeedUp(10)");
            game.Do("click Canvas/UI_Battle/UI_Battle(Clone)/clickSelectTeamStyle(3-1)");
            for (int i = 0; i < 40 && !game.Do("show Canvas/UI_Battle").Contains("DamageTowerText1 \"2\""); i++)
            {
                game.Do("wait 5");
            }
            Assert.Contains("DamageTowerText1 \"2\"", game.Do("show Canvas/UI_Battle"));
            Assert.Contains(LaneHeroes(game), hero => hero.Groups[3].Value != "0");
            game.Do("click Canvas/UI_Battle/UI_Battle(Clone)/onClickPushStrategyAI()");
            game.Do("wait 6");
            foreach (Match hero in LaneHeroes(game))
            {
                Assert.True(float.Parse(hero.Groups[2].Value) > -5f && System.Math.Abs(float.Parse(hero.Groups[3].Value)) < 0.2f, hero.Value);
            }
        }
    }

    [Fact]
    public void TheBattleRunsOnTheClockUntilACrystalFallsAndOneTeamWins()
    {
        using (HostSession game = new HostSession())
        {
            ToMatchHall(game);
            string start = ToBattleEnd(game);
            Assert.Contains("TeamNameText1 \"Falcons\"", start);
            Assert.Contains("TeamNameText2 \"RKS\"", start);
            string end = game.Do("show Canvas/UI_Battle/UI_Battle(Clone)/resultObject");
            Assert.True(end.Contains("winObject") != end.Contains("loseObject"), end);
            // towers fell on the way to the crystal (the counters start at 0)
            string battle = game.Do("show Canvas/UI_Battle");
            Assert.DoesNotContain((end.Contains("winObject") ? "DamageTowerText1" : "DamageTowerText2") + " \"0\"", battle);
            // heroes fell too
            Assert.False(battle.Contains("KillText1 \"0\"") && battle.Contains("KillText2 \"0\""), battle);
        }
    }

    // After the statistics: the players' settlement (experience, popularity, vitality), the club's rewards, the league table
    // with the whole round played (the other teams' matches too), then back to the club and the next morning's result event
    // and fans' gift.
    [Fact]
    public void AfterTheBattleTheStatisticsShowTheWinnerThenTheSettlementAndTheLeagueTableLeadBackToTheClub()
    {
        using (HostSession game = new HostSession())
        {
            ToMatchHall(game);
            ToBattleEnd(game);
            bool won = game.Do("show Canvas/UI_Battle/UI_Battle(Clone)/resultObject").Contains("winObject");
            game.Do("wait 3");
            game.Do("click Canvas/UI_Battle/UI_Battle(Clone)/leaveBattle()");
            game.Do("wait 3");
            string statistics = game.Do("show Canvas/UI_BattleStatistics");
            Assert.Contains("ResultTextList0 \"" + (won ? "Victory" : "Defeat") + "\"", statistics);
            Assert.Contains("ResultTextList1 \"" + (won ? "Defeat" : "Victory") + "\"", statistics);
            Assert.Contains("teamNameTextList1 \"RKS\"", statistics);
            game.Do("click Canvas/UI_BattleStatistics/UI_BattleStatistics(Clone)/clickNextStep()");
            game.Do("wait 3");
            string page = game.Do("show " + Game + "/node_SettlementPlayer");
            Assert.Equal(5, Count(page, "addExpText \"+"));
            // one match event a click (a killing spree and the like) beside the players' popularity, then the next button (and
            // the MVP of a won match, in place of the players)
            string players = page;
            for (int i = 0; i < 10 && !page.Contains("nextButton"); i++)
            {
                players = page;
                game.Do("click " + Game + "/node_SettlementPlayer");
                game.Do("wait 3");
                game.Do("click " + Guide);
                game.Do("wait 1");
                page = game.Do("show " + Game + "/node_SettlementPlayer");
            }
            Assert.Equal(5, Count(won ? players : page, "popularityAddText \"" + (won ? "+" : "-5")));
            Assert.Equal(won, page.Contains("UI_MatchMvp(Clone)"));
            game.Do("click " + Game + "/node_SettlementPlayer/clickNext()");
            game.Do("wait 3");
            // the habits the match brought (if any), then the club's rewards (with the guide's word on them): the match money of
            // a win (City League pays 150K a round) and the peripherals sold to the fans
            if (game.Do("show " + Game + "/node_SettlementHabit").Contains("listHabitPrefab(Clone)"))
            {
                game.Do("click " + Game + "/clickHabitSettlement()");
            }
            game.Do("wait 2");
            Assert.Contains("The team earns fans and rewards from matches.", game.Do("show " + Guide));
            game.Do("click " + Guide);
            game.Do("wait 1");
            game.Do("click " + Guide);
            string club = game.Do("show " + Game + "/node_Settlement");
            Assert.Contains("matchMoneyText \"" + (won ? 150 : 0) + "K\"", club);
            Assert.Matches("salesAroundMoneyText \"[1-9]\\d*K\"", club);
            game.Do("click " + Game + "/clickSettlement()");
            game.Do("wait 3");
            string table = game.Do("show " + Game + "/ui_MatchLeagueResult");
            Assert.Equal(3, Count(table, "winCountText \"1\""));
            Assert.Equal(3, Count(table, "loseCountText \"1\""));
            Assert.Matches("nameText \"Falcons\"\\s+winCountText \"" + (won ? 1 : 0) + "\"", table);
            game.Do("click " + Game + "/ui_MatchLeagueResult/clickNext()");
            game.Do("wait 12");
            Assert.Contains("We " + (won ? "won" : "lost") + " City League round 1", game.Do("show Canvas/UI_Event"));
            game.Do("click Canvas/UI_Event/UI_Event(Clone)");
            game.Do("wait 2");
            game.Do("click Canvas/UI_Event/UI_Event(Clone)");
            game.Do("wait 2");
            string canvas = game.Do("show Canvas");
            Assert.Contains("UI_FansGift(Clone)", canvas);
            Assert.DoesNotContain("UI_Game(Clone)", canvas);
        }
    }

    static int Count(string text, string part)
    {
        int count = 0;
        for (int at = text.IndexOf(part); at >= 0; at = text.IndexOf(part, at + part.Length))
        {
            count++;
        }
        return count;
    }
}
