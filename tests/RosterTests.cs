using System;
using System.Linq;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using Xunit;

// The roster: team information, a player's and a staff member's screens, the market, webcasts, the champion pool, hero data.
public class RosterTests
{
    const string Menu = "click Canvas/UI_Menu/UI_Menu(Clone)/";
    const string Info = "click Canvas/UI_TeamInformation/UI_TeamInformation(Clone)/";
    const string Role = "Canvas/UI_Role/UI_Role(Clone)/";
    const string Staff = "Canvas/UI_Staff/UI_Staff(Clone)/";
    const string Pool = "Canvas/UI_HeroPool/UI_HeroPool(Clone)/";
    const string WebCast = "Canvas/UI_WebCast/UI_WebCast(Clone)/";

    // Past the secretary's welcome and the players' cards to the next guide line, so the club clock runs.
    static void PastTheWelcome(HostSession game)
    {
        game.Do("wait 10");
        game.Do("click Canvas/UI_GuideDialogue/UI_GuideDialogue(Clone)/GuideDialogue(Clone)/SkipButton");
        game.Do("wait 1");
        for (int i = 0; i < 5; i++)
        {
            game.Do("click Canvas/UI_RoleCard/UI_RoleCard(Clone)/clickNext()");
            game.Do("wait 1");
        }
        game.Do("click Canvas/UI_GuideDialogue/UI_GuideDialogue(Clone)/GuideDialogue(Clone)/SkipButton");
        game.Do("wait 1");
    }

    // Day 2 of a new club as later play leaves it (its three staff, the guides done), with the given changes; loaded from the
    // archive list.
    static HostSession LaterDay(Action<JsonNode> edit)
    {
        return HostSession.LoadStaffed(delegate (JsonNode save)
        {
            save["Day"] = 2;
            save["doneGuideList"] = new JsonArray(Enumerable.Range(1, 52).Select(id => (JsonNode)id).ToArray());
            edit(save);
        });
    }

    // The transfer talks of these market players done (100%): they are on the transfer market.
    static void TalkedTo(JsonNode save, params int[] playerIds)
    {
        foreach (JsonNode player in save["marketPlayerList"].AsArray().Where(p => playerIds.Contains((int)p["roleid"])))
        {
            player["contactDegree"] = 100;
        }
    }

    [Fact]
    public void TeamInformationShowsTheRosterWithEachPlayersAttributesAndTheirHelp()
    {
        using (HostSession game = HostSession.LoadStaffed())
        {
            game.Do(Menu + "clickTeamInformation()");
            string info = game.Do("show Canvas/UI_TeamInformation");
            Assert.Contains("playerCountText \"5\"", info);
            Assert.Contains("staffCountText \"3\"", info);
            game.Do(Info + "showMyPlayerList()");
            game.Do("wait 1");
            string players = game.Do("show " + Role);
            Assert.Contains("titleText \"My Players\"", players);
            Assert.Contains("playerPeopleText \"5/6\"", players);
            Assert.Equal(5, Regex.Matches(players, "playerListWidget\\(Clone\\)").Count);
            Assert.Matches("battleAttributeList3\\n *Text \"\\d+\"", players);
            Assert.DoesNotContain("buyButton", players);
            game.Do("click " + Role + "showAttributeHelp()");
            Assert.Contains("UI_AttributeHelp(Clone)", game.Do("show Canvas/UI_AttributeHelp"));
        }
    }

    [Fact]
    public void APlayerIsRenamedGivenANightPlanAndTakesTheFreeMouse()
    {
        using (HostSession game = new HostSession())
        {
            game.NewGame();
            game.Do(Menu + "clickTeamInformation()");
            game.Do(Info + "showMyPlayerList()");
            game.Do("wait 1");
            game.Do("click " + Role + "showChangeNameInput()");
            game.Do("type " + Role + "playerNameInput Zed");
            game.Do("click " + Role + "submitChangeNameInput()");
            Assert.Contains("\"Zed\"", game.Do("show " + Role + "nicknameText"));
            game.Do("click " + Role + "clickSetEveningPlan(1)");
            Assert.Contains("\"Night training\"", game.Do("show " + Role + "eveingPlanText"));
            game.Do("click " + Role + "onClickEquipment(1)");
            Assert.Contains("\"Basic Mouse\"", game.Do("show Canvas/UI_Equipment/UI_Equipment(Clone)/listContent/list_equipment(Clone)#5"));
            game.Do("click Canvas/UI_Equipment/UI_Equipment(Clone)/listContent/list_equipment(Clone)#5/onClick()");
            game.Do("wait 1");
            game.Do("click " + Role + "onClickEquipment(1)");
            Assert.Contains("\"Basic Mouse\"", game.Do("show Canvas/UI_Equipment/UI_Equipment(Clone)/list_equipment(Clone)/nameText"));
        }
    }

