using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using LitJson;
using System;
using DG.Tweening;
using Spine.Unity;

public class ClubController : MonoBehaviour {

    // 测试的一些必要代码写这
    #region 
    //测试立刻战斗的开关
    public static bool testImmediatelyMatch = false;
    //测试立刻杯赛战斗开关
    public static bool testImmediatelyCupMatch = false;
    //测试立刻战斗开关
    public static bool testImmediatelyBattle = false;
    //立刻升级房间
    public static bool testImmediatelyRoomUpLevel = false;
    //房间可以立刻升级
    public static bool testRoomCanImmediateUpLevel = false;
    //解锁所有的房间相关
    public static bool testAllRoomUnlock = false;
    //给室友加5个角色
    public static bool testAddSomeRoles = false;
    //解锁所有的选手
    public static bool testAllPlayerUnlock = false;
    //解锁所有的职员
    public static bool testAllStaffUnlock = false;
    //解锁所有的赞助商
    public static bool testAllSponsorUnlock = false;
    //解锁所有的网络直播
    public static bool testAllWebcastUnlock = false;
    //解锁所有的杯赛
    public static bool testAllCupMatchUnlock = false;
    //解锁所有的特训
    public static bool testAllSpecialTrainingUnlock = false;
    //解锁所有的战术
    public static bool testAllTacticUnlock = false;
    //解锁所有的装备
    public static bool testAllEquipmentUnlock = false;
    //屏蔽粉丝礼物的显示
    public static bool testNotShowFansGift = false;
    //是否开debug存档功能,正式版打包的时候需要设置false
    public static bool testDebugSaveFile = false;
    //是否开debug模式功能,正式版打包的时候需要设置false
    public static bool testDebugOpen = false;
    //是否将所有存档改为新存档
    public static bool testNewArchive = false;
    //不进入战斗
    public static bool testNoFormalBattle = false;
    //开启引导测试
    public static bool testOpenGuide = true;
    //全服榜寄存器
    public static int testLeagueMatchIdUnlock = 0;
    //初始资源倍数
    public static int initResMultiple = 1;
    //初始开局日期
    public static int initStartDay = 1;
    //玩家知晓隐藏属性
    public static bool roleTriggerRandomEvent = false;

    public static bool testSkipMatchFans = false;
    #endregion

    //测试打开所有系统
    public static bool testAllSystemOpen = false;

    //敌方难度
    public static Dictionary<string, float> enemyPlayerDifficulty = new Dictionary<string, float>();
    //敌方
    public static Dictionary<int, float> enemyPlayerIdDifficulty = new Dictionary<int, float>();

    //检测外设商店解锁
    public static bool isOpenPeripheralShop = false;

    public static float timeScale = 1;
    //每小时用的时间
    public static float eachHourTime = 6f;
    //每年天数
    public static int eachSeasonDays = 35;
    //每个周期过的时间
    public static float eachCountTime = 0.1f;
    //小时训练经验
    public static float eachHourTrainExp = 5f;

    private GameObject manSpine;
    private GameObject womanSpine;

    public TouchController touchController;
    public UIController uiController;
    public static ClubController singleton;

    public static Dictionary<int, SpriteRenderer> roomBackWall = new Dictionary<int, SpriteRenderer>();

    public static Dictionary<int, string> rooid2res = new Dictionary<int, string>();

    public static List<GameObject> doorList;

    public static List<GameObject> trainPosList;
    public static List<GameObject> officePosList;
    public static List<Transform> poolTablePosList;
    public static List<Transform> meetingRoomTransformList;
    public static List<Transform> guidanceTransformList;
    public static List<Transform> tvgameTransformList;
    public static List<Transform> treadmillTransformList;
    public static List<Transform> dumbbellTransformList;
    public static List<Transform> bedTransformList;

    public static GameObject treadmillObject1;
    public static GameObject treadmillObject2;
    public static GameObject ps4Object;
    public static GameObject dartsMachineObject;
    public static GameObject poolTableObject;

    public static Transform boxingTransform;
    public static SkeletonAnimation sandbagsObject;

    public static List<GameObject> bedList1 = new List<GameObject>();
    public static List<GameObject> bedList2 = new List<GameObject>();

    public static Transform dartsTransform;
    public static SkeletonAnimation dartsObject;

    public static Transform busTransform;
    public static Animator busObject;
    public static Transform outRoomTransform;

    public static team_logo3d team_logo3d;

    public static GameObject mainClubRoom;

    public string teamName = "MY TEAM";
    public int teamSeason = 8;
    public int teamId = 0;
    public TeamLogoData teamLogoData;
    public string saveTime = "";

	public int leagueMatchSignUpCD = 0;
	public int lastRandomShopDay = 0;
    public int randomEventDayCD = 0;

    public int roleid = 1;
    // 国服的游戏版本 1的时候开通常规版本，2的时候开周期机制
    public int heroVersion;

    public static int timeStart = 8;
    public static int timeNight = 18;
    public static int timeEnd = 24;
    public static int attributeMax = 1000;
    public static int playerLevelMax = 30;

    public int overspendpProtectTime = 0;

    public int archiveId = 0;

    public static int championshipLeagueMatchId = 4;
    public static int championshipLeagueMatchSecondId = 42;

    public static float burstMultiple = 1.5f;

    public static int onePlayerHaveHeroMax = 7;

    public timeEvent randomEventTime;

    public int Professional;
    public int Reputation;
    public int Fans;
    public int salaryCap = 0;

    public int Day = 1;
    public int Season = 1;
    public int time = 10;
	public int minute = 0;
	public float nowSeconds = 0f;

	public int refreshAimsCount = 1;
	public int giveAims2Count;

    public int doneAims1Count = 0;

    public float staffWorkTimeReduce = 0f;
    public int winChampionshipDay = 0;

    public List<int> businessActivitiesRoleList = new List<int>();
    public List<int> currentBusinessActivitiesRoleList = new List<int>();
    public int businessActivityId = 0;
    public int lastSponsorId = 1;

    public int lastCommunicatePlayerId = 0;
    public RoleHabit lastCommunicateHabit;
    public RoleHabit currentCommunicateHabit;
    public int lastTeamContactPlayerId = 0;
    public int lastUpgradeTalentPlayerId = 0;
    public int lastUpgradeTalentMasterId = 0;
    public int lastTrainHeroPlayerId = 0;
    public int lastSpecialTrainingId = 3;

    public List<int> lastSpecialTrainingRoleList = new List<int>();
    public List<int> currentSpecialTrainingRoleList = new List<int>();
    public int lastTacticId = 1;
    public int managerSkillPoint = 0;
    public int houseLevel = 1;
    public int leagueMatchLevel = 0;
    public int simulationTeamId = 0;
    public int gameDifficulty = 0;
    public int clientVersion = 1;

