/*
 * Draws a knockout cup bracket from a match config node and a round string, and hosts the panel's
 * reward, give-up and next buttons. initWithData stores the node and the optional management
 * screen. showRoute or showDefaultRoute then resets every slot with initNode and fills the rounds
 * in order, calling showNode for each team and dimming or animating the connector lines between
 * rounds. Slots sit flat in nodeList: first-round teams first, then each later round's winners,
 * with the last slot as the final, and lineList uses the same indexes. Each slot's name holds its
 * team id so a click can open that team's info.
 */
using LitJson;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;
using DG.Tweening;

public class cup_route : UI_Base {

	/// <summary>
	/// Number of teams in the first round, set by showRoute; it is also the index where
	/// second-round slots begin in nodeList.
	/// </summary>
	private int teamCount;

	/// <summary>
	/// Bracket slots in flat order; for 8 teams that is 15 slots: 0-7 first round, 8-11 second,
	/// 12-13 third, 14 the final. Each slot needs LOGO (with children named 1 to 5), NAME,
	/// NAME/Text and an Animator.
	/// </summary>
	public GameObject[] nodeList;

	/// <summary>
	/// Connector line for each slot, at the same index as the slot in nodeList; each needs an Image
	/// and an Animator.
	/// </summary>
	public GameObject[] lineList;

	public Text cupNameText;

	public Image levelImage;

	public GameObject nextButton;

	UI_CompetitionManagement ui_CompetitionManagement;

	JSONNode matchNode;

	string teamNameRoute = "NAME/Text";

	GameObject rewardObj;

	/// <summary>
	/// Set when cupNameText is assigned, and then showNode uses no reveal delay.
	/// </summary>
	bool isUIPanel;
	private UI_Game ui_Game;

	// Use this for initialization
	public override void Start(){
		base.Start ();
		// showGrayFloor runs only when the widget was opened from the competition management
		// screen; initWithData, called right after instantiation, runs before Unity calls Start,
		// so the reference is already set here.
		if (ui_CompetitionManagement != null) {
			showGrayFloor ();
		}
	}

	/// <summary>
	/// The name text and the rank image are both optional; the node must hold match_id and
	/// match_rank, and team_list as well if showDefaultRoute is used.
	/// </summary>
	public void initWithData(JSONNode node,UI_CompetitionManagement ui = null){
		ui_CompetitionManagement = ui;
		matchNode = node;
		if (cupNameText) {
			cupNameText.text = CompetitionManage.getMatchName (matchNode ["match_id"].AsInt);
			isUIPanel = true;
		}
		if(levelImage){
			levelImage.sprite = ResManage.getLevel5Sprite( matchNode["match_rank"].AsInt );
		}
	}
	
	public void showDefaultRoute(){
		// Puts team 0 ahead of the configured team_list and draws it as a single first round with
		// no winners yet.
		showRoute ("0_" + (string)matchNode ["team_list"]);
	}

	public void showReward(){
		GameObject Panel_cup_reward = Resources.Load<GameObject> ("Prefabs/UI/widget/competition/Panel_cup_reward");
		// Created on first use by onShowReward and parented with worldPositionStays false so it
		// keeps its prefab layout under this widget.
		rewardObj = Instantiate (Panel_cup_reward);
		rewardObj.GetComponent<cup_reward> ().initWithData (matchNode);
		rewardObj.transform.SetParent (this.transform, false);
	}