    [Fact]
    public void AStaffMembersScreenShowsHisDetailsAndSkills()
    {
        using (HostSession game = HostSession.LoadStaffed())
        {
            game.Do(Menu + "clickTeamInformation()");
            game.Do(Info + "showMyStaffList()");
            game.Do("wait 1");
            game.Do("click " + Staff + "staffListPanel/staffListScrollView/staffrListWidget(Clone)#2/onClick()");
            string gus = game.Do("show " + Staff);
            Assert.Contains("nicknameText \"Gus\"", gus);
            Assert.Contains("staffTypeText \"Coach\"", gus);
            Assert.Contains("salaryText \"30K\"", gus);
            Assert.Matches("staffSkillIconList0 \\[click\\]\\n *consumePointText \"\\d+\"", gus);
        }
    }

    [Fact]
    public void ANewClubWithoutStaffOpensItsEmptyStaffList()
    {
        using (HostSession game = new HostSession())
        {
            game.NewGame();
            game.Do(Menu + "clickTeamInformation()");
            Assert.Contains("staffCountText \"0\"", game.Do("show Canvas/UI_TeamInformation"));
            game.Do(Info + "showMyStaffList()");
            game.Do("wait 1");
            Assert.Contains("not found", game.Do("show Canvas/UI_TeamInformation"));
            Assert.Contains("staffListScrollView", game.Do("show " + Staff + "staffListPanel"));
        }
    }

    [Fact]
    public void DismissalRefusesTheOnlyCoachAndTheOnlyPlayerOfAPosition()
    {
        using (HostSession game = HostSession.LoadStaffed())
        {
            game.Do(Menu + "clickTeamInformation()");
            game.Do(Info + "showMyStaffList()");
            game.Do("wait 1");
            game.Do("click " + Staff + "staffListPanel/staffListScrollView/staffrListWidget(Clone)#2/onClick()");
            game.Do("click " + Staff + "clickSell()");
            game.Do("click Canvas/UI_Tip1(Clone)/Image_submit");
            Assert.Contains("The team needs at least one Coach.", game.Do("show Canvas"));
            Assert.Contains("staffCountText \"3\"", game.Do(Menu + "clickTeamInformation()") + game.Do("wait 1") + game.Do("show Canvas/UI_TeamInformation"));
            game.Do(Info + "showMyPlayerList()");
            game.Do("wait 1");
            game.Do("click " + Role + "clickSell()");
            game.Do("click Canvas/UI_Tip1(Clone)/Image_submit");
            Assert.Matches("The team needs at least one [A-Z]+ player\\.", game.Do("show Canvas"));
        }
    }

    [Fact]
    public void TheTransferMarketOfDayOneHasNoPlayers()
    {
        using (HostSession game = new HostSession())
        {
            game.NewGame();
            game.Do(Menu + "clickTeamInformation()");
            game.Do(Info + "showPlayerMarket()");
            string screen = game.Do("show Canvas");
            Assert.Contains("No players on the transfer market right now.", screen);
            Assert.DoesNotContain("UI_Role(Clone)", screen);
        }
    }