    public List<itemTypeCount> itemList = new List<itemTypeCount>();
    public List<RoleAttribute> playerList = new List<RoleAttribute>();
    public List<RoleStaffType> deskList = new List<RoleStaffType>();
    // playerdesklist中保存的是action[当前角色id,同roleAttribute trainpostId],list的posId对应训练坑的编号
    public List<int> playerDeskList = new List<int>();
    public List<RoleAttribute> staffList = new List<RoleAttribute>();
    public List<RoleAttribute> marketPlayerList = new List<RoleAttribute>();
    public List<sponsor_config> sponsorList = new List<sponsor_config>();
    public List<tactic_info> tacticList = new List<tactic_info>();
    public List<aims_config> aimsList = new List<aims_config>();
    public List<unlockConfig> unlockList = new List<unlockConfig>();
    public List<RoomConfig> roomList = new List<RoomConfig>();
    public List<marketStaffConfig> marketStaffList = new List<marketStaffConfig>();
    public List<matchInformation> matchList = new List<matchInformation>();
    public List<int> activityEquipmentList = new List<int>();
    public List<int> doneGuideList = new List<int>();
    public List<unlockLetter> unlockLetterList = new List<unlockLetter>();
    public List<reportData> reportList = new List<reportData>();
    public List<redPoint> redPointList = new List<redPoint>();
    public List<heroStatus> allHeroIdList = new List<heroStatus>();
    public List<teamInformation> otherTeamList = new List<teamInformation>();
    public string leagueSecondMatch39 = "";
    public string leagueSecondMatch40 = "";
    public string leagueSecondMatch41 = "";
    public string leagueSecondMatch42 = "";
    public List<leaderBoardInfo> leaderBoardList = new List<leaderBoardInfo>();
    public List<int> unlockLineUpList = new List<int>();
    public List<int> managerSkillActivateList = new List<int>();
    public List<int> activityReceivedList = new List<int>();
    public List<RoleUpgradeTalent> roleUpgradeTalentList = new List<RoleUpgradeTalent>();
    public List<int> lastHabitTypeList = new List<int>();
    public string lastRandomChatStr = "";
    public int signupId = 1;
    public List<shopRandomItem> randomShopList = new List<shopRandomItem>();
    public List<int> onceManagerSkillTipList = new List<int>();

    public List<int> randomEventList = new List<int>();
    public List<int> randomEventCancelList = new List<int>();

    public float battleSpeedUp = 5;
    public bool battleMidPushAI = true;

    public int maxStaffCount = 6;
    public int maxPlayerCount = 12;

    RoleAnimation willWorkStaff;

    public int Money{
        get{return ItemManage.getItemCount(3, itemType.res);}
    }
    public int OrganizationAbility{
        get{return ItemManage.getItemCount(4, itemType.res);}
    }
    public int GuideAbility{
        get{return ItemManage.getItemCount(5, itemType.res);}
    }
    public int ManageAbility{
        get{return ItemManage.getItemCount(6, itemType.res);}
    }

    [NonSerialized]
    public matchInformation matchInfo;
    [NonSerialized]
    public matchInformation yesterdayMatch;

    public List<RoleAnimation> roleList;

    private void doTest(){
        if(enemyPlayerDifficulty.Count == 0)
        {
            enemyPlayerDifficulty.Add("TOP",0f);
            enemyPlayerDifficulty.Add("JUN",0f);
            enemyPlayerDifficulty.Add("MID",0f);
            enemyPlayerDifficulty.Add("ADC",0f);
            enemyPlayerDifficulty.Add("SUP",0f);
        }

        enemyPlayerIdDifficulty.Clear();
        if (testImmediatelyMatch){
            CompetitionManage.signupLeagueMatch(1, 0);
            Day = 3;
        }else if(testImmediatelyCupMatch){
            CompetitionManage.signupCupMatch(5, 0);
            Day = 2;
        }
    }
    // 兼容旧存档,将旧存档中的一些数据与新版做转化
    private void compatOldArchive(){
        // 打开房间以后跳过指引
        if (RoomManage.getRoomLevel(1) >= 2 && GuideManage.isNotDoneGuide(49)) {
            GuideManage.finishGuide(49);
        }
        if (RoomManage.getRoomLevel(9) >= 2 && GuideManage.isNotDoneGuide(51)) {
            GuideManage.finishGuide(51);
        }
        foreach (var item in CompetitionManage.matchConfig){
            // 判断比赛是否解锁,已解锁则解锁相关文案
            if(item.Value["Unlock"].ToString() != "0" && UnlockManage.isUnlockedByString(item.Value["Unlock"]))
                TipsManage.addUnlockLetter(unlockType.Match, item.Value["match_id"].AsInt);
        }
        if (leagueSecondMatch39 == "")
            CompetitionManage.setLeagueMatchTeamListStrByTeamId(39, CompetitionManage.createRandomSecondLeagueMatchTeamId(39));
        if (leagueSecondMatch40 == "")
            CompetitionManage.setLeagueMatchTeamListStrByTeamId(40, CompetitionManage.createRandomSecondLeagueMatchTeamId(40));
        if (leagueSecondMatch41 == "")
            CompetitionManage.setLeagueMatchTeamListStrByTeamId(41, CompetitionManage.createRandomSecondLeagueMatchTeamId(41));
        if (leagueSecondMatch42 == "")
            CompetitionManage.setLeagueMatchTeamListStrByTeamId(42, CompetitionManage.createRandomSecondLeagueMatchTeamId(42));
        // 第二联赛活动解锁后打开指引
        unlockConfig unlockSecondeMatch = UnlockManage.getUnlock(11);
        foreach (int matchId in unlockSecondeMatch.unLockList)
        {
            UnlockManage.addUnlockValue(43, matchId);
            int id = CompetitionManage.getLeagueSecondMatchId(matchId);
            if (id > 0) {
                TipsManage.addUnlockLetter(unlockType.Match, id, 1);
            }
            if (matchId == 1 && GuideManage.isNotDoneGuide(52))
            {
                GuideManage.finishGuide(52);
            }    
        }
        // 补全缺少的其他战队数据
        List<int> doneTeamIdList = CompetitionManage.getOtherTeamList();
        foreach (JSONNode item in CompetitionManage.teamConfig.Values){
            int teamId = item["team_id"].AsInt;
            if (teamId < 1000 && !doneTeamIdList.Contains(teamId))
            {
                var info = new teamInformation();
                info.id = teamId;
                otherTeamList.Add(info);
            }
        }
    }

    private void Awake()
    {
        //定制想打开的系统
        if(testAllSystemOpen && ArchiveController.archiveId == 3)
        {
            testAllRoomUnlock = true; //房间解锁
            testAddSomeRoles = true; //给室友加5个角色
            testAllPlayerUnlock = true; //解锁选手
            testAllStaffUnlock = true; //解锁职员
            testAllSponsorUnlock = true;//赞助商
            testAllWebcastUnlock = true;//网络直播
            testAllCupMatchUnlock = true; //杯赛解锁
            testAllSpecialTrainingUnlock = true;//解锁特训功能
            testAllTacticUnlock = true;//战术解锁
            testOpenGuide = false; //关闭新手引导 
            if (managerSkillPoint < 100)
                managerSkillPoint = 100; //战队管理学习点
        }
        else
        {
            ConfigManage.setTestOption();
        }

        uiController.showNode(UI_NODE.UI_Top);
        uiController.showNode(UI_NODE.UI_Menu);
        uiController.showNode(UI_NODE.UI_CountDown);
    }

    void Start()
    {
        if(ConfigManage.isSimulationMatch){
            houseLevel = 3;
            addPlayerDesk();
        }

        Time.timeScale = timeScale;
        eachHourTrainExp = ConfigManage.otherNode["hour_exp_base"].AsInt;
        Reputation = ConfigManage.otherNode["base_reputation"].AsInt;
        Professional = ConfigManage.otherNode["base_professional"].AsInt;
        Fans = ConfigManage.otherNode["base_fans"].AsInt;

        salaryCap = ConfigManage.otherNode["base_salary_cap"].AsInt;

        Day = initStartDay;
        timeStop = true;
        heroVersion = 1;
        battleSpeedUp = 5f;
        leagueMatchLevel = 0;
        giveAims2Count = UnityEngine.Random.Range(4,9);
        singleton = this;
        initClubInfo();

        touchController = GameObject.Find("Controller").GetComponent<TouchController>();
        uiController = GameObject.Find("Controller").GetComponent<UIController>();
        uiController.uitop.updateAttributeShow();

        doTest();
        if(ConfigManage.isSimulationMatch)
        {
            uiController.uitop.gameObject.SetActive(false);
            uiController.uimenu.gameObject.SetActive(false);
            mainClubRoom.SetActive(false);
        }
        StartCoroutine(CommonManage.DelayToInvokeDo(()=>{
            startGame();
            CommonManage.unShowLoadingTransition();
        }, 0.02f));

    }

