/*
 * Fills a team summary popup with the club's current name, roster sizes, salaries, maintenance,
 * sponsors, ratings, match record, scores, tactics count and latest league standing, pulling each
 * value from the manager classes when the view starts. Start also places the team logo, caches the
 * recruitable player and staff lists, points a guide finger at one navigation button, and places
 * red-point badges. Each of the four navigation handlers opens a role or staff panel and destroys
 * this popup. The market handlers show a tip instead when the matching list cached in Start is
 * empty.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using DG.Tweening;

public class UI_TeamInformation : UI_Base
{

    public Button closeButton;
    public Text nameText;
    public Text tacticsCountText;
    public Text leagueMatchLevelText;
    public Text leagueMatchRankText;
    public Text playerCountText;
    public Text staffCountText;
    public Text staffSalaryText;
    public Text playerSalaryText;
    public Text baseMaintenanceText;
    public Text sponsorCountText;
    public Text professionalText;
    public Text reputationText;
    public Text fansText;
    public Text matchCountText;
    public Text winCountText;
    public Text allScoreText;
    public Text teamScoreText;
    public Text salaryCapText;
    public Transform logoPos;

    public GameObject passGameGO;
    public Text passGameDayText;
    public Image passGameRateImage;

    public Button myPlayerButton;
    public Button recruitPlayerButton;
    public Button myStaffButton;
    public Button recruitStaffButton;

    /// <summary>
    /// Filled once in Start. The market buttons decide from these lists, so they reflect
    /// availability when the popup opened, not when the button is pressed.
    /// </summary>
    private List<RoleAttribute> playerMarketList = new List<RoleAttribute>();
    private List<RoleAttribute> staffMarketListlist = new List<RoleAttribute>();



    /// <summary>
    /// Populates every text field once; nothing here refreshes while the popup stays open.
    /// </summary>
    public override void Start()
    {
        base.Start();
        showGrayFloor();

        EventTriggerListener.Get(closeButton.gameObject).onClick = onClose;

        nameText.text = clubController.teamName;
        playerCountText.text = clubController.playerList.Count.ToString();
        staffCountText.text = clubController.staffList.Count.ToString();
        // Staff salary and base maintenance get the weekly quantifier, while player salary and the
        // salary cap use the plain quantifier.
        staffSalaryText.text = RoomManage.getStaffSalary() + CommonManage.quantifierWeek;
        sponsorCountText.text = SponsorManage.getSignSponsorCount().ToString();
        professionalText.text = clubController.Professional.ToString();
        reputationText.text = clubController.Reputation.ToString();
        fansText.text = clubController.Fans.ToString();
        salaryCapText.text = clubController.salaryCap + CommonManage.quantifier;

        playerSalaryText.text = RoomManage.getPlayerSalary() + CommonManage.quantifier;
        baseMaintenanceText.text = RoomManage.getRoomMaintenanceMoney() + CommonManage.quantifierWeek;
        matchCountText.text = CompetitionManage.getMatchTimes().ToString();
        winCountText.text = CompetitionManage.getMatchWinTimes(0).ToString();
        allScoreText.text = ScoreManage.getCompositeScore().ToString();
        teamScoreText.text = ScoreManage.getTeamScore().ToString();
        tacticsCountText.text = TacticManage.getCompeleteTacticList().Count.ToString();

        matchInformation info = CompetitionManage.getLatestLeagueMatchInfo(0);
        // No league match information yet: both league fields show "--".
        if (info == null)
        {
            leagueMatchLevelText.text = "--";
            leagueMatchRankText.text = "--";
        }
        else
        {
            leagueMatchLevelText.text = CompetitionManage.getMatchName(info.id);
            int rank = CompetitionManage.getMatchResult(info);
            // A rank of 0 from getMatchResult is shown as "--" rather than as a number.
            if (rank == 0)
            {
                leagueMatchRankText.text = "--";
            }
            else
            {
                leagueMatchRankText.text = rank.ToString();
            }
        }

        // The logo is created as a sibling of logoPos at logoPos's local position and half scale,
        // so logoPos only marks the spot and plays the highlight animation.
        GameObject logoGO = GameObject.Instantiate(uiController.teamLogoPrefab);
        logoGO.transform.SetParent(logoPos.parent, false);
        logoGO.transform.localPosition = logoPos.localPosition;
        logoGO.transform.localScale = new Vector3(0.5f, 0.5f, 1);
        logoGO.GetComponent<team_logo>().initWithData(clubController.teamLogoData);
        logoPos.GetComponent<Animator>().Play("LightTeamlogo");

        playerMarketList = NegotiateManage.getFullPercentageMarketPlayerList();
        staffMarketListlist = NegotiateManage.getUnlockStaffList();

        // Only the first unfinished guide in this order gets a finger. For example, if guides 2, 4
        // and 11 are done but 6 is not, the finger goes to the recruit-player button even if 25 or
        // 52 are also unfinished.
        if (GuideManage.isNotDoneGuide(2) || GuideManage.isNotDoneGuide(4) || GuideManage.isNotDoneGuide(11))
        {
            showGuideFinger(recruitStaffButton.gameObject);
        }
        else if (GuideManage.isNotDoneGuide(6))
        {
            showGuideFinger(recruitPlayerButton.gameObject);
        }
        else if (GuideManage.isNotDoneGuide(25) || GuideManage.isNotDoneGuide(28))
        {
            showGuideFinger(myPlayerButton.gameObject);
        }
        else if (GuideManage.isNotDoneGuide(52))
        {
            showGuideFinger(myStaffButton.gameObject);
        }

        RedPointManage.checkGORedPoint(myPlayerButton.transform, redPointType.NewCanUseItem, new Vector3(98, 40, 0));
        RedPointManage.checkGORedPoint(recruitPlayerButton.transform, redPointType.NewRecruitPlayer, new Vector3(98, 40, 0));
        RedPointManage.checkGORedPoint(recruitStaffButton.transform, redPointType.NewRecruitStaff, new Vector3(98, 40, 0));

        // The pass-game section appears only when winChampionshipDay is positive; the day count is
        // substituted into the UI_words_557 text and the rate picks the sprite.
        if (ClubController.singleton.winChampionshipDay > 0)
        {
            passGameGO.SetActive(true);
            
            int rate = CompetitionManage.getGameFinishRate();
            passGameRateImage.sprite = ResManage.getLeaderBoardRateSprite(rate);
            passGameDayText.text = CommonManage.getLanguageByIDAndReplace("UI_words_557", ClubController.singleton.winChampionshipDay .ToString());

        }
    }

    /// <summary>
    /// Opens the role panel with the club's own players. While guide 25 is unfinished it selects
    /// the first player whose talentLevel exceeds 1, and selects none if no player qualifies.
    /// Otherwise it selects playerList[0], which needs at least one player.
    /// </summary>
    public void showMyPlayerList()
    {
        GameObject playerPanel = uiController.showNode(UI_NODE.UI_Role);
        playerPanel.GetComponent<UI_Role>().showPlayerList();
        if (GuideManage.isNotDoneGuide(25))
        {
            foreach (RoleAttribute role in clubController.playerList)
            {
                if (role.talentLevel > 1)
                {
                    playerPanel.GetComponent<UI_Role>().initData(role);
                    break;
                }
            }
        }
        else
        {
            playerPanel.GetComponent<UI_Role>().initData(clubController.playerList[0]);
        }
        DestroyUI();
    }

    /// <summary>
    /// Opens the player market only if the cached list is non-empty, otherwise shows tip 23. The
    /// recruit-player red point is cleared in both cases.
    /// </summary>
    public void showPlayerMarket()
    {
        if (playerMarketList.Count > 0)
        {
            GameObject playerPanel = uiController.showNode(UI_NODE.UI_Role);
            playerPanel.GetComponent<UI_Role>().showPlayerMarketList(0);
            DestroyUI();
        }
        else
        {
            TipsManage.showDisappearTips(23);
        }
        RedPointManage.clearRedPoint(redPointType.NewRecruitPlayer);
    }

    /// <summary>
    /// The staff panel always opens, but a first staff member is selected only when the staff list
    /// is non-empty.
    /// </summary>
    public void showMyStaffList()
    {

        GameObject staffPanel = uiController.showNode(UI_NODE.UI_Staff);
        staffPanel.GetComponent<UI_Staff>().showStaffList();

        if (clubController.staffList.Count > 0)
        {
            staffPanel.GetComponent<UI_Staff>().initData(clubController.staffList[0]);
        }
        DestroyUI();
    }

    /// <summary>
    /// Passes the cached unlocked staff list to the panel and selects its first entry. When the
    /// list is empty it shows tip 24 and the popup stays open. The recruit-staff red point is
    /// cleared either way.
    /// </summary>
    public void showStaffMarket()
    {
        if (staffMarketListlist.Count > 0)
        {
            GameObject staffPanel = uiController.showNode(UI_NODE.UI_Staff);
            staffPanel.GetComponent<UI_Staff>().showMarketStaffList(staffMarketListlist);
            staffPanel.GetComponent<UI_Staff>().initData(staffMarketListlist[0]);
            DestroyUI();
        }
        else
        {
            TipsManage.showDisappearTips(24);
        }
        RedPointManage.clearRedPoint(redPointType.NewRecruitStaff);
    }
}
