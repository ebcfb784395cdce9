using System;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using Xunit;

// The leader's day work: life guidance (UI_LifeGuidance, HabitManage), team contact (UI_TeamContact,
// NegotiateManage), talent upgrade (UI_UpgradeTalent, upgradeTales), the manager skills (UI_ManagerSkill) and the staff skills.
public class LeaderTests
{
    const string Menu = "Canvas/UI_Menu/UI_Menu(Clone)/";
    const string Leader = "Canvas/UI_Day/UI_Day(Clone)/desk2/staffWorkButtonWidget(Clone)/";
    const string Guidance = "Canvas/UI_LifeGuidance/UI_LifeGuidance(Clone)/";
    const string Contact = "Canvas/UI_TeamContact/UI_TeamContact(Clone)/";
    const string Talent = "Canvas/UI_UpgradeTalent/UI_UpgradeTalent(Clone)/";
    const string Skills = "Canvas/UI_ManagerSkill/UI_ManagerSkill(Clone)/";

    // Day 2 of a new club as later play leaves it: its three staff, the guides done, the letters of the first two transfer
    // players (7006 Ianus8, a mid, and 7007) read, every player with a good habit (2) and a bad one (7); then loaded from the
    // archive list.
    static HostSession LaterDay(Action<JsonNode> edit = null)
    {
        return HostSession.LoadStaffed(delegate (JsonNode save)
        {
            save["Day"] = 2;
            save["doneGuideList"] = new JsonArray(Enumerable.Range(1, 52).Select(id => (JsonNode)id).ToArray());
            save["unlockLetterList"].AsArray().Add(JsonNode.Parse("{\"unlock_type\":2,\"unlock_value\":7006,\"status\":1}"));
            save["unlockLetterList"].AsArray().Add(JsonNode.Parse("{\"unlock_type\":2,\"unlock_value\":7007,\"status\":1}"));
            foreach (JsonNode player in save["playerList"].AsArray())
            {
                player["habitList"] = JsonNode.Parse("[{\"habitId\":2},{\"habitId\":7}]");
            }
            if (edit != null)
            {
                edit(save);
            }
        });
    }

    // The menu's work screen, the leader's job buttons opened: button0 talent, button1 contact, button2 guidance (3 jobs).
    static string OpenLeader(HostSession game)
    {
        game.Do("click " + Menu + "clickDayWork()");
        game.Do("wait 1");
        game.Do("click " + Leader + "showButton()");
        return game.Do("show " + Leader + "twoThingsGameObject");
    }

    static string Top(HostSession game, string label)
    {
        return game.Do("show Canvas/UI_Top/UI_Top(Clone)/" + label);
    }

    // The three talk results clicked; the completion percent they add up to from the percent before.
    static string ClickResults(HostSession game, string results, int sum = 0)
    {
        for (int i = 1; i <= 3; i++)
        {
            sum += int.Parse(Regex.Match(game.Do("show " + results + "workResultPrefab(Clone)#" + i + "/percentText"), "\\+(\\d+)%").Groups[1].Value);
            game.Do("click " + results + "workResultPrefab(Clone)#" + i + "/click()");
        }
        game.Do("wait 3");
        return Math.Min(sum, 100) + "%";
    }

    [Fact]
    public void LifeGuidanceTalksAPlayerOutOfABadHabit()
    {
        using (HostSession game = LaterDay())
        {
            OpenLeader(game);
            game.Do("click " + Leader + "twoThingsGameObject/button2");
            game.Do("wait 1");
            game.Do("click " + Guidance + "scroll_view_content_player/list_player_widget(Clone)/onClick()");
            Assert.Contains("nameText \"Lazy\"", game.Do("show " + Guidance + "scroll_view_content/list_lifeguidance_widget(Clone)#2"));
            game.Do("click " + Guidance + "scroll_view_content/list_lifeguidance_widget(Clone)#2/onClick()");
            game.Do("click " + Guidance + "startButton");
            Assert.Contains("\"50\"", Top(game, "ManageAbilityLable"));
            Assert.Contains("titleText \"Life guidance\"", game.Do("show Canvas/UI_CountDown"));
            game.Do("wait 15");
            string done = game.Do("show " + Guidance + "UI_Seq4/Image1");
            Assert.Contains("Text \"Lazy\"", done);
            Assert.Contains("Text (1) \"Bad habit removed\"", done);
        }
    }

