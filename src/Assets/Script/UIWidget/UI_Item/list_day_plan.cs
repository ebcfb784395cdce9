/*
 * Calendar cell for one day. initWithData picks one of four backgrounds by pay day and today, then
 * shows either a free marker or the day's match. A match cell gets the opponent row, result marks
 * and a click that opens the opponent's team info.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using LitJson;

public class list_day_plan : UI_Base {

	public Text dayText;
	public Text payDayText;
	public GameObject dayNormalObject;
	public GameObject dayPayObject;
	public GameObject todayNormalObject;
	public GameObject todayPayObject;
	public Animator signUpAnimator;
	public Animator matchAnimator;
	public GameObject freeObject;
	public GameObject matchObject;
	public GameObject winObject;
	public GameObject loseObject;
	public list_match_team leagueTeam;
	public list_match_team cupTeam;

	bool isWeekend;
	int matchTeamId;
	public void initWithData(int day){
		dayText.text = CommonManage.getDayString (day);
		payDayText.text = CommonManage.getDayString (day);
		// Days divisible by 7, such as 7 and 14, use the pay-day backgrounds.
		if (day % 7 == 0) {
			isWeekend = true;
		}
		// Exactly one of the four background objects ends up active.
		if (isWeekend) {
			if (day == clubController.Day) {
				todayNormalObject.SetActive(false);
				todayPayObject.SetActive(true);
				dayNormalObject.SetActive(false);
				dayPayObject.SetActive(false);
			}else{
				todayNormalObject.SetActive(false);
				todayPayObject.SetActive(false);
				dayNormalObject.SetActive(false);
				dayPayObject.SetActive(true);
			}
		}else{
			if (day == clubController.Day) {
				todayNormalObject.SetActive(true);
				todayPayObject.SetActive(false);
				dayNormalObject.SetActive(false);
				dayPayObject.SetActive(false);
			}else{
				todayNormalObject.SetActive(false);
				todayPayObject.SetActive(false);
				dayNormalObject.SetActive(true);
				dayPayObject.SetActive(false);
			}
		}

		matchInformation match = CompetitionManage.getMatchInfoByDay (day);
		if (match != null) {
			// The coroutine is hosted on clubController rather than on this item, so it runs on
			// that object; the highlight plays after 0.7 seconds.
			clubController.StartCoroutine(CommonManage.DelayToInvokeDoUnscaleTime(delegate {
				matchAnimator.Play("LightDay2");
				}, 0.7f));
			freeObject.SetActive (false);
			matchObject.SetActive (true);
			JSONNode node = CompetitionManage.getMatchConfig (match.id);
			// match_type 1 shows the league row and 2 the cup row; any other type leaves both as
			// they were.
			if(node["match_type"].AsInt == 1){
				leagueTeam.gameObject.SetActive(true);
				cupTeam.gameObject.SetActive(false);
				leagueTeam.initWithData(match.teamId);
			}else if(node["match_type"].AsInt == 2){
				leagueTeam.gameObject.SetActive(false);
				cupTeam.gameObject.SetActive(true);
				cupTeam.initWithData(match.teamId);
			}
			int result = CompetitionManage.getMatchResult(match);
			// Result 0 hides both marks, 1 shows the win mark, and 2 or more shows the lose mark.
			if (result == 0) {
				winObject.SetActive(false);
				loseObject.SetActive (false);
			}else if(result == 1){
				winObject.SetActive(true);
				loseObject.SetActive (false);
			}else if(result >= 2){
				winObject.SetActive(false);
				loseObject.SetActive (true);
			}
			matchTeamId = match.teamId;
			EventTriggerListener.Get (gameObject).onClick = this.showTeamInfo;
		}else {
			// With no match, only the free marker shows and no click listener is added.
			freeObject.SetActive(true);
			matchObject.SetActive(false);
		}
	}
	
	public void onClick(){

	}
	
	public void showTeamInfo(GameObject go, UnityEngine.EventSystems.PointerEventData eventData){
		GameObject ui = uiController.showNode (UI_NODE.UI_TeamInfo);
		ui.GetComponent<UI_TeamInfo> ().initWithData (matchTeamId);
	}
}
