/*
 * Runs the competition management panel: the weekly schedule, the sign-up entry points and the
 * summaries of the signed-up cup and league. Start derives nowWeek from the club's day. showMain
 * then opens the panel and fills seven day slots for that week, and showLastWeek and showNextWeek
 * step through weeks. Sign-up clicks lead to the shared sign-up detail panel, to the cup list that
 * is built once, or to the league apply window. Map icons call showCupDetail and showLeagueDetail,
 * and each call builds a new panel under this object. DestroyUI only hides mainGo, so the built
 * lists survive a reopen.
 */
using LitJson;

using UnityEngine;
using UnityEngine.UI;

using System;
using System.Collections.Generic;

public class UI_CompetitionManagement : UI_Base
{
    public GameObject mainGo;

    public UI_CompetitionMap ui_CompetitionMap;

    public Text titleText;



    public GameObject listDayPrefab;

    public Transform listParent;



    public GameObject cupSignUpObject;

    public GameObject signUpDetailObject;

    public GameObject leagueDetailObject;

    public Text leagueMatchNameText;
    public Text leagueMatchRankText;
    public Text leagueMatchScoreText;
    public GameObject cupDetailObject;

    public Text cupMatchNameText;
    public Text cupMatchTimesText;


    public GameObject signUpPanel;
    public GameObject signUpScrollViewContent;
    public GameObject listCupMatchPrefab;

    public Button leagueSignUpButton;
    public Button leagueSignUpCDButton;
    public Button cupSignUpButton;
    public Button passGameRankButton;

    public match_signup_detail signUpDtailPanel;

    private int nowDay = 1;

    /// <summary>
    /// 1-based week index: week 1 covers days 1 to 7 and week 2 covers days 8 to 14.
    /// </summary>
    private int nowWeek = 1;

    private matchInformation cupMatch;

    private matchInformation leagueMatch;

    public int currentSignUpMatchId = 0;

    /// <summary>
    /// Both values are overwritten by showCupInfo: the team count comes from the config and the
    /// round count is derived from it.
    /// </summary>
    private int cupMatchTime = 1;
    private int cupMatchTeam = 2;

    /// <summary>
    /// The seven day slots are created on the first showWorkList call and reused on every later
    /// call.
    /// </summary>
    List<list_day_plan> dayList = new List<list_day_plan>();

    private bool isInit = false;
    private bool isCupListInit = false;
    public override void Start()
    {
        nowDay = clubController.Day;
        // Dividing by 7f keeps the fraction that integer division would drop. Day 8 gives 1.14,
        // which rounds up to week 2, and day 7 gives exactly week 1.
        nowWeek = Mathf.CeilToInt(nowDay / 7f);

    }


    public void showMatchInfo()
    {


    }

    public void clickSignUpMatch(int type)
    {
        // type 1 passes the club's league level as the match id to the sign-up detail. Any other
        // value opens the cup list.
        if (type == 1)
        {

            //联赛
            showMatchSignUpDetail(clubController.leagueMatchLevel);


       
        
        }
        else 
        {
            //杯赛
            showCupSignUpList(true);
        
        }
    
    
    }

    public void clickSignUpCD()
    { 
        UI_LeagueMatchApply ui_LeagueMatchApply = uiController.showNode(UI_NODE.UI_LeagueMatchApply).GetComponent<UI_LeagueMatchApply>();

        ui_LeagueMatchApply.ui_CompetitionManagement = this;

        // Offers the level one above the club's current one. The window gets this panel so that it
        // can swap the sign-up buttons after a successful apply.
        ui_LeagueMatchApply.initWithData(clubController.leagueMatchLevel+1);
      
    
    }




   public void showMatchSignUpDetail(int matchId)
    {
         // Opening any sign-up detail clears the cup and league unlock red points and hides those
         // on both sign-up buttons.
         RedPointManage.clearRedPoint(redPointType.UnlockCupMatch);
         RedPointManage.clearRedPoint(redPointType.UnlockLeaguMatch);

         RedPointManage.setVisileRedPoint(leagueSignUpButton.transform,false);
         RedPointManage.setVisileRedPoint(cupSignUpButton.transform, false);
        signUpDtailPanel.gameObject.SetActive(true);
        signUpDtailPanel.initWithData(matchId, this);

    }

    public void unShowMatchSignUpDetail()
    {
        signUpDtailPanel.gameObject.SetActive(false);
    }