    [Fact]
    public void TeamContactTalksAMarketPlayerCloserToJoining()
    {
        using (HostSession game = LaterDay())
        {
            OpenLeader(game);
            game.Do("click " + Leader + "twoThingsGameObject/button1");
            game.Do("wait 1");
            Assert.Contains("nameText \"Ianus8\"", game.Do("show " + Contact + "scroll_view_content_player"));
            game.Do("click " + Contact + "scroll_view_content_player/list_player_widget(Clone)/onClick()");
            game.Do("click " + Contact + "showSelectComplete(True)");
            game.Do("click " + Contact + "startButton");
            Assert.Contains("\"40\"", Top(game, "ManageAbilityLable"));
            Assert.Contains("titleText \"Transfer talks\"", game.Do("show Canvas/UI_CountDown"));
            // The running talk's countdown opens the screen on the talk, with its cost.
            game.Do("wait 3");
            game.Do("click Canvas/UI_CountDown/UI_CountDown(Clone)/countDownPrefab(Clone)/onClick()");
            Assert.Contains("consumeText \"20\"", game.Do("show " + Contact + "UI_TeamContact2/Panel_1"));
            game.Do("click " + Contact + "closeButton2");
            game.Do("wait 12");
            Assert.Contains("Text_name \"Ianus8\"", game.Do("show " + Contact + "UI_TeamContact3"));
            string percent = ClickResults(game, Contact + "UI_Seq3/");
            Assert.Contains("completePercent \"" + percent + "\"", game.Do("show " + Contact + "completePercent"));
        }
    }

    [Fact]
    public void TalentUpgradeTeachesTheMidPlayerFromAHigherTalentedMid()
    {
        using (HostSession game = LaterDay())
        {
            OpenLeader(game);
            game.Do("click " + Leader + "twoThingsGameObject/button0");
            game.Do("wait 1");
            game.Do("click " + Talent + "playerListScrollView/playerListWidget(Clone)#3/onClick()");
            Assert.Contains("battlePosText \"Position:Mid\"", game.Do("show " + Talent + "battlePosText"));
            Assert.Contains("nameText \"Ianus8\"", game.Do("show " + Talent + "masterListScrollView"));
            game.Do("click " + Talent + "masterListScrollView/masterListWidget(Clone)/onClick()");
            game.Do("click " + Talent + "showSelectComplete(True)");
            game.Do("click " + Talent + "startButton");
            Assert.Contains("\"9800K\"", Top(game, "MoneyLable"));
            Assert.Contains("titleText \"Talent inheritance\"", game.Do("show Canvas/UI_CountDown"));
            game.Do("wait 25");
            string percent = ClickResults(game, Talent + "UI_Seq3/");
            Assert.Contains("completePercent \"" + percent + "\"", game.Do("show " + Talent + "completePercent"));
        }
    }

    [Fact]
    public void AManagerPointActivatesASkillAndOpensTheNextWhichThenLacksPoints()
    {
        using (HostSession game = LaterDay(save => save["managerSkillPoint"] = 1))
        {
            game.Do("click " + Menu + "clickManagerSkill()");
            game.Do("wait 1");
            Assert.Contains("leftManagerSkillPoint \"1\"", game.Do("show " + Skills + "leftManagerSkillPoint"));
            Assert.Contains("titleText \"Deal Maker\"", game.Do("show " + Skills + "card/titleText"));
            game.Do("click " + Skills + "card/onClickActivate()");
            Assert.Contains("Activate this skill for 1 manager points?", game.Do("show Canvas/UI_Tip1(Clone)"));
            game.Do("click Canvas/UI_Tip1(Clone)/Image_submit");
            game.Do("wait 1");
            Assert.Contains("leftManagerSkillPoint \"0\"", game.Do("show " + Skills + "leftManagerSkillPoint"));
            Assert.DoesNotContain("activateButton", game.Do("show " + Skills + "card"));
            Assert.Contains("imageDardk", game.Do("show " + Skills + "skillRoutelList0/2"));
            game.Do("click " + Skills + "skillRoutelList0/2");
            Assert.Contains("titleText \"Merch Stand\"", game.Do("show " + Skills + "card/titleText"));
            game.Do("click " + Skills + "card/onClickActivate()");
            game.Do("click Canvas/UI_Tip1(Clone)/Image_submit");
            Assert.Contains("Not enough manager points.", game.Do("show Canvas/UI_Tip2(Clone)"));
        }
    }