    // Ianus8 (7006), talked to 100%, is on the transfer market: signing him takes his price (300K) and he joins the roster.
    [Fact]
    public void SigningAMarketPlayerTakesHisPriceAndHeJoinsTheRosterTillHeIsReleased()
    {
        using (HostSession game = LaterDay(save => TalkedTo(save, 7006)))
        {
            game.Do(Menu + "clickTeamInformation()");
            game.Do(Info + "showPlayerMarket()");
            game.Do("wait 1");
            string market = game.Do("show " + Role);
            Assert.Contains("titleText \"Transfer Market\"", market);
            Assert.Contains("nicknameText \"Ianus8\"", market);
            game.Do("click " + Role + "clickBuy()");
            Assert.Contains("Sign this player for 300K?", game.Do("show Canvas/UI_Tip1(Clone)"));
            game.Do("click Canvas/UI_Tip1(Clone)/Image_submit");
            game.Do("wait 2");
            string screen = game.Do("show Canvas");
            Assert.Contains("MoneyLable \"9700K\"", screen);
            Assert.Contains("Ianus8 has joined the club!", screen);
            game.Do(Menu + "clickTeamInformation()");
            Assert.Contains("playerCountText \"6\"", game.Do("show Canvas/UI_TeamInformation"));
            game.Do(Info + "showMyPlayerList()");
            game.Do("wait 1");
            Assert.Contains("\"Ianus8\"", game.Do("show " + Role + "nicknameText"));
            game.Do("click " + Role + "clickSell()");
            Assert.Contains("Release Ianus8?", game.Do("show Canvas/UI_Tip1(Clone)"));
            game.Do("click Canvas/UI_Tip1(Clone)/Image_submit");
            game.Do("wait 2");
            game.Do(Menu + "clickTeamInformation()");
            Assert.Contains("playerCountText \"5\"", game.Do("show Canvas/UI_TeamInformation"));
        }
    }

    // The staff market: Bob (his letter read) is hired for 300K; no office desk is free, so he comes in place of Anna.
    [Fact]
    public void HiringAStaffMemberWithNoFreeDeskReplacesOneAndTakesHisPrice()
    {
        using (HostSession game = LaterDay(save => save["unlockLetterList"].AsArray().Add(JsonNode.Parse("{\"unlock_type\":3,\"unlock_value\":2,\"status\":1}"))))
        {
            game.Do(Menu + "clickTeamInformation()");
            game.Do(Info + "showStaffMarket()");
            game.Do("wait 1");
            Assert.Contains("\"Bob\"", game.Do("show " + Staff + "nicknameText"));
            game.Do("click " + Staff + "clickBuy()");
            game.Do("click Canvas/UI_Tip1(Clone)/Image_submit");
            game.Do("wait 1");
            Assert.Contains("No free office desk. Replace a staff member?", game.Do("show Canvas/UI_Tip1(Clone)"));
            game.Do("click Canvas/UI_Tip1(Clone)/Image_submit");
            game.Do("wait 1");
            game.Do("click " + Staff + "clickChangeStaff()");
            Assert.Contains("Let Anna go?", game.Do("show Canvas/UI_Tip1(Clone)"));
            game.Do("click Canvas/UI_Tip1(Clone)/Image_submit");
            game.Do("wait 3");
            Assert.Contains("MoneyLable \"9700K\"", game.Do("show Canvas/UI_Top"));
            game.Do(Menu + "clickTeamInformation()");
            game.Do(Info + "showMyStaffList()");
            game.Do("wait 1");
            string staff = game.Do("show " + Staff + "staffListPanel/staffListScrollView");
            Assert.Contains("\"Bob\"", staff);
            Assert.DoesNotContain("\"Anna\"", staff);
        }
    }

    // Refusals: with a 250K salary cap Ianus8 (62K a week) is 17K too much for the five players' 205K; with 400K Zed29 (600K) is too dear.
    [Fact]
    public void SigningIsRefusedOverTheSalaryCapAndWithTooLittleMoney()
    {
        using (HostSession game = LaterDay(save =>
        {
            TalkedTo(save, 7006, 7009);
            save["salaryCap"] = 250;
            save["itemList"].AsArray().First(item => (int)item["id"] == 3)["count"] = 400;
        }))
        {
            game.Do(Menu + "clickTeamInformation()");
            game.Do(Info + "showPlayerMarket()");
            game.Do("wait 1");
            Assert.Contains("\"Ianus8\"", game.Do("show " + Role + "nicknameText"));
            game.Do("click " + Role + "clickBuy()");
            game.Do("click Canvas/UI_Tip1(Clone)/Image_submit");
            Assert.Contains("Salary cap exceeded by 17K. Replace a current player?", game.Do("show Canvas/UI_Tip1(Clone)"));
            game.Do("click Canvas/UI_Tip1(Clone)/Image_cancel");
            game.Do("click " + Role + "playerListPanel/playerListScrollView/playerListWidget(Clone)/onClick()");
            Assert.Contains("\"Zed29\"", game.Do("show " + Role + "nicknameText"));
            game.Do("click " + Role + "clickBuy()");
            game.Do("click Canvas/UI_Tip1(Clone)/Image_submit");
            string screen = game.Do("show Canvas");
            Assert.Contains("Not enough funds.", screen);
            Assert.Contains("MoneyLable \"400K\"", screen);
            Assert.Contains("playerPeopleText \"2\"", screen);
        }
    }