    public void showCupSignUpList(bool isShow)
    {

        // The list is built only once. Later calls just toggle the panel and do not read the
        // unlocked cups again.
        if (!isCupListInit)
        {

            isCupListInit = true;


            List<JSONNode> unlockCupList = CompetitionManage.getUnlockCupMatchList();

            Vector2 signUpScrollViewSize = signUpScrollViewContent.GetComponent<RectTransform>().sizeDelta;

            int offset = 0;

            float itemHeight = listCupMatchPrefab.GetComponent<RectTransform>().rect.height;
            float itemSpacing = 10;

            // The content grows to fit every item but never shrinks below its scene height. For
            // example, items 100 high with 10 spacing and 5 cups need 550, so a 400-high content
            // becomes 550.
            float viewHeight = Mathf.Max(signUpScrollViewSize.y, (itemHeight + itemSpacing) * unlockCupList.Count);


            signUpScrollViewContent.GetComponent<RectTransform>().sizeDelta = new Vector2(signUpScrollViewSize.x, viewHeight);
            signUpScrollViewContent.transform.localPosition = new Vector3(0, -viewHeight/2, 0);


            foreach (JSONNode data in unlockCupList)
            {
                GameObject newGo = Instantiate(listCupMatchPrefab);
                newGo.GetComponent<RectTransform>().anchorMin = new Vector2(0.5f, 1);
                newGo.GetComponent<RectTransform>().anchorMax = new Vector2(0.5f, 1);
                newGo.GetComponent<list_cup_match>().initWithData(data, this);

                // Items hang from the top-centre anchor, and item n is centred at -(h/2) -
                // n*(h+10). With h = 100 the first three sit at -50, -160 and -270.
                newGo.transform.localPosition = new Vector3(0, -itemHeight / 2 - offset * (itemHeight + itemSpacing), 0);
                // Passing false keeps the local position set above, now measured from the new
                // parent.
                newGo.transform.SetParent(signUpScrollViewContent.transform, false);
                offset++;
            }
        }

        signUpPanel.SetActive(isShow);
        RedPointManage.setVisileRedPoint(cupSignUpButton.transform, false);
    }

    public void showCupInfo()
    {
        cupMatch = CompetitionManage.getSignUpCupMatch();
        if (cupMatch == null)
        {
            cupDetailObject.SetActive(false);
        }
        else 
        {
            signUpDetailObject.SetActive(false);
            cupDetailObject.SetActive(true);

     

             JSONNode mapInfo = CompetitionManage.getMatchConfig(cupMatch.id);
             cupMatchNameText.text = CompetitionManage.getMatchName(cupMatch.id);

             
             cupMatchTeam = mapInfo["team_number"].AsInt;
             // A knockout of n teams takes log2(n) rounds, so 8 teams give log10(8)/log10(2) = 3.
             // The cast truncates, so 6 teams give 2. The text then shows turn minus one over that
             // total, so turn 2 of an 8-team cup reads 1/3.
             cupMatchTime =  (int)(System.Math.Log10(cupMatchTeam) / System.Math.Log10(2));
             
             //1队 需要比赛0次
             //2队 比赛1次
             //4队 比赛两次         
             cupMatchTimesText.text= (cupMatch.turn-1).ToString()+"/"+ cupMatchTime.ToString();
        }
    }


    public void showCupDetail()
    {
        // cupMatch is dereferenced without a check, so this must only be reached while a cup
        // sign-up exists, which is the case when the signed-up cup icon is clicked.
        cupMatch = CompetitionManage.getSignUpCupMatch();

        JSONNode mapInfo = CompetitionManage.getMatchConfig(cupMatch.id);

        // Each call adds a new empty holder under this panel. It hosts the bracket prefab chosen
        // by team count, for example panel_cup_8 for 8 teams.
        GameObject cupRouteObject = new GameObject();
        cupRouteObject.transform.SetParent(transform);
        cupRouteObject.transform.localPosition = Vector3.zero;
        cupRouteObject.transform.localScale = Vector3.one;

        GameObject cupPrefab = Resources.Load<GameObject>("Prefabs/UI/widget/competition/panel_cup_" + mapInfo["team_number"].AsInt);

        GameObject go = Instantiate(cupPrefab);

        go.transform.SetParent(cupRouteObject.transform, false);

        go.GetComponent<cup_route>().initWithData(mapInfo, this);
        go.GetComponent<cup_route>().showRoute(cupMatch.result);

    }

