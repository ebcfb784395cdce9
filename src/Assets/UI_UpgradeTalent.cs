/*
 * Runs a talent-upgrade screen where a free player below talent level 9 is paired with a market
 * master of the same battle position, then sent to train. Awake checks whether a staff member is
 * already on UpgradeTalent work; if so it skips straight to the progress view, otherwise it builds
 * the player list and restores the last chosen player and master from clubController. onStart
 * charges guide points, manage points and money, then sends both roles to work; showComplete later
 * adds a talk-based percentage to that player-master pair and shows three result cards. Clicking
 * all three cards enables continue, and a total of 100% or more opens a page where one of two
 * tactics is kept. The selection ids clubController.lastUpgradeTalentPlayerId and
 * lastUpgradeTalentMasterId carry the choice between every stage.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using LitJson;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

//进入界面时显示当前有哪些球员体能为培养中
public class UI_UpgradeTalent : UI_Base {
	//自己教学
	public Button startButton, completeButton, talentCompleteButton, reStartButton, closeButton1, closeButton2;
	/// <summary>
	/// Fill runs from 0 to 1; Awake resets it to 0 and, when a training is already running, sets it
	/// to the staff's elapsed work fraction.
	/// </summary>
	public Image ProgressBarImage;
	public GameObject ProgressBar,TimeObject;
	public Text TotalTimeText;
	public Animator compeleteAnimator;

	/// <summary>
	/// One widget per eligible free player, filled by createPlayerList; showSelectLeftPlayer walks
	/// it to move the highlight.
	/// </summary>
	public List<list_player_10> player_list = new List<list_player_10>();

	public GameObject selectPlayerInfoObject;

	public Button submitSelectPlayerButton;

	public Text popularity, salaryText;
	public Text[] battleAttributeTextList;
	public Image[] battleAttributeImageList;
	public Text completePercent;
	public Image completePercentImage;
	public Text leftSalaryCapText;
	
	public Image tacticImage;
	
	/// <summary>
	/// Four stages switched with SetActive: Seq1 for choosing, Seq2 for confirming cost and
	/// difficulty, Seq3 for results, Seq4 for picking the kept tactic.
	/// </summary>
	public Transform UI_Seq1;
	public Transform UI_Seq2;
	public Transform UI_Seq3;
	public Transform UI_Seq4;
	
	public GameObject workResultPrefab;
	/// <summary>
	/// Counts clicks on the three result cards; the third click is what sets canClickCompelete.
	/// </summary>
	private int clickWorkTimes = 0;
	/// <summary>
	/// Percent before this session's gain, read in showComplete and then raised by each card value
	/// in clickWorkResutCallBack.
	/// </summary>
	private int oldDegree = 0;

	public GameObject playerListScrollView, playerListWidget;
	
	public RoleAttribute currentSelectPlayerAttribute;

	public GameObject masterListScrollView, masterListWidget;
	
	public Text talkResultText;

	/// <summary>
	/// -1 means nothing chosen, 0 means the player's own first tactic, 1 means the master's first
	/// tactic.
	/// </summary>
	private int currentSelectTalentNum = -1;

	/// <summary>
	/// Rebuilt from scratch each time showMasterListByPlayer runs, so it only holds rows for the
	/// current player.
	/// </summary>
	private List<list_player_UpgradeTalent> masterObjectList = new List<list_player_UpgradeTalent>();
	public list_player_UpgradeTalent currentSelectMaster;

	public Animator tactics_animator;
	public GameObject BG_object;
	public Text talentTacticNameText;
	public Text talentTacticDescText;

	public Text noMarketPlayerText;
	
	public Transform heroPoolNode;
	public GameObject heroHeadPrefab;
	public Transform heroInfoTips;
	public HeroInfo heroInfo;
	public Text battlePosText;
	
	public list_player_UpgradeTalent select_player;
	public Animator selectTalentAnimtor0, selectTalentAnimtor1,submitSelectTalentAnimtor;

	public Image selectTalentImage0, selectTalentImage1;
	
	public GameObject talentTacticsInfo, listTalentTacticsInfo;

	/// <summary>
	/// When false, showComplete leaves the restart button shown but not clickable.
	/// </summary>
	private bool canReStart = true;

	public override void Start() {
		base.Start();
		showGrayFloor();
	}

	/// <summary>
	/// Filled by showSelectPlayer from the master's consume config; onStart reads its fields, so
	/// the confirmation page must be loaded before start is pressed.
	/// </summary>
	private MasterConsumeConfig startNeedConsume;

	/// <summary>
	/// Work duration in game time units (config hours times ClubController.eachHourTime); it is
	/// checked against the remaining work time and handed to setWorkTypeAndTime.
	/// </summary>
	public float consume_time;

	private RoleAnimation current_work_staff;//当前进行培训体能的球员RoleAnimation
	private int current_work_id;//当前进行培训体能的球员Roleid

	private int select_player_roleid;

	/// <summary>
	/// Wires the buttons, detects a running training, builds the lists and picks the empty-list
	/// message before the first frame.
	/// </summary>
	public override void Awake(){
		base.Awake();
		EventTriggerListener.Get(startButton.gameObject).onClick = onStart;
		EventTriggerListener.Get(reStartButton.gameObject).onClick = onCompleteRestart;
		EventTriggerListener.Get(closeButton1.gameObject).onClick = onClose;
		EventTriggerListener.Get(closeButton2.gameObject).onClick = onClose;
		EventTriggerListener.Get(completeButton.gameObject).onClick = onShowSelectTalentPage;
		EventTriggerListener.Get(talentCompleteButton.gameObject).onClick = onCompleteClose;
		
		
		ProgressBarImage.fillAmount = 0;
		//先判断是否已有球员培养体能
		current_work_staff = clubController.getStaffByWorkType(workType.UpgradeTalent);
		if (current_work_staff != null) {
			clubController.setWillWorkStaff(current_work_staff);
		}
		
		
		
		submitSelectPlayerButton.gameObject.SetActive(false);
		
		// May call showMasterListByPlayer; the text chosen further down is set afterwards and
		// replaces the text set there, while the visibility set there stays.
		createPlayerList();
		
		// In-progress case: hide the time label and start button, show the progress clock and open
		// Seq2 without the difficulty tip.
		if (current_work_staff != null) {//快速转菜单过场页面
			TimeObject.SetActive(false);
			ProgressBar.SetActive(true);
			current_work_id = current_work_staff.roleInfo.attribute.work_id;
			ProgressBarImage.fillAmount = current_work_staff.roleInfo.getWorkTimePercent();
			startButton.gameObject.SetActive(false);
			// Passing false suppresses the hard-difficulty event; the call does nothing if either
			// stored id is 0.
			showSelectComplete(false);
			ProgressBar.transform.Find("Clock1/Image").GetComponent<Animator>().Play("Clock");
		} else {
			TimeObject.SetActive(true);
			ProgressBar.SetActive(false);
		}
		
		// Until a player is chosen, the position placeholder is filled with a single space.
		battlePosText.text = CommonManage.getLanguageByIDAndReplace("UI_words_570", " ");
		if(player_list.Count == 0){
			noMarketPlayerText.text = CommonManage.getLanguageByID("UI_words_564");
		}else{
			noMarketPlayerText.text = CommonManage.getLanguageByID("UI_words_565");
		}

		GuideManage.triggerEvent(GuideEvent.UpgradeTalent);
		RedPointManage.clearRedPoint(redPointType.NewUnlockUpgradeTalent);
	}

	/// <summary>
	/// 创建球员选择图标
	/// </summary>
	public void createPlayerList(){
		// Only idle players are offered; anyone already working never appears in the list.
		List<RoleAnimation> freeList = clubController.getFreePlayerList ();
		List<RoleAnimation> list = new List<RoleAnimation> ();
		//剔除顶级球员
		foreach (RoleAnimation roleAnimation in freeList) {
			// Level 9 and above is excluded, so a top-level player cannot be chosen as a student.
			if (roleAnimation.roleInfo.attribute.talentLevel < 9) {
				list.Add(roleAnimation);
			}
		}
		//按照珍惜度排序
		RoleManage.refreshPlayerListOrder(list);
		int i = 0;
		Vector2 temp = playerListScrollView.GetComponent<RectTransform>().sizeDelta;
		float height = playerListWidget.GetComponent<RectTransform>().rect.height;
		float yOffset = 7f;
		// Content height grows with the row count but never shrinks below its current height; rows
		// of height 100 with the 7 gap give 535 for five players.
		float newHeight = Mathf.Max(temp.y, (height + yOffset) * list.Count);
		playerListScrollView.GetComponent<RectTransform>().sizeDelta = new Vector2(temp.x, newHeight);
		// Moving the content down by half its height puts its top edge at the parent's origin, so
		// scrolling starts at the first row.
		playerListScrollView.transform.localPosition = new Vector3(0, -newHeight/2f, 0);
		foreach (RoleAnimation item in list) {
			GameObject go = Instantiate (playerListWidget);
			list_player_10 playerct = go.GetComponent<list_player_10> ();
			player_list.Add(playerct);
			playerct.initWithData (item.roleInfo.attribute, null, this);
			go.GetComponent<RectTransform>().anchorMin = new Vector2(0.5f, 1f);
			go.GetComponent<RectTransform>().anchorMax = new Vector2(0.5f, 1f);
			// Rows hang from the top-centre anchor: with height 100, row 0 is centred at -50 and
			// row 1 at -157.
			go.transform.localPosition = new Vector3(0f, -height / 2f - i * (height + yOffset));
			go.transform.SetParent (playerListScrollView.transform, false);
			i++;
			// Restores the player chosen on the last visit, if that player is still in the list.
			if (item.roleInfo.attribute.roleid == clubController.lastUpgradeTalentPlayerId) {
				currentSelectPlayerAttribute = item.roleInfo.attribute;
			}
		}
		// Showing the masters also highlights that player through showSelectLeftPlayer.
		if(currentSelectPlayerAttribute != null){
			showMasterListByPlayer(currentSelectPlayerAttribute);
		}
	}

	/// <summary>
	/// Matches rows by attribute reference, highlights the selected one and stores its roleid as
	/// the last chosen player.
	/// </summary>
	public void showSelectLeftPlayer() {
		foreach (list_player_10 temp in player_list) {
			if (temp.attribute == currentSelectPlayerAttribute) {
				temp.select();
				clubController.lastUpgradeTalentPlayerId = currentSelectPlayerAttribute.roleid;
			} else {
				temp.unSelect ();
			}
		}
	}

	/// <summary>
	/// Highlights only the clicked row, stores its roleid as the last master and reveals the submit
	/// button.
	/// </summary>
	public void showSelectMaster(list_player_UpgradeTalent master){
		currentSelectMaster = master;
		foreach(list_player_UpgradeTalent item in masterObjectList){
			if(item == currentSelectMaster){
				item.showSelectStatus(true);
				clubController.lastUpgradeTalentMasterId = currentSelectMaster.attribute.roleid;
			}else{
				item.showSelectStatus(false);
			}
		}
		submitSelectPlayerButton.gameObject.SetActive(true);
	}

	/// <summary>
	/// Orders masters in three groups, each sorted by refreshPlayerListOrder: levels listed in
	/// upgradeTalentConfig for the player's level, then levels above the last config entry, then
	/// levels at or below the player's. For a level-3 player with config [4,5], levels 4 and 5 come
	/// first, 6 and up next, 3 and below last.
	/// </summary>
	public void showMasterListByPlayer(RoleAttribute select_attribute){
		// Clearing the selection first means the submit button stays hidden unless the stored
		// master is auto-selected below.
		currentSelectMaster = null;
		battlePosText.text = CommonManage.getLanguageByIDAndReplace("UI_words_570", CommonManage.getBattlePosText(select_attribute.battlePosId));
		currentSelectPlayerAttribute = select_attribute;
		showSelectLeftPlayer ();
		CommonManage.removeAllChild (masterListScrollView);
		masterObjectList.Clear();
		// The master used the last time this player trained, used to preselect a row.
		int lastMasterId = UpgradeTalentManage.getPlayerUpgradeTalentLastMasterId(select_attribute.roleid);
		float height = masterListWidget.GetComponent<RectTransform>().rect.height;
		float width = masterListWidget.GetComponent<RectTransform>().rect.width;
		List<RoleAttribute> roleAttributeList = NegotiateManage.getUnlockMarketPlayerListByBattlePos(currentSelectPlayerAttribute.battlePosId);
		List<RoleAttribute> newRoleAttributeList = new List<RoleAttribute>();
		List<int> levelList = CommonManage.upgradeTalentConfig[currentSelectPlayerAttribute.talentLevel];
		//先排序可以培养的大师
		foreach(RoleAttribute attribute in roleAttributeList){
			if(levelList.Contains(attribute.talentLevel)){
				newRoleAttributeList.Add(attribute);
			}
		}
		RoleManage.refreshPlayerListOrder(newRoleAttributeList);
		//排序更厉害的
		int maxLevel = levelList[levelList.Count - 1];
		List<RoleAttribute> higherLevelList = new List<RoleAttribute>();
		foreach(RoleAttribute attribute in roleAttributeList){
			if(attribute.talentLevel > maxLevel){
				higherLevelList.Add(attribute);
			}
		}
		RoleManage.refreshPlayerListOrder(higherLevelList);
		//排序级别比自己低的
		List<RoleAttribute> lowerLevelList = new List<RoleAttribute>();
		foreach(RoleAttribute attribute in roleAttributeList){
			if(attribute.talentLevel <= currentSelectPlayerAttribute.talentLevel){
				lowerLevelList.Add(attribute);
			}
		}
		RoleManage.refreshPlayerListOrder(lowerLevelList);
		//最终结果
		newRoleAttributeList.AddRange(higherLevelList);
		newRoleAttributeList.AddRange(lowerLevelList);
		int count = newRoleAttributeList.Count;
		float yOffset = 5f;
		Vector2 temp = masterListScrollView.GetComponent<RectTransform>().sizeDelta;
		// Content height never falls below 397, even for few or no rows.
		float newHeight = Mathf.Max(397, (height + yOffset) * count);
		masterListScrollView.GetComponent<RectTransform>().sizeDelta = new Vector2(temp.x, newHeight);
		masterListScrollView.transform.localPosition = new Vector3(0, -newHeight/2f, 0);
		
		for(int i = 0; i < count;i++){
			RoleAttribute attribute = newRoleAttributeList[i];
			list_player_UpgradeTalent playerObject = Instantiate(masterListWidget).GetComponent<list_player_UpgradeTalent>();
			playerObject.gameObject.SetActive(true);
			playerObject.transform.SetParent(masterListScrollView.transform, false);
			playerObject.transform.localPosition = new Vector3(0f, -height / 2f - i * (height + yOffset));
			playerObject.GetComponent<RectTransform>().anchorMin = new Vector2(0.5f, 1f);
			playerObject.GetComponent<RectTransform>().anchorMax = new Vector2(0.5f, 1f);
			playerObject.initWithData (this,attribute);
			masterObjectList.Add(playerObject);
			// Auto-selects the stored master only if the row reports it can still upgrade.
			if(attribute.roleid == lastMasterId && playerObject.canUpgrade){
				showSelectMaster(playerObject);
				//位置设置
				masterListScrollView.transform.localPosition = new Vector3(0, -playerObject.transform.localPosition.y, 0);
			}
		}
		// An empty master list shows the no-master message in place of rows.
		if (count == 0) {
			noMarketPlayerText.gameObject.SetActive (true);
			noMarketPlayerText.text = CommonManage.getLanguageByID ("UI_words_566");
		} else {
			noMarketPlayerText.gameObject.SetActive(false);
		}
		if (currentSelectMaster == null) {
			submitSelectPlayerButton.gameObject.SetActive(false);
		} else {
			submitSelectPlayerButton.gameObject.SetActive(true);
		}
		RedPointManage.clearRedPoint(redPointType.UnlockPlayer);
	}




	/// <summary>
	/// 显示完成页面
	/// </summary>
	public void showComplete(){

		// Runs when the training ends: shows Seq3, adds the gain to the pair's percent, fills both
		// result panels and ends the work.
		UI_Seq1.gameObject.SetActive (false);
		UI_Seq2.gameObject.SetActive (false);
		UI_Seq3.gameObject.SetActive (true);

		compeleteAnimator.Play ("TeamContactComplete");
		
		// Student and the master stored for it in onStart are looked up by id.
		RoleAttribute attribute = clubController.getRoleAttributeByRoleId(current_work_id, RoleType.player);

		int lastMasterRoleId = UpgradeTalentManage.getPlayerUpgradeTalentLastMasterId(current_work_id);

		RoleAttribute masterAttribute = clubController.getRoleAttributeByRoleId(lastMasterRoleId, RoleType.player);

		JSONNode negotiateNode = NegotiateManage.getNegotiateNode (masterAttribute.getMasterConsumeId ());

		// Read before the gain is added, so the gauge starts from the old value.
		oldDegree = UpgradeTalentManage.getUpgradeTalentPercent (current_work_id, lastMasterRoleId);

		// The gain comes from the master's negotiate node base value and the club's Professional;
		// the result also carries a description and per-card levels and values.
		CommunicateAdd addResult = SponsorManage.getTalkValue(negotiateNode["learn_base_communicate"].AsFloat, clubController.Professional, negotiateNode, "learn_professional_");

		int addPercent = addResult.value;

		// Returns the pair's new total percent.
		int newDegree = UpgradeTalentManage.addUpgradeTalentPercent (current_work_id, lastMasterRoleId, addPercent);

		talkResultText.text = addResult.result_desc;

		// At 100% or more the upgrade is finished: restart is hidden and the continue button is
		// moved to x 0 at once, with SetUpdate(true) so it runs even with time scaled.
		if (newDegree >= 100) {
			isFinishUpgrade = true;
			//隐藏重开功能
			reStartButton.gameObject.SetActive(false);
			//继续按钮移到中间
			completeButton.transform.DOLocalMoveX(0,0).SetUpdate(true);
			talkResultText.text = SponsorManage.talkCompeleteString;
		}
		base.transform.Find("UI_UpgradeTalent3/Image").GetComponent<list_player> ().initWithRoleAttribte (attribute);
		base.transform.Find("UI_UpgradeTalent4/Image").GetComponent<list_player> ().initWithRoleAttribte (attribute);
		//选择天赋
		UIController.replaceHeadImage (masterAttribute, base.transform.Find("UI_UpgradeTalent3/Image/Image (1)/"), base.transform.Find("UI_UpgradeTalent3/Image/Image (1)/player_head"));

		base.transform.Find("UI_UpgradeTalent3/Image/ImageNewTalent").GetComponent<Image>().sprite = ResManage.getLevelSprite(masterAttribute.talentLevel);
		base.transform.Find("UI_UpgradeTalent4/Image/ImageNewTalent").GetComponent<Image>().sprite = ResManage.getLevelSprite(masterAttribute.talentLevel);

		// Object names hold the tactic ids because showTalentTacticsTips parses go.name with
		// int.Parse.
		selectTalentImage0.gameObject.name = attribute.tacticsList[0].ToString();
		selectTalentImage1.gameObject.name = masterAttribute.tacticsList[0].ToString();

		selectTalentImage0.sprite = ResManage.getTacticImage(TacticManage.getTacticNode(attribute.tacticsList[0])["tactic_icon"].AsInt);
		selectTalentImage1.sprite = ResManage.getTacticImage(TacticManage.getTacticNode(masterAttribute.tacticsList[0])["tactic_icon"].AsInt);

		EventTriggerListener.Get (selectTalentImage0.gameObject).onEnter = showTalentTacticsTips;
		EventTriggerListener.Get (selectTalentImage1.gameObject).onEnter = showTalentTacticsTips;
		EventTriggerListener.Get (selectTalentImage0.gameObject).onExit = unShowTalentTacticsTips;
		EventTriggerListener.Get (selectTalentImage1.gameObject).onExit = unShowTalentTacticsTips;

		// With an old value of 40 the gauge starts at 0.4 and reads "40%".
		completePercentImage.fillAmount =  oldDegree / 100f;
		completePercent.text = oldDegree + "%";

		//结束当前培训
		current_work_staff.roleInfo.endWorkTime();

		RoleAnimation roleAnimation = clubController.getRoleAnimationById(current_work_id, RoleType.player);
		if(roleAnimation != null){
			roleAnimation.doWorkAfterDispatch();
		}
		
		if(!canReStart){
			reStartButton.interactable = false;
		}
		
		// The three cards drive the rest of the flow through clickWorkResutCallBack.
		showWorkResult (addResult);
	}

	/// <summary>
	/// Clicking the current choice does nothing; the first choice also animates the submit button,
	/// and switching plays the deselect animation on the other card.
	/// </summary>
	public void onClickSelectOneTalent(int flag){
		if (flag == currentSelectTalentNum) {
			return;
		}
		if (currentSelectTalentNum == -1) {
			submitSelectTalentAnimtor.Play("PK_selectButton",0,0);
		}
		if(flag == 0) {
			selectTalentAnimtor0.Play("PK_select1",0, 0);
			if (currentSelectTalentNum == 1) {
				selectTalentAnimtor1.Play("PK_select2", 0, 0);
			}
		}else if(flag == 1) {
			selectTalentAnimtor1.Play("PK_select1",0, 0);
			if (currentSelectTalentNum == 0) {
				selectTalentAnimtor0.Play("PK_select2",0, 0);
			}
		}
		currentSelectTalentNum = flag;
	}


	/// <summary>
	/// Takes a fraction from 0 to 1 and shows it rounded, so 0.456 reads "46%"; the sound plays
	/// only at exactly 1, which the callback's clamp to 1 allows.
	/// </summary>
	private void setPencent(float percent) {
		completePercentImage.fillAmount = percent;
		completePercent.text = Mathf.RoundToInt(percent*100).ToString() + "%";
		if (percent == 1) {
			AudioCenter.playSound("perfect");
		}
	}

	/// <summary>
	/// 展示球员选择列表
	/// </summary>
	/// <param name="go">Go.</param>
	/// <param name="eventData">Event data.</param>
	public void showPlayerList(GameObject go,PointerEventData eventData){
		// Refused while a training id is set.
		if (current_work_id != 0) {
			return;
		}

		UI_Seq1.gameObject.SetActive(true);
		UI_Seq2.gameObject.SetActive(false);
		UI_Seq1.GetComponent<Animator> ().Play ("PopUp6");
		
	}

	public void showSelectComplete(bool isTipsDifficulty = true){
			//未选择大师与对象不显示难度信息
			if(clubController.lastUpgradeTalentMasterId == 0
				|| clubController.lastUpgradeTalentPlayerId == 0){
				return;
			}
			UI_Seq1.gameObject.SetActive(false);
			UI_Seq2.gameObject.SetActive(true);
			UI_Seq2.GetComponent<Animator>().Play("PopUp6");
			//加载教学双方的信息
			showSelectPlayer(isTipsDifficulty);
	}

	/// <summary>
	/// “选择学生”显示“问答环节”
	/// </summary>
	public void reShowSelect(){
		// A running training blocks returning to selection.
		if (current_work_staff != null) {//正在进行中的不能再进入
			return;
		}
		UI_Seq1.gameObject.SetActive (true);
		UI_Seq2.gameObject.SetActive (false);
		UI_Seq1.GetComponent<Animator>().Play("PopUp6");
	}

	//加载教学双方信息
	public void showSelectPlayer(bool isTipsDifficulty = true){
		RoleAttribute attribute = clubController.getWillWorkStaff().roleInfo.attribute;

		//加载学生信息
		RoleAttribute student_attribute = clubController.getRoleAttributeByRoleId(clubController.lastUpgradeTalentPlayerId, RoleType.player);
		RoleAttribute master_attribute = clubController.getRoleAttributeByRoleId(clubController.lastUpgradeTalentMasterId, RoleType.player);
		
		
		select_player.nameText.text = student_attribute.nickname;
		select_player.levelText.text = CommonManage.getLevelString(student_attribute.level);
		ResManage.setBattlePosImage(student_attribute.battlePosId, select_player.posImage);
		select_player.talentLevelImage.sprite = ResManage.getLevelSprite(student_attribute.talentLevel);
		select_player.degreeText.text = student_attribute.contactDegree + "%";
		// Cost is set by the master: wp2 guide points, wp3 manage points and money.
		startNeedConsume = master_attribute.getMasterConsume();
		
		select_player.zhidaoPoints = startNeedConsume.wp2;
		select_player.guanliPoints = startNeedConsume.wp3;
		select_player.consumeMoney = startNeedConsume.money;
		
		select_player.zhidaoPointText.text = select_player.zhidaoPoints.ToString ();
		select_player.guanliPointText.text = select_player.guanliPoints.ToString ();
		select_player.moneyText.text = select_player.consumeMoney.ToString () + CommonManage.quantifier;
		UIController.replaceHeadImage (student_attribute, select_player.player_head.transform.parent, select_player.player_head.transform);

		// Replaces the contactDegree shown above with this pair's own stored percent.
		select_player.degreeText.text = UpgradeTalentManage.getUpgradeTalentPercent(student_attribute.roleid, master_attribute.roleid) + "%";

		select_player.upgradeTipsText.text = CommonManage.getLanguageByIDAndReplace("UI_words_567", CommonManage.talentShowCinfig[master_attribute.talentLevel]);
		//加载难度
		CommunicateDifficulty difficulty = SponsorManage.getDifficultyString(clubController.Professional, NegotiateManage.getNegotiateNode(master_attribute.getMasterConsumeId()), "learn_professional_");
		select_player.transform.Find("player/Text_difficulty").GetComponent<Text>().text = difficulty.desc;
		select_player.transform.Find("player/Text_professional").GetComponent<Text>().text = clubController.Professional.ToString();
		Color32 color = CommonManage.getWorkDifficultyColor(difficulty.level);
		select_player.transform.Find("player/Text_difficulty").GetComponent<Text>().color = color;
		select_player.transform.Find("player/Text_professional").GetComponent<Text>().color = color;
		// Displayed minutes apply the staff time reduction but consume_time does not; 2 hours with
		// a 0.25 reduction shows 90 minutes, truncated by the int cast.
		consume_time = startNeedConsume.time * ClubController.eachHourTime;
		TotalTimeText.text = CommonManage.timeFormatHMS(
			((int)(consume_time / ClubController.eachHourTime * 60 * (1 - clubController.staffWorkTimeReduce))));
		// Level 3 raises an extra warning event unless suppressed.
		if(isTipsDifficulty && difficulty.level == 3){
			TipsManage.showEvent(48, 0);
		}
	}

	/// <summary>
	/// Each check returns before any cost is taken; only when all pass are points and money
	/// deducted.
	/// </summary>
	public void onStart(GameObject go,PointerEventData eventData){
		if (!checkLeftTimeEnough()) {
			return;
		}

		if(clubController.GuideAbility < startNeedConsume.wp2) {
			TipsManage.showDisappearTips(6, "", "", true, 1.5f);
			return;
		}
		if(clubController.ManageAbility < startNeedConsume.wp3) {
			TipsManage.showDisappearTips(7, "", "", true, 1.5f);
			return;
		}
		if(clubController.Money < startNeedConsume.money) {
			TipsManage.showDisappearTips(2, "", "", true, 1.5f);
			return;
		}

		// This check fails without showing a tip here.
		if (!UpgradeTalentManage.isCanUpgradeTalent (clubController.lastUpgradeTalentPlayerId, clubController.lastUpgradeTalentMasterId)) {
			return;
		}

		clubController.addGuideAbility(-startNeedConsume.wp2);
		clubController.addManageAbility(-startNeedConsume.wp3);
		clubController.addMoney(-startNeedConsume.money);

		RoleAnimation willWorkStaff = clubController.getWillWorkStaff();
		// Both the staff member and the student are put to work, so neither stays in the free
		// list.
		willWorkStaff.gotoWork(workType.UpgradeTalent);
		clubController.getRoleAnimationById(clubController.lastUpgradeTalentPlayerId, RoleType.player).gotoWork(workType.UpgradeTalent);
		//存储上次交流的球员id
		UpgradeTalentManage.setPlayerUpgradeTalentLastMasterId(clubController.lastUpgradeTalentPlayerId, clubController.lastUpgradeTalentMasterId);
		
		willWorkStaff.roleInfo.setWorkTypeAndTime(workType.UpgradeTalent,clubController.lastUpgradeTalentPlayerId,consume_time);
		// At night the work queue is rebuilt to include the new job.
		if (clubController.isNightTime()) {
			NightWorkManage.refreshWorkQueue ();
		}
		
		DestroyUI();
	}

	/// <summary>
	/// 返回教学双方界面
	/// </summary>
	/// <param name="go">Go.</param>
	/// <param name="eventData">Event data.</param>
	public void onReturn(GameObject go,PointerEventData eventData){
		// Reopens the confirmation page, allowing the difficulty tip again.
		showSelectComplete(true);
	}

	/// <summary>
	/// Set one second after the third card click; continue and restart ignore clicks until then.
	/// </summary>
	private bool canClickCompelete = false;

	/// <summary>
	/// True once the pair's percent reached 100 in showComplete.
	/// </summary>
	private bool isFinishUpgrade = false;
	
	/// <summary>
	/// 开始运用能力
	/// </summary>
	/// <param name="go">Go.</param>
	/// <param name="eventData">Event data.</param>
	public void onShowSelectTalentPage(GameObject go, PointerEventData eventData) {

		// Below 100% continue just closes the screen; at 100% it moves on to the tactic choice.
		if (!canClickCompelete) {
			return;
		}
		if(isFinishUpgrade){
			ShowSelectTalentPage();
		}else{
			DestroyUI();
		}
	}
	
	/// <summary>
	/// 显示选择天赋页面
	/// </summary>
	public void ShowSelectTalentPage()
	{
		UI_Seq3.gameObject.SetActive(false);
		UI_Seq4.gameObject.SetActive(true);
		
		// Played from frame 0 so the pop-up restarts each time.
		UI_Seq4.GetComponent<Animator>().Play("UpgradeTalent_popup1",0,0);
	}
	
	/// <summary>
	/// 结束时确定选择天赋
	/// </summary>
	/// <param name="go">Go.</param>
	/// <param name="eventData">Event data.</param>
	public void onCompleteClose(GameObject go, PointerEventData eventData) {
		// Nothing happens until a tactic card is chosen.
		if (currentSelectTalentNum == -1) {
			return;
		}
		// Choice 1 keeps the master's tactic, choice 0 the player's own.
		bool isChoseMaster = false;
		if (currentSelectTalentNum == 1) {
			isChoseMaster = true;
		}
		if (currentSelectTalentNum == 0) {
			isChoseMaster = false;
		}
		UpgradeTalentManage.doUpgradeTalent(clubController.lastUpgradeTalentPlayerId, clubController.lastUpgradeTalentMasterId, isChoseMaster);
		//销毁页面
		DestroyUI ();
		// The finish event is raised only after a completed upgrade, with the student's id.
		if(isFinishUpgrade) {
			TipsManage.showEvent(51, current_work_id);
		}
	}

	/// <summary>
	/// Declared with new, so the handlers wired in Awake call this version, which also runs
	/// onCloseUiDayWork.
	/// </summary>
	public new void onClose(GameObject go, PointerEventData eventData)
	{
		base.onClose(go, eventData);
		onCloseUiDayWork();
	}
	
	/// <summary>
	/// 重新开始培养
	/// </summary>
	/// <param name="go">Go.</param>
	/// <param name="eventData">Event data.</param>
	public void onCompleteRestart(GameObject go,PointerEventData eventData) {
		// Restart needs the same time check as start, then opens a fresh screen straight at the
		// confirmation page for the stored pair.
		if (!canClickCompelete) {
			return;
		}

		if(!checkLeftTimeEnough()){
			return;
		}
		DestroyUI ();
		uiController.showNode(UI_NODE.UI_UpgradeTalent).GetComponent<UI_UpgradeTalent>().showSelectComplete(true);
	}

	private bool checkLeftTimeEnough(){
		// Uses consume_time, so it reflects the most recently loaded confirmation page.
		if (!CommonManage.isWorkTimeEnough(consume_time)) {
			TipsManage.showDisappearTips(3, "","", true, 1.5f);
			return false;
		}
		return true;
	}
	
	/// <summary>
	/// 显示工作结果
	/// </summary>
	private void showWorkResult(CommunicateAdd addResult){
		List<string> talkTitleList = SponsorManage.getTalkTitleList(workType.UpgradeTalent);
		// Three cards at x 257 and y 110, 0, -110, numbered 1 to 3; the result and title lists
		// need at least three entries.
		for(int i = 0;i < 3;i++) {
			GameObject go = Instantiate(workResultPrefab);
			go.transform.SetParent(UI_Seq3, false);
			go.transform.localPosition = new Vector3(257, 110 - 110 * i, 0);
			go.GetComponent<work_result>().initWithData(workType.UpgradeTalent,i + 1, addResult.levelList[i], addResult.valueList[i], talkTitleList[i], clickWorkResutCallBack);
		}
	}

	private void clickWorkResutCallBack(int addValue){
		clickWorkTimes ++;

		
		//调整进度
		float oldPercent = oldDegree / 100f;
		// With an old value of 40 and a card value of 25 the gauge tweens from 0.4 to 0.65; a
		// target above 1 is clamped to 1.
		float newPercent = (oldDegree + addValue) / 100f;
		if (newPercent > 1) {
			newPercent = 1;
		}
		//动态加载完成度
		if (oldPercent < 1) {
			DOTween.To (delegate() {
				return oldPercent;
			}, delegate(float x) {
				oldPercent = x;
			}, newPercent, 1).SetUpdate (true).OnUpdate (delegate() {
				setPencent (oldPercent);
			}).SetDelay (0.5f);
		}
		

		// Keeps accumulating unclamped, so later cards start from the true running total.
		oldDegree = oldDegree + addValue;

		// After the last card, wait one unscaled second before the finish animation and enabling
		// continue.
		if (clickWorkTimes == 3) {
			//进度刷新
			//结束动画
			StartCoroutine(CommonManage.DelayToInvokeDoUnscaleTime(delegate {
				compeleteAnimator.Play("CompleteZhongYaoChengGuo");
				canClickCompelete = true;
			}, 1f));
		}
	}

	public void updateTalentTactics(RoleAttribute attribute){
		// Shows the name and description of the first tactic in the given attribute's list.
		JSONNode node = TacticManage.getTacticNode(attribute.tacticsList[0]);
		talentTacticNameText.text = CommonManage.getLanguageByID((string)node["L_tactic_name"]);
		talentTacticDescText.text = list_TacticalResearch.replaceDescString (CommonManage.getLanguageByID((string)node["L_tactic_ability"]), (string)node["tactic_ability_s"]);
	}

	/// <summary>
	/// Tracks whether the tactic card is slid in, so the background and tactic clicks play the
	/// matching animation.
	/// </summary>
	bool isShowTactics = false;

	/// <summary>
	/// A background click only hides a card that is showing.
	/// </summary>
	public void onClickBG(GameObject go,PointerEventData eventData){
		if(isShowTactics){
			isShowTactics = !isShowTactics;
			tactics_animator.Play("Role_skill_cardout");
		}
	}

	public void onClickTactics(GameObject go,PointerEventData eventData){
		if (isShowTactics) {
			tactics_animator.Play("Role_skill_cardout");
		} else {
			// Moved to last sibling so the card draws above the other panels.
			tactics_animator.transform.parent.SetAsLastSibling();
			tactics_animator.Play("Role_skill_cardin");
		}
		isShowTactics = !isShowTactics;
	}

	public void showListTalentTacticsTips(GameObject go, PointerEventData eventData){
		JSONNode node = TacticManage.getTacticNode(int.Parse(go.name));
		listTalentTacticsInfo.transform.Find ("card/Image (2)/name (1)").GetComponent<Text> ().text = CommonManage.getLanguageByID((string)node["L_tactic_name"]);
		listTalentTacticsInfo.transform.Find ("card/Image (2)/Text").GetComponent<Text> ().text = list_TacticalResearch.replaceDescString (CommonManage.getLanguageByID((string)node["L_tactic_ability"]), (string)node["tactic_ability_s"]);
		listTalentTacticsInfo.gameObject.SetActive (true);
		// Places the tip at the row's height (three parents up from the icon) plus the master
		// list's scroll offset, minus 40.
		listTalentTacticsInfo.transform.localPosition = new Vector3 (listTalentTacticsInfo.transform.localPosition.x, go.transform.parent.parent.parent.localPosition.y + masterListScrollView.transform.localPosition.y - 40, 0);
	}

	public void unShowListTalentTacticsTips(GameObject go, PointerEventData eventData){
		listTalentTacticsInfo.gameObject.SetActive (false);
	}

	public void showTalentTacticsTips(GameObject go, PointerEventData eventData){
		JSONNode node = TacticManage.getTacticNode(int.Parse(go.name));
		talentTacticsInfo.transform.Find ("card/Image (2)/name (1)").GetComponent<Text> ().text = CommonManage.getLanguageByID((string)node["L_tactic_name"]);
		talentTacticsInfo.transform.Find ("card/Image (2)/Text").GetComponent<Text> ().text = list_TacticalResearch.replaceDescString (CommonManage.getLanguageByID((string)node["L_tactic_ability"]), (string)node["tactic_ability_s"]);
		talentTacticsInfo.gameObject.SetActive (true);
		// Aligns the tip with the icon's row, three parents up, without any scroll offset.
		talentTacticsInfo.transform.localPosition = new Vector3 (talentTacticsInfo.transform.localPosition.x, go.transform.parent.parent.parent.localPosition.y, 0);
	}

	public void unShowTalentTacticsTips(GameObject go, PointerEventData eventData){
		talentTacticsInfo.gameObject.SetActive (false);
	}
}