	/// <summary>
	/// 显示节点
	/// </summary>
	/// <param name="go">Go.</param>
	/// <param name="teamId">队伍id.</param>
	/// <param name="result">胜利0失败1失败且锁定2</param>
	public void showNode(GameObject go,int teamId,int result = 0){
		float delay = 0.5f;
		if (isUIPanel) {
			delay = 0f;
		}
		string teamName = CompetitionManage.getTeamName (teamId);
		go.transform.Find (teamNameRoute).GetComponent<Text> ().text = teamName;
		go.transform.Find ("NAME").gameObject.SetActive (true);
		if (teamId == CompetitionManage.selfTeamId) {
			// The own team's name plate is tinted orange.
			go.transform.Find ("NAME").GetComponent<Image> ().color = new Color32 (255, 96, 0, 255);
		}
		go.transform.Find("LOGO").GetComponent<team_logo>().initWithTeamId (teamId);
		if (ConfigManage.isSimulationMatch) {
			go.transform.Find ("LOGO").GetComponent<team_logo> ().texture[0].transform.localScale *= 0.72f;
		}
		if (result == 0) {
			StartCoroutine (CommonManage.DelayToInvokeDoUnscaleTime (delegate() {
				if(teamId == CompetitionManage.selfTeamId){
					go.GetComponent<Animator> ().Play ("Game_cupTeamLogo1_Mine",0,0);
				}else{
					go.GetComponent<Animator> ().Play ("Game_cupTeamLogo1",0,0);
				}
			},delay));
			
		} else if (result == 1) {
			StartCoroutine (CommonManage.DelayToInvokeDoUnscaleTime (delegate() {
				if(teamId == CompetitionManage.selfTeamId){
					go.GetComponent<Animator> ().Play ("Game_cupTeamLogo2_Mine",0,0);
				}else{
					go.GetComponent<Animator> ().Play ("Game_cupTeamLogo2",0,0);
				}
			},delay));
		} else if (result == 2) {
			StartCoroutine (CommonManage.DelayToInvokeDoUnscaleTime (delegate() {
				go.GetComponent<Animator> ().Play ("Game_cupTeamLogoWin2",0,0);
			},delay));
		}
		StartCoroutine (CommonManage.DelayToInvokeDoUnscaleTime (delegate() {
			go.transform.Find ("LOGO").localRotation = Quaternion.Euler (0, 0, 0);
			go.transform.Find ("NAME").localRotation = Quaternion.Euler (0, 0, 0);
		},delay));
		
		go.name = teamId.ToString ();
		EventTriggerListener.Get (go).onClick = this.showTeamInfo;
	}

	/// <summary>
	/// Reads the id that showNode wrote into the slot's name; only slots passed through showNode
	/// get this listener.
	/// </summary>
	public void showTeamInfo(GameObject go, UnityEngine.EventSystems.PointerEventData eventData){
		GameObject ui = uiController.showNode (UI_NODE.UI_TeamInfo);
		ui.GetComponent<UI_TeamInfo> ().initWithData (int.Parse(go.name));
	}

	/// <summary>
	/// Blanks a slot: empties and hides the name, adds a team_logo to LOGO whose texture array is
	/// filled from LOGO's children 1 to 5, and turns LOGO and NAME to Euler(90, 90, 90) so they
	/// stay hidden until showNode turns them back.
	/// </summary>
	public void initNode(GameObject go){
		go.transform.Find (teamNameRoute).GetComponent<Text> ().text = string.Empty;
		go.transform.Find ("NAME").gameObject.SetActive (false);
		team_logo logo = go.transform.Find ("LOGO").gameObject.AddComponent<team_logo> ();
		logo.texture = new Image[5];
		for (int i =1; i <= 5;i++){
			logo.texture[i-1] = logo.transform.Find (i.ToString ()).GetComponent<Image>();
		}
		
		go.transform.Find("LOGO").localRotation = Quaternion.Euler (90, 90, 90);
		go.transform.Find("NAME").localRotation = Quaternion.Euler (90, 90, 90);
	}