    void Update()
    {
        if(Input.GetKeyDown(KeyCode.Escape)
            && (Application.platform == RuntimePlatform.WindowsPlayer 
            || Application.platform == RuntimePlatform.WindowsEditor))
        {
            if (uiController.uiSetUpPC != null)
            {
                uiController.uiSetUpPC.DestroyUI();
            }
            else
            {
                uiController.showNode(UI_NODE.UI_SetUpPC);
            }
        }
        else if(Input.GetKeyDown(KeyCode.Escape) && Application.platform == RuntimePlatform.Android)
        {
            CommonManage.ClickAndroidReturn();
        }
    }

    private void FixedUpdate()
    {
        if (timeStop)return;

        nowSeconds += Time.deltaTime;
		bool isInvokeEvent = false;
		//标记倍数，每10分钟算一次
		if (Mathf.FloorToInt (nowSeconds * 6 / eachHourTime) * 10 > minute) {
			minute += 10;
			isInvokeEvent = true;
		}

        if (nowSeconds >= eachHourTime)
        {
            nowSeconds = 0f;
			minute = 0;
            passOneHour();
        }

		if (isInvokeEvent) {
			uiController.uitop.updateTimeShow();
			if(time == randomEventTime.hour && minute == randomEventTime.minute && randomEventTime.status == 0 && RandomEventManage.isHaveRandomEvent()){
				//夜间随机事件，指定时间判定
                float probability = 0.5f/3;
				if (Day == 1 || UnityEngine.Random.Range(0f, 1f) > probability){
					randomEventTime.status = 1;
					RandomEventManage.showNightRandomEventTips ();
				}
            }

		}
    }

    public void initClubInfo()
    {
        manSpine = (GameObject)Resources.Load("Prefabs/man");
        womanSpine = (GameObject)Resources.Load("Prefabs/woman");

        bool isRead = ArchiveController.readArchive(this);
        initWithArchive();

        if(!isRead)
        {
            firstInitData();
            saveTime = DateTime.Now.ToString();
            ArchiveController.saveArchive();
        }
        SponsorManage.setSponsorList(this.sponsorList);
        TacticManage.setTacticList(this.tacticList);
        AimsManage.setAimsList(this.aimsList);
        NegotiateManage.setMarketList(this.marketPlayerList,this.marketStaffList);
        RoomManage.setRoomList(this.roomList);
        UnlockManage.setUnlockList(this.unlockList);
        ItemManage.setItemTypeCountList(this.itemList);
        CompetitionManage.setMatchList(this.matchList);
        CompetitionManage.setOtherTeamList(this.otherTeamList);
        RandomEventManage.setEventList(this.randomEventList, this.randomEventCancelList);
        GuideManage.setDoneGuideList(this.doneGuideList);
        TipsManage.setUnlockLetterList(this.unlockLetterList);
        ReportManage.setReportList(this.reportList);
        RedPointManage.setRedPointList(this.redPointList);
        LeaderBoardManage.setList(this.leaderBoardList);
        ManagerSkillManage.setManagerSkillActivateList(this.managerSkillActivateList);
        HeroManage.setLockHeroList(allHeroIdList, unlockLineUpList);

        RoleManage.initRoleManage(teamSeason);

        busObject.transform.Find("car/team_logo3d").GetComponent<team_logo3d>().initWithTeamId(0);

    }

    public void initClubObject(int house_level){
        mainClubRoom = GameObject.Instantiate((GameObject)Resources.Load("Prefabs/House/root"+house_level));

        Transform mainClubRoomTransform = mainClubRoom.transform;
        var house = mainClubRoom.GetComponent<House>();

        trainPosList = house.trainPosList.ToList();
        officePosList = house.officePosList.ToList();
        poolTablePosList = house.poolTablePosList.ToList();
        meetingRoomTransformList = house.meetingRoomTransformList.ToList();
        guidanceTransformList = house.guidanceTransformList.ToList();
        tvgameTransformList = house.tvgameTransformList.ToList();
        treadmillTransformList = house.treadmillTransformList.ToList();
        dumbbellTransformList = house.dumbbellTransformList.ToList();
        bedTransformList = house.bedTransformList.ToList();

        dartsTransform = house.dartsTransform;
        dartsObject = house.dartsObject;
        if(dartsObject) dartsObject.AnimationState.SetEmptyAnimation(0,0);

        boxingTransform = house.boxingTransform;
        sandbagsObject = house.sandbagsObject;
        if (sandbagsObject){ sandbagsObject.AnimationState.SetEmptyAnimation(0,0); sandbagsObject.gameObject.SetActive(false); }

        treadmillObject1 = house.treadmillObject1;
        treadmillObject2 = house.treadmillObject2;
        ps4Object = house.ps4Object;
        dartsMachineObject = house.dartsMachineObject;
        poolTableObject = house.poolTableObject;
        if (treadmillObject1) treadmillObject1.gameObject.SetActive(false);
        if (treadmillObject2) treadmillObject2.gameObject.SetActive(false);
        if (dartsMachineObject) dartsMachineObject.gameObject.SetActive(false);
        if (poolTableObject) poolTableObject.gameObject.SetActive(false);

        busTransform = house.busTransform;
        busObject = house.busObject;
        outRoomTransform = house.outRoomTransform;

        team_logo3d = house.team_logo3d;

        rooid2res.Clear();
        roomBackWall.Clear();
        if (house_level == 1){
            roomBackWall.Add(1,mainClubRoom.transform.Find("Floor1/1stback/backwall1_11").GetComponent<SpriteRenderer>());
            roomBackWall.Add(8,mainClubRoom.transform.Find("Floor2/2ndback/backwall2_11").GetComponent<SpriteRenderer>());
            roomBackWall.Add(10,mainClubRoom.transform.Find("Floor2/2ndback/backwall2_21").GetComponent<SpriteRenderer>());

            rooid2res.Add(1, "1_11");//卧室
            rooid2res.Add(8, "2_11");//电竞设施
            rooid2res.Add(10,"2_21");//娱乐设施
        }
        else if (house_level == 2)
        {
            roomBackWall.Add(1,mainClubRoom.transform.Find("Floor1/1stback/backwall1_11").GetComponent<SpriteRenderer>());
            roomBackWall.Add(10,mainClubRoom.transform.Find("Floor1/1stback/backwall1_21").GetComponent<SpriteRenderer>());
            roomBackWall.Add(2,mainClubRoom.transform.Find("Floor2/2ndback/backwall2_11").GetComponent<SpriteRenderer>());
            roomBackWall.Add(9,mainClubRoom.transform.Find("Floor2/2ndback/backwall2_21").GetComponent<SpriteRenderer>());
            roomBackWall.Add(8,mainClubRoom.transform.Find("Floor3/3tdback/backwall3_11").GetComponent<SpriteRenderer>());
            roomBackWall.Add(13,mainClubRoom.transform.Find("Floor3/3tdback/backwall3_21").GetComponent<SpriteRenderer>());

            rooid2res.Add(1,"1_11");//卧室
            rooid2res.Add(10,"1_21");//食堂
            rooid2res.Add(2,"2_11");//会议室
            rooid2res.Add(9,"2_21");//办公室
            rooid2res.Add(8,"3_11");//电竞设施
            rooid2res.Add(13,"3_21");//娱乐设施

        }
        else
        {
            roomBackWall.Add(1,mainClubRoom.transform.Find("Floor1/1stback/backwall1_11").GetComponent<SpriteRenderer>());
            roomBackWall.Add(2, mainClubRoom.transform.Find("Floor2/2ndback/backwall2_11").GetComponent<SpriteRenderer>());
            roomBackWall.Add(6, mainClubRoom.transform.Find("Floor2/2ndback/backwall2_21").GetComponent<SpriteRenderer>());
            roomBackWall.Add(7,mainClubRoom.transform.Find("Floor3/3tdback/backwall3_21").GetComponent<SpriteRenderer>());
            roomBackWall.Add(8,mainClubRoom.transform.Find("Floor3/3tdback/backwall3_11").GetComponent<SpriteRenderer>());
            roomBackWall.Add(9,mainClubRoom.transform.Find("Floor1/1stback/backwall1_31").GetComponent<SpriteRenderer>());
            roomBackWall.Add(10, mainClubRoom.transform.Find("Floor1/1stback/backwall1_21").GetComponent<SpriteRenderer>());

            rooid2res.Add(1,"1_11");//卧室
            rooid2res.Add(2,"2_11");//签到场
            rooid2res.Add(6,"2_21");//慈善厅
            rooid2res.Add(7,"3_21");//会议室
            rooid2res.Add(8,"3_11");//电竞设施
            rooid2res.Add(9,"1_31");//网络直播场
            rooid2res.Add(10,"1_21");//食堂
        }
    }
    public void passOneHour(){

        time++;
        if(time == ClubController.timeEnd)
        {
            gotoSleep();
        }
        if(time == 18)
        {
            Time.timeScale = 1.2f;
        }
        else if(time == 24)
        {
            Time.timeScale = 1;
            time = 0;
            setTimeStop(true);
        }
        if(Day == 1 && time == 16){
            GuideManage.triggerEvent (GuideEvent.SecondDay10AM);
        }
        ReportManage.checkTriggerReport ();

        if(time == timeNight)
        {
            touchController.changeBG(2);
            startNightWork();
        }
    }