    [Fact]
    public void OnDayOneTheLeaderOffersOnlyTransferTalksWithNoPlayerBeforeALetter()
    {
        using (HostSession game = HostSession.LoadStaffed())
        {
            string jobs = OpenLeader(game);
            Assert.Contains("Text \"Transfer talks\"", jobs);
            Assert.DoesNotContain("Life guidance", jobs);
            Assert.DoesNotContain("Talent inheritance", jobs);
            game.Do("click " + Leader + "twoThingsGameObject/button1");
            game.Do("wait 1");
            string contact = game.Do("show " + Contact.TrimEnd('/'));
            Assert.Contains("noMarketPlayerText", contact);
            Assert.DoesNotContain("list_player_widget(Clone)", contact);
        }
    }

    // Refusals with their tips: a good habit can't be locked without the manager skill; 15 management points are too few for a
    // transfer talk (20); 100K is too little for a talent lesson (200K).
    [Fact]
    public void TheLeadersJobsRefuseAGoodHabitTooFewPointsAndTooLittleMoney()
    {
        using (HostSession game = LaterDay(save =>
        {
            foreach (JsonNode item in save["itemList"].AsArray())
            {
                item["count"] = (int)item["id"] == 3 ? 100 : (int)item["id"] == 6 ? 15 : (int)item["count"];
            }
        }))
        {
            OpenLeader(game);
            game.Do("click " + Leader + "twoThingsGameObject/button2");
            game.Do("wait 1");
            game.Do("click " + Guidance + "scroll_view_content_player/list_player_widget(Clone)/onClick()");
            game.Do("click " + Guidance + "scroll_view_content/list_lifeguidance_widget(Clone)#1/onClick()");
            Assert.Contains("Good habits can't be locked yet.", game.Do("show Canvas/UI_Tip2(Clone)"));
            Assert.Contains("UI_Seq2", game.Do("show " + Guidance.TrimEnd('/')));
            game.Do("click " + Guidance + "closeButton1");
            game.Do("wait 3");

            OpenLeader(game);
            game.Do("click " + Leader + "twoThingsGameObject/button1");
            game.Do("wait 1");
            game.Do("click " + Contact + "scroll_view_content_player/list_player_widget(Clone)/onClick()");
            game.Do("click " + Contact + "showSelectComplete(True)");
            game.Do("click " + Contact + "startButton");
            Assert.Contains("Not enough management points.", game.Do("show Canvas/UI_Tip2(Clone)"));
            Assert.Contains("\"15\"", Top(game, "ManageAbilityLable"));
            game.Do("click " + Contact + "closeButton2");
            game.Do("wait 3");

            OpenLeader(game);
            game.Do("click " + Leader + "twoThingsGameObject/button0");
            game.Do("wait 1");
            game.Do("click " + Talent + "playerListScrollView/playerListWidget(Clone)#3/onClick()");
            game.Do("click " + Talent + "masterListScrollView/masterListWidget(Clone)/onClick()");
            game.Do("click " + Talent + "showSelectComplete(True)");
            game.Do("click " + Talent + "startButton");
            Assert.Contains("Not enough funds.", game.Do("show Canvas/UI_Tip2(Clone)"));
            Assert.Contains("\"100K\"", Top(game, "MoneyLable"));
        }
    }