    [Fact]
    public void WithMoreFansTheFirstWebcastContractOpensAndANightOfWebcastPaysMoney()
    {
        // 1200 fans: the letter of the first contract (1000 fans) has come and been read.
        using (HostSession game = LaterDay(save =>
        {
            save["Fans"] = 1200;
            save["time"] = 17;
            save["unlockLetterList"].AsArray().Add(JsonNode.Parse("{\"unlock_type\":1,\"unlock_value\":1,\"status\":1}"));
        }))
        {
            game.Do(Menu + "clickWebcast()");
            string webcast = game.Do("show Canvas/UI_WebCast");
            Assert.Equal(5, Regex.Matches(webcast, "playerPrefab\\(Clone\\)").Count);
            Assert.Contains("lockText \"Unlocks at 3000 fans\"", webcast);
            Assert.DoesNotContain("Unlocks at 1000 fans", webcast);
            game.Do("click " + WebCast + "ui_seq1/webcastPrefab(Clone)/onClick()");
            game.Do("click " + WebCast + "scroll_view_content_player/playerPrefab(Clone)/onClick()");
            game.Do("click " + WebCast + "showWebCastList()");
            Assert.Contains("player_head(Clone)", game.Do("show " + WebCast + "ui_seq1/webcastPrefab(Clone)/player_head"));
            game.Do("click " + WebCast + "DestroyUI()");
            game.Do(Menu + "clickTeamInformation()");
            game.Do(Info + "showMyPlayerList()");
            game.Do("wait 1");
            game.Do("click " + Role + "clickSetEveningPlan(1)");
            Assert.Contains("\"Hometown TV\"", game.Do("show " + Role + "eveingPlanText"));
            game.Do("click " + Role + "DestroyUI()");
            // From 17:00 through the night to the habits list of the next morning.
            for (int i = 0; i < 60 && !game.Do("show Canvas").Contains("UI_Habits(Clone)"); i++)
            {
                game.Do("wait 2");
            }
            Assert.True(int.Parse(Regex.Match(game.Do("show Canvas/UI_Top/UI_Top(Clone)/MoneyLable"), "(\\d+)K").Groups[1].Value) > 10000);
        }
    }

    [Fact]
    public void HeroTrainingSpendsManagePointsAndRaisesTheHerosProficiency()
    {
        using (HostSession game = new HostSession())
        {
            game.NewGame();
            PastTheWelcome(game);
            game.Do(Menu + "clickHeroPool()");
            game.Do("wait 1");
            Assert.Contains("\"Proficiency: 2-1\"", game.Do("show " + Pool + "nodeInfoTitleText"));
            game.Do("click " + Pool + "toggleList0");
            game.Do("click " + Pool + "onToggleValueChanged()");
            game.Do("click " + Pool + "onClickStartTrainHero()");
            Assert.Contains("ManageAbilityLable \"6\"", game.Do("wait 0.5") + game.Do("show Canvas/UI_Top"));
            game.Do("click " + Pool + "DestroyUI()");
            game.Do("wait 60");
            game.Do(Menu + "clickHeroPool()");
            game.Do("wait 1");
            Assert.Contains("\"Proficiency: 2-2\"", game.Do("show " + Pool + "nodeInfoTitleText"));
        }
    }