    private void firstInitData()
    {
        var tmpTeamData = ArchiveController.getTmpTeamData();

        teamName = tmpTeamData.teamName;
        teamSeason = tmpTeamData.teamSeason;
        teamLogoData = tmpTeamData.logoData;

        gameDifficulty = tmpTeamData.gameDifficulty;

        deskList.Add(RoleStaffType.none);
        deskList.Add(RoleStaffType.none);
        deskList.Add(RoleStaffType.none);

        playerDeskList.Add(0);
        playerDeskList.Add(0);
        playerDeskList.Add(0);
        playerDeskList.Add(0);
        playerDeskList.Add(0);
        playerDeskList.Add(0);

        itemList = ItemManage.createItemTypeCountList();

        sponsorList = SponsorManage.createSponsorList();
        tacticList = TacticManage.createTacticList();
        aimsList = AimsManage.createAimsList();
        roomList = RoomManage.createRoomList();

        unlockList = UnlockManage.createUnlockList();
        matchList = CompetitionManage.createMatchList();
        doneGuideList = GuideManage.createDoneGuideList();
        unlockLetterList = TipsManage.createUnlockLetterList();
        reportList = ReportManage.createReportList();
        redPointList = RedPointManage.createRedPointList();
        otherTeamList = CompetitionManage.createOtherTeamList();
        leaderBoardList = LeaderBoardManage.createList();
        managerSkillActivateList = ManagerSkillManage.createManagerSkillActivateList();
        randomEventList = RandomEventManage.createEventList();
        randomEventCancelList = RandomEventManage.createEventCancelList();
        allHeroIdList = HeroManage.createLockHeroList(teamSeason);

        RoleManage.initRoleManage(teamSeason);

        if (!ConfigManage.isSimulationMatch)
        {
            BaseRole.initRoleList();
        }
    }

    public void initWithArchive()
    {
        initClubObject(houseLevel);

        roleList = new List<RoleAnimation>();

        int index = 0;
        foreach (var role in playerList.ToList())
        {
            GameObject roleobject = null;
            if (role.gender == RoleGender.man){roleobject = manSpine;}
            else{roleobject = womanSpine;}

            GameObject newrole = GameObject.Instantiate(roleobject,trainPosList[role.trainPosId].transform.position,Quaternion.identity);
            newrole.transform.SetParent(mainClubRoom.transform);
            RoleAnimation animation = newrole.GetComponent<RoleAnimation>();
            animation.initRoleInfo(role);
            animation.changeAvatar();

            playerList[index] = animation.roleInfo.attribute;
            index++;

            roleList.Add(animation);
        }

        index = 0;
        foreach (var role in staffList.ToList())
        {
            GameObject roleobject = null;
            if (role.gender == RoleGender.man) { roleobject = manSpine; }
            else { roleobject = womanSpine; }

            GameObject newrole = GameObject.Instantiate(roleobject,officePosList[role.trainPosId].transform.position,Quaternion.identity);
            newrole.transform.SetParent(mainClubRoom.transform);
            RoleAnimation animation = newrole.GetComponent<RoleAnimation>();
            animation.initRoleInfo(role);
            animation.changeAvatar();

            staffList[index] = animation.roleInfo.attribute;

            index++;

            roleList.Add(animation);

            setOfficeDeskType(animation.roleInfo.attribute,role.trainPosId,role.staffType);
        }
    }

    public void setTimeMinueSeconds(int _time, int _minute,float _seconds){
        time = _time;
        minute = _minute;
        nowSeconds = _seconds;
    }

    //------------天亮天黑动画相关----------//
    public static float skyToEarthTime = 4.5f;
    public void gotoSleep(){
        RandomEventManage.hideNightRandomEventTips ();
        uiController.showMenu(false,0.5f);
        touchController.cameraMoveUp();

        StartCoroutine(CommonManage.DelayToInvokeDo(delegate
        {
            uiController.showNode(UI_NODE.UI_Habits);
        }, 3f));
        UI_NightSettlement.endNightWorkEffect ();
    }

    public void gotoNight(){
        uiController.uimenu.gotoNight();
        if(RoomManage.getUpIngRoomConfig() != null)
            RoomManage.currentConstruction.setVisible(false);
        //空闲的员工回座位
        foreach(RoleAnimation role in roleList)
        {
            if(role.roleInfo.attribute.type == RoleType.staff && role.currentWork == workType.Free){
                role.setWork(false);
            }
        }
        uiController.showNode(UI_NODE.UI_EveningPlan);
        speedUpTime();
    }

    public void startNightWork(){
        uiController.uitop.showNightPass();
        GuideManage.triggerEvent (GuideEvent.IntoNight);
        NightWorkManage.resetSelectPeople();

        //先执行已经安排好夜间工作的选手
        foreach (RoleAnimation role in roleList)
        {
            if (role.roleInfo.attribute.type == RoleType.player && !RoleManage.isDispatchWorking(role))
            {
                role.doPlannedNightWork();
            }
        }
        //再执行没有安排夜间工作的选手
        foreach (RoleAnimation role in roleList){
            if (role.roleInfo.attribute.type == RoleType.player&&!RoleManage.isDispatchWorking(role) && !role.isArrangeNightWork){
                role.doRandomNightWork();
            }
        }
    }
    //  倍速运行
    public void speedUpTime(){
        eachHourTime = 6f/3.6f;
    }
    //  恢复速度
    public void recoveryTimeSpeed(){
        eachHourTime = 6f;
    }

