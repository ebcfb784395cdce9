/*
 * Runs the single-match simulation picker, where one team is assigned to the blue side and another
 * to the red side before the match starts. Start picks the season pair from
 * clubController.teamSeason, fills the cards from every group in
 * SimulationMatchManage.s8GroupConfig, and wipes earlier simulation state through initMatchInfo.
 * The info popup records currentShowTeamInfoId, the blue or red button assigns that team to a side
 * through selectTeam, and submit shows only once both sides are filled. onClickStartMtach then
 * seeds the match and hands control to ui_Game.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UI_MatchSimulationSingle : UI_Base
{
    public UI_Game ui_Game;
    public UI_TeamInfo teamInfo;
    public GameObject submitSelectTips;
    public Button submitSelectButton; 

    public GameObject selectTeamGO;
    public Animator selectTeamAnimator;

    public simulation_team_select[] teamSelectList;

    public Button mainMenuButton;
    public GameObject blueSelect;
    public GameObject redSelect;
    public GameObject blueInfo;
    public GameObject redInfo;

    public Text titleText;

    private int currentShowTeamInfoId;

    private Dictionary<int, simulation_team_select> teamImageDict = new Dictionary<int, simulation_team_select>();
    private simulation_team_select blueSelectedTeam;
    private simulation_team_select redSelectedTeam;
    private int blueTeamId;
    private int redTeamId;

    private int nowDay = 1;
    /// <summary>
    /// gameSeason feeds initSimulationInfo, and worldSeason feeds Init and the title; teamSeason 10
    /// maps to 10 and 9, and any other value maps to 8 and 8.
    /// </summary>
    private int gameSeason = 8;
    private int worldSeason = 8;

    public override void Start()
    {
        if (clubController.teamSeason == 10)
        {
            gameSeason = 10;
            worldSeason = 9;
        }
        else
        {
            gameSeason = 8;
            worldSeason = 8;
        }

        SimulationMatchManage.Init(worldSeason);

        base.Start();

        int index = 0;
        // Cards are filled group by group in the dictionary's enumeration order. teamSelectList
        // needs a card for every team, and a team listed twice makes Add throw.
        foreach (var group in SimulationMatchManage.s8GroupConfig)
        {
            foreach (var teamId in group.Value)
            {
                teamSelectList[index].initData(teamId);
                teamImageDict.Add(teamId, teamSelectList[index]);
                index++;
            }
        }
        // Runs each time the screen starts, so opening it discards the previous simulation's
        // matches and roster.
        initMatchInfo();
        selectTeamGO.SetActive(true);
        selectTeamAnimator.Play("s8_match_leagueSingle", 0, 0);
        titleText.text = SimulationMatchManage.getSimulationMatchTitle(worldSeason,4);
    }

    /// <summary>
    /// 重置上一次数据
    /// </summary>
    public void initMatchInfo()
    {
        CompetitionManage.matchList.Clear();
        clubController.simulationTeamId = 0;
        // Walks backwards, so the loop stays valid if dismissRole removes entries from playerList.
        for (int i = clubController.playerList.Count - 1; i >= 0; i--)
        {
            clubController.dismissRole(clubController.playerList[i], true);
        }
    }

    private void checkAnyTeamHaveSelected(int selectTeamId)
    {
        // Frees whichever side already holds the team, so one team is never both blue and red. For
        // example, giving red the team already on blue clears blue, and submit hides again.
        if (blueInfo.activeSelf && blueTeamId == selectTeamId)
        {
            blueTeamId = 0;
            blueInfo.SetActive(false);
        }
        if (redInfo.activeSelf && redTeamId == selectTeamId)
        {
            redTeamId = 0;
            redInfo.SetActive(false);
        }
    }

    public void onSelectBlueTeamClick()
    {
        checkAnyTeamHaveSelected(currentShowTeamInfoId);
        // Fills the blue panel from the team shown in the info popup, so showTeamInfo must have
        // set currentShowTeamInfoId first.
        blueTeamId = currentShowTeamInfoId;
        blueInfo.SetActive(true);

        blueInfo.transform.Find("name").GetComponent<Text>().text = CompetitionManage.getTeamName(currentShowTeamInfoId);

        blueInfo.transform.Find("LOGO").GetComponent<Image>().sprite = ResManage.getSimulationTeamLogoSprite(currentShowTeamInfoId);

        teamInfo.gameObject.SetActive(false);
        selectTeam(currentShowTeamInfoId, "blue");
        blueInfo.GetComponent<Animator>().Play("S8_teamLogoLeft", 0, 0);
    }

    public void onSelectRedTeamClick()
    {
        checkAnyTeamHaveSelected(currentShowTeamInfoId);
        redTeamId = currentShowTeamInfoId;
        redInfo.SetActive(true);

        redInfo.transform.Find("name").GetComponent<Text>().text = CompetitionManage.getTeamName(currentShowTeamInfoId);

        redInfo.transform.Find("LOGO").GetComponent<Image>().sprite = ResManage.getSimulationTeamLogoSprite(currentShowTeamInfoId);

        teamInfo.gameObject.SetActive(false);
        selectTeam(currentShowTeamInfoId, "red");
        redInfo.GetComponent<Animator>().Play("S8_teamLogoRight", 0, 0);
    }

    public void onCancelTeamClick()
    {
        teamInfo.gameObject.SetActive(false);
    }

    public void showTeamInfo(int teamId, bool isShowSubmitButton)
    {
        currentShowTeamInfoId = teamId;
        teamInfo.gameObject.SetActive(true);
        teamInfo.initSimulationTeamInfo(teamId);
    }

    void selectTeam(int teamId, string team)
    {
        // A team value other than "blue" is treated as red; in both branches the old highlight is
        // removed before the frame moves to the new card's local position.
        if (team == "blue")
        {
            if (blueSelectedTeam != null)
            {
                blueSelectedTeam.showUnSelectedEffect();
                blueSelect.gameObject.SetActive(false);
            }

            blueSelectedTeam = teamImageDict[teamId];
            blueSelectedTeam.showSelectedTeamEffect(team);
            blueSelect.gameObject.SetActive(true);
            blueSelect.GetComponent<Animator>().Play("S8_select2", 0, 0);
            blueSelect.transform.localPosition = blueSelectedTeam.transform.localPosition;

        }
        else
        {
            if (redSelectedTeam != null)
            {
                redSelectedTeam.showUnSelectedEffect();
                redSelect.gameObject.SetActive(false);
            }

            redSelectedTeam = teamImageDict[teamId];
            redSelectedTeam.showSelectedTeamEffect(team);
            redSelect.gameObject.SetActive(true);
            redSelect.GetComponent<Animator>().Play("S8_select1", 0, 0);
            redSelect.transform.localPosition = redSelectedTeam.transform.localPosition;

        }

        //找到选择成功
        if (blueInfo.activeSelf && redInfo.activeSelf)
        {
            // Submit appears only while both side panels are active; otherwise the hint returns.
            submitSelectButton.gameObject.SetActive(true);
            submitSelectTips.gameObject.SetActive(false);
        }
        else
        {
            submitSelectButton.gameObject.SetActive(false);
            submitSelectTips.gameObject.SetActive(true);
        }
    }

    public void submitSelectTeamAndStart()
    {
        //Simulation_15.设置战斗队伍数据
        int blueSelectTeamId = blueSelectedTeam.teamId;
        // Throws if either side has not been chosen, since both selected cards are read.
        int redSelectTeamId = redSelectedTeam.teamId;

        simulationOneTeam(blueSelectTeamId, redSelectTeamId);
    }

    /// <summary>
    /// 设置初始比赛数据
    /// </summary>
    void simulationOneTeam(int blueTeamId, int redTeamId)
    {
        //Simulation_15.设置战斗队伍的数据
        SimulationMatchManage.initSimulationInfo(blueTeamId, gameSeason);

        // The simulation is set up for the blue team, the one match is prepared, and today's match
        // is read back keyed by the blue team id.
        SimulationMatchManage.setReadyOneMatch(blueTeamId,redTeamId);
        nowDay = clubController.Day;
        clubController.matchInfo = CompetitionManage.getMatchInfoByDay(nowDay, blueTeamId);
    }

    //方便测试
    public void onClickStartMtach()
    {
        // Seeds the match before hiding this screen and starting the game.
        submitSelectTeamAndStart();
        gameObject.SetActive(false);
        ui_Game.startNormalGame();
    }

    public void onClickBackMainMenu()
    {
        TipsManage.showConfirmTips(CommonManage.getLanguageByID("UI_words_526"), submitBackMainMenu);
    }

    public void submitBackMainMenu(bool f)
    {
        DestroyUI();
        CommonManage.backToMainMenu();
    }
}
