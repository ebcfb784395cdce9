/*
 * Runs the pre-match hero ban/pick screen between the player's team (blue, left) and an NPC enemy
 * team (red, right). Start builds both rosters, the per-team line-up effect nodes and the unlocked
 * line-up list, then seeds HeroManage's ban/pick data and schedules the first turn. doNextTrun
 * steps a fixed 16-turn schedule, and checkAutoBanPick either waits for the player's button or
 * lets the team's BanPickInfo choose and click. calculateAttributePoints previews a pick on the
 * radar and line-up effects, and triggerUnlockLineUp confirms it. After the last turn, endBanPick
 * reorders heroes by battle position and writes picks and bans into clubController.matchInfo.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using LitJson;

public class UI_MatchSelectHero:UI_Base
{
	public  Text heroVersionText;
	public  Text myTeamNameText;
	public  Text enemyTeamNameText;
	public  team_logo myTeamLogo;
	public  team_logo enemyTeamLogo;

	/// <summary>
	/// Blue players take slots 0 to 4 in roster order and red players take slot 5 plus their index,
	/// so five players per side need at least ten entries.
	/// </summary>
	public  Transform[] playerPosList;
	
	public GameObject bluePlayerPrefab;
	public GameObject redPlayerPrefab;
	public GameObject leftArrowImage;
	public GameObject rightArrowImage;

	public Text actionTitleText;	
	/// <summary>
	/// checkAutoBanPick uses index 0 on pick turns and index 1 on ban turns.
	/// </summary>
	public Sprite[] banPickButtonSprites;//0,绿色禁 ，1，绿色be，2，紫色选，3，紫色be
	
	public HeroRadar blueHeroRadar;
	public HeroRadar redHeroRadar;
	
	public GameObject heroLineUpEffectPrefab;
	public Transform blueHeroLineUpEffectListNode;//blue
	public Transform redHeroLineUpEffectListNode;//red
	public Transform blueHeroLineUpEffectListMoreTips;//blue
	public Transform redHeroLineUpEffectListMoreTips;//red

	
	public GameObject havePickTips;
	public Text havePickTipsText;
	public Animator havePickTipsAnimator;
	public HeroHeadBanPickList banPickList;

	public Button submitHeroButton;//选择 or ban
	public Text submitHeroText;
	public Button autoBanPickButton;//自动ban pick按钮	
	public Button showLineUpButton;//显示阵型按钮
	public GameObject autoBanPickStatusTips;
	public Button nextButton;
	
	public HeroPool heroPool;//英雄池
	
	public GameObject lineUpListNode;//阵型列表标题
	public Transform lineupScrollViewContent;//阵型详细列表
	public GameObject lineUpPrefab;
	
	public GameObject texingGO;
	public Text texingTitleText;
	public GameObject texingScrollViewContent;
	public HeroInfo texingHeroInfoOneWidget;
	
	public teamType currentTeam = teamType.blue;
	public BanPickAction currentAction;
	public BanPickInfo currentBanPickInfo;
	public List<list_player> currentPlayerObjectList;
	
	//当前玩家数据
	List<RoleAttribute> bluePlayerList = new List<RoleAttribute>();
	List<RoleAttribute> redPlayerList = new List<RoleAttribute>();
	List<list_player> bluePlayerObjectList = new List<list_player>();
	List<list_player> redPlayerObjectList = new List<list_player>();

	/// <summary>
	/// Filled once in Start with one node per HeroManage.lineUpConfig key for each team;
	/// updateLineUpEffect and triggerUnlockLineUp touch only the list of currentTeam.
	/// </summary>
	Dictionary<teamType,List<HeroLineUpEffectNode>> heroLineUpEffectList = new Dictionary<teamType, List<HeroLineUpEffectNode>> ();//阵型根节点，颜色处理，初始化


	/// <summary>
	/// 0 before the first turn; doNextTrun raises it by one per call, 1 to 16 are ban/pick steps
	/// and 17 ends the phase.
	/// </summary>
	int banPickTurn = 0;
	/// <summary>
	/// Set to 1–5 only on pick turns and left as is on ban turns; it counts which of its five picks
	/// the acting team is making.
	/// </summary>
	public int currentPlayerTurn = 1;
	/// <summary>
	/// Only ever set to true in this class, and only during a blue turn; from then on
	/// checkAutoBanPick lets the AI act for blue as well.
	/// </summary>
	public bool isAutoBanPick = false;
	
	bool isShowGuide = false;
	/// <summary>
	/// Chooses which guide branch triggerGuide follows; guideSelectAuto clears it.
	/// </summary>
	bool isShowGuideManual = false;//首次是否手动ban pick
	
	/// <summary>
	/// Written by calculateAttributePoints on a pick turn and read by triggerUnlockLineUp, so a
	/// pick preview has to run before its confirmation.
	/// </summary>
	list_player  correspondingPlayer;
	RoleHero correspondingRoleHero;
	
	int enemyTeamId = 1;

	void Start()
	{
		// Replaces the default of 1 before any name, logo or NPC roster lookup uses it.
		enemyTeamId = clubController.matchInfo.teamId; 
		//版本更新信息
		heroVersionText.text = CommonManage.getLanguage("当前游戏版本",string.Empty) + HeroManage.getHeroVersion();

		transform.SetAsLastSibling();
		//队名
		myTeamNameText.text = clubController.teamName;
		enemyTeamNameText.text = CompetitionManage.getTeamName(enemyTeamId);
		//队徽
		myTeamLogo.initWithTeamId(0);
		enemyTeamLogo.initWithTeamId(enemyTeamId);
		//玩家
		List<RoleAttribute> tempPlayerList = clubController.getMatchPlayerList(true);//赛前调整完后的列表
		int heroInfoTempInt = 0;
		foreach(RoleAttribute attribute in tempPlayerList)
		{
			bluePlayerList.Add(attribute);
			
			GameObject bluePlayerHeroInfo = Instantiate(bluePlayerPrefab)as GameObject;
			bluePlayerHeroInfo.transform.SetParent(bluePlayerPrefab.transform.parent,false);
			bluePlayerHeroInfo.transform.localPosition = playerPosList[heroInfoTempInt].transform.localPosition;
			bluePlayerHeroInfo.GetComponent<list_player>().initWithRoleAttribte(attribute);
			bluePlayerHeroInfo.GetComponent<list_player>().team = teamType.blue;
			bluePlayerHeroInfo.gameObject.SetActive(true);
			bluePlayerHeroInfo.transform.Find("TextPos").GetComponent<Text>().text = CommonManage.getBattlePosText(attribute.battlePosId);
			bluePlayerObjectList.Add(bluePlayerHeroInfo.GetComponent<list_player>());
			heroInfoTempInt ++;
			
			//事件添加
			EventTriggerListener.Get(bluePlayerHeroInfo.gameObject).onEnter = showHeroPool;
			EventTriggerListener.Get(bluePlayerHeroInfo.gameObject).onExit = unShowHeroPool;
			EventTriggerListener.Get(bluePlayerHeroInfo.gameObject).onClick = onClickShowTexing;
		}
		
		// Skipped NPC entries do not advance heroInfoTempInt, so the remaining red players fill
		// slots 5, 6, 7… without gaps.
		List<JSONNode> list = CompetitionManage.getNpcPlayerConfigListByTeamId(enemyTeamId,5);
		heroInfoTempInt = 0;
		foreach(JSONNode n in list)
		{
			if(!RoleManage.isCurrentSeasonEnemy(n,enemyTeamId))//是否是+单赛季英雄池实现的
			{
				continue;
			}
			
			RoleAttribute attribute = BaseRole.createPlayerAttribute(n);
			redPlayerList.Add(attribute);
			
			GameObject redPlayerHeroInfo = Instantiate(redPlayerPrefab)as GameObject;
			redPlayerHeroInfo.transform.SetParent(redPlayerPrefab.transform.parent,false);
			redPlayerHeroInfo.transform.localPosition = playerPosList[5 + heroInfoTempInt].transform.localPosition;
			redPlayerHeroInfo.GetComponent<list_player>().initWithRoleAttribte(attribute);
			redPlayerHeroInfo.GetComponent<list_player>().team = teamType.red;
			redPlayerHeroInfo.gameObject.SetActive(true);
			redPlayerHeroInfo.transform.Find("TextPos").GetComponent<Text>().text = CommonManage.getBattlePosText(attribute.battlePosId);
			redPlayerObjectList.Add(redPlayerHeroInfo.GetComponent<list_player>());
			heroInfoTempInt ++;		
			
			//事件添加
			EventTriggerListener.Get(redPlayerHeroInfo.gameObject).onEnter = showHeroPool;
			EventTriggerListener.Get(redPlayerHeroInfo.gameObject).onExit = unShowHeroPool;
			EventTriggerListener.Get(redPlayerHeroInfo.gameObject).onClick = onClickShowTexing;
		}



		// Both teams get their own, identically built set of nodes, so each side's effects light
		// up independently.
		List<HeroLineUpEffectNode> blue = new List<HeroLineUpEffectNode> ();
		List<HeroLineUpEffectNode> red = new List<HeroLineUpEffectNode> ();
		heroLineUpEffectList.Add (teamType.blue,blue);
		heroLineUpEffectList.Add (teamType.red,red);

		foreach(int lineId in HeroManage.lineUpConfig.Keys)
		{
			GameObject lineUpEffectObject = Instantiate(heroLineUpEffectPrefab)as GameObject;
			HeroLineUpEffectNode  lineUpNode = lineUpEffectObject.GetComponent<HeroLineUpEffectNode>();
			lineUpNode.initData(lineId,transform);
			lineUpEffectObject.transform.SetParent(blueHeroLineUpEffectListNode , false);
			blue.Add (lineUpNode);
		}
		foreach(int lineId in HeroManage.lineUpConfig.Keys)
		{
			GameObject lineUpEffectObject = Instantiate(heroLineUpEffectPrefab)as GameObject;
			HeroLineUpEffectNode  lineUpNode = lineUpEffectObject.GetComponent<HeroLineUpEffectNode>();
			lineUpNode.initData(lineId,transform);
			lineUpEffectObject.transform.SetParent(redHeroLineUpEffectListNode , false);
			red.Add (lineUpNode);
		}
		
			
		//层级
		blueHeroRadar.transform.parent.transform.SetAsLastSibling();
		redHeroRadar.transform.parent.transform.SetAsLastSibling();


		
		//初始化阵型信息
		initLineUpEffectList();
		
		//banpick系统
		HeroManage.initBanPickData(bluePlayerList,redPlayerList);
		submitHeroText.text = CommonManage.getLanguageByID ("UI_words_291"); 
		
		// The first turn starts after 0.5 s of unscaled time, so a paused time scale does not hold
		// it back.
		StartCoroutine(CommonManage.DelayToInvokeDoUnscaleTime(doNextTrun,0.5f));
		
		//强制引导
		if(GuideManage.isNotDoneGuide(38))
		{
			isShowGuide = true;
			isShowGuideManual = true;
			GuideManage.showGuideById(38);			
			GuideManage.setBanPickCallBack(guideSelectAuto);//强制曲global中清空
		}
	}
	
	/// <summary>
	/// Guide callback: clearing the manual flag switches triggerGuide to its short branch before
	/// auto mode is turned on for the current turn.
	/// </summary>
	void guideSelectAuto()
	{
		isShowGuideManual = false;
		onClickAutoBanPickButton();//手动设置，
	}
	//next
	public void doNextTrun()
	{
		// triggerGuide runs before the end check so the guide for turn 17 can still appear.
		banPickTurn ++;
		triggerGuide();
		if(banPickTurn == 17)//结束
		{
			endBanPick();
			return;
		}
		// Schedule: bans B R B R (turns 1–4), picks B R R B B R (5–10), bans R B (11–12), picks R
		// B B R (13–16). Each team bans three times and picks five, with currentPlayerTurn
		// counting its own picks, e.g. red's turns 6, 7, 10, 13, 16 give 1 to 5.
		switch(banPickTurn)
		{
		case 1:
			currentTeam = teamType.blue;
			currentAction = BanPickAction.Ban;
			break;
		case 2:
			currentTeam = teamType.red;
			currentAction = BanPickAction.Ban;
			break;
		case 3:
			currentTeam = teamType.blue;
			currentAction = BanPickAction.Ban;
			break;
		case 4:
			currentTeam = teamType.red;
			currentAction = BanPickAction.Ban;
			break;
		case 5:
			currentTeam = teamType.blue;
			currentAction = BanPickAction.Pick;
			currentPlayerTurn = 1;
			break;
		case 6:
			currentTeam = teamType.red;
			currentAction = BanPickAction.Pick;
			currentPlayerTurn = 1;
			break;
		case 7:
			currentTeam = teamType.red;
			currentAction = BanPickAction.Pick;
			currentPlayerTurn = 2;
			break;
		case 8:
			currentTeam = teamType.blue;
			currentAction = BanPickAction.Pick;
			currentPlayerTurn = 2;
			break;
		case 9:
			currentTeam = teamType.blue;
			currentAction = BanPickAction.Pick;
			currentPlayerTurn = 3;
			break;
		case 10:
			currentTeam = teamType.red;
			currentAction = BanPickAction.Pick;
			currentPlayerTurn = 3;
			break;
		case 11:
			currentTeam = teamType.red;
			currentAction = BanPickAction.Ban;
			break;
		case 12:
			currentTeam = teamType.blue;
			currentAction = BanPickAction.Ban;
			break;
		case 13:
			currentTeam = teamType.red;
			currentAction = BanPickAction.Pick;
			currentPlayerTurn = 4;
			break;
		case 14:
			currentTeam = teamType.blue;
			currentAction = BanPickAction.Pick;
			currentPlayerTurn = 4;
			break;
		case 15:
			currentTeam = teamType.blue;
			currentAction = BanPickAction.Pick;
			currentPlayerTurn = 5;
			break;
		case 16:
			currentTeam = teamType.red;
			currentAction = BanPickAction.Pick;
			currentPlayerTurn = 5;
			break;
		}
		// These choices steer later calls: calculateAttributePoints, triggerUnlockLineUp and
		// checkAutoBanPick all work on currentBanPickInfo and currentPlayerObjectList.
		if(currentTeam == teamType.blue)
		{
			currentBanPickInfo = HeroManage.blueBanPickInfo;
			currentPlayerObjectList = bluePlayerObjectList;
			leftArrowImage.gameObject.SetActive(true);
			rightArrowImage.gameObject.SetActive(false);
		}
		else
		{
			currentBanPickInfo = HeroManage.redBanPickInfo;
			currentPlayerObjectList = redPlayerObjectList;
			leftArrowImage.gameObject.SetActive(false);
			rightArrowImage.gameObject.SetActive(true);
		}
		//action文字，动画
		setActionString();
		//是否自动ban，或者选择 			
		checkAutoBanPick();
	}
	//文字
	void setActionString()
	{
		// Starts with the blue-ban key, then the team/action checks replace it, so each of the
		// four turn kinds ends with its own text key.
		string toT = "UI_words_278";//蓝方ban 
		if(currentTeam == teamType.blue && currentAction == BanPickAction.Pick)//蓝方选
		{
			toT = "UI_words_279";
		}
		else
		{
			if(currentTeam == teamType.blue && currentAction == BanPickAction.Ban)//蓝方ban
			{
				toT = "UI_words_278";
			}
		}
		
		if(currentTeam == teamType.red && currentAction == BanPickAction.Pick)//红方选
		{
			toT = "UI_words_286";
		}
		else
		{
			if(currentTeam == teamType.red && currentAction == BanPickAction.Ban)//红方ban
			{
				toT = "UI_words_285";
			}
		}
		
		actionTitleText.text = CommonManage.getLanguageByID(toT);
		
		//动画
		transform.Find("root/top").GetComponent<Animator>().Play("HeroSelectActionTitle" , 0 , 0);
	}
	
	/// <summary>
	/// The turn moves forward at once, so any code that runs after this call sees the next turn's
	/// team and action.
	/// </summary>
	public void doBanPick(heroStatus hs)//ban or pick
	{
		//上半部顶队ban逻辑,底部逻辑，均先执行
		doNextTrun();
	
		
		StartCoroutine(CommonManage.DelayToInvokeDoUnscaleTime(
			delegate(){				
				
				if(currentAction == BanPickAction.Pick)
				{
				}
			}
		,0.5f));
	}	
	/// <summary>
	/// Only acts on pick turns. It looks for the current team's player whose hero list holds the
	/// chosen hero (the last match wins), so that hero must belong to one of those players. It
	/// hides the head image on every player not yet confirmed and shows the preview on the matching
	/// one.
	/// </summary>
	public void calculateAttributePoints(heroStatus choiceHeroStatus)//更新界面
	{
		//找到正确的,隐藏其他的hero（因为遍历），获取正确的
		if(currentAction == BanPickAction.Pick)//choice
		{
			
			foreach(list_player playerObj in currentPlayerObjectList)
			{
				foreach(RoleHero hero in playerObj.attribute.getAllHeroList())
				{
					if(hero.heroId == choiceHeroStatus.heroId)
					{
						correspondingPlayer = playerObj;
						correspondingRoleHero = hero;
					}
				}
				//隐藏其他的
				if(!playerObj.GetComponent<HeroInfo>().isSubmitSelected)//临时图
				{
					playerObj.transform.Find("hero").gameObject.SetActive(false);
				}
			}
			// If no player owns the chosen hero, correspondingPlayer still holds the previous
			// pick's player, or is null on the first pick.
			correspondingPlayer.transform.Find("hero").gameObject.SetActive(true);
			correspondingPlayer.GetComponent<HeroInfo>().initData(correspondingRoleHero);

			correspondingPlayer.GetComponent<HeroInfo>().moveHeadImageToSuitableY();//调整到合适的高度				
		}
		else
		{
			return;
		}

		//根据当前选择英雄的ID，将属性相加显示在属性图上.颜色统一。此处处理选择队伍
		HeroRadar heroRadar;
		if(currentTeam == teamType.blue)
		{
			heroRadar = blueHeroRadar;
		}
		else
		{
			heroRadar = redHeroRadar;
		}

		// Attribute keys must be 1–5 and are stored at key-1. Example: confirmed picks give {1:3,
		// 2:5} and the previewed hero gives {1:2}, so the sum is [5,5,0,0,0].
		float[] attributeValues = new float[5]{0,0,0,0,0};
		List<int> heroList = new List<int>();
		
		// Only heroes already in pickHeroList are summed here; the previewed hero is added in the
		// next loop.
		foreach(heroStatus hero in currentBanPickInfo.pickHeroList)
		{
			foreach(KeyValuePair<int,int> pair in hero.getAttributeList())
			{
				attributeValues[pair.Key-1] += pair.Value;
			}
			heroList.Add(hero.heroId);
		}
		//最后一个，再加上
		foreach(KeyValuePair<int,int> pair in choiceHeroStatus.getAttributeList())
		{
			attributeValues[pair.Key-1] += pair.Value;
			heroList.Add(choiceHeroStatus.heroId);
		}

		//属性加成
		updateLineUpEffect(attributeValues,heroList);
		
		heroRadar.updateData(attributeValues);
	}

	//更新属性加成
	public void updateLineUpEffect(float[] values,List<int> heroList)//子父节点的属性集合 
	{		
		// The first updateStatus call feeds the summed attributes and the second the hero IDs with
		// lock=false, so nodes can open but not lock. Active nodes are counted after both calls:
		// five or more show the current team's "more" tip, and four or fewer hide it.
		int enableGOCount = 0;
		foreach (HeroLineUpEffectNode heroLineUpNode in heroLineUpEffectList[currentTeam])
		{	
			heroLineUpNode.updateStatus (values);

			heroLineUpNode.updateStatus (heroList, false);//只打开，不锁定，关闭会延后
			if(heroLineUpNode.gameObject.activeSelf)
			{
				enableGOCount ++;
			}
		}
		if(enableGOCount > 4)
		{
			if(currentTeam == teamType.blue)
				blueHeroLineUpEffectListMoreTips.gameObject.SetActive (true);
			else
				redHeroLineUpEffectListMoreTips.gameObject.SetActive (true);
		}
		else
		{
			if(currentTeam == teamType.blue)
			{
				blueHeroLineUpEffectListMoreTips.gameObject.SetActive (false);
			}
			else
			{
				redHeroLineUpEffectListMoreTips.gameObject.SetActive (false);
			}
		}
	}	

	//点击确定时调用
	public void triggerUnlockLineUp ()
	{
		// Uses only confirmed picks, not the preview hero, so the locked state matches what
		// pickHeroList holds.
		List<int> heroList = new List<int>();
		foreach(heroStatus hero in currentBanPickInfo.pickHeroList)
		{
			heroList.Add(hero.heroId);
		}
		foreach (HeroLineUpEffectNode heroLineUpNode in heroLineUpEffectList[currentTeam])
		{	
			// With lock=true the node can lock itself open; when updateStatus returns true, the
			// unlocked line-up list is rebuilt from scratch.
			bool isSameNode = heroLineUpNode.updateStatus (heroList, true);//打开并锁定，关闭会锁定住
			if(isSameNode){
				updateLineUpEffectList();//更新右上角的列表
			}
		}

		// Plays the confirm animation on the player set by the latest calculateAttributePoints.
		// Setting isSubmitSelected keeps later previews from hiding this player's head.
		if(currentAction == BanPickAction.Pick)//手动锁
		{
			if(currentTeam == 0)
			{
				correspondingPlayer.GetComponent<Animator>().Play("HeroSelect1_2",0,0);
				correspondingPlayer.GetComponent<HeroInfo>().isSubmitSelected = true;//只有点选择才为true
			}
			else
			{
				correspondingPlayer.GetComponent<Animator>().Play("HeroSelect2_2",0,0);
				correspondingPlayer.GetComponent<HeroInfo>().isSubmitSelected = true;//只有点选择才为true
			}
		}
	}

	//显示阵型详细信息
	public void showLineUpEffectTips(GameObject tips,HeroLineUpEffectNode heroLineUpNode)
	{
		tips.gameObject.SetActive(true);
		// Places the tip 60 units above the node in the node's local space.
		tips.transform.localPosition = heroLineUpNode.transform.localPosition + new Vector3(0,60,0);
		JSONNode node = heroLineUpNode.node;
		// When proficiency_effcet is 1, s1 to s3 are shown as percentages, e.g. 0.05 becomes "5%".
		if(node["proficiency_effcet"].AsInt == 1)//相同英雄池有加层
		{
			tips.transform.Find("ProficiencyNode").gameObject.SetActive(true);
			tips.transform.Find("ProficiencyNode/Text1").GetComponent<Text>().text = node["s1"].AsFloat* 100f + "%";
			tips.transform.Find("ProficiencyNode/Text2").GetComponent<Text>().text = node["s2"].AsFloat* 100f + "%";
			tips.transform.Find("ProficiencyNode/Text3").GetComponent<Text>().text = node["s3"].AsFloat* 100f + "%";
		}
		else
		{
			tips.transform.Find("ProficiencyNode").gameObject.SetActive(false);
		}
		tips.transform.Find("Text").GetComponent<Text>().text = HeroManage.getLineUpEffectDesc(node);
	}	
	public void unShowLineUpEffectTips(GameObject tips)
	{
		tips.gameObject.SetActive(false);
	}	

	//ban pick
	public void checkAutoBanPick()
	{
		// A manual blue turn only sets up the button and waits. Red turns, and every blue turn
		// once auto mode is on, choose a hero from the team's BanPickInfo and click it through
		// banPickList. The turn moves on when doBanPick next calls doNextTrun.
		if(currentTeam == teamType.blue && !isAutoBanPick)//红色不能选择
		{
			submitHeroButton.gameObject.SetActive(true);
			autoBanPickButton.gameObject.SetActive(true);
			if(currentAction == BanPickAction.Pick)
			{
				submitHeroText.text = CommonManage.getLanguageByID("UI_words_282");//选择
				submitHeroButton.GetComponent<Image>().sprite = banPickButtonSprites[0];
			}
			else if(currentAction ==BanPickAction.Ban)
			{
				submitHeroText.text = CommonManage.getLanguageByID("UI_words_291");//禁用
				submitHeroButton.GetComponent<Image>().sprite = banPickButtonSprites[1];
			}
		}
		else//红色，AI操作
		{
			// For blue in auto mode the buttons were already hidden by onClickAutoBanPickButton.
			if(currentTeam == teamType.red)
			{
				submitHeroButton.gameObject.SetActive(false);
				autoBanPickButton.gameObject.SetActive(false);
			}
			heroStatus hs;
			if(currentAction ==BanPickAction.Ban)
			{
				hs = currentBanPickInfo.autoSelectBanHero();
			}
			else
			{
				hs = currentBanPickInfo.autoSelectPickHero();
			}
			banPickList.autoSelectHeroAndClick(hs);	
		}
	}	

	
	/// <summary>
	/// In the manual branch guides are shown only while auto mode is off, at turns 5, 8, 12, 14 and
	/// 17. The other branch shows only the closing guide at turn 17.
	/// </summary>
	void triggerGuide()//强制引导
	{
		if(isShowGuide)
		{			
			if(isShowGuideManual)//强制选auto
			{				
				if(isAutoBanPick)//手动才显示
				{
					return;
				}
				switch(banPickTurn)
				{
				case 4:
					break;
				case 5:
					GuideManage.showGuideById(42);	break;//禁用
				case 6:
					break;
				case 7:
					break;
				case 8:
					GuideManage.showGuideById(43);	break;//选择
					
				case 12:
					GuideManage.showGuideById(44);	break; //禁用
				case 14:
					GuideManage.showGuideById(45);	break;//选择
				case 17:
					GuideManage.showGuideById(46);	break;//结束
				default:		break;
				}
			}
			else//强制走完流程。
			{
				switch(banPickTurn)
				{
				case 17:
					GuideManage.showGuideById(47);	break;//结束
				}
				
			}
		}
	}
	
	public void onClickAutoBanPickButton()
	{
		// Ignored on red turns and when auto mode is already on; otherwise it hides the manual
		// controls and calls checkAutoBanPick so the AI also resolves the current blue turn.
		if(currentTeam == teamType.blue && !isAutoBanPick)//禁用
		{
			isAutoBanPick = true;
			autoBanPickButton.gameObject.SetActive(false);
			submitHeroButton.gameObject.SetActive(false);
			autoBanPickStatusTips.SetActive(true);			
			
			checkAutoBanPick();
		}
	}
	
	//初始化阵型条件显示 （锁定）
	public void initLineUpEffectList()
	{
		// Rows are numbered from 1 in the order getUnlockLineUpList returns them.
		int tempInt = 1;
		foreach(JSONNode node in HeroManage.getUnlockLineUpList())
		{
			GameObject heroLineUp = Instantiate(lineUpPrefab) as GameObject;
			heroLineUp.transform.SetParent(lineupScrollViewContent,false);
			HeroLineUp heroLineUpLogic = heroLineUp.GetComponent<HeroLineUp>();
			heroLineUpLogic.initData(node["lineup_id"].AsInt,tempInt);
			tempInt ++;
		}
	}	
	//更新阵型条件显示
	public void updateLineUpEffectList()
	{
		//清空所有的list，在重新加载
		CommonManage.removeAllChild(lineupScrollViewContent.gameObject);

		int tempInt = 1;
		foreach(JSONNode node in HeroManage.getUnlockLineUpList())
		{
			GameObject heroLineUp = Instantiate(lineUpPrefab) as GameObject;
			heroLineUp.transform.SetParent(lineupScrollViewContent,false);
			HeroLineUp heroLineUpLogic = heroLineUp.GetComponent<HeroLineUp>();
			heroLineUpLogic.initData(node["lineup_id"].AsInt,tempInt);
			tempInt ++;
		}
	}
	public void onClickShowLineUp()//点击事件
	{		
		lineUpListNode.SetActive(true);
	}	
	public void unShowLineUp()
	{
		lineUpListNode.SetActive(false);
	}	
	

	
	/// <summary>
	/// Control widgets are hidden at once. Reordering and saving follow after 1 s of unscaled time,
	/// and the next button after 2 s, so it appears only once the data has been saved.
	/// </summary>
	public void endBanPick()//结束
	{
		actionTitleText.text = CommonManage.getLanguageByID("UI_words_465");	
		leftArrowImage.SetActive(false);
		rightArrowImage.SetActive(false);
		submitHeroButton.gameObject.SetActive(false);
		autoBanPickButton.gameObject.SetActive(false);
		autoBanPickStatusTips.gameObject.SetActive(false);
		showLineUpButton.gameObject.SetActive(false);

		//英雄阵型排序（动画）
		StartCoroutine(CommonManage.DelayToInvokeDoUnscaleTime(
			delegate(){	
				resetPlayerHeroListOrder();
				//保存英雄属性
				saveHeroSelectInfo();
			}
		,1.0f));
		
		//退出按钮
		StartCoroutine(CommonManage.DelayToInvokeDoUnscaleTime(
			delegate(){
				nextButton.gameObject.SetActive(true);				
			}
		,2.0f));
	}
	/// <summary>
	/// Maps each picked hero's battle position to its RoleHero, then gives every player the hero
	/// whose position equals the player's battlePosId. Example: if the player at position A picked
	/// a position-B hero, that hero moves to the position-B player. Two picks of one team sharing a
	/// position make Add throw, and a player whose position has no hero makes the lookup throw.
	/// </summary>
	void resetPlayerHeroListOrder()
	{
		Dictionary<string,RoleHero> blueSaveDic = new Dictionary<string, RoleHero> ();
		Dictionary<string,RoleHero> redSaveDic = new Dictionary<string, RoleHero> ();
		
		foreach(list_player p in bluePlayerObjectList)
		{	
			blueSaveDic.Add(HeroManage.getHeroBattlePos(p.GetComponent<HeroInfo>().heroStatus.heroId),p.GetComponent<HeroInfo>().roleHero);					
		}	
		foreach(list_player p in redPlayerObjectList)
		{
			redSaveDic.Add(HeroManage.getHeroBattlePos(p.GetComponent<HeroInfo>().heroStatus.heroId),p.GetComponent<HeroInfo>().roleHero);
		}	
		
		//排序
		foreach(list_player p in bluePlayerObjectList)
		{			
			p.GetComponent<HeroInfo>().initData(blueSaveDic[p.attribute.battlePosId]);			
			p.GetComponent<Animator>().Play("HeroSelect1_2",0,0);
		}			
		foreach(list_player p in redPlayerObjectList)
		{			
			p.GetComponent<HeroInfo>().initData(redSaveDic[p.attribute.battlePosId]);
			p.GetComponent<Animator>().Play("HeroSelect2_2",0,0);
		}		
	}
	/// <summary>
	/// List suffix 0 holds blue and suffix 1 holds red. Heroes are saved in player-object order
	/// after resetPlayerHeroListOrder, so each player's saved hero matches their battle position.
	/// </summary>
	void saveHeroSelectInfo()
	{
		//保存到本地数据
		
		clubController.matchInfo.heroList0.Clear();
		clubController.matchInfo.heroList1.Clear();
		clubController.matchInfo.banHeroList0.Clear();
		clubController.matchInfo.banHeroList1.Clear();

		foreach(list_player p in bluePlayerObjectList)
		{
			clubController.matchInfo.heroList0.Add(p.GetComponent<HeroInfo>().roleHero);
		}
		foreach(list_player p in redPlayerObjectList)
		{
			clubController.matchInfo.heroList1.Add(p.GetComponent<HeroInfo>().roleHero);
		}
		foreach(heroStatus hs in HeroManage.blueBanPickInfo.banHeroList)
		{
			clubController.matchInfo.banHeroList0.Add(hs.heroId);
		}	
		foreach(heroStatus hs in HeroManage.redBanPickInfo.banHeroList)
		{
			clubController.matchInfo.banHeroList1.Add(hs.heroId);
		}
		// Called after all four lists are filled, so it reads the final picks and bans.
		CompetitionManage.updateHeroLineUpAddition ();
	}

	
	//英雄池的相关查看信息
	public void showHeroPool(GameObject go, PointerEventData eventData)
	{		
		list_player tempList = go.GetComponent<list_player>();
		RoleAttribute tempAttribute = tempList.attribute;
		// Blue players open the pool on the left and red players on the right, 40 units below the
		// hovered widget.
		LeftOrRight tempLorR = LeftOrRight.left;
		if(tempList.team == teamType.red)
		{
			tempLorR = LeftOrRight.right;
		}
		heroPool.show(tempAttribute,tempLorR,go.transform.localPosition.y - 40);

		go.transform.Find("info (1)").gameObject.SetActive(true);
		go.transform.Find("info (1)").GetComponent<Animator>().Play("HeroPoolicon1");
	}
	public void unShowHeroPool(GameObject go, PointerEventData eventData)
	{
		// Hides the shared pool panel no matter which player opened it.
		heroPool.gameObject.SetActive(false);
		go.transform.Find("info (1)").gameObject.SetActive(false);
	}
	
	//特性查看
	public void onClickShowTexing(GameObject go, PointerEventData eventData)
	{
		RoleAttribute tempAttribute = go.GetComponent<list_player>().attribute;
		showTexing(tempAttribute);
	}
	public void showTexing(RoleAttribute attribute)
	{
		texingGO.SetActive (true);
		texingTitleText.text = attribute.nickname + CommonManage.getLanguageByID("UI_words_594");;
		
		
		// Old widgets are removed first so a second click does not add the same heroes again.
		CommonManage.removeAllChild(texingScrollViewContent);
		foreach(RoleHero h in attribute.getUnlockHeroList())//只显示可用英雄池的技能，统一英雄池了
		{
			HeroInfo heroInfo = Instantiate(texingHeroInfoOneWidget) as HeroInfo;//初始化前必须显示
			heroInfo.gameObject.SetActive(true);
			heroInfo.initData(h);			
			heroInfo.transform.SetParent( texingScrollViewContent.transform,false);
			
			//是否添加精准率
			heroInfo.showProficiencyStatistics(attribute);
		}		
		// Resets the scroll content to y = -500 each time the panel opens.
		texingScrollViewContent.transform.localPosition = new Vector3 (0, -500 , 0);
	}
	
	public void unShowTexing()
	{
		texingGO.SetActive(false);
	}
	
	
	
}