    public void passDay(){

        uiController.uimenu.gotoDay();

        Day++;

        if(leagueMatchSignUpCD > 0) leagueMatchSignUpCD--;
        if(randomEventDayCD > 0) randomEventDayCD--;

        saveRecordTime();
        ArchiveController.saveArchive();

        StartCoroutine(CommonManage.DelayToInvokeDo(delegate
        {
            startDayWork();
        }, skyToEarthTime));

        uiController.uimenu.iconRandomShop.gameObject.SetActive(false);
        uiController.uimenu.updateLetterIconPos();

        setAllRoleToChair();
    }

    void startGame()
    {
        compatOldArchive();

        setTimeStop(false);
        if((time == timeStart || time == 0) && minute == 0 && nowSeconds == 0f)
        {
            if (ConfigManage.isSimulationMatch){
                startIntoSimulationMatch();
            }else{
                if(!isStartGameByMidMatch())
                    startDayWork();
            }
        }
        else
        {
            matchInfo = CompetitionManage.getMatchInfoByDay(Day);

            if(RoomManage.getUpIngRoomConfig() != null)RoomManage.currentConstruction.setVisible(true);
            uiController.uitop.updateNearstMatch();

            foreach (RoleAnimation role in roleList)
            {
                RoleAttribute attribute = role.roleInfo.attribute;

                role.setPosition(attribute.nowPos);

                if (attribute.type == RoleType.staff)
                {
                    if (attribute.work_type != workType.Free)
                    {
                        role.gotoWork(attribute.work_type);
                        role.roleInfo.setWorkTypeAndTime(attribute.work_type, attribute.work_id, attribute.work_total_time, attribute.work_time);
                    }
                    else
                    {
                        role.gotoWork(workType.Free);
                    }
                }
                else
                {
                    if (attribute.work_type != workType.Free)
                    {
                        role.gotoWork(attribute.work_type, attribute.work_pos,attribute.workSeq);
                        if (isNightTime())
                        {
                            role.isArrangeNightWork = true;
                            role.beArrangeNightWork = attribute.work_type;

                            foreach (var item in NightWorkManage.nightWorkList)
                            {
                                if (attribute.work_type == item.workType) {
                                    item.currentPeople += 1;
                                    item.selectPeopleList.Add(role);
                                }
                            }
                        }
                    }
                    else
                    {
                        role.gotoWork(workType.Free);
                    }
                }
            }
        }
    }
    // 直接进入比赛
    private void startIntoSimulationMatch()
    {
        setTimeStop(true);
        mainClubRoom.SetActive(false);
        uiController.showNode(UI_NODE.UI_Game);
    }
    // 开始工作
    public void startDayWork(){
        // 统计游戏天数
        GameAnalyticsHelper.sendPlayDay(Day);
        matchInfo = CompetitionManage.getMatchInfoByDay(Day);
        setTimeStop(false);
        setTimeMinueSeconds(timeStart,0,0f);
        if (matchInfo == null){
            randomEventTime = RandomEventManage.createTimeEvent();
            if(heroVersion == 1) {
                if (Day % 7 == 1 && Day != 1)
                    HeroManage.updateHeroStatus ();
                else if (Day % 7 == 2 && CompetitionManage.getMatchInfoByDay (Day - 1) != null)
                    HeroManage.updateHeroStatus ();
            } else {
                if ((Day - 7) % 10 == 1 && Day > 10) {
                    HeroManage.updateHeroStatus ();
                }
                else if ((Day - 7) % 10 == 2 && Day > 10 && CompetitionManage.getMatchInfoByDay (Day - 1) != null) {
                    HeroManage.updateHeroStatus ();
                }
            }
                
        }

        RandomEventManage.isTrggerRandomEventToday = false;

        if (RoomManage.getUpIngRoomConfig() != null)
            RoomManage.currentConstruction.setVisible(true);

        NightWorkManage.refreshService();

        refreshAimsCount = 1;
        TipsManage.isTriggerMorningHabit = true;
        uiController.uitop.updateNearstMatch();

        foreach (RoleAnimation role in roleList)
        {
            role.settleOneDay();

            if (matchInfo == null)
            {
                role.gotoWork(workType.Free);
            }
            else
            {
                role.gotoWork(workType.Match);
            }
        }

        if (gameDifficulty == 1 && matchInfo == null)
        {
            CompetitionManage.setTmpMyTeamScore();
            CompetitionManage.checkNpcTeamGrowUp();
            uiController.uitop.updateNearstMatch();
        }

        morningCount = 0;
        checkMorningEvent();

        StartCoroutine(CommonManage.DelayToInvokeDo(delegate
        {
            AchievementManage.checkAchievement(19);
        }, 1f));
    }

    public static int morningCount = 0;
    public void checkMorningEvent(){
        morningCount++;
        switch (morningCount)
        {
            case 1:
                if(Day == 1 && testOpenGuide)
                {
                    foreach (RoleAnimation role in ClubController.singleton.roleList)
                    {
                        role.setPosition(busTransform,ActionType.idle);
                    }
                    uiController.showNode(UI_NODE.LogoAnimation);
                }
                else
                {
                    checkMorningEvent();
                }
                break;
            case 2:
                bool specmatch = false;
				if (Day % 7 == 0)
					specmatch = true;
                    
                if(specmatch)
                {
                    uiController.showNode(UI_NODE.UI_Expenditure);
                }
                else
                {
                    checkMorningEvent();
                }
                break;
            case 3:
                if (matchInfo != null)
                {
                    setTimeStop(true);
                    busArriveCount = 0;
                    busArriveAllCount = roleList.Count;

                    uiController.showMenu(false,0f); touchController.setCameraToLeft(0f); touchController.setCanDrag(false);
                    //跳过赶往场地的动画
                    if (testImmediatelyMatch || testImmediatelyCupMatch) {
                        if(testImmediatelyBattle)
                        {
                            uiController.showNode(UI_NODE.UI_Game);
                            break;
                        }
                    }
                    if (matchInfo.type == CompetitionManage.typeCup && matchInfo.turn > 1 && !CompetitionManage.isCupMatchEnd (matchInfo)) {
                        uiController.showNode (UI_NODE.UI_Game);
                        break;
                    }
                    if (!testImmediatelyBattle)
                        TipsManage.showEvent(matchInfo.type == 1 ? 1 : 4, 0, checkMorningEvent);
                }
                else
                {
                    checkMorningEvent();
                }

                break;

            case 4:
                yesterdayMatch = CompetitionManage.getMatchInfoByDay(Day - 1);
                
                if (yesterdayMatch != null)
                {
                    triggerMatchResult(yesterdayMatch);
                }
                else
                {
                    checkMorningEvent();
                }
                break;
            case 5:
                GuideManage.triggerEvent(GuideEvent.DayStart,checkMorningEvent);

                if (UnlockManage.getUnlock(15).unLockList.Contains (1)) {
                    GuideManage.triggerEvent (GuideEvent.WorkBusinessActivities, checkMorningEvent);
                }

                GuideManage.triggerEvent(GuideEvent.WorkLifeGuidance, checkMorningEvent);

                if (yesterdayMatch != null && ItemManage.haveIdleEquipment()){
                    GuideManage.triggerEvent(GuideEvent.GetEquipment, checkMorningEvent);
                }

                break;
            case 6:
                if (ClubController.isOpenPeripheralShop)
                {
                    GuideManage.triggerEvent(GuideEvent.LeagueMatch1TwoTimes,checkMorningEvent);
                }

                if(yesterdayMatch != null && yesterdayMatch.id == 1)
                {
                    GuideManage.triggerEvent (GuideEvent.UnlockStaffSkill, checkMorningEvent);
                }

                GuideManage.triggerEvent(GuideEvent.WorkTactics, checkMorningEvent);

                GuideManage.triggerEvent(GuideEvent.UnlockManagerSkill, checkMorningEvent);

                break;
            case 7:
                if (ConfigManage.isExperienceVersion && yesterdayMatch != null && yesterdayMatch.id == 1 &&
                CompetitionManage.isLeagueMatchEnd (yesterdayMatch) && CompetitionManage.isChampionOfMatch (1)){
                    VersionManage.showExperienceTips();
                }
                bool isRefreshShop = ItemManage.checkRefreshRandomShop();
                if (isRefreshShop)
                {
                    uiController.uimenu.iconRandomShop.receiveEvent();
                }

                break;
        }
    }