    public void showWorkList()
    {
        titleText.text = CommonManage.getWeekString(nowWeek);

        // Seven slots 140 apart, starting at -418, span x = -418 to 422.
        float startPosX = -418;


        for (int offset = 0; offset < 7; offset++)
        {
            // The day shown in this slot: week 2 with offset 0 gives day 8, and offset 6 gives day
            // 14.
            int day = ((nowWeek - 1) * 7) + (offset + 1);

            if (!isInit)
            {
                GameObject newGo = Instantiate(listDayPrefab);
                newGo.transform.SetParent(listParent);
                newGo.transform.localPosition = new Vector3(startPosX + (offset * 140), -60, 0);
                list_day_plan ONE = newGo.GetComponent<list_day_plan>();

                dayList.Add(ONE);

                ONE.gameObject.SetActive(false);
                // Each slot appears 0.1 unscaled seconds after the previous one, which gives a
                // staggered pop-up. The delay is computed now, before the lambda is stored.
                StartCoroutine(CommonManage.DelayToInvokeDoUnscaleTime(() =>
                {
                    ONE.gameObject.SetActive(true);

                    ONE.transform.Find("root").GetComponent<Animator>().Play("PopUp7");

                }, 0.1f * offset));

            }
            else 
            {
                // The slots are hidden first so that the same staggered pop-up replays for the new
                // week.
                dayList[offset].gameObject.SetActive(false);


                // A local declared inside the loop gives each lambda its own slot. Reading
                // dayList[offset] inside the lambda would use the shared for variable, which
                // equals 7 by the time the delay ends.
                list_day_plan ONE = dayList[offset];

                StartCoroutine(CommonManage.DelayToInvokeDoUnscaleTime(() =>
                {
                    ONE.gameObject.SetActive(true);

                    ONE.transform.Find("root").GetComponent<Animator>().Play("PopUp7");

                }, 0.1f * offset));
            
            }


            // The day data is set at once, before the delayed reveal.
            dayList[offset].initWithData(day);
           

        }

        isInit = true;

    }

    public void showLastWeek()
    {
        nowWeek--;

        // Week 1 is the floor. Stepping below it resets to 1 and skips the redraw.
        if (nowWeek < 1)
        {
            nowWeek = 1;

        }
        else {

            showWorkList();
        
        }
    }

    public void showNextWeek()
    {
        nowWeek++;

        // The week is capped at 999 in the same way, with no redraw at the cap.
        if (nowWeek > 999)
        {
            nowWeek = 999;

        }
        else
        {

            showWorkList();

        }
    
    
    }

    public void showLeagueMatchInfo()
    {
        leagueMatch = CompetitionManage.getSignUpLeagueMatch();
        

        if (leagueMatch == null)
        {
             leagueDetailObject.SetActive(false);
        }
        else {

            signUpDetailObject.SetActive(false);
            leagueDetailObject.SetActive(true);

            // Reads the club's result for this league sign-up. A rank of 0 is shown as "--"
            // instead of a number.
            leagueMatchResult result = CompetitionManage.getLeagueMatchResult(leagueMatch.signupId, 0, "teamId");

             JSONNode mapInfo = CompetitionManage.getMatchConfig(leagueMatch.id);
             leagueMatchNameText.text = CompetitionManage.getMatchName(leagueMatch.id);

        

             leagueMatchScoreText.text = result.score.ToString();

             if (result.rank == 0)
             {
                 leagueMatchRankText.text = "--";
             }
             else {

                 leagueMatchRankText.text = result.rank.ToString();
             }
        
        
        }

          
    
    
    }

    public void showLeagueDetail()
    {
        // This local named gameObject hides the component's own gameObject property inside this
        // method. It is a new empty holder that parents the league rank panel.
        GameObject gameObject = new GameObject();
        gameObject.transform.SetParent(transform);
        gameObject.transform.localPosition = Vector3.zero;
        gameObject.transform.localScale = Vector3.one;

        GameObject competitionPrefab = Resources.Load<GameObject>("Prefabs/UI/widget/competition/panel_league_rank");

        GameObject go = Instantiate(competitionPrefab);

        go.transform.SetParent(gameObject.transform, false);
      
        go.GetComponent<panel_league_rank>().initWithData(this);
    
        
    }

    public void showPassGameRank()
    {
        uiController.showNode(UI_NODE.UI_LeaderBoard);
        
    }
    
    /// <summary>
    /// Hides the panel instead of destroying it, so showMain can reopen it with the day slots and
    /// the cup list already built. The top bar's nearest-match display is refreshed first.
    /// </summary>
    public void DestroyUI()

    {
        uiController.uitop.updateNearstMatch();

        mainGo.SetActive(false);
    }

    public void showMain()
    {
       
        
        // Every opening redraws the current week with the staggered animation.
        mainGo.SetActive(true);
        showWorkList();
    }
}
