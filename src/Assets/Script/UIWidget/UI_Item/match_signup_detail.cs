/*
 * Sign-up detail panel for a league or cup match. initWithData fills the texts from the match
 * config, lists team 0 plus every configured team in a scroll view, and may point the guide finger
 * at the submit button. Signing up runs clickSignUp, then showSignUpCostTips, then submitSignUp: a
 * version check and a strength warning, then a fee confirmation, and last the payment,
 * registration and map refresh.
 */
using UnityEngine;
using LitJson;
using UnityEngine.UI;

public class match_signup_detail : UI_Base{

	public Text nameText;
	public Image levelImage;
	public Text matchTimesText;
	public Text rewardMoneyText;
	public Text signupMoneyText;
	public Text matchTimeText;
	public GameObject signUpDtailScrollViewContent;
	public GameObject listMatchTeamPrefab;
    public GameObject wonObject;
    public Button submitButton;
	JSONNode node;

	UI_CompetitionManagement ui_CompetitionManagement;
    /// <summary>
    /// Days left to sign up; set in initWithData and reused in the fee confirmation text.
    /// </summary>
    int leftDay = 1;
	public void initWithData(int matchId,UI_CompetitionManagement _ui){
		node = CompetitionManage.getMatchConfig (matchId);
		ui_CompetitionManagement = _ui;
		nameText.text = CompetitionManage.getMatchName (matchId);
		rewardMoneyText.text = CompetitionManage.getMatchChampionRewardMoney (matchId) + CommonManage.quantifier;
        levelImage.sprite = ResManage.getLevel5Sprite(node["match_rank"].AsInt);
        // The 0 prefix puts team 0 in the list, so teamLength counts it.
        string[] teamList = ("0_" + CompetitionManage.getMatchTeamListStringById(matchId)).ToString().Split('_');
		int teamLength = teamList.Length;
		// A league has one match per other team, so 8 teams give 7; a cup uses log2 of the count,
		// so 8 teams give 3 rounds.
		if (node ["match_type"].AsInt == 1) {
			matchTimesText.text = (teamLength - 1).ToString ();
		}else{ 
			matchTimesText.text =  ((int)(System.Math.Log10 (teamLength) / System.Math.Log10(2))).ToString() ;
		}
        // 如果已经获取冠军，报名一栏变成已领取
        if (CompetitionManage.isChampionOfMatch (node ["match_id"].AsInt)) {
			wonObject.SetActive(true);
		}else {
			wonObject.SetActive(false);
		}

        leftDay = CompetitionManage.getSignupCupMatchLeftDay(matchId);
        matchTimeText.text = CommonManage.getLanguageByIDAndReplace("UI_words_183", leftDay.ToString());
		signupMoneyText.text = (string)node ["Registration"] + CommonManage.quantifier;
		CommonManage.removeAllChild (signUpDtailScrollViewContent);
		Vector2 content_size = signUpDtailScrollViewContent.GetComponent<RectTransform>().sizeDelta;
		int count = 0;
		float child_height = listMatchTeamPrefab.GetComponent<RectTransform>().rect.height;
		float child_space=5;
		// The content is at least 258 high. Rows stack from the top center at y = -h/2 -
		// count*(h+5), so with h = 50 the third row sits at -135.
		float new_content_height = Mathf.Max(258,(child_height+child_space)*teamLength);
		signUpDtailScrollViewContent.GetComponent<RectTransform>().sizeDelta = new Vector2(content_size.x,new_content_height);
		signUpDtailScrollViewContent.transform.localPosition = new Vector3 (0,-new_content_height/2,0);
		foreach (string footballClubId in teamList) {
			GameObject footballClubObject = (GameObject)Object.Instantiate(listMatchTeamPrefab);
			footballClubObject.GetComponent<RectTransform>().anchorMin = new Vector2(0.5f,1f);
			footballClubObject.GetComponent<RectTransform>().anchorMax = new Vector2(0.5f,1f);
			footballClubObject.GetComponent<list_match_team>().initWithData(int.Parse(footballClubId));
			footballClubObject.transform.localPosition = new Vector3 (0,-child_height/2-count*(child_height+child_space),0);
			footballClubObject.transform.SetParent(signUpDtailScrollViewContent.transform,false);
			count ++;
		}
		if (matchId == 5 && GuideManage.isNotDoneGuide (10)) {
			showGuideFinger (submitButton.gameObject,0.5f,true);
		}
	}

	public void clickSignUp(){
		// The experience version allows only matches 1, 5, 6 and 7; any other match shows the
		// experience tips and stops.
		if (ConfigManage.isExperienceVersion) {
			if(node["match_id"].AsInt == 1 ||
			   node["match_id"].AsInt == 5 ||
			   node["match_id"].AsInt == 6 ||
			   node["match_id"].AsInt == 7)
				;
			else{
				VersionManage.showExperienceTips ();
				return;
			}
		}
		// Finds the lowest score among the listed teams, not counting team 0; with no teams it
		// stays 9999.
		int lowestRankNpcTeamScore = 9999;
		int playerTeamScore = RoleManage.getNpcTeamScore(0);
		string[] arr = CompetitionManage.getMatchTeamListStringById(node ["match_id"].AsInt).Split('_');
		foreach (string _npcTeamId in arr) {
			int npcTeamId = int.Parse (_npcTeamId);
			int npcTeamScore = RoleManage.getNpcTeamScore(npcTeamId);
			if(npcTeamScore < lowestRankNpcTeamScore){
				lowestRankNpcTeamScore = npcTeamScore;
			}
        }
		//2017.10.25玩家分数小于最低排名分数的85%，需要提示一下
		if(playerTeamScore < lowestRankNpcTeamScore * 0.85f) {
			TipsManage.showEvent (44, 0, this.showSignUpCostTips, 0);
		} else {
			showSignUpCostTips();
		}
    }

	public void showSignUpCostTips(){
		int cost = node ["Registration"].AsInt;
		// Free matches skip the confirmation and sign up at once.
		if (cost > 0) {
            string tip = TipsManage.getTipsIdString(15, (string)node["Registration"] + CommonManage.quantifier);
            tip += "\n " + CommonManage.getLanguageByIDAndReplace("UI_words_479", leftDay.ToString());
            TipsManage.showConfirmTips(tip, submitSignUp);
        }else {
			submitSignUp(true);
		}
	}

	public void submitSignUp(bool t){
		int cost = node ["Registration"].AsInt;
		// Money is checked only for paid matches; with cost 0, addMoney is called with 0.
		if (cost > 0 && clubController.Money < cost) {
			// 金钱不足
			TipsManage.showDisappearTips(2,string.Empty,string.Empty,true,1.5f);
		}else {
			clubController.addMoney(-cost);
			int matchId = node ["match_id"].AsInt;
			//先做报名,后续有赛程详情再修改
			if(node ["match_type"].AsInt == 1){
				CompetitionManage.signupLeagueMatch(matchId,0);
			}else{
				CompetitionManage.signupCupMatch(matchId,0);
			}
			UnlockManage.addUnlockValue (15, matchId);
			AimsManage.tryDoneAims (11, 1);
			// Hides this panel and, if the map exists, marks the new match as current and redraws
			// it.
			gameObject.SetActive (false);
			if(ui_CompetitionManagement.ui_CompetitionMap){
				ui_CompetitionManagement.ui_CompetitionMap.currentSignUpMatchId = matchId;
				ui_CompetitionManagement.ui_CompetitionMap.updateCurrentMap();
			}
			AudioCenter.playSound("tips2");
			TipsManage.showEvent (25, matchId, null, 0);
		}
	}
}
