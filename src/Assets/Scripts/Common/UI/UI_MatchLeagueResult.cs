/*
 * Shows the league standings after a match, one row per team cloned from a template row, and notes
 * whether the player's team finished in one of the first two rows. In a normal match, Start calls
 * init for the current match, and the flag it sets drives the skill-point tip and clickNext. In a
 * simulation match, Start selects the group holding the player's team. onClickShowSimulationGroup
 * then rebuilds the rows through initSimulationLeague, destroying the previous set first.
 * clickNext either returns to the game flow, opens the cup page or asks to reset the simulated
 * league.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.UI;
using LitJson;

public class UI_MatchLeagueResult : UI_Base {

    public UI_Game ui_Game;
    public Text matchNameText;
    public GameObject listLeagueRankPrefab;
    public GameObject nextButton;

    private matchInformation matchInfo;
    /// <summary>
    /// Rows built by initSimulationLeague, kept so the next group switch can destroy them before
    /// building new ones.
    /// </summary>
    List<GameObject> rankList = new List<GameObject>();
    public Button[] groupButtonList;
    public UI_MatchSimulation ui_MatchSimulation;
    /// <summary>
    /// Set when the player's team lands in one of the first two rows; Start reads it for the
    /// skill-point tip and clickNext uses it to choose between the cup page and the reset prompt.
    /// </summary>
    private bool isJinji = false;
    /// <summary>
    /// 1-based id of the highlighted group button; 0 means no button has been highlighted yet.
    /// </summary>
    private int lastSelectGroupId;

    public override void Start()
    {
        base.Start();
        // The next button appears after 2 seconds and fades in over 1 second; SetUpdate(true)
        // makes the fade ignore Time.timeScale.
        StartCoroutine(CommonManage.DelayToInvokeDoUnscaleTime(delegate
        {
            nextButton.SetActive(true);
            nextButton.GetComponent<CanvasGroup>().DOFade(1, 1f).SetUpdate(true);
        }, 2f));
        if (ConfigManage.isSimulationMatch)
        {
            onClickShowSimulationGroup(ui_MatchSimulation.getGroupIdByTeamId(CompetitionManage.selfTeamId));
        }
        else
        {
            init();
            // init has to run first, because it is where isJinji gets set.
            if (isJinji)
            {
                UIController.singleton.uicountdown.addManagerSkillPointTips(1);
            }
        }
        GetComponent<Animator>().Play("UI_matchCup1", 0, 0f);
    }

    public void clickNext()
    {
        if (ConfigManage.isSimulationMatch)
        {
            if (!isJinji)
            {
                // Outside the first two rows the player gets a confirmation whose callback resets
                // the simulated league; inside them this panel closes and the cup page opens.
                TipsManage.showConfirmTips(CommonManage.getLanguageByID("UI_words_538"), resetSimulationMatch);
            }
            else
            {
                gameObject.SetActive(false);
                ui_MatchSimulation.showCupMatchPage(clubController.matchInfo, true);
            }
        }
        else
        {
            ui_Game.checkFinalWin();
        }
    }

    private void resetSimulationMatch(bool f)
    {
        ui_MatchSimulation.submitResetS8LeagueMatch(true);
    }

    public void init()
    {
        matchInformation info = clubController.matchInfo;
        JSONNode matchConfig = CompetitionManage.getMatchConfig(info.id);
        matchNameText.text = CompetitionManage.getMatchName(info.id);
        // Results are requested with "teamId" here, while the simulation view passes "teamScore".
        List<leagueMatchResult> rankResult = CompetitionManage.getAllLeagueMatchResult(info.signupId, "teamId");
        int idx = 0;
        foreach (leagueMatchResult rankInfo in rankResult)
        {
            GameObject item = Object.Instantiate(listLeagueRankPrefab);
            item.name = "list_match_cup" + (idx + 1);
            item.transform.SetParent(listLeagueRankPrefab.transform.parent, false);
            // Each row sits 59 units below the previous one, starting at the template's position,
            // so the fourth row (idx 3) is 177 units lower.
            item.transform.localPosition = listLeagueRankPrefab.transform.localPosition + new Vector3(0, -59 * idx, 0);
            item.GetComponent<list_league_rank>().selfSpriteDir = "UI/Game_cup_panel5_2";
            item.GetComponent<list_league_rank>().initWithData(rankInfo);
            // Rows fade in over 0.4 s, staggered 0.2 s apart after a 0.667 s lead: row 0 starts at
            // about 0.67 s and row 2 at about 1.07 s.
            item.GetComponent<CanvasGroup>().DOFade(1, 0.4f).SetUpdate(true).SetDelay(0.6666667f + idx * 0.2f);

            // The top-two markers are only set once the league is over; before that both images
            // keep the template's state.
            if (CompetitionManage.isLeagueMatchEnd(info))
            {
                if (idx <= 1)
                {
                    item.transform.Find("Image").gameObject.SetActive(true);
                    item.transform.Find("Image (1)").gameObject.SetActive(false);
                    if (rankInfo.teamId == CompetitionManage.selfTeamId)
                    {
                        isJinji = true;
                    }
                }
                else
                {
                    item.transform.Find("Image").gameObject.SetActive(false);
                    item.transform.Find("Image (1)").gameObject.SetActive(true);
                }
            }
            idx++;
        }
        // The template is hidden only after every row has been cloned from it.
        listLeagueRankPrefab.gameObject.SetActive(false);
    }

    public void initSimulationLeague(int teamId = 0)
    {
        // Clearing old rows first keeps a group switch from stacking a second table over the
        // first.
        if (rankList.Count > 0)
        {
            foreach (GameObject go in rankList)
            {
                Object.Destroy(go);
            }
            rankList.Clear();
        }
        // Standings come from the previous day's match of the given team, so the team id decides
        // which group is shown.
        matchInformation info = CompetitionManage.getMatchInfoByDay(clubController.Day - 1, teamId);
        JSONNode matchConfig = CompetitionManage.getMatchConfig(info.id);
        matchNameText.text = CompetitionManage.getMatchName(info.id);
        List<leagueMatchResult> rankResult = CompetitionManage.getAllLeagueMatchResult(info.signupId, "teamScore");
        int idx = 0;
        foreach (leagueMatchResult rankInfo in rankResult)
        {
            GameObject item = Object.Instantiate(listLeagueRankPrefab);
            // Explicit activation is needed because the template is deactivated at the end of each
            // build, and later clones would copy that inactive state.
            item.gameObject.SetActive(true);
            rankList.Add(item);
            item.name = "list_match_cup" + (idx + 1);
            item.transform.SetParent(listLeagueRankPrefab.transform.parent, false);
            item.transform.localPosition = listLeagueRankPrefab.transform.localPosition + new Vector3(0, -59 * idx, 0);
            item.GetComponent<list_league_rank>().selfSpriteDir = "UI/Game_cup_panel5_2";
            item.GetComponent<list_league_rank>().initWithData(rankInfo);
            item.GetComponent<CanvasGroup>().DOFade(1, 0.4f).SetUpdate(true).SetDelay(0.6666667f + idx * 0.2f);

            // Unlike init, the top-two markers are applied here without checking whether the
            // league has ended.
            if (idx <= 1)
            {
                item.transform.Find("Image").gameObject.SetActive(true);
                item.transform.Find("Image (1)").gameObject.SetActive(false);
                if (rankInfo.teamId == CompetitionManage.selfTeamId)
                {
                    isJinji = true;
                }
            }
            else
            {
                item.transform.Find("Image").gameObject.SetActive(false);
                item.transform.Find("Image (1)").gameObject.SetActive(true);
            }
            idx++;
        }
        listLeagueRankPrefab.gameObject.SetActive(false);
    }

    public void onClickShowSimulationGroup(int groupId)
    {
        // The previous button is put back to "S8_button2" before the new one plays "S8_button1";
        // with no previous selection that step is skipped.
        if (lastSelectGroupId != 0)
        {
            groupButtonList[lastSelectGroupId - 1].GetComponent<Animator>().Play("S8_button2", 0, 0);
        }
        groupButtonList[groupId - 1].GetComponent<Animator>().Play("S8_button1", 0, 0);
        lastSelectGroupId = groupId;
        // groupId indexes the button array 1-based, and the first team id configured for the group
        // picks the match whose standings are loaded.
        initSimulationLeague(SimulationMatchManage.s8GroupConfig[groupId][0]);
    }


}
