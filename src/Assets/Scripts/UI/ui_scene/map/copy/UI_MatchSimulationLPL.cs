/*
 * Drives the LPL playoff simulation screen, which has a team-picking page and a cup bracket page
 * built from the saved match for the current day. Start fills the team cards from
 * SimulationMatchManage.lplSpringPlayOffs2019, then initMatchInfo picks the page: it looks up
 * today's match, then yesterday's, and falls back to team selection. Picking a card and submitting
 * seeds the simulation and opens the bracket, whose nodes are drawn from the dash-separated turn
 * segments in match.result. matchInfo, route and selectedTeam are shared across these steps. The
 * reset path wipes the club's day, matches and roster and then reruns initMatchInfo.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UI_MatchSimulationLPL : UI_Base
{
    public UI_Game ui_Game;
    public UI_TeamInfo teamInfo;

    public GameObject submitSelectTips;
    public Button submitSelectButton;

    public GameObject selectTeamGO;
    public GameObject teamGroupGO;
    public GameObject cupMatchGO;

    public UI_MatchLeagueResult ui_MatchLeagueResult;

    public simulation_team_select[] teamSelectList;
    public simulation_team_group_info[] teamGroupList;
    public Button[] groupButtonList;

    public Text startMatchText;
    //小组成员数据
    public Text[] integralList;
    public Text[] rankList;

    public Button resetMatchButton;
    public Button mainMenuButton;
    public Transform[] turnTitleList;
    public Transform selectTurnTransform;
    public Transform groupSelectFrame;
    public Transform groupMeTeamArrow;
    public Transform groupMeTeamSelect;

    public GameObject tipsGO;
    public GameObject tipsLoseGO;
    public Animator tipsAnimator;
    public Animator tipsLoseAnimator;

    public Text titleText;

    public Text cupMatchTipsText;
    public GameObject cupMatchTipsNode;
    public Button cupMatchRestartButton;

    public GameObject[] canSelectObjectList;

    /// <summary>
    /// Match for the current day, or null when none is stored; simulationOneTeam refreshes it
    /// before submitSelectTeamAndStart hands it to showCupMatchPage.
    /// </summary>
    private matchInformation matchInfo;
    private int currentMatchTurn = 1;
    private int currentShowTeamInfoId;

    private int lastSelectGroupId;

    /// <summary>
    /// Maps each team id from lplSpringPlayOffs2019 to its card, so selectTeam can highlight a card
    /// by id; a duplicate id in that list would make Add throw in Start.
    /// </summary>
    private Dictionary<int, simulation_team_select> teamImageDict = new Dictionary<int, simulation_team_select>();
    private simulation_team_select selectedTeam;

    /// <summary>
    /// Bracket clone currently on screen; showSelectTeamPage destroys it and sets it back to null.
    /// </summary>
    private cup_route route;

    /// <summary>
    /// Team id used as the key for match lookups; initMatchInfo sets it to the eighth entry of the
    /// playoff list.
    /// </summary>
    private int startTeamId = 0;
    private int nowDay = 1;

    /// <summary>
    /// 体验版开放的Id
    /// </summary>
    private List<int> tiyanTeamIdList = new List<int>();

    public override void Start()
    {
        // The season value 9 here matches the one simulationOneTeam passes to initSimulationInfo.
        SimulationMatchManage.Init(9);
        base.Start();

        // teamSelectList must hold at least as many cards as lplSpringPlayOffs2019 has ids, or the
        // indexing throws.
        int index = 0;
        foreach (var teamId in SimulationMatchManage.lplSpringPlayOffs2019)
        {
            teamSelectList[index].initData(teamId);
            teamImageDict.Add(teamId, teamSelectList[index]);
            index++;
        }
        initMatchInfo();
        titleText.text = CommonManage.getLanguageByID("match_name_1006");
    }

    public void initMatchInfo()
    {
        startTeamId = SimulationMatchManage.lplSpringPlayOffs2019[7];
        nowDay = clubController.Day;
        print("今天第" + nowDay + "天");
        // Both this lookup and the one in simulationOneTeam use startTeamId rather than the
        // selected team id.
        matchInfo = CompetitionManage.getMatchInfoByDay(clubController.Day, startTeamId);
        clubController.matchInfo = matchInfo;

        if (matchInfo != null)
        {
            showCupMatchPage(matchInfo);
        }
        else
        {
            // With no match today, yesterday's match is shown with isShowNext false, which keeps
            // NEXT hidden; e.g. on day 5 with nothing stored it tries day 4. The selection page
            // opens only when both days are missing.
            matchInformation lastMatchInfo = CompetitionManage.getMatchInfoByDay(clubController.Day - 1, startTeamId);
            if (lastMatchInfo != null)
            {
                showCupMatchPage(lastMatchInfo, false);
            }
            else
            {
                showSelectTeamPage();
            }
        }
    }

    //重置
    void showSelectTeamPage()
    {
        // Returns the screen to its pre-selection state: the hint shows instead of submit, and all
        // cup controls are hidden.
        selectTeamGO.gameObject.SetActive(true);
        cupMatchGO.gameObject.SetActive(false);

        submitSelectTips.gameObject.SetActive(true);
        submitSelectButton.gameObject.SetActive(false);

        resetMatchButton.gameObject.SetActive(false);
        cupMatchRestartButton.gameObject.SetActive(false);
        cupMatchTipsNode.gameObject.SetActive(false);
        cupMatchTipsText.gameObject.SetActive(false);

        transform.GetComponent<Animator>().Play("LPL_popup1", 0, 0);

        // Clears the previous highlight and removes the bracket clone, so a later showCupMatchPage
        // does not stack a second one.
        if (selectedTeam != null)
        {
            selectedTeam.showUnSelectedEffect();
        }
        if (route != null)
        {
            GameObject.Destroy(route.gameObject);
            route = null;
        }
    }

    #region 选择队伍页面

    public void onSelectTeamClick()
    {
        teamInfo.gameObject.SetActive(false);
        // Uses the id stored by showTeamInfo, so the info popup must have been opened for a team
        // first.
        selectTeam(currentShowTeamInfoId);
    }

    public void onCancelTeamClick()
    {
        teamInfo.gameObject.SetActive(false);
    }

    public void showTeamInfo(int teamId, bool isShowSubmitButton)
    {
        currentShowTeamInfoId = teamId;
        teamInfo.gameObject.SetActive(true);
        // The Animator is optional; without it the popup is shown with no animation.
        if (teamInfo.GetComponent<Animator>())
        {
            teamInfo.GetComponent<Animator>().Play("PopUp6", 0, 0);
        }
        teamInfo.initSimulationTeamInfo(teamId);
        teamInfo.submitTeamButton.gameObject.SetActive(isShowSubmitButton);
    }

    void selectTeam(int teamId)
    {
        // In the experience build only ids in tiyanTeamIdList can be picked; any other id shows a
        // tip and leaves the current selection untouched.
        if (ConfigManage.isExperienceVersion)
        {
            if (!tiyanTeamIdList.Contains(teamId))
            {
                TipsManage.showDisappearTips("当前为测试版,该队伍将在正式版开放", 1.5f);
                return;
            }
        }

        if (selectedTeam != null)
        {
            selectedTeam.showUnSelectedEffect();
        }
        // The first valid pick swaps the hint text for the submit button.
        if (!submitSelectButton.gameObject.activeSelf)
        {
            submitSelectButton.gameObject.SetActive(true);
            submitSelectTips.gameObject.SetActive(false);
        }

        // The indexer throws if teamId has no card, so ids must come from lplSpringPlayOffs2019.
        selectedTeam = teamImageDict[teamId];
        selectedTeam.showSelectedEffect();
    }

    public void submitSelectTeamAndStart()
    {
        // Requires an earlier selectTeam call, because selectedTeam is null until then.
        int selectTeamId = selectedTeam.teamId;
        simulationOneTeam(selectTeamId);
        showCupMatchPage(matchInfo);
    }

    /// <summary>
    /// 设置初始比赛数据
    /// </summary>
    void simulationOneTeam(int teamId)
    {
        // Order matters: the simulation is set up for the chosen team and the LPL matches are
        // prepared before today's match is read back into both clubController and matchInfo.
        SimulationMatchManage.initSimulationInfo(teamId, 9);
        SimulationMatchManage.setReadyLPLMatch();

        nowDay = clubController.Day;
        clubController.matchInfo = CompetitionManage.getMatchInfoByDay(nowDay, startTeamId);
        matchInfo = clubController.matchInfo;
    }

    #endregion

    /// <summary>
    /// 重置比赛
    /// </summary>
    public void onClickResetMatch()
    {
        TipsManage.showConfirmTips(CommonManage.getLanguageByID("UI_words_532"), submitResetMatch);
    }

    public void onClickBackMainMenu()
    {
        TipsManage.showConfirmTips(CommonManage.getLanguageByID("UI_words_526"), submitBackMainMenu);
    }

    /// <summary>
    /// 重置小组赛进度
    /// </summary>
    public void submitResetMatch(bool f)
    {
        //Simulation_17.重置队伍赛
        clubController.Day = 1;
        // Clears stored matches and the chosen team, then dismisses the roster and saves, so the
        // archive holds the reset before initMatchInfo rebuilds the screen.
        CompetitionManage.matchList.Clear();
        clubController.simulationTeamId = 0;
        // Walks from the last index down, so the loop stays valid if dismissRole removes entries
        // from playerList.
        for (int i = clubController.playerList.Count - 1; i >= 0; i--)
        {
            clubController.dismissRole(clubController.playerList[i], true);
        }
        ArchiveController.saveArchive();
        initMatchInfo();
    }

    public void submitBackMainMenu(bool f)
    {
        DestroyUI();
        CommonManage.backToMainMenu();
    }

    //添加需要显示在界面上的Id
    private void updateRoute(cup_route route, matchInformation match)
    {
        // Resets every node, then seeds the first-round slots (nodes 0 to 3, 6, 7, 10 and 11) with
        // fixed team ids in mode 0.
        for (int i = 0; i < route.nodeList.Length; i++)
        {
            route.initNode(route.nodeList[i]);
        }
        route.showNode(route.nodeList[0], 1105, 0);
        route.showNode(route.nodeList[1], 1108, 0);
        route.showNode(route.nodeList[2], 1106, 0);
        route.showNode(route.nodeList[3], 1107, 0);
        route.showNode(route.nodeList[6], 1104, 0);
        route.showNode(route.nodeList[7], 1103, 0);
        route.showNode(route.nodeList[10], 1101, 0);
        route.showNode(route.nodeList[11], 1102, 0);

        bool isEnd = CompetitionManage.isCupMatchEnd(match);

        // match.result holds dash-separated segments, and segment k (k at least 1) lists the team
        // ids for turn k+1. For example, 'a-b-c' fills turn 2 from b and turn 3 from c, while
        // turns 4 and 5 stay null.
        string[] teamsRoute = match.result.Split('-');

        List<int> turn2IdList = null;
        List<int> turn3IdList = null;
        List<int> turn4IdList = null;
        List<int> turn5IdList = null;

        if (teamsRoute.Length > 1)
        {
            turn2IdList = CommonManage.splitStringToList(teamsRoute[1]);
        }
        if (teamsRoute.Length > 2)
        {
            turn3IdList = CommonManage.splitStringToList(teamsRoute[2]);
        }
        if (teamsRoute.Length > 3)
        {
            turn4IdList = CommonManage.splitStringToList(teamsRoute[3]);
        }
        if (teamsRoute.Length > 4)
        {
            turn5IdList = CommonManage.splitStringToList(teamsRoute[4]);
        }

        // With no turn-2 data yet, only the two turn-2 slots pulse.
        if (turn2IdList == null)
        {
            route.showCircleAnimation(route.nodeList[4]);
            route.showCircleAnimation(route.nodeList[5]);
        }

        // Each block rebuilds match.result from the original segments and refreshes the enemy id,
        // and each later block overwrites the earlier rewrite. With three segments the stored
        // result ends as seg0-seg1-getLPLMatchTeamList(3, seg2).
        if (turn2IdList != null)
        {
            //本轮啥相对比赛队伍:获取下阶段对战队的Id(显示晋级,刷新下阶段匹配队的Id)
            match.result = teamsRoute[0] + "-" + SimulationMatchManage.getLPLMatchTeamList(2, teamsRoute[1]);
            SimulationMatchManage.setMatchEnemyTeamId(match);
            route.showNode(route.nodeList[4], turn2IdList[0], 1);
            route.showNode(route.nodeList[5], turn2IdList[1], 1);
            route.showCircleAnimation(route.nodeList[8]);
            route.showCircleAnimation(route.nodeList[9]);
        }
        if (turn3IdList != null)
        {
            match.result = teamsRoute[0] + "-" + teamsRoute[1] + "-" + SimulationMatchManage.getLPLMatchTeamList(3, teamsRoute[2]);
            SimulationMatchManage.setMatchEnemyTeamId(match);
            // Once turn 3 exists, the turn-2 slots switch to entries 1 and 2 of that list in mode
            // 0, so the turn-2 segment needs at least three ids here. turn2IdList is non-null
            // because a third segment implies a second.
            route.showNode(route.nodeList[4], turn2IdList[1], 0);
            route.showNode(route.nodeList[5], turn2IdList[2], 0);
            route.showNode(route.nodeList[8], turn3IdList[0], 1);
            route.showNode(route.nodeList[9], turn3IdList[1], 1);
            route.showCircleAnimation(route.nodeList[12]);
            route.showCircleAnimation(route.nodeList[13]);
        }
        if (turn4IdList != null)
        {
            match.result = teamsRoute[0] + "-" + teamsRoute[1] + "-" + teamsRoute[2] + "-" + teamsRoute[3];
            SimulationMatchManage.setMatchEnemyTeamId(match);
            route.showNode(route.nodeList[4], turn2IdList[1], 0);
            route.showNode(route.nodeList[5], turn2IdList[2], 0);
            route.showNode(route.nodeList[8], turn3IdList[1], 0);
            route.showNode(route.nodeList[9], turn3IdList[2], 0);
            route.showNode(route.nodeList[12], turn4IdList[0], 1);
            route.showNode(route.nodeList[13], turn4IdList[1], 1);
        }
        // The last segment only fills node 14 in mode 2; the result is restored to its five
        // original segments and the enemy id is not refreshed.
        if (turn5IdList != null)
        {
            match.result = teamsRoute[0] + "-" + teamsRoute[1] + "-" + teamsRoute[2] + "-" + teamsRoute[3] + "-" + teamsRoute[4];
            route.showNode(route.nodeList[14], turn5IdList[0], 2);
        }
    }

    public void showCupMatchPage(matchInformation match, bool isShowNext = true)
    {
        selectTeamGO.SetActive(false);
        cupMatchGO.SetActive(true);

        // Clones the cup_route template as a sibling and hides the template, so each call draws on
        // a fresh copy; route and showSelectTeamPage manage that clone.
        route = Instantiate(cupMatchGO.GetComponent<cup_route>(), cupMatchGO.transform.parent, false);
        cupMatchGO.gameObject.SetActive(false);
        route.gameObject.SetActive(true);

        route.initWithData(CompetitionManage.getMatchConfig(match.id));

        // Needs a child named NEXT with a CanvasGroup. It appears after a two-second unscaled
        // delay and fades in over one second, so it still runs when timeScale is zero.
        GameObject nextButton = route.transform.Find("NEXT").gameObject;
        nextButton.SetActive(false);
        if (isShowNext)
        {
            StartCoroutine(CommonManage.DelayToInvokeDoUnscaleTime(() =>
            {
                nextButton.SetActive(true);
                nextButton.GetComponent<CanvasGroup>().DOFade(1, 1).SetUpdate(true);

            }, 2));
        }

        // updateRoute may rewrite match.result before showCupTips reads the match.
        updateRoute(route, match);

        // Every bracket node forwards its clicks to showCupTeamInfo.
        foreach (GameObject node in route.nodeList)
        {
            EventTriggerListener.Get(node).onClick = showCupTeamInfo;
        }

        showCupTips(match);
    }
    public void onClickCupNextButton()
    {
        gameObject.SetActive(false);
        ui_Game.startNormalGame();
    }

    public void showCupTeamInfo(GameObject go, UnityEngine.EventSystems.PointerEventData eventData)
    {
        // Only nodes with a visible LOGO open the info popup, and the node name must parse as a
        // team id or int.Parse throws.
        if (go.transform.Find("LOGO").gameObject.activeSelf)
        {
            showTeamInfo(int.Parse(go.name), false);
        }
    }

    /// <summary>
    /// Shows the win or lose popup and hides it again two unscaled seconds later.
    /// </summary>
    private void showTipsAnimator(bool isWin)
    {
        if (isWin)
        {
            tipsGO.SetActive(true);
            tipsAnimator.Play("s8_popup1", 0, 0);
            StartCoroutine(CommonManage.DelayToInvokeDoUnscaleTime(() => { tipsGO.SetActive(false); }, 2f));
        }
        else
        {
            tipsLoseGO.SetActive(true);
            tipsLoseAnimator.Play("S8_popup2", 0, 0);
            StartCoroutine(CommonManage.DelayToInvokeDoUnscaleTime(() => { tipsLoseGO.SetActive(false); }, 2f));
        }
    }
    /// <summary>
    /// 杯赛的提示
    /// </summary>
    void showCupTips(matchInformation match)
    {
        // When the cup has ended, the restart button and a message appear. A win uses
        // UI_words_625, a loss picks the text for turns 1 to 4, and any other turn keeps
        // UI_words_625. Mid-cup, turns after the first play the win popup, while turn 1 shows
        // none.
        bool isEnd = CompetitionManage.isCupMatchEnd(match);
        bool isWin = CompetitionManage.getMatchResult(match) == 1;
        if (isEnd)
        {
            cupMatchRestartButton.gameObject.SetActive(true);
            cupMatchTipsNode.gameObject.SetActive(true);
            cupMatchTipsText.gameObject.SetActive(true);
            string tipId = "UI_words_625";
            if (isWin)
            {
                showTipsAnimator(true);
                tipId = "UI_words_625";
            }
            else
            {
                showTipsAnimator(false);
                switch (match.turn)
                {
                    case 1:
                        tipId = "UI_words_621";
                        break;
                    case 2:
                        tipId = "UI_words_622";
                        break;
                    case 3:
                        tipId = "UI_words_623";
                        break;
                    case 4:
                        tipId = "UI_words_624";
                        break;
                }
            }
            cupMatchTipsText.text = CommonManage.getLanguageByID(tipId);
        }
        else
        {
            if (match.turn > 1)
            {
                showTipsAnimator(true);
            }
            cupMatchRestartButton.gameObject.SetActive(false);
            cupMatchTipsNode.gameObject.SetActive(false);
            cupMatchTipsText.gameObject.SetActive(false);
        }
    }
}
