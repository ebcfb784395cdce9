/*
 * Shows the standings of the league the player is signed up to as a scrolling list of
 * list_league_rank rows, plus a reward panel and a give-up action. initWithData must run first. It
 * sets matchNode, which showReward passes to the cup_reward panel, and it stores the optional
 * parent view that submitGiveUp refreshes.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using LitJson;

/// <summary>
/// 联赛杯赛排行榜
/// </summary>
public class panel_league_rank : UI_Base
{
	public Transform leagueDetailScrollViewContent;
	public GameObject listLeagueRankPrefab;
	public Text nameText;
	//奖励节点
	private JSONNode matchNode;
	//奖励预置
	private GameObject rewardObj;
	UI_CompetitionManagement ui_CompetitionManagement;
	
	public override void Start ()
	{
		base.Start ();
		showGrayFloor(0);		
	}
	//初始化数据
	public void initWithData(UI_CompetitionManagement ui = null){
		ui_CompetitionManagement = ui;
		matchInformation matchInfo = CompetitionManage.getSignUpLeagueMatch(0);
		List<leagueMatchResult> rankList = CompetitionManage.getAllLeagueMatchResult(matchInfo.signupId,"teamId");
		Vector2 size = leagueDetailScrollViewContent.GetComponent<RectTransform> ().sizeDelta;
		float itemHeight = listLeagueRankPrefab.GetComponent<RectTransform> ().rect.height;
		float spaceHeight = 5;
		// The content is at least as tall as its viewport; for example, 10 rows of height 60 with
		// spacing 5 need 650.
		float contentHeight = Mathf.Max (size.y,(itemHeight+spaceHeight)*rankList.Count);
		leagueDetailScrollViewContent.GetComponent<RectTransform>().sizeDelta = new Vector2 (size.x, contentHeight);
		leagueDetailScrollViewContent.transform.localPosition = new Vector3 (0, -contentHeight/2, 0);
		int index = 0;
		foreach (leagueMatchResult r in rankList) {
			GameObject leagueRankObj = GameObject.Instantiate (listLeagueRankPrefab) as GameObject;
			leagueRankObj.GetComponent<RectTransform>().anchorMin = new Vector2(0.5f, 1);
			leagueRankObj.GetComponent<RectTransform> ().anchorMax = new Vector2 (0.5f, 1);
			leagueRankObj.GetComponent<list_league_rank> ().initWithData (r);
			// Rows anchor to the top centre and stack downward. Row i sits at -itemHeight/2 -
			// i*(itemHeight+5), so with height 60, row 0 is at -30 and row 1 at -95.
			leagueRankObj.transform.localPosition = new Vector3 (0, -itemHeight/2-index*(itemHeight+spaceHeight), 0);
			leagueRankObj.transform.SetParent (leagueDetailScrollViewContent.transform, false);
			index++;
		}
		matchNode = CompetitionManage.getMatchConfig (matchInfo.id);

		nameText.text = CompetitionManage.getMatchName (matchInfo.id);
	}

	public void showReward(){
		GameObject obj = Resources.Load ("Prefabs/UI/widget/competition/Panel_cup_reward") as GameObject;
		rewardObj =  GameObject.Instantiate (obj) as GameObject;
		rewardObj.GetComponent<cup_reward> ().initWithData (matchNode);		
		rewardObj.transform.SetParent (transform, false);
		rewardObj.transform.localPosition = new Vector3 (rewardObj.transform.localPosition.x, 
			rewardObj.transform.localPosition.y-50, rewardObj.transform.localPosition.z);
	}
	public void onShowReward(){
		// The panel is built lazily and hidden, so the first call falls through to the toggle and
		// shows it. Later calls flip its visibility.
		if (rewardObj == null) {
			showReward ();
			rewardObj.SetActive (false);
		}
		if (rewardObj.activeSelf) {
			rewardObj.SetActive (false);
		} else {
			rewardObj.SetActive (true);
		}		
	}
	//放弃联赛
	public void clickGiveUp(){
		TipsManage.showConfirmTips (CommonManage.getLanguageByID ("error_tips_47", string.Empty), submitGiveUp);
	}
	public void submitGiveUp(bool t){
		// The confirm flag is not read. The league is dropped, then the management view, if any,
		// clears its current match and redraws before this panel closes.
		CompetitionManage.giveUpLeagueMatch ();

		if (ui_CompetitionManagement != null) {
			ui_CompetitionManagement.showMatchInfo ();
			ui_CompetitionManagement.ui_CompetitionMap.currentSignUpMatchId = 0;
			ui_CompetitionManagement.ui_CompetitionMap.updateCurrentMap ();
		} 
		DestroyUI ();
	}
}