    public void triggerMatchResult(matchInformation match)
    {
        bool result = false;
        if (CompetitionManage.getMatchResult(match) == 1)
        {
            result = true;
        }

        if(match.type == CompetitionManage.typeLeague){
            bool issettleMatch = CompetitionManage.checkLeagueFinalResult(match);

            if(issettleMatch){
                TipsManage.showEvent(53, 0, showFansGift);
                uiController.uitop.updateNearstMatch();
            }else if (CompetitionManage.isLeagueMatchEnd (match)) {
                TipsManage.showEvent (54, 0, showFansGift);
            } else {
                TipsManage.showEvent(result ? 2 : 3, 0, showFansGift);
            }
        }else{
            CompetitionManage.checkCupFinalResult(match);
            if(result)
            {
                if (CompetitionManage.isCupMatchEnd (match))
                {
                    TipsManage.showEvent (5, 0, showFansGift);
                } else {
                    TipsManage.showEvent (2, 0, showFansGift);
                }
            }
            else{
                TipsManage.showEvent(6, 0, showFansGift);
            }
        }
    }

    public void showFansGift()
    {
        if(!testNotShowFansGift)
            uiController.showNode(UI_NODE.UI_FansGift);
    }

    public int createRoleId()
    {
        int ID = roleid;
        roleid++;
        return ID;
    }

    public List<RoleAnimation> getRoleAnimationListByRoleId(List<int> idList)
    {
        List<RoleAnimation> animationList = new List<RoleAnimation>();

        foreach (int roleid in idList)
        {
            foreach (RoleAnimation role in roleList)
            {
                if (role.roleInfo.attribute.type == RoleType.player && role.roleInfo.attribute.roleid == roleid)
                {
                    animationList.Add(role);
                }
            }
        }

        return animationList;
    }

    public List<RoleAttribute> getRoleAttributeListByRoleId(List<int> idList)
    {
        List<RoleAttribute> attributeList = new List<RoleAttribute>();

        foreach (int roleid in idList)
        {
            foreach (RoleAttribute role in playerList)
            {
                if (role.roleid == roleid)
                {
                    attributeList.Add(role);
                }
            }
        }

        return attributeList;
    }

    public RoleAttribute getRoleAttributeByRoleId(int roleid, RoleType type = RoleType.player){
        RoleAttribute attr = null;
        if (type == RoleType.player){
            foreach (RoleAttribute role in playerList)
            {
                if (role.roleid == roleid)
                {
                    attr = role;
                    break;
                }
            }
        }
        else if (type == RoleType.staff)
        {
            foreach (RoleAttribute role in staffList)
            {
                if (role.roleid == roleid)
                {
                    attr = role;
                    break;
                }
            }
        }


        if(attr == null){
            if (type == RoleType.player)
            {
                foreach (RoleAttribute role in marketPlayerList)
                {
                    if (role.roleid == roleid)
                    {
                        attr = role;
                        break;
                    }
                }
            }
            else if (type == RoleType.staff)
            {
                foreach (RoleAttribute role in NegotiateManage.getUnlockStaffList())
                {
                    if (role.roleid == roleid)
                    {
                        attr = role;
                        break;
                    }
                }
            }
        }

        return attr;
    }

    public void pauseGame()
    {
        foreach (RoleAnimation role in roleList)
        {
            role.setPause(true);
        }
    }

    public void resumeGame()
    {
        foreach (RoleAnimation role in roleList)
        {
            role.setPause(false);
        }
    }
   
    public void saveRecordTime(){
        foreach (RoleAnimation role in roleList)
        {
            role.roleInfo.setActionRecordTime(role.currentActionType, role.countTime);
        }
    }

    // --------------BEGIN COMMON FUNCTION--------------------

        public void addMoney(int add_money){
            ItemManage.addItem(3, itemType.res, add_money);
            uiController.uitop.updateAttributeShow();
        }
        public void addGuideAbility(int add)
        {
            ItemManage.addItem(5, itemType.res, add);
            uiController.uitop.updateAttributeShow();
        }
        public void addManageAbility (int add)
        {
            ItemManage.addItem(6, itemType.res, add);
            uiController.uitop.updateAttributeShow();
        }
        public void addOrganizationAbility(int add)
        {
            ItemManage.addItem(4, itemType.res, add);
            uiController.uitop.updateAttributeShow();
        }
        public void addSalaryCap(int add){
            salaryCap += add;
        }
        public int addReputation(float add, float add_percent = 0f){
            var old_number = Reputation;
            int number = Mathf.RoundToInt(add * (1f + add_percent + SkillManage.getSkillValue(45, null)));
            Reputation += number;
            if(Reputation > ConfigManage.otherNode["max_reputation"].AsInt){
                Reputation = ConfigManage.otherNode["max_reputation"].AsInt;
            }
            ReportManage.checkAddReputation (old_number, Reputation);
            AimsManage.tryDoneAims (32, 1);
            return number;
        }
        public int addProfessional(float add, float add_percent = 0f){
            int number = Mathf.RoundToInt(add * (1f + add_percent + SkillManage.getSkillValue(36, null)));
            Professional += number;
            if(Professional > ConfigManage.otherNode["max_professional"].AsInt){
                Professional = ConfigManage.otherNode["max_professional"].AsInt;
            }
            AimsManage.tryDoneAims (31, 1);
            return number;
        }
        public int addFans(float add, float add_percent = 0f){
            var old_number = Fans;
            int number = Mathf.RoundToInt(add * (1f + add_percent + SkillManage.getSkillValue(27, null)));
            Fans += number;
            if(Fans > ConfigManage.otherNode["max_fans"].AsInt){
                Fans = ConfigManage.otherNode["max_fans"].AsInt;
            }
            TipsManage.checkFansTips (old_number, Fans);
            AimsManage.tryDoneAims (30, 1);
            return number;
        }

        public List<RoleAttribute> getMatchPlayerList(bool flag)
        {
            List<RoleAttribute> list = new List<RoleAttribute>();
            foreach (RoleAttribute role in playerList)
            {
                if (role.inMatch == flag)
                {
                    list.Add(role);
                }
            }
            list.Sort((RoleAttribute a1,RoleAttribute a2)=>{
                int aNum1 = (int)(battleStation)Enum.Parse(typeof(battleStation),a1.battlePosId.ToLower());
                int aNum2 = (int)(battleStation)Enum.Parse(typeof(battleStation),a2.battlePosId.ToLower());
                return aNum1.CompareTo(aNum2);
            });
            return list;
        }

        public List<RoleAnimation> getNeedTalkPlayerList()
        {
            List<RoleAnimation> list = new List<RoleAnimation>();
            foreach (RoleAnimation role in roleList)
            {
                if (role.roleInfo.attribute.type == RoleType.player && !RoleManage.isDispatchWorking(role) && role.roleInfo.attribute.habitList.Count > 0)
                {
                    list.Add(role);
                }
            }
            return list;
        }

        public List<RoleAnimation> getFreePlayerList()
        {
            List<RoleAnimation> list = new List<RoleAnimation>();
            foreach (RoleAnimation role in roleList)
            {
                if (role.roleInfo.attribute.type == RoleType.player && !RoleManage.isDispatchWorking(role))
                {
                    list.Add(role);
                }
            }
            return list;
        }