	/// <summary>
	/// Rounds are separated by '-', and only the first four are read, each parsed by
	/// CommonManage.splitStringToList. Every slot is reset first, then each round is drawn on top;
	/// each later round indexes both teams of every pair in the round before it.
	/// </summary>
	public void showRoute(string teamListString){
		string[] splitStr = teamListString.Split ('-');
		string teamListStr = splitStr [0];
		string nextTeamListStr = string.Empty;
		string next2TeamListStr = string.Empty;
		string next3TeamListStr = string.Empty;
		if (splitStr.Length > 1) {
			nextTeamListStr = splitStr [1];
		}
		if (splitStr.Length > 2) {
			next2TeamListStr = splitStr [2];
		}
		if (splitStr.Length > 3) {
			next3TeamListStr = splitStr [3];
		}
		List<int> firstTeamIdList = CommonManage.splitStringToList (teamListStr);

		teamCount = firstTeamIdList.Count;
        for (var i = 0; i < nodeList.Length; i++)
        {
            initNode(nodeList[i]);
        }
		// First round: all its lines go opaque white. After each odd index, the pair's next-round
		// slot gets the circle animation when there is no second round yet and that slot is not
		// the final. Example with 8 teams: i = 3 lights slot 8 + 1 = 9.
		for(var i = 0;i<teamCount;i++){
			lineList [i].GetComponent<Image> ().color = new Color (1, 1, 1, 1);
			if (i % 2 == 1){ // 前面偶数，后面奇数
				// 如果有后续冠军轮，只亮最后一场的圆环动画！
				if (teamCount + i/2 != nodeList.Length-1 && nextTeamListStr == string.Empty){
					showCircleAnimation(nodeList[teamCount + i/2]);
				}
			}
			showNode(nodeList[i],firstTeamIdList[i]);
		}

		List<int> nextTeamIdList = new List<int> ();
		if (nextTeamListStr != string.Empty) {
			nextTeamIdList = CommonManage.splitStringToList (nextTeamListStr);
			int count = 0;
			// Each winner at count came from first-round slots 2*count and 2*count+1; the loser's
			// line is dimmed to half alpha and the winner's line is animated, and the winner goes
			// into slot teamCount + count.
			foreach (int teamId in nextTeamIdList) {
				int lineIndex = count * 2;
				int lineIndex1 = count * 2 + 1;

                if (firstTeamIdList[count * 2] == teamId)
                {
                    lineList[lineIndex1].GetComponent<Image>().color = new Color(1, 1, 1, 0.5f);
                    showLineAnimation(lineList[lineIndex]);
                }
                else if (firstTeamIdList[count * 2 + 1] == teamId)
				{
					lineList[lineIndex].GetComponent<Image>().color = new Color(1, 1, 1, 0.5f);
					showLineAnimation(lineList[lineIndex1]);
                }
				int nodeIndex;
				nodeIndex = firstTeamIdList.Count + count;

                // 如果这个轮是最后一轮
                int result = 2;
                // Example with 2 first-round teams and 3 slots: the only winner lands in slot 2,
                // the last one, so result stays 2; any other slot gets 1.
                if (firstTeamIdList.Count + count != nodeList.Length - 1)
                {
                    result = 1;
                }
                showNode(nodeList[nodeIndex], teamId, result);

				if (count % 2 == 1){ // 前面偶数，后面奇数
					// 如果有后续冠军轮，只亮最后一场的圆环动画！
					if (firstTeamIdList.Count+nextTeamIdList.Count + count/2 != nodeList.Length-1 && next2TeamListStr == string.Empty){
						showCircleAnimation(nodeList[firstTeamIdList.Count+nextTeamIdList.Count + count/2]);
					}
				}
				count ++;
			}
		}

		List<int> next2TeamIdList = new List<int> ();
		if (next2TeamListStr != string.Empty) {
			next2TeamIdList = CommonManage.splitStringToList (next2TeamListStr);
			int count = 0;
			foreach (int teamId in next2TeamIdList) {
				// Third round: the lines of the second-round slots start at teamCount. nodeId
				// becomes the loser's index within the second round, so a winner equal to
				// nextTeamIdList[0] gives nodeId 1 and dims line teamCount + 1.
				int lineIndex = firstTeamIdList.Count + count *2;
				int lineIndex1 = firstTeamIdList.Count + count*2 + 1;
				int nodeId = 0;
				if(nextTeamIdList[count*2] == teamId){
					nodeId = count*2 + 1;
					garyNode(nodeList[lineIndex1],lineList[lineIndex1]);
					showLineAnimation(lineList[lineIndex]);
				}else if(nextTeamIdList[count*2+1] == teamId){
					nodeId = count*2;
					garyNode(nodeList[lineIndex],lineList[lineIndex]);
					showLineAnimation(lineList[lineIndex1]);
				}
				// 把另一个Id灰掉
				garyNode(nodeList[nodeId*2+1],lineList[nodeId*2+1]);
				garyNode(nodeList[nodeId*2],lineList[nodeId*2]);

				int nodeIndex;
				nodeIndex = firstTeamIdList.Count + nextTeamIdList.Count + count;
				int isLock = 2;
				if (firstTeamIdList.Count + nextTeamIdList.Count +count != nodeList.Length - 1) {
					isLock = 1;
				}
				showNode (nodeList [nodeIndex], teamId, isLock);
				
				if (count % 2 == 1) {
					if (firstTeamIdList.Count + nextTeamIdList.Count + next2TeamIdList.Count + count / 2 != nodeList.Length - 1 && next3TeamListStr == string.Empty) {
						// 如果有后续冠军轮，只亮最后一场的圆环动画！
						showCircleAnimation (nodeList [firstTeamIdList.Count + nextTeamIdList.Count+ next2TeamIdList.Count+ count / 2]);
					}
				}
				count ++;
			}
		}
		
		List<int> next3TeamIdList = new List<int> ();
		if (next3TeamListStr != string.Empty) {
			next3TeamIdList = CommonManage.splitStringToList (next3TeamListStr);
			int count = 0;
			foreach (int teamId in next3TeamIdList) {
				int lineIndex = firstTeamIdList.Count + nextTeamIdList.Count + count *2;
				int lineIndex1 = firstTeamIdList.Count + nextTeamIdList.Count +count*2 + 1;
				int nodeId = 0;
				if(next2TeamIdList[count*2] == teamId){
					nodeId = count*2 + 1;
					garyNode(nodeList[lineIndex1],lineList[lineIndex1]);
					showLineAnimation(lineList[lineIndex]);
				}else if(next2TeamIdList[count*2+1] == teamId){
					nodeId = count*2;
					garyNode(nodeList[lineIndex],lineList[lineIndex]);
					showLineAnimation(lineList[lineIndex1]);
				}
				// 把另一个Id灰掉
				garyNode(nodeList[firstTeamIdList.Count+nodeId*2],lineList[firstTeamIdList.Count+nodeId*2]);
				garyNode(nodeList[firstTeamIdList.Count+nodeId*2+1],lineList[firstTeamIdList.Count+nodeId*2+1]);
				garyNode(nodeList[nodeId*2*2],lineList[nodeId*2*2]);
				garyNode(nodeList[nodeId*2*2+1],lineList[nodeId*2*2+1]);
				garyNode(nodeList[nodeId*2*2+2],lineList[nodeId*2*2+2]);
				garyNode(nodeList[nodeId*2*2+3],lineList[nodeId*2*2+3]);
				
				int nodeIndex;
				nodeIndex = firstTeamIdList.Count + nextTeamIdList.Count + next2TeamIdList.Count +count;
				int isLock = 2;
				if (firstTeamIdList.Count + nextTeamIdList.Count + next2TeamIdList.Count+ count != nodeList.Length - 1) {
					isLock = 1;
				}
				showNode (nodeList [nodeIndex], teamId, isLock);
				
				count ++;
			}
		}
	}