    [Fact]
    public void HeroTrainingRefusesWithoutAnOptionOrEnoughManagePoints()
    {
        using (HostSession game = new HostSession())
        {
            game.NewGame();
            game.Do(Menu + "clickHeroPool()");
            game.Do("wait 1");
            game.Do("click " + Pool + "onClickStartTrainHero()");
            Assert.Contains("Please choose an option.", game.Do("show Canvas"));
            game.Do("click " + Pool + "toggleList0");
            game.Do("click " + Pool + "onToggleValueChanged()");
            game.Do("click " + Pool + "onClickStartTrainHero()");
            game.Do("click " + Pool + "playerListScrollView/playerListWidget(Clone)#2/onClick()");
            game.Do("click " + Pool + "toggleList0");
            game.Do("click " + Pool + "onToggleValueChanged()");
            game.Do("click " + Pool + "onClickStartTrainHero()");
            string screen = game.Do("show Canvas");
            Assert.Contains("Not enough management points.", screen);
            Assert.Contains("ManageAbilityLable \"6\"", screen);
        }
    }

    [Fact]
    public void HeroDataListsHeroesAndLineupsAndTheSimulatorAddsAPickToTheRadar()
    {
        using (HostSession game = new HostSession())
        {
            game.NewGame();
            game.Do(Menu + "clickHero()");
            game.Do("wait 1");
            string heroes = game.Do("show Canvas/UI_Hero");
            Assert.Contains("heroNameText \"Iron Warden\"", heroes);
            Assert.Contains("titleText \"Assassinate line-up\"", heroes);
            string simulator = "Canvas/UI_Hero/UI_Hero(Clone)/Simulator/";
            game.Do("click Canvas/UI_Hero/UI_Hero(Clone)/showTab(Simulator)");
            game.Do("wait 1");
            game.Do("click " + simulator + "heroPlayerListNode/heroPlayerPrefab(Clone)#3/onClickSelect()");
            Assert.Contains("\"Mid heroes\"", game.Do("show " + simulator + "battlePosSelectText"));
            string hero = game.Do("show " + simulator + "heroInfoVerticalListNode/heroInfoVerticalPrefab(Clone)#2");
            string name = Regex.Match(hero, "heroNameText \"[^\"]*\"").Value;
            Match values = Regex.Match(hero, "attributeTypeTextList0 \"(\\d+)\"\\n *attributeTypeTextList1 \"(\\d+)\"");
            game.Do("click " + simulator + "heroInfoVerticalListNode/heroInfoVerticalPrefab(Clone)#2/onClick()");
            Assert.Contains(name, game.Do("show " + simulator + "heroPlayerListNode/heroPlayerPrefab(Clone)#3"));
            // The radar adds up the picked heroes' attributes: here the one pick's.
            Assert.Matches("attributeTextList0 \" *" + values.Groups[1].Value + "\"\\n *attributeTextList1 \" *" + values.Groups[2].Value + "\"", game.Do("show " + simulator + "heroRadar"));
        }
    }

    // A new club's save on the night before day 8 is loaded: that morning's hero update unlocks one of the season's new
    // heroes (marked New in the hero data), and one of the five starters can play it (the simulator lists his heroes).
    [Fact]
    public void TheWeeksHeroUpdateUnlocksAHeroThatAPlayerOfItsLaneCanPlay()
    {
        using (HostSession game = HostSession.LoadEdited(delegate (JsonNode save) { save["Day"] = 8; }))
        {
            game.Do(Menu + "clickHero()");
            game.Do("wait 1");
            Match hero = Regex.Match(game.Do("show Canvas/UI_Hero"), "(heroNameText \"[^\"]*\")(?:\n +(?!heroInfoPrefab)[^\n]+)*?\n +New\n");
            Assert.True(hero.Success);
            string simulator = "Canvas/UI_Hero/UI_Hero(Clone)/Simulator/";
            game.Do("click Canvas/UI_Hero/UI_Hero(Clone)/showTab(Simulator)");
            game.Do("wait 1");
            string playable = "";
            for (int i = 1; i <= 5; i++)
            {
                game.Do("click " + simulator + "heroPlayerListNode/heroPlayerPrefab(Clone)#" + i + "/onClickSelect()");
                playable += game.Do("show " + simulator + "heroInfoVerticalListNode");
            }
            Assert.Contains(hero.Groups[1].Value, playable);
        }
    }
}