        public void setWillWorkStaff(RoleAnimation role)
        {
            willWorkStaff = role;
        }

        public RoleAnimation getWillWorkStaff()
        {
            return willWorkStaff;
        }

        public List<RoleAnimation> getFreeStaffList(RoleStaffType type)
        {
            List<RoleAnimation> list = new List<RoleAnimation>();
            foreach (RoleAnimation role in roleList)
            {
                if (role.roleInfo.attribute.type == RoleType.staff
                && role.roleInfo.attribute.staffType == type && role.currentWork == workType.Free)
                {
                    list.Add(role);
                }
            }
            return list;
        }

        public RoleAnimation getStaffByWorkType(workType type){
            RoleAnimation role = null;
            foreach (RoleAnimation man in roleList)
            {
                if (man.roleInfo.attribute.type == RoleType.staff
                && man.currentWork == type)
                {
                    role = man;
                }
            }
            return role;
        }

        public RoleAnimation getIdMaxStaffByStaffType(RoleStaffType type){
            RoleAnimation role = null;
            int roleid = 0;
            foreach (RoleAnimation man in roleList){
                if (man.roleInfo.attribute.type == RoleType.staff
                && man.roleInfo.attribute.staffType == type && man.roleInfo.attribute.roleid > roleid){
                    roleid = man.roleInfo.attribute.roleid;
                    role = man;
                }
            }
            return role;
        }

        //  根据id获取角色
        public RoleAnimation getRoleAnimationById(int roleid, RoleType type = RoleType.player){
            RoleAnimation roleRet = null;
            foreach (RoleAnimation role in roleList)
            {
                if (role.roleInfo.attribute.roleid == roleid && role.roleInfo.attribute.type == type)
                {
                    roleRet = role;
                    break;
                }
            }
            return roleRet;
        }

        #region ----------static----------

        public static int busArriveCount = 0;
        public static int busArriveAllCount = 1;
        public static void checkBusGo(){
            busObject.Play("car_stay",0,0f);
            busArriveCount = busArriveCount + 1;
            if(busArriveCount >= busArriveAllCount){
                busObject.Play("car_go",0,0f);
                busObject.transform.DOLocalMoveX(-2f,2f).SetEase(Ease.InQuad);
                int count = singleton.roleList.Count;
                if(busArriveAllCount >= count && !testImmediatelyMatch)
                {
                    AudioCenter.playSound("car1");
                    singleton.StartCoroutine(CommonManage.DelayToInvokeDo(()=>{
                        singleton.uiController.cutSceneOnTheWayToMatch();
                    }, 2f));
                    singleton.StartCoroutine(CommonManage.DelayToInvokeDo(()=>{
                        singleton.uiController.showNode(UI_NODE.UI_Game);
                    }, 4.85f));

                    singleton.StartCoroutine(CommonManage.DelayToInvokeDo(()=>{
                        singleton.uiController.showBlackTransion();
                    }, 4.15f));
                }
                else
                {
                    AudioCenter.playSound("car3");
                }
            }

        }

        //  到站后的位置
        public static void arriveBus()
        {
            busObject.Play("car_stay",0,1f);
            busObject.transform.localPosition = new Vector3(2.72f,-8.857f,3.68f);
            
        }
        public static void arriveGuideBus()
        {
            busObject.transform.localPosition = new Vector3(5.72f,-8.857f,3.68f);
            busObject.Play("car_go",0,0f);
            busObject.transform.DOLocalMoveX(2.72f,2f).SetEase(Ease.OutQuad);
            singleton.StartCoroutine(CommonManage.DelayToInvokeDo(()=>{
                busObject.Play("car_stay",0,1f);
            },2f));

            singleton.StartCoroutine(CommonManage.DelayToInvokeDo(()=>{
                AudioCenter.playSound("car2");
            }, 0.1f));
        }

        //  随机训练时间
        public static float randomTrainTime()
        {
            return UnityEngine.Random.Range(1f, 2.5f) * eachHourTime;
        }
        public static bool timeStop = true;
        public static void setTimeStop(bool isStop)
        {
            if (ClubController.singleton.matchInfo != null && !isStop) {
                return;
            }

            if(isStop == true)
            {
                TouchController.singleton.setBgAnimatorSpeed(0);
            }
            else
            {
                TouchController.singleton.setBgAnimatorSpeed(1f);
            }

            timeStop = isStop;
        }
        #endregion
        //添加一个教练
        public void addOfficeDesk(){
            if(deskList.Count < maxStaffCount)
                deskList.Add(RoleStaffType.none);
        }
        //添加一个训练席
        public void addPlayerDesk(){
            if(playerDeskList.Count < maxPlayerCount)
                playerDeskList.Add(0);
        }

        public int getEmptyOfficeDeskId()
        {
            int index = 0;
            foreach (RoleStaffType type in deskList)
            {
                if (type == RoleStaffType.none)
                {
                    return index;
                }
                index +=1 ;
            }
            return -1;
        }

        public int getEmptyTrainDeskId()
        {
            int index = 0;
            foreach (int head in playerDeskList)
            {
                if (head == 0)
                {
                    return index;
                }
                index += 1;
            }
            return -1;
        }

        public void setOfficeDeskType (RoleAttribute attribute, int posId, RoleStaffType staffType)
        {
            deskList[posId] = staffType;
            if(staffType != RoleStaffType.none)
                attribute.officePosId = posId;
        }

        public void setPlayerPos (RoleAttribute attribute, int posId)
        {
            if (posId >= 0)
            {
                playerDeskList[posId] = attribute.roleid;
                attribute.trainPosId = posId;
            }
            else
            {
                playerDeskList[attribute.trainPosId] = 0;
            }
        }

        public bool recruitRole(RoleAttribute attribute)
        {
            RoleAnimation roleAnimation;
            if (attribute.type == RoleType.staff)
            {
                if (getEmptyOfficeDeskId() < 0)
                {
                    return false;
                }
                roleAnimation = BaseRole.recruitStaff(attribute);
                roleAnimation.isFirstRecruit = true;
            }
            else
            {
                if (getEmptyTrainDeskId() < 0)
                {
                    return false;
                }
                roleAnimation = BaseRole.recruitPlayer(attribute);
            }

            if (roleAnimation != null)
            {
                roleAnimation.gotoWork(workType.Free);
            }
            return true;
        }

        public bool dismissRole(RoleAttribute attribute, bool isForce = false)
        {
            if (attribute.type == RoleType.staff)
            {
                if (attribute.work_type != workType.Free)
                {
                    return false;
                }

                if(!isForce && getStaffCount(attribute.staffType) <= 1) return false;
                
                setOfficeDeskType(attribute, attribute.officePosId, RoleStaffType.none);
                for (int i = 0; i < staffList.Count;i ++)
                {
                    if (staffList[i] == attribute)
                    {
                        attribute.nickname = (string)RoleManage.StaffList[attribute.roleid]["staff_name"];
                        attribute.customStaffName = string.Empty;
                        staffList.RemoveAt(i);
                    }
                }
            }
            else
            {
                if(!isForce && getPlayerCount(attribute.battlePosId) <= 1) return false;
                changeBattlePosRole(attribute);
                setPlayerPos(attribute, -1);

                ItemManage.unloadEquipment(attribute);

                NegotiateManage.addPlayerToMarket(attribute);
                for (int i = 0; i < playerList.Count; i++)
                {
                    if (playerList[i] == attribute)
                    {
                        playerList.RemoveAt(i);
                    }
                }
            }
            for (int i = 0; i < roleList.Count; i++)
            {
                if (roleList[i].roleInfo.attribute == attribute)
                {
                    var role = roleList[i];
                    roleList.RemoveAt(i);
                    role.remove();
                }
            }

            return true;
        }
        // 解雇时判定是否属于该类型的员工还有空余
        public int getStaffCount(RoleStaffType type)
        {
            int ret = 0;
            foreach (RoleAttribute staff in staffList)
            {
                if (staff.staffType == type)
                    ret++;
            }
            return ret;
        }