	/// <summary>
	/// Only the line is dimmed, to half alpha; the node argument is not used.
	/// </summary>
	private void garyNode(GameObject node,GameObject line){
		line.GetComponent<Image> ().color = new Color (1, 1, 1, 0.5f);
	}

	public void onClose(){
		// Destroys the parent object, so this widget must sit directly under the panel that should
		// close.
		Destroy (transform.parent.gameObject);
	}

	public void onShowReward(){
		// Builds the reward panel hidden on the first call, then toggles it, so the first click
		// shows it and the next one hides it.
		if (rewardObj == null) {
			showReward ();
			rewardObj.SetActive(false);
		}
		if (rewardObj.activeSelf) {
			rewardObj.SetActive(false);
		}else {
			rewardObj.SetActive(true);
		}
	}

	public void onGiveUp(){
		TipsManage.showConfirmTips (16, submitGiveUp, string.Empty, string.Empty);
	}

	/// <summary>
	/// Confirm callback; the bool is ignored. It refreshes the management screen, if there is one,
	/// with no match signed up, then closes.
	/// </summary>
	public void submitGiveUp(bool t){
		CompetitionManage.giveUpCupMatch ();
		if (ui_CompetitionManagement != null) {
			ui_CompetitionManagement.showMatchInfo();
			ui_CompetitionManagement.ui_CompetitionMap.currentSignUpMatchId = 0;
			ui_CompetitionManagement.ui_CompetitionMap.updateCurrentMap();
		}
		onClose ();
	}

	public void showCircleAnimation(GameObject go){
		go.GetComponent<Animator> ().Play ("Game_cupTeamLogoTexture1",0,0);
	}

	public void showLineAnimation(GameObject go){
		go.GetComponent<Animator> ().Play ("Game_cupTeamLogoLine1",0,0);
	}

	public void showNextButton(UI_Game ui_game){
		ui_Game = ui_game;
		// After a 2 second delay this lets the game advance, wires the button and fades its
		// CanvasGroup to alpha 1 over one second; SetUpdate(true) makes the DOTween fade ignore
		// Time.timeScale. onClickNext uses the UI_Game stored here.
		StartCoroutine(CommonManage.DelayToInvokeDoUnscaleTime(delegate {
			ui_game.canNext = true;
			EventTriggerListener.Get(nextButton).onClick = this.onClickNext;
			nextButton.SetActive (true);
			nextButton.GetComponent<CanvasGroup> ().DOFade (1, 1).SetUpdate (true);
            if(ui_Game.isHaveNextCupMatch)
            {
                print(CommonManage.getLanguageByID("UI_words_612"));
                nextButton.transform.Find("Text").GetComponent<Text>().text = CommonManage.getLanguageByID("UI_words_612");
            }
		}, 2));
	}

    void onClickNext(GameObject go, PointerEventData eventData)
    {
        // If another cup match follows, the click leads to the staff skill page; otherwise it
        // leads to player selection.
        if (ui_Game.isHaveNextCupMatch)
        {
            ui_Game.showStaffSkillPage();
        }
        else {
            ui_Game.showSelectPlayer(null, null);
        }
    }
}
