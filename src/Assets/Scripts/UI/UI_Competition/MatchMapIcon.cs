/*
 * Drives one match icon on the competition map. initData stores the match id, type and name, reads
 * the map's sign-up state through updateData, picks a cup or league sprite and red point, and sets
 * the league stage marker. updateData hides the icon when the match cannot be signed up for.
 * Otherwise it shows the icon as signed up, as blocked by another sign-up, or as open, plays the
 * matching animation and may add a champion badge. onClick goes through the map's management panel
 * to the progress view of the signed-up match, or to the sign-up detail for any other match.
 */
using LitJson;
using UnityEngine;
using UnityEngine.UI;

public class MatchMapIcon : MonoBehaviour
{


    public GameObject championGo;

    public GameObject signUpGo;
    public Text signUpText;

    public GameObject matchNameGo;
    public Text matchNameText;

    public GameObject canClickGo;
    public GameObject canNotClickGo;

    public Animator iconAnimator;

    public Button canClickButton;

    public GameObject leagueJifenGO;
    public GameObject leagueTaitaiGO;

    private System.Action clickCallBack;

    private int matchId;
    private int matchType;
    private string matchName;

    /// <summary>
    /// Copied from the map on each updateData. 0 means nothing is signed up and a positive value is
    /// the signed-up match id.
    /// </summary>
    private int currentSignUpMatchId;

    private bool isCurrentSignUpMatchId;

    /// <summary>
    /// Assigned in initData. updateData and onClick both read it, so initData must run before
    /// either of them.
    /// </summary>
    private UI_CompetitionMap ui_CompetitionMap;
    public void setClickCallBack(System.Action callBack)
    {
        clickCallBack = callBack;
    }

    public void initData(int id,UI_CompetitionMap ui_CompetitionMap)
    {
        matchId = id;

        matchType = CompetitionManage.getMatchType(matchId);

        JSONNode data = CompetitionManage.getMatchConfig(matchId);
        matchName = CompetitionManage.getMatchName(matchId);

        matchNameText.text = matchName;
        this.ui_CompetitionMap = ui_CompetitionMap;

        // updateData reads ui_CompetitionMap, so it has to come after the assignment above.
        updateData();

        // A cup that is not a league second match gets the cup sprite for its match_rank, and a
        // league match gets the league sprite. A cup-type match that is a league second match
        // takes neither branch and keeps the prefab's sprite. The clickable red point sits 50
        // units up for cups and 75 for leagues.
        if (matchType == CompetitionManage.typeCup && !CompetitionManage.isLeagueSecondMatch(matchId))
        {
            canClickButton.image.sprite =  ResManage.getCupMatchIconSprite(data["match_rank"].AsInt);

            RedPointManage.checkGORedPoint(canClickButton.transform, redPointType.UnlockCupMatch, new Vector3(0, 50, 0), id);

            RedPointManage.checkGORedPoint(canNotClickGo.transform, redPointType.UnlockCupMatch, new Vector3(0, 50, 0), id);
           
            
        }
        else if (matchType == CompetitionManage.typeLeague)
        {
            canClickButton.image.sprite = ResManage.getLeagueMatchIconSprite(data["match_rank"].AsInt);
            RedPointManage.checkGORedPoint(canClickButton.transform, redPointType.UnlockLeaguMatch, new Vector3(0, 75, 0), id);

            RedPointManage.checkGORedPoint(canNotClickGo.transform, redPointType.UnlockLeaguMatch, new Vector3(0, 50, 0), id);
        
        }

        checkLeagueStep();

         if (matchId == 5 && GuideManage.isNotDoneGuide(10))
         {
             ui_CompetitionMap.showGuideFinger(canClickButton.gameObject, 0.5f, true);
         
         }

    }


    public void onClick()
    {
        // Clicking the match that is already signed up opens its progress view: the cup route or
        // the league rank panel. Any other match opens the sign-up detail.
        if (currentSignUpMatchId == matchId)
        {
            if (matchType == CompetitionManage.typeCup)
            {
                ui_CompetitionMap.ui_CompetitionManagement.showCupDetail();

           

            }
            else
            {
                ui_CompetitionMap.ui_CompetitionManagement.showLeagueDetail();


            }

        }
        else
        {
            ui_CompetitionMap.ui_CompetitionManagement.showMatchSignUpDetail(matchId);
        }

        // Only the clickable button's red point is hidden here. The one on canNotClickGo is left
        // unchanged.
        RedPointManage.setVisileRedPoint(canClickButton.transform, false);

    }


    public void updateData()
    {
        // Re-reading the map's value first keeps this icon in step after the signed-up match
        // changes.
        this.currentSignUpMatchId = ui_CompetitionMap.currentSignUpMatchId;

        // All three badges start hidden, and each branch below turns on only the ones that apply.
        championGo.gameObject.SetActive(false);
        signUpGo.gameObject.SetActive(false);
        matchNameGo.gameObject.SetActive(false);



        // Nothing in updateData sets this object active again after this line has hidden it.
        if (!CompetitionManage.isCanSignUpMatch(matchId))
        {
            this.gameObject.SetActive(false);

        }
        else
        {  //可报名的比赛
            // A value below 0 matches neither branch, so canClickGo and canNotClickGo keep their
            // previous state.
            if (currentSignUpMatchId > 0)
            {  //有报名赛事

                if (currentSignUpMatchId == matchId)
                {
                    signUpGo.gameObject.SetActive(true);
                    signUpText.text = CommonManage.getLanguage("已报名");

                    canClickGo.gameObject.SetActive(true);
                    canNotClickGo.gameObject.SetActive(false);
                    if (matchType == CompetitionManage.typeCup && !CompetitionManage.isLeagueSecondMatch(matchId))
                    {
                        iconAnimator.Play("MapIconIn");
                    }
                    else
                    {
                        iconAnimator.Play("MapIconIn_LianSai");
                    }

                }
                else
                {

                    // Another match is signed up, so this icon is shown as not clickable and uses
                    // the dimmed animation.
                    canClickGo.gameObject.SetActive(false);
                    canNotClickGo.gameObject.SetActive(true);

                    iconAnimator.Play("MapIconIn3");


                }

            }
            else if (currentSignUpMatchId == 0)
            {  //没报名

                canClickGo.gameObject.SetActive(true);
                canNotClickGo.gameObject.SetActive(false);

                if (matchType == CompetitionManage.typeCup && !CompetitionManage.isLeagueSecondMatch(matchId))
                {
                    iconAnimator.Play("MapIconIn2");
                }
                else
                {
                    iconAnimator.Play("MapIconIn2_LianSai");
                }
                matchNameGo.gameObject.SetActive(true);

            }
        }


        // The badge requires the clickable state, so it never appears while another match is
        // signed up.
        if (canClickGo.gameObject.activeSelf && CompetitionManage.isChampionOfMatch(matchId))
        {
            championGo.gameObject.SetActive(true);

        }


    }


    private void checkLeagueStep()
    {
        // Prefabs without the stage markers skip this step. A league second match shows
        // leagueTaitaiGO, and any other match shows leagueJifenGO.
        if (leagueJifenGO == null || leagueTaitaiGO == null)
        {
            return;
        }


        if (CompetitionManage.isLeagueSecondMatch(matchId))
        {
            leagueJifenGO.SetActive(false);
            leagueTaitaiGO.SetActive(true);
        }
        else
        {
            leagueJifenGO.SetActive(true);
            leagueTaitaiGO.SetActive(false);

        }

    }




}