    // A lesson that reaches 100% (99% before) offers the talents; choosing the master's makes the student inherit his level (C).
    [Fact]
    public void AFinishedTalentLessonLetsTheStudentInheritTheMastersTalent()
    {
        using (HostSession game = LaterDay(save =>
        {
            JsonNode mid = save["playerList"].AsArray().First(player => (string)player["battlePosId"] == "MID");
            save["roleUpgradeTalentList"] = JsonNode.Parse("[{\"roleId\":" + mid["roleid"] + ",\"lastUpgradeMasterId\":7006,\"MasterList\":[{\"roleId\":7006,\"progress\":99}]}]");
        }))
        {
            OpenLeader(game);
            game.Do("click " + Leader + "twoThingsGameObject/button0");
            game.Do("wait 1");
            game.Do("click " + Talent + "playerListScrollView/playerListWidget(Clone)#3/onClick()");
            string student = Regex.Match(game.Do("show " + Talent + "playerListScrollView/playerListWidget(Clone)#3/nicknameText"), "\"(.*)\"").Groups[1].Value;
            Assert.Contains("degreeText \"99%\"", game.Do("show " + Talent + "masterListScrollView"));
            game.Do("click " + Talent + "masterListScrollView/masterListWidget(Clone)/onClick()");
            game.Do("click " + Talent + "showSelectComplete(True)");
            game.Do("click " + Talent + "startButton");
            game.Do("wait 25");
            Assert.Contains("completePercent \"" + ClickResults(game, Talent + "UI_Seq3/", 99) + "\"", game.Do("show " + Talent + "completePercent"));
            Assert.DoesNotContain("reStartButton", game.Do("show " + Talent.TrimEnd('/')));
            game.Do("click " + Talent + "completeButton");
            game.Do("click " + Talent + "onClickSelectOneTalent(1)");
            game.Do("click " + Talent + "talentCompleteButton");
            Assert.Contains(student + " inherited the talent and reached C!", game.Do("show Canvas/UI_Event"));
        }
    }

    // Day 5 begins in the middle of the Rookie Cup (round 1 won, round 2 today): the match opens on the staff-skill page.
    // The assistant's skills are Pep talk (1: all players, 2 s) and Energy drink (7: one chosen player +25 stamina, 2 s).
    [Fact]
    public void StaffSkillsSpendTheirTimeBeforeACupMatchOnceEach()
    {
        using (HostSession game = LaterDay(save =>
        {
            save["Day"] = 5;
            save["nowSeconds"] = 0;
            save["matchList"] = JsonNode.Parse("[{\"signupId\":1,\"day\":5,\"id\":5,\"teamList\":\"1_2_3\",\"type\":2,\"teamId\":1,\"turn\":2,\"result\":\"0_1_2_3-0_2\"}]");
            save["staffList"][0]["staffSkillUnlockList"] = JsonNode.Parse("[1,7]");
            save["staffList"][0]["staffSkillUseList"] = JsonNode.Parse("[1,7]");
        }))
        {
            Assert.Equal(5, Regex.Matches(game.Do("show Canvas/StaffSkillAnimation(Clone)/playerLayer"), "man_ui\\(Clone\\)").Count);
            game.Do("wait 4");
            const string Page = "Canvas/UI_Game/UI_Game(Clone)/UI_StaffSkill(Clone)/";
            Assert.Contains("leftTimeText \"120\"", game.Do("show " + Page + "leftTimeText"));
            game.Do("click " + Page + "staffSkillIconList1");
            string chosen = Regex.Match(game.Do("show " + Page.TrimEnd('/')), "(roleList\\d+) \\[click\\]\\s+status\\s+arrow").Groups[1].Value;
            game.Do("click " + Page + chosen);
            string page = game.Do("show " + Page.TrimEnd('/'));
            Assert.Contains("vitalityText \"100\"", page);
            Assert.Matches("playerNameText \"\\w+ \\(in the match\\)\"", page);
            Assert.DoesNotContain("iconLessStrength", page);
            Assert.Contains("leftTimeText \"118\"", game.Do("show " + Page + "leftTimeText"));
            // The mouse has left the player when it clicks the all-players skill.
            Assert.Equal("", game.Do("click " + Page + "staffSkillIconList0"));
            game.Do("click " + Page + "staffSkillIconList0");
            Assert.Contains("leftTimeText \"116\"", game.Do("show " + Page + "leftTimeText"));
            game.Do("click " + Page + "onClickEndStaffSkill()");
            game.Do("click Canvas/UI_Tip1(Clone)/Image_submit");
            Assert.DoesNotContain("UI_StaffSkill(Clone)", game.Do("show Canvas/UI_Game"));
            Assert.Contains("StaffSkillAnimation(Clone)", game.Do("show Canvas"));
        }
    }
}
