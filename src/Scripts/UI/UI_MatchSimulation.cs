/*
 * Drives a simulated season screen, choosing which page to show from the match stored for the
 * current day. The pages are team selection, group tables, league results or a cup bracket. Start
 * sets the season numbers and fills the team crests, then initMatchInfo routes to a page. Choosing
 * and submitting a team runs the simulation and opens that team's group. Group pages read each
 * turn's results from the day after that turn. Cup pages read the bracket from a match result
 * string and pick win or lose popups from the teams left in it. Resetting clears the matches,
 * players and day, saves the archive, then routes again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UI_MatchSimulation : UI_Base {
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
	/// Maps team id to its crest button; built once in Start and used by selectTeam, which throws
	/// for an id not in the group config.
	/// </summary>
	Dictionary<int,simulation_team_select> teamImageDict = new Dictionary<int,simulation_team_select>();
	matchInformation matchInfo;
	/// <summary>
	/// One-based league turn; it indexes turnTitleList at currentMatchTurn - 1.
	/// </summary>
	int currentMatchTurn = 1;
	int currentShowTeamInfoId;
	/// <summary>
	/// One-based id of the highlighted group button; 0 means no button has been highlighted yet.
	/// </summary>
	int lastSelectGroupId;
	simulation_team_select selectedTeam;
	int nowDay = 1;
	List<int> tiyanTeamIdList = new List<int>();
	int gameSeason = 8;
	int worldSeason = 8;
	///设置赛程内球队信息
	public override void Start(){
		// Team season 10 gives game season 10 and world season 9; any other value gives 8 and 8.
		// The world season feeds Init and every title lookup.
		if(clubController.teamSeason == 10){
			gameSeason = 10;
			worldSeason = 9;
		}else{
			gameSeason = 8;
			worldSeason = 8;
		}
		SimulationMatchManage.Init(worldSeason);
		base.Start();
		//队伍足徽
		int i = 0;
		foreach( KeyValuePair<int,List<int> > keyPair in SimulationMatchManage.s8GroupConfig){
			foreach( int teamId in keyPair.Value ){
				teamSelectList[i].initData( teamId);
				teamImageDict.Add(teamId, teamSelectList[i]);
				i++;
			}
		}
		tiyanTeamIdList.Add(1004);
		tiyanTeamIdList.Add(1005);
        tiyanTeamIdList.Add(1014);
		// Outside the experience version, every object in canSelectObjectList is hidden.
		if (!ConfigManage.isExperienceVersion){
			foreach (GameObject obj in canSelectObjectList){
				obj.SetActive(false);
			}
		}
		initMatchInfo();
	}
	public void initMatchInfo(){
		// The stored team season is forced to the game season chosen in Start before any day's
		// match is looked up.
		if(clubController.teamSeason != gameSeason){
			clubController.teamSeason = gameSeason;
		}
		nowDay = clubController.Day;
		print("今天第" + nowDay + "天");
		matchInfo = CompetitionManage.getMatchInfoByDay(clubController.Day, 0);
		clubController.matchInfo = matchInfo;
		if(matchInfo != null){
			if(matchInfo.type == CompetitionManage.typeLeague){
				int meTeamId = CompetitionManage.selfTeamId;
				int groupId = getGroupIdByTeamId(meTeamId);
				showTeamGorupInfo(groupId, true);
			}else{
				//把杯赛对阵队伍替换成对应球队
				List<string> teamIdList = matchInfo.result.Split(new char[] { '-' })[0].Split(new char[] { '_' }).ToList();
				teamIdList.RemoveAt(0);
				string matchInitTeamId = string.Join("_",teamIdList.ToArray());
				CompetitionManage.getMatchConfig(matchInfo.id)["team_list"] = matchInitTeamId;
				// A result with a '-' opens the bracket with its NEXT button; a result without one
				// opens the league result page.
				if(matchInfo.result.Contains("-")){
					showCupMatchPage(matchInfo, true);
				}else{
					showLeagueResultPage();
				}
			}
		}else{
			// With no match today, yesterday's match decides the page: a cup shows the bracket
			// with end-of-cup tips, a league shows results. With neither, team selection opens.
			matchInformation lastDayMatchInfo = CompetitionManage.getMatchInfoByDay(clubController.Day - 1, 0);
			if(lastDayMatchInfo != null){
				if(lastDayMatchInfo.type == CompetitionManage.typeCup){
					showCupMatchPage( lastDayMatchInfo, false);
				}else{
					showLeagueResultPage();
				}
			}else{
				showSelectTeamPage();
			}
		}
	}
	void showSelectTeamPage(){
		ui_MatchLeagueResult.gameObject.SetActive(false);
		selectTeamGO.gameObject.SetActive(true);
		teamGroupGO.gameObject.SetActive(false);
		cupMatchGO.gameObject.SetActive(false);
		submitSelectTips.gameObject.SetActive(true);
		submitSelectButton.gameObject.SetActive(false);
		resetMatchButton.gameObject.SetActive(false);
		// Replays the first page animation from its start and clears any crest highlight left from
		// an earlier pass.
		transform.GetComponent<Animator>().Play("S8_match_league1", 0, 0);
		if(selectedTeam != null){
			selectedTeam.showUnSelectedEffect();
		}
		titleText.text = SimulationMatchManage.getSimulationMatchTitle(worldSeason, 1);
	}
	public void onSelectTeamClick(){
		teamInfo.gameObject.SetActive(false);
		selectTeam(currentShowTeamInfoId);
	}
	public void onCancelTeamClick(){
		teamInfo.gameObject.SetActive(false);
	}
	public void showTeamInfo(int teamId, bool isShowSubmitButton){
		currentShowTeamInfoId = teamId;
		teamInfo.gameObject.SetActive(true);
		if(teamInfo.GetComponent<Animator>()){
			teamInfo.GetComponent<Animator>().Play("PopUp6", 0, 0);
		}
		teamInfo.initSimulationTeamInfo(teamId);
		teamInfo.submitTeamButton.gameObject.SetActive(isShowSubmitButton);
	}
	void selectTeam(int teamId){
		// In the experience version, only ids in tiyanTeamIdList can be picked; any other id only
		// shows a tip.
		if (ConfigManage.isExperienceVersion && !tiyanTeamIdList.Contains(teamId)){
			TipsManage.showDisappearTips("当前为测试版,该队伍将在正式版开放",1.5f);
			return;
		}

		if(selectedTeam != null){
			selectedTeam.showUnSelectedEffect();
		}
		// The first pick swaps the hint for the submit button; later picks only move the
		// highlight.
		if(!submitSelectButton.gameObject.activeSelf){
			submitSelectButton.gameObject.SetActive(true);
			submitSelectTips.gameObject.SetActive(false);
		}
		selectedTeam = teamImageDict[teamId];
		selectedTeam.showSelectedEffect();
	}
	public void submitSelectTeamAndStart(){
		// Runs the simulation for the picked team, then opens its group with the entry animation.
		int meTeamId = selectedTeam.teamId;
		//选队模拟
		simulationOneTeam(meTeamId);
		int groupId = getGroupIdByTeamId(meTeamId);
		showTeamGorupInfo(groupId, true);
	}
	//模拟玩家的赛程
	void simulationOneTeam(int teamId){
		// Order matters: the simulation is set up and the league made ready before today's match
		// for this team is read back into both matchInfo fields.
		SimulationMatchManage.initSimulationInfo(teamId, this.gameSeason);
		SimulationMatchManage.setReadyLeagueMatch();
		nowDay = clubController.Day;
		clubController.matchInfo = CompetitionManage.getMatchInfoByDay(nowDay, teamId);
		matchInfo = clubController.matchInfo;
	}
	public void onClickGroupButton(int gid){
		showTeamGorupInfo(gid);
	}
	void showTeamGorupInfo(int groupId, bool isShowAnimation = false){
		selectTeamGO.gameObject.SetActive(false);
		teamGroupGO.gameObject.SetActive(true);
		resetMatchButton.gameObject.SetActive(true);
		if(isShowAnimation){
			transform.GetComponent<Animator>().Play("S8_match_league2", 0, 0);
		}
		titleText.text = SimulationMatchManage.getSimulationMatchTitle(worldSeason, 1);
		
		// Puts the previous group button back in its idle state before highlighting the new one.
		// Group ids index groupButtonList at id - 1.
		if(lastSelectGroupId != 0){
			groupButtonList[lastSelectGroupId - 1].GetComponent<Animator>().Play("S8_button2", 0, 0);
		}
		groupButtonList[groupId - 1].GetComponent<Animator>().Play("S8_button1", 0, 0);
		lastSelectGroupId = groupId;

		// The turn comes from the shown match and drives the turn marker, the start button text
		// and which row gets the player's arrow.
		currentMatchTurn = CompetitionManage.getMatchTurn(matchInfo);
		selectTurnTransform.transform.localPosition = turnTitleList[currentMatchTurn - 1].transform.localPosition;
		string placeHolder = "UI_words_503";
		// Turns 1–3 choose their own start text key; any other turn keeps the first key.
		switch(currentMatchTurn){
			case 1:
				placeHolder = "UI_words_503";
			break;
			case 2:
				placeHolder = "UI_words_504";
			break;
			case 3:
				placeHolder = "UI_words_505";
			break;
		}
		startMatchText.text = CommonManage.getLanguageByID( placeHolder);

		List<int> groupTeamIdList = SimulationMatchManage.s8GroupConfig[groupId];
		updateTeamGoupData(groupTeamIdList);
		updateIntegralList(groupId);
	}
	void updateIntegralList(int groupId){
		// The first team's match for nowDay supplies the signup id whose league results hold
		// scores for the whole group.
		int firstId = SimulationMatchManage.s8GroupConfig[groupId][0];
		matchInformation match = CompetitionManage.getMatchInfoByDay(nowDay, firstId);
		List<leagueMatchResult> resultList = CompetitionManage.getAllLeagueMatchResult(match.signupId, "teamId");
		// Fills exactly four rows, in the group config's team order. A rank of 0 or less shows
		// "--" in place of a number.
		for( int j = 0 ; j < 4 ; j++){
			foreach(leagueMatchResult result in resultList){
				if(result.teamId == SimulationMatchManage.s8GroupConfig[groupId][j]){
					integralList[j].text = result.score.ToString();
					string rankPlaceHolder = "--";
					if(result.rank > 0){
						rankPlaceHolder = result.rank.ToString();
					}
					rankList[j].text = CommonManage.getLanguageByIDAndReplace("UI_words_531", rankPlaceHolder);
				}
			}
		}
	}
	void updateTeamGoupData(List<int> teamList){
		// The frame, arrow and select marker appear only when the shown group holds the player's
		// team.
		if(teamList.Contains(CompetitionManage.selfTeamId)){
			groupSelectFrame.gameObject.SetActive(true);
			groupMeTeamArrow.gameObject.SetActive(true);
			groupMeTeamSelect.gameObject.SetActive(true);
		}else{
			groupSelectFrame.gameObject.SetActive(false);
			groupMeTeamArrow.gameObject.SetActive(false);
			groupMeTeamSelect.gameObject.SetActive(false);
		}
		// Row 0 of teamGroupList holds the four teams themselves; the frame snaps to the player's
		// team row.
		for( int j = 0 ; j < 4 ; j++){
			teamGroupList[j].initData(teamList[j]);
			if(teamList.Contains(CompetitionManage.selfTeamId)){
				if(teamList[j] == CompetitionManage.selfTeamId){
					groupSelectFrame.transform.localPosition = new Vector3(groupSelectFrame.transform.localPosition.x, teamGroupList[j].transform.localPosition.y, 0);
					groupMeTeamSelect.transform.localPosition = teamGroupList[j].transform.localPosition;
				}
			}
		}

		// teamGroupList[i * 4 + j] is team j's opponent in turn i. Turn i's result is read from
		// day i + 1, so turn 1 reads day 2. Result status 1 marks a win, 2 a loss; any other
		// status leaves the cell unmarked.
		for( int i = 1 ; i <= 3 ; i++){
			for( int j = 0 ; j < 4 ; j++){
				int teamId = teamList[j];
				int enemyId = getLeagueMatchEnemyId(teamId, teamList, i);
				simulation_team_group_info team_group = teamGroupList[i * 4 + j];
				team_group.initData(enemyId);

				int matchDay = i + 1;
				matchInformation matchInfo = CompetitionManage.getMatchInfoByDay(matchDay, teamId);
				if(matchInfo != null){
					int resultStatus = CompetitionManage.getMatchResult(matchInfo, teamId);
					//1胜利,2失败
					if(resultStatus == 1){
						team_group.showMatchResult(true);
					}else if(resultStatus == 2){
						team_group.showMatchResult(false);
					}
				}
				if(teamList.Contains(CompetitionManage.selfTeamId)){
					// The arrow goes to the player's cell in the current turn.
					if(teamId == CompetitionManage.selfTeamId && i == currentMatchTurn){
						groupMeTeamArrow.transform.localPosition = team_group.transform.localPosition;
					}
				}
			}
		}
	}
	//获取某天的对阵球队
	int getLeagueMatchEnemyId(int meTeamId, List<int> teamList,  int turn){
		// Returns the team paired with meTeamId in that turn's "a-b_c-d" string, or 0 if the team
		// is not in it. With turn 2 and teams 11,12,13,14, the string is "11-13_12-14", so team 12
		// gets 14.
		string teamFightAgainst = getLeagueMatchTeamFightAgainst(teamList, turn);
		string[] fightCouples = teamFightAgainst.Split(new char[] { '_' });
		foreach(string fightInfo in fightCouples){
			string[] arr = fightInfo.Split(new char[] { '-' });
			int teamIndex0 = int.Parse(arr[0]);
			int teamIndex1 = int.Parse(arr[1]);
			if(meTeamId == teamIndex0){
				return teamIndex1;
			}else if(meTeamId == teamIndex1){
				return teamIndex0;
			}
		}
		return 0;
	}
	string getLeagueMatchTeamFightAgainst(List<int> teamList, int turn){
		string teamIndexFightAgainstResult = string.Empty;
		string result = string.Empty;
		// Fixed round robin over group positions: turn 1 pairs 0-1 and 2-3, turn 2 pairs 0-2 and
		// 1-3, turn 3 pairs 0-3 and 1-2. Any other turn leaves the pattern empty, and int.Parse
		// then throws on its single empty piece.
		switch(turn){
			case 1:
				teamIndexFightAgainstResult = "0-1_2-3";
			break;
			case 2:
				teamIndexFightAgainstResult = "0-2_1-3";
			break;
			case 3:
				teamIndexFightAgainstResult = "0-3_1-2";
			break;
		}
		string[] fightCouples = teamIndexFightAgainstResult.Split(new char[] { '_' });

		string split = string.Empty;
		foreach(string fightInfo in fightCouples){
			string[] arr = fightInfo.Split(new char[] { '-' });
			int teamIndex0 = int.Parse(arr[0]);
			int teamIndex1 = int.Parse(arr[1]);
			// Turns position pairs into team id pairs joined with '_'; teamList needs at least
			// four entries.
			result += split + teamList[teamIndex0] + "-" + teamList[teamIndex1];
			split = "_";
		}
		return result;
	}
	//根据球队id获取球队组id
	public int getGroupIdByTeamId(int teamId){
		// Returns the key of the first group listing the team, or 0 when no group lists it.
		foreach( KeyValuePair<int,List<int> > keyPair in SimulationMatchManage.s8GroupConfig){
			if(keyPair.Value.Contains(teamId)){
				return keyPair.Key;
			}
		}
		return 0;
	}
	//赛程开始
	public void onClickStartMtach(){
		gameObject.SetActive(false);
		ui_Game.startNormalGame();
	}
	//重置赛程
	public void onClickResetS8LeagueMatch(){
		TipsManage.showConfirmTips( CommonManage.getLanguageByID("UI_words_532"), submitResetS8LeagueMatch);
	}
	//返回主菜单
	public void onClickBackMainMenu(){
		TipsManage.showConfirmTips( CommonManage.getLanguageByID("UI_words_526"), submitBackMainMenu);
	}
	public void submitResetS8LeagueMatch(bool f){
		clubController.Day = 1;
		CompetitionManage.matchList.Clear();
		clubController.simulationTeamId = 0;
		// Walks backward so that dismissRole can take players out of playerList without skipping
		// any.
		for( int i = clubController.playerList.Count - 1; i >= 0 ; i--){
			clubController.dismissRole(clubController.playerList[i], true);
		}
		// The cleared state is saved before initMatchInfo routes again from day 1.
		ArchiveController.saveArchive();
		initMatchInfo();
	}
	public void submitBackMainMenu(bool f){
		DestroyUI();
		CommonManage.backToMainMenu();
	}
	//显示联赛结果
	public void showLeagueResultPage(){
		titleText.text = SimulationMatchManage.getSimulationMatchTitle(worldSeason, 2);
		ui_MatchLeagueResult.gameObject.SetActive(true);
	}
	//显示杯赛结果
	public void showCupMatchPage(matchInformation match, bool isShowNext = true){
		ui_MatchLeagueResult.gameObject.SetActive(false);
		selectTeamGO.SetActive(false);
		teamGroupGO.SetActive(false);
		cupMatchGO.SetActive(true);
		titleText.text = SimulationMatchManage.getSimulationMatchTitle(worldSeason, 3);
		// NEXT is hidden at first. With isShowNext it appears after 2 unscaled seconds and fades
		// in over 1 second, and SetUpdate(true) lets the fade run while time scale is changed.
		GameObject nextButton = cupMatchGO.transform.Find("NEXT").gameObject;
		nextButton.SetActive(false);
		if(isShowNext){
			StartCoroutine(CommonManage.DelayToInvokeDoUnscaleTime(()=>{
				nextButton.SetActive(true);
				nextButton.GetComponent<CanvasGroup>().DOFade(1, 1f).SetUpdate(true);
			},2f));
		}
		cup_route route = cupMatchGO.GetComponent<cup_route>();
		// The bracket is built from the match config, whose team_list initMatchInfo set, and then
		// marked with the result string.
		route.initWithData(CompetitionManage.getMatchConfig(match.id), null);
		route.showRoute(match.result);
		foreach(GameObject node in route.nodeList){
			// Each bracket node opens team details when clicked.
			EventTriggerListener.Get(node).onClick = showCupTeamInfo;
		}
		if(isShowNext){
			showTipsAnimator(true);
		}else{
			showCupTips(match);
		}
	}
	//cup next button
	public void onClickCupNextButton(){
		// In the experience version the knockout stage cannot start; only a tip is shown.
		if (ConfigManage.isExperienceVersion){
			TipsManage.showDisappearTips("当前为测试版,淘汰赛将在正式版开放",1.5f);
			return;
		} 
		gameObject.SetActive(false);
		ui_Game.startNormalGame();
	}
	//show cup team detail
	public void showCupTeamInfo(GameObject go, PointerEventData eventData){
		// The node's name is read as the team id, and details open only when the node shows a
		// logo. The select button stays hidden there.
		if(go.transform.Find("LOGO").gameObject.activeSelf){
			showTeamInfo(int.Parse(go.name), false);
		}
	}
	/// <summary>
	/// Each popup hides itself after 2 unscaled seconds.
	/// </summary>
	void showTipsAnimator(bool isWin){
		if(isWin){
			tipsGO.SetActive(true);
			tipsAnimator.Play("s8_popup1", 0, 0);
			StartCoroutine(CommonManage.DelayToInvokeDoUnscaleTime(()=>{
				tipsGO.SetActive(false);
			},2f));
		}else{
			tipsLoseGO.SetActive(true);
			tipsLoseAnimator.Play("S8_popup2", 0, 0);
			StartCoroutine(CommonManage.DelayToInvokeDoUnscaleTime(()=>{
				tipsLoseGO.SetActive(false);
			},2f));
		}
	}
	void showCupTips(matchInformation match){
		cupMatchRestartButton.gameObject.SetActive(true);
		cupMatchTipsNode.gameObject.SetActive(true);
		cupMatchTipsText.gameObject.SetActive(true);
		// The segment after the last '-' lists the teams still in the cup, joined by '_'. For
		// example "…-7_9" gives 2 teams and key 544.
		string[] teams = match.result.Split(new char[] { '-' });
		string Leftteams = teams[teams.Length - 1];
		string[] teamArr = Leftteams.Split(new char[] { '_' });
		print("杯赛剩余队伍数量:" + teamArr.Length);
		bool isSelfJoin = false;
		int teamNumbers = teamArr.Length;
		string tiptsId = "UI_words_543";
		// Four teams keep key 543, two give 544 and one gives 545. If that one team is the
		// player's, the key becomes 546, the only case that plays the win popup. Any other count
		// also keeps 543.
		switch (teamNumbers){
			case 4:
			tiptsId = "UI_words_543";
			break;
			case 2:
			tiptsId = "UI_words_544";
			break;
			case 1:
			tiptsId = "UI_words_545";
			if(int.Parse(teamArr[0]) == CompetitionManage.selfTeamId){
				isSelfJoin = true;
				tiptsId = "UI_words_546";
			}
			break;
		}
		cupMatchTipsText.text = CommonManage.getLanguageByID(tiptsId);
		if(isSelfJoin){
			showTipsAnimator(true);
		}else{
			//失败
			showTipsAnimator(false);
		}
	}
}