        // 解雇时判定是否属于该类型的员工还有空余
        public int getPlayerCount(string str)
        {
            int ret = 0;
            foreach (RoleAttribute player in playerList)
            {
                if (player.battlePosId == str)
                    ret++;
            }
            return ret;
        }

        // 判斷日常工作時間
        public bool isStaffWorkTime()
        {
            if (time < 18 && time > 0)
            {
                return true;
            }
            return false;
        }

        public bool isNightTime ()
        {
            if (time >= 18 && time <= 24) {
                return true;
            }
            return false;
        }

        public void comeBackFromBattle()
        {

        }

        public void endBattleToNextDay()
        {
            arriveBus();
            mainClubRoom.SetActive(true);
            touchController.cameraSkyToEarth();

        }

        void checkMatchBackEvent()
        {
            List<RoleAttribute> kdamvpList = new List<RoleAttribute>();
            foreach (KDAData data in matchInfo.kdaList0)
            {
                RoleAttribute attribute = getRoleAttributeByRoleId(data.roleid, RoleType.player);
                if (!kdamvpList.Contains(attribute))
                {
                    kdamvpList.Add(attribute);
                }
            }
            HabitManage.triggerHabitAction(1, kdamvpList);

            List<RoleAttribute> losePlayerList = new List<RoleAttribute>();
            foreach (RoleAttribute role in playerList)
            {
                if (role.battleSerialOff >= 3)
                {
                    losePlayerList.Add(role);
                }
            }
            HabitManage.triggerHabitAction(9, losePlayerList);

            if (matchInfo.type == 1)
            {
                int result = CompetitionManage.getMatchResult(matchInfo);
                if (result == 1)
                {
                    TipsManage.showEvent(2, 0, TipsManage.checkHabitEvent);
                }
                else
                {
                    TipsManage.showEvent(3, 0, TipsManage.checkHabitEvent);
                }
            }
            else if (matchInfo.type == 2)
            {
                int result = CompetitionManage.getMatchResult(matchInfo);
                if (result == 1)
                {
                    TipsManage.showEvent(5, 0, TipsManage.checkHabitEvent);
                }
                else
                {
                    TipsManage.showEvent(6, 0, TipsManage.checkHabitEvent);
                }
            }
        }

        public void changeBattlePosRole(RoleAttribute old_attribute)
        {
            if (old_attribute.inMatch)
            {
                old_attribute.inMatch = false;
                foreach (RoleAttribute attribute in playerList)
                {
                    if (attribute != old_attribute && attribute.battlePosId == old_attribute.battlePosId)
                    {
                        attribute.inMatch = true;
                        break;
                    }
                }
            }
        }

        public void setAllRoleToChair()
        {
            foreach (RoleAnimation role in roleList)
            {
                if (role.roleInfo.attribute.type == RoleType.player)
                {
                    role.gameObject.SetActive(true);
                    role.autoWorking = false;
                    role.gotoWork(workType.Free);
                    role.setPosition(trainPosList[role.roleInfo.attribute.trainPosId].transform,ActionType.idle);
                }
                else if (role.roleInfo.attribute.type == RoleType.staff)
                {
                    role.autoWorking = false;
                    role.gotoWork(workType.Free);
                    role.setPosition(officePosList[role.roleInfo.attribute.trainPosId].transform,ActionType.idle);
                }
            }
        }

        // 当前换算游戏时间 小时制
        public float getMinutePercent()
        {
            return nowSeconds / ClubController.eachHourTime;
        }

        public float getTimeToNight()
        {
            float second = 0;
            if (time >= 24)
            {
                // 已经时间结束，没必要计算距离晚上的时间
                return 0;
            }
            int hour = 24 - time;
            second = hour * eachHourTime - nowSeconds;
            return second;
        }

        public int getMatchSigupId()
        {
            int signupid = signupId;
            signupId++;
            return signupid;
        }

        public void upHouseLevel ()
        {
            TouchController.singleton.setCanDrag(false);
            setTimeStop(true);
            UIController.singleton.uimenu.gameObject.SetActive(false);
            houseLevel += 1;
            if (houseLevel > 3)
            {
                houseLevel = 3;
                return;
            }
            float firstTime = 5f;
            float secondTime = 8f;
            float tipsTime = 5.5f;
            string res = "Prefabs/HouseUpgrade_image";
            if (houseLevel == 3)
            {
                res = "Prefabs/HouseUpgradeSecond_image";
                firstTime = 6f;
                secondTime = 10f;
                tipsTime = 6f;
            }

            var resObject = Resources.Load<GameObject>(res);
            GameObject effectObject = Instantiate(resObject);
            effectObject.transform.SetParent(mainClubRoom.transform.parent, false);

            StartCoroutine(CommonManage.DelayToInvokeDo(delegate
            {
                Destroy(effectObject);
            }, 15));

            UIController.singleton.uitop.gameObject.SetActive(false);
            

            Camera.main.DOOrthoSize(Camera.main.orthographicSize * 1.3f, 1f);
            Camera.main.transform.DOMoveY(touchController.getHouseCameraY(houseLevel), 1f);
            Camera.main.transform.DOMoveX(touchController.getCameraMidX(), 1f);
            StartCoroutine(CommonManage.DelayToInvokeDo(delegate
            {
                var oldRoot = mainClubRoom.gameObject;
                initClubObject(houseLevel);
                foreach (RoleAnimation role in roleList)
                {
                    role.transform.SetParent(mainClubRoom.transform);
                    role.setPosition(outRoomTransform.position);
                    role.gotoWork(role.currentWork);
                }

                team_logo3d.initWithTeamId(0);
                busObject.transform.Find("car/team_logo3d").GetComponent<team_logo3d>().initWithTeamId(0);

                TipsManage.checkUnlockTips(41, houseLevel);
                RoomManage.setRoomScenery();

                touchController.initHoseInfo(true);
                GameObject.Destroy(oldRoot);
            }, firstTime));


            StartCoroutine(CommonManage.DelayToInvokeDo(delegate
            {
                Camera.main.DOOrthoSize(Camera.main.orthographicSize / 1.3f, 1f);

                TouchController.singleton.setCanDrag(true);
                setTimeStop(false);
                UIController.singleton.uimenu.gameObject.SetActive(true);
                UIController.singleton.uitop.gameObject.SetActive(true);
            }, secondTime));

            StartCoroutine(CommonManage.DelayToInvokeDo(delegate
            {
                if (houseLevel == 2)
                {
                    TipsManage.showEvent(49);
                }
                else if (houseLevel == 3)
                {
                    TipsManage.showEvent(50);
                }
            }, tipsTime));
        }

        private bool isStartGameByMidMatch ()
        {
            matchInfo = CompetitionManage.getMatchInfoByDay (Day);
            if (matchInfo != null && matchInfo.type == CompetitionManage.typeCup && matchInfo.turn > 1 && !CompetitionManage.isCupMatchEnd (matchInfo)) {
                uiController.showMenu (false, 0f);
                GameObject gameNode = uiController.showNode (UI_NODE.UI_Game);
                gameNode.GetComponent<UI_Game> ().isHaveNextCupMatch = true;
                return true;
            }
            return false;
        }
    }
