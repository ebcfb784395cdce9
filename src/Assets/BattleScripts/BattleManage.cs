/*
 * Runs one simulated battle. Awake sets the static singleton, copies tuning values from
 * ConfigManage.Data into static fields, and reads team names and the match roster. startBattle
 * then spawns the heroes, starts a once-per-second clock, and schedules the timed phases that send
 * heroes to their lanes and then into fights. While result is 0, Update spawns a minion wave from
 * config whenever its countdown runs out. The static calculateDamage reaches shared state through
 * the singleton and combines skills, buffs, lane and tower balance, and the tuning fields into one
 * DamageData. endBattle sets result above zero, which stops both the clock and the spawning.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using LitJson;

/// <summary>
/// Only one instance is expected per scene: Awake stores it in the static singleton, and the static
/// helpers (calculateDamage, tower and level counts) reach allHeros, allStructures and
/// battleRealTime through that field.
/// </summary>
public class BattleManage : MonoBehaviour {
	public Camera battleCamera;
	public Sprite enemyBloodSprite;
	public Sprite[] BlueHeroSprites;
	public Sprite[] RedHeroSprites;
	public Sprite[] BlueHeroSprites1;
	public Sprite[] RedHeroSprites1;
	public Sprite BlueHeroSpritesBG;
	public Sprite RedHeroSpritesBG;
	public Sprite[] TipsWordSprites;
	public Sprite[] TipsWordSpritesEnglish;
	public Sprite[] JingCaiIconSprites;
	public Sprite BlueSoldierMeleeSprite;
	public Sprite RedSoldierMeleeSprite;
	public Sprite BlueSoldierRemoteSprite;
	public Sprite RedSoldierRemoteSprite;
	public Sprite BlueSoldierSuperSprite;
	public Sprite RedSoldierSuperSprite;
	public Sprite BlueDamagedTower;
	public Sprite RedDamagedTower;
	public Sprite BlueDamagedCrystal;
	public Sprite RedDamagedCrystal;
	public Sprite BlueDamagedStrongHold;
	public Sprite RedDamagedStrongHold;
	public Sprite DamagedJungleMonsterSprite;
	public Sprite TowerAttackCircleRedSprite;
	public Sprite roundSprite;
	public GameObject[] HeroObstacleList;
	public Transform[] middlePoints;
	/// <summary>
	/// Minion spawn points, three per team. createOneMinion picks one with (int)way - 1 + (int)team
	/// * 3, so the array order must follow the numeric values of the wayType and teamType enums.
	/// </summary>
	public Transform[] startPoints;
	public Transform[] heroFirstPoints;
	public Transform[] backGankPoints;
	public Transform[] tpGuidePoints;
	/// <summary>
	/// createHero instantiates every hero at its own team's home point: blue heroes here, red
	/// heroes at redHomePoint.
	/// </summary>
	public Transform blueHomePoint;
	public Transform redHomePoint;
	public Transform blueHomeDefensePoint;
	public Transform redHomeDefensePoint;

	public GameObject SoldierPrefab;
	public GameObject HeroPrefab;
	public GameObject TowerAttackCirclePrefab;

	//队伍名
	public string teamName;
	/// <summary>
	/// Filled in Awake from CompetitionManage using the match's teamId. getTeamName returns it for
	/// any team other than blue.
	/// </summary>
	public string enemyTeamName;

	//blueStronghold
	public BattlePlayer blueStronghold;
	//redStronghold
	public BattlePlayer redStronghold;

	//strategy
	public int attackStrategy = 2;
	public int supportStrategy = 2;
	public int pushStrategy = 2;

	/// <summary>
	/// 使用阵容的英雄列表
	/// </summary>
	public List<RoleAttribute> playerList = new List<RoleAttribute>();
	/// <summary>
	/// 所有参战单位
	/// </summary>
	public List<BattlePlayer> allPlayers = new List<BattlePlayer>();
	/// <summary>
	/// Read by getStructureByType, getIncisorTowerStructure, the barrack checks and
	/// getWayTowerCount. Each search returns the first entry that matches.
	/// </summary>
	public List<BattlePlayer> allStructures = new List<BattlePlayer>();
	/// <summary>
	/// Walked for the phase changes, kill totals, KDA lists, lineup buffs and the lane-position
	/// counts. checkBothKillCount casts every entry to BattleHero.
	/// </summary>
	public List<BattlePlayer> allHeros = new List<BattlePlayer>();
	public List<BattlePlayer> allMonsters = new List<BattlePlayer>();

	public UI_Battle ui_battle;
	/// <summary>
	/// 正式战斗时间(游戏开始后，10秒到达中线，70秒开始战斗)
	/// </summary>
	public float battleRealTime;
	/// <summary>
	/// 战斗时间
	/// </summary>
	public int battleTime;
	/// <summary>
	/// 大龙BUFF TEAM
	/// </summary>
	public teamType bigDragonBuffTeam = teamType.neutral;
	/// <summary>
	/// 大龙BUFF time
	/// </summary>
	public float bigDragonBuffLeftTime;
	/// <summary>
	/// 大龙BUFF time
	/// </summary>
	public static float bigDragonBufTime;
	public static float yards2meter = 1800f;
	/// <summary>
	/// Stored in meters. Awake converts the configured yard value through BattleMath.yards2meter.
	/// </summary>
	public static float nearby_range = 0f;
	public static float defense_to_hp = 1f;
	public static float match_time_speed_up = 1f;
	/// <summary>
	/// 蓝色方已击杀小龙数
	/// </summary>
	public int blueSmallDragonBuffNum = 0;
	/// <summary>
	/// 红色方已击杀小龙数
	/// </summary>
	public int redSmallDragonBuffNum = 0;

	public BattlePlayer bigDragon;
	public BattlePlayer smallDragon;
	public BattlePlayer BlueJunglePlayer;
	public BattlePlayer RedJunglePlayer;

	/// <summary>
	/// 0未开始,1我方胜利,2敌方胜利
	/// </summary>
	public int result = -1;
	/// <summary>
	/// Update increments this before calling createMinionWave, so the first wave is 1 and reads
	/// config row 0.
	/// </summary>
	public int wave;
	/// <summary>
	/// Countdown in scaled seconds. It starts at spawn_initial_time and is reset to wave_spawn_time
	/// each time a wave spawns.
	/// </summary>
	public float soldierTime;
	/// <summary>
	/// 兵线每10秒产生一次。开局以后10秒，游戏内时间1分钟产生第一波兵线
	/// </summary>
	public float spawn_initial_time = 0;
	/// <summary>
	/// 10秒
	/// </summary>
	public float wave_spawn_time = 0;
	/// <summary>
	/// 小兵碰到防御塔+20%伤害
	/// </summary>
	public static float minion_to_turret_increased_damage;
	/// <summary>
	/// 小兵碰到英雄-15%伤害
	/// </summary>
	public static float minion_to_hero_reduced_damage;
	/// <summary>
	/// 小兵在每10秒产生一次。开局以后10秒，游戏内时间1分钟产生第一波兵线胜利以后，相关的10个小兵会+9%的攻击
	/// </summary>
	public static float minion_to_minion_increased_damage;
	/// <summary>
	/// 小兵在每10秒产生一次。开局以后10秒，游戏内时间1分钟产生第一波兵线失败以后，相关的10个小兵会-5%的攻击
	/// </summary>
	public static float minion_to_minion_reduce_damage;
	/// <summary>
	/// 防御塔在游戏开始7分钟后每过15秒今日进行10点的强化：穿甲魔防+0.25点、生命+30、生命回复+30，上限是1300
	/// </summary>
	public static float turret_levelup_time;
	/// <summary>
	/// 攻城战车攻击处于大于游戏进程7分钟的小兵时，会造成n%当前小兵生命值的伤害
	/// </summary>
	public static float turret_to_melee_max_hp_damage;
	/// <summary>
	/// 攻城炮攻击处于大于游戏进程7分钟的小兵时，会造成n%当前小兵生命值的伤害
	/// </summary>
	public static float turret_to_cannon_max_hp_damage;
	/// <summary>
	/// 超级兵攻击处于大于游戏进程7分钟的小兵时，会造成n%当前小兵生命值的伤害
	/// </summary>
	public static float turret_to_super_max_hp_damage;
	/// <summary>
	/// 防御塔攻击处于大于游戏进程7分钟的英雄时，会造成n%英雄当前的生命值的伤害
	/// </summary>
	public static float turret_to_hero_extra_max_hp_damage;
	/// <summary>
	/// 游戏初始进入游戏，防御塔对小兵和英雄造成1000点伤害，持续时间3分24秒。游戏时长满3分24秒时，这个减免伤害的效果消失
	/// </summary>
	public static float game_start_turret_reduced_damage;
	/// <summary>
	/// 防御塔对小兵和英雄造成1000点伤害，持续时间3分24秒
	/// </summary>
	public static float game_start_turret_reduced_damage_time;
	/// <summary>
	/// 最后一个小兵死亡10秒后，会对英雄减免1000点伤害，持续3分24秒。防御塔对小兵不生效
	/// </summary>
	public static float no_minion_turret_reduced_damage;
	/// <summary>
	/// 防御塔攻击处于保护状态的英雄时，每攻击1次，会提升防御塔针对该英雄的伤害1%，上限10%
	/// </summary>
	public static float turret_damage_up_to_same_hero;
	/// <summary>
	/// 防御塔攻击处于保护状态的英雄，上限10%
	/// </summary>
	public static float turret_damage_up_to_same_hero_max;
	/// <summary>
	/// 第一座防御塔被摧毁的时候，会给全队摧毁方的英雄每人216金币，1%血，游戏时长增加（每个英雄）
	/// </summary>
	public static float first_turret_extra_bonus;
	/// <summary>
	/// 20秒每秒推掉水晶可以回X血，X=水晶被摧毁的时间/20*10%MAXHP
	/// </summary>
	public static float spring_max_hp_restore;
	/// <summary>
	/// 防御塔攻击范围
	/// </summary>
	public static float tower_attack_range;
	/// <summary>
	/// 英雄攻击速度1
	/// </summary>
	public static float hero_attack_speed;
	/// <summary>
	/// 英雄移动速度320 码/秒
	/// </summary>
	public static float hero_move_speed;
	/// <summary>
	/// 近身英雄攻击范围
	/// </summary>
	public static float melee_hero_attack_range;
	/// <summary>
	/// 远程英雄攻击范围
	/// </summary>
	public static float ranged_hero_attack_range ;
	/// <summary>
	/// 视野范围
	/// </summary>
	public static float hero_visual_range;

	/// <summary>
	/// 至少击杀10次或死亡10次后才触发大杀特杀或身死当场奖励
	/// </summary>
	public static int hero_slayer_bonus ;
	/// <summary>
	/// 英雄第1击，额外获得217个金币
	/// </summary>
	public static int first_blood_extra_bonus ;
	/// <summary>
	/// 助攻英雄参数 = （1+助攻英雄船长等级一半-被助攻英雄船长等级一半）
	/// </summary>
	public static float assists_kill_hero_bonus_parameter;
	/// <summary>
	/// 助攻英雄的时间
	/// </summary>
	public static float assists_time;
	/// <summary>
	/// 每次击杀可以获得经验的参数
	/// </summary>
	public static float kill_hero_reward_exp_parameter;
	/// <summary>
	/// 英雄死亡之后等级每大20级，玩家连杀减少10次
	/// </summary>
	public static float death_reduce_continuous_kill_level;

	/// <summary>
	/// 英雄初始携带300金币
	/// </summary>
	public static int game_start_hero_gold;
	/// <summary>
	/// Added to every hero on each clock tick once battleRealTime has passed spawn_initial_time.
	/// </summary>
	public static int hero_auto_gold;
	public static int SUP_extra_auto_gold;
	/// <summary>
	/// Delay in seconds after startBattle before hideHeroObstacle releases the heroes from the
	/// base.
	/// </summary>
	public static float game_start_hero_wait_time;

	/// <summary>
	/// 野怪回血 0 T1st 0~n3
	/// </summary>
	public static float monster_max_hp_restore ;
	/// <summary>
	/// 玩家 野区AI JUN在打野区怪物时伤害增加25%
	/// </summary>
	public static float JUN_to_monster_damage_up ;
	/// <summary>
	/// 玩家 野区AI JUN每次攻击野怪会额外回复暴击伤害一半的血量
	/// </summary>
	public static float JUN_attack_monster_hp_steal ;
	/// <summary>
	/// 巨鲨 spawn_time后，每180秒，每次提升10点攻击力，可养成
	/// </summary>
	public static float monster8_level_up_time ;
	/// <summary>
	/// 巨鲨 spawn_time后，初始5点防御力，可加点
	/// </summary>
	public static float monster8_base_defense ;
	/// <summary>
	/// 巨鲨 spawn_time后，每180秒，每次提升10点防御力
	/// </summary>
	public static float monster8_defense_level_up ;
	/// <summary>
	/// 巨鲨 spawn_time后，初始攻击力50
	/// </summary>
	public static float monster8_base_attack ;
	/// <summary>
	/// 巨鲨 spawn_time后，每15秒增加1
	/// </summary>
	public static float monster8_attack_level_up ;
	/// <summary>
	/// 巨鲨 spawn_time后，最大攻击力100或80
	/// </summary>
	public static float monster8_max_attack ;
	/// <summary>
	/// 护甲300
	/// </summary>
	public static float monster8_armor ;

	public static float burst_move_speed_up ;			//急速移动 0.30
	public static float burst_attack_speed_up ;			//急速攻击 0.30
	public static float burst_stats_up ;				//所有属性增加 0.30
	public static float burst_duration ;				//时间 15
	public static float xintaibaozhaPercent;			//当技能的加成大于29% 

	/// <summary>
	/// Each strategy list holds one value per config row 0, 1 and 2 of its table. The values are
	/// added in Awake, so they can be indexed by strategy number.
	/// </summary>
	public static List<float> strategyFightValues = new List<float>();
	public static List<float> strategyRetreatValues = new List<float>();
	public static List<float> strategySupportValues = new List<float>();
	public static List<float> strategyGankValues = new List<float>();
	public static List<float> strategySupportMoveValues = new List<float>();

	/// <summary>
	/// Filled once by the static constructor, in the order outer tower, mid tower, highland tower,
	/// barrack, incisor tower, stronghold.
	/// </summary>
	public static List<structureType> attackStructureSeq = new List<structureType>();

	/// <summary>
	/// The three lanes top, mid and bot, added in that order by the static constructor.
	/// </summary>
	public static List<wayType> way3List = new List<wayType>();

	public static BattleManage singleton; 

	/// <summary>
	/// Maps mentality_effect_id to mentality_points and is filled in Awake. Dictionary.Add throws
	/// if the config repeats an id. triggerReduceSpirit ignores ids that are not in this map.
	/// </summary>
	private Dictionary<int,float> battleReduceSpiritDict = new Dictionary<int, float> ();

	/*特殊事件相关*/
	public bool isFirstKill = true;
	public bool isFirstTower = true;
	public bool isFirstHighlandTower = true;
	public bool isFirstIncisorTowerTower = true;
	public bool isFirstKillSmallDragon = true;
	public bool isFirstKillBigDragon = true;
	public bool isFirstMoneyMore5000 = true;
	public bool isFirstMoneyMore10000 = true;
	public bool isFirstBaoZou = true;
	public bool isFirstChaoShen = true;
	public bool isFirstShuangSha = true;
	public bool isFirstSanSha = true;
	/// <summary>
	/// A shared buffer that getSelfWayHeroPassMidCount zeroes and refills on every call. Callers
	/// all receive this same instance, so a later call overwrites what an earlier caller holds.
	/// </summary>
	public Dictionary<wayType,int> wayHeroPassMidCount = new Dictionary<wayType, int>();
	public bool way3AllDamaged = false;

	/// <summary>
	/// The runtime runs a static constructor once, before the type is first used, so these two
	/// lists are built one time per type load.
	/// </summary>
	static BattleManage(){
		attackStructureSeq.Add (structureType.outerTower);
		attackStructureSeq.Add (structureType.midTower);
		attackStructureSeq.Add (structureType.highlandTower);
		attackStructureSeq.Add (structureType.barrack);
		attackStructureSeq.Add (structureType.incisorTower);
		attackStructureSeq.Add (structureType.stronghold);


		way3List.Add (wayType.top);
		way3List.Add (wayType.mid);
		way3List.Add (wayType.bot);
	}

	/// <summary>
	/// The singleton is set first so that static helpers called later can reach this instance. All
	/// five wayType keys are added here because getSelfWayHeroPassMidCount indexes them directly.
	/// </summary>
	void Awake(){
		singleton = this;

		wayHeroPassMidCount.Add (wayType.top, 0);
		wayHeroPassMidCount.Add (wayType.mid, 0);
		wayHeroPassMidCount.Add (wayType.bot, 0);
		wayHeroPassMidCount.Add (wayType.home, 0);
		wayHeroPassMidCount.Add (wayType.none, 0);

		// On narrower screens the orthographic size grows in proportion. For example, a scale
		// percent of 0.75 gives 3.75 / 0.75 = 5.
		if(!CommonManage.isScreenLonger ()){
			battleCamera.orthographicSize = 3.75f / CommonManage.getNarrowScreenScalePercent ();
		}

		// Builds battleReduceSpiritDict from every row of mentality_reduce.
		for (int i = 0; i < ConfigManage.Data ["mentality_reduce"].Count; i++) {
			var jn = ConfigManage.Data ["mentality_reduce"][i];
			battleReduceSpiritDict.Add(jn["mentality_effect_id"].AsInt,jn["mentality_points"].AsFloat);
		}

		//初始化的时候建立本方和对方的球队名
		teamName = ClubController.singleton.teamName;
		// The opponent id. init also uses it to load the NPC roster and to set the second
		// team-name label.
		int compId = ClubController.singleton.matchInfo.teamId;
		enemyTeamName = CompetitionManage.getTeamName(compId);

		//初始化时设置出场英雄
		playerList = ClubController.singleton.getMatchPlayerList (true);

		//变量赋值
		nearby_range = BattleMath.yards2meter (ConfigManage.Data ["battle_common_other"] [0] ["nearby_range"].AsFloat);
		// The remaining tuning values all come from row 0 of their config tables, except
		// bigDragonBufTime, which is read from row 7 of battle_monster_base.
		defense_to_hp = ConfigManage.Data ["battle_common_other"] [0] ["defense_to_hp"].AsFloat;
		match_time_speed_up = ConfigManage.Data ["battle_common_other"] [0] ["match_time_speed_up"].AsFloat;
		spawn_initial_time = ConfigManage.Data ["battle_minion_base"] [0] ["initial_time"].AsFloat;
		// With this start value, the first wave appears after spawn_initial_time scaled seconds
		// and each later wave after wave_spawn_time.
		soldierTime = spawn_initial_time;
		wave_spawn_time =  ConfigManage.Data ["battle_minion_other"] [0] ["wave_spawn_time"].AsFloat;
		minion_to_turret_increased_damage = ConfigManage.Data ["battle_minion_other"] [0] ["minion_to_turret_increased_damage"].AsFloat;
		minion_to_hero_reduced_damage = ConfigManage.Data ["battle_minion_other"] [0] ["minion_to_hero_reduced_damage"].AsFloat;
		minion_to_minion_increased_damage = ConfigManage.Data ["battle_minion_other"] [0] ["minion_to_minion_increased_damage"].AsFloat;
		minion_to_minion_reduce_damage = ConfigManage.Data ["battle_minion_other"] [0] ["minion_to_minion_reduce_damage"].AsFloat;
		hero_attack_speed = ConfigManage.Data ["battle_hero_other"] [0] ["hero_attack_speed"].AsFloat;
		hero_move_speed = ConfigManage.Data ["battle_hero_other"] [0] ["hero_move_speed"].AsFloat;
		melee_hero_attack_range = ConfigManage.Data ["battle_hero_other"] [0] ["melee_hero_attack_range"].AsFloat;
		ranged_hero_attack_range = ConfigManage.Data ["battle_hero_other"] [0] ["ranged_hero_attack_range"].AsFloat;
		hero_visual_range = ConfigManage.Data ["battle_hero_other"] [0] ["hero_visual_range"].AsFloat;
		hero_slayer_bonus = ConfigManage.Data ["battle_hero_other"] [0] ["hero_slayer_bonus"].AsInt;
		first_blood_extra_bonus = ConfigManage.Data ["battle_hero_other"] [0] ["first_blood_extra_bonus"].AsInt;
		assists_kill_hero_bonus_parameter = ConfigManage.Data ["battle_hero_other"] [0] ["assists_kill_hero_bonus_parameter"].AsFloat;
		assists_time =  ConfigManage.Data ["battle_hero_other"] [0] ["assists_time"].AsFloat;
		kill_hero_reward_exp_parameter = ConfigManage.Data ["battle_hero_other"] [0] ["kill_hero_reward_exp_parameter"].AsFloat;
		death_reduce_continuous_kill_level = ConfigManage.Data ["battle_hero_other"] [0] ["death_reduce_continuous_kill_level"].AsFloat;
		game_start_hero_gold = ConfigManage.Data ["battle_hero_other"] [0] ["game_start_hero_gold"].AsInt;
		hero_auto_gold = ConfigManage.Data ["battle_hero_other"] [0] ["hero_auto_gold"].AsInt;
		SUP_extra_auto_gold = ConfigManage.Data ["battle_hero_other"] [0] ["SUP_extra_auto_gold"].AsInt;
		game_start_hero_wait_time = ConfigManage.Data ["battle_hero_other"] [0] ["game_start_hero_wait_time"].AsFloat;
		turret_levelup_time = ConfigManage.Data ["battle_structure_other"] [0] ["turret_levelup_time"].AsFloat;
		turret_to_melee_max_hp_damage = ConfigManage.Data ["battle_structure_other"] [0] ["turret_to_melee_max_hp_damage"].AsFloat;
		turret_to_cannon_max_hp_damage = ConfigManage.Data ["battle_structure_other"] [0] ["turret_to_cannon_max_hp_damage"].AsFloat;
		turret_to_super_max_hp_damage = ConfigManage.Data ["battle_structure_other"] [0] ["turret_to_super_max_hp_damage"].AsFloat;
		turret_to_hero_extra_max_hp_damage = ConfigManage.Data ["battle_structure_other"] [0] ["turret_to_hero_extra_max_hp_damage"].AsFloat;
		game_start_turret_reduced_damage = ConfigManage.Data ["battle_structure_other"] [0] ["game_start_turret_reduced_damage"].AsFloat;
		game_start_turret_reduced_damage_time =  ConfigManage.Data ["battle_structure_other"] [0] ["game_start_turret_reduced_damage_time"].AsFloat;
		no_minion_turret_reduced_damage = ConfigManage.Data ["battle_structure_other"] [0] ["no_minion_turret_reduced_damage"].AsFloat;
		turret_damage_up_to_same_hero = ConfigManage.Data ["battle_structure_other"] [0] ["turret_damage_up_to_same_hero"].AsFloat;
		turret_damage_up_to_same_hero_max = ConfigManage.Data ["battle_structure_other"] [0] ["turret_damage_up_to_same_hero_max"].AsFloat;
		first_turret_extra_bonus = ConfigManage.Data ["battle_structure_other"] [0] ["first_turret_extra_bonus"].AsFloat;
		spring_max_hp_restore = ConfigManage.Data ["battle_structure_other"] [0] ["spring_max_hp_restore"].AsFloat;
		// This range is a fixed 775 yards converted to meters, not a config value.
		tower_attack_range = BattleMath.yards2meter(775f);

		monster_max_hp_restore = ConfigManage.Data ["battle_monster_other"] [0] ["monster_max_hp_restore"].AsFloat;
		JUN_to_monster_damage_up = ConfigManage.Data ["battle_monster_other"] [0] ["JUN_to_monster_damage_up"].AsFloat;
		JUN_attack_monster_hp_steal = ConfigManage.Data ["battle_monster_other"] [0] ["JUN_attack_monster_hp_steal"].AsFloat;
		monster8_level_up_time = ConfigManage.Data ["battle_monster_other"] [0] ["monster8_level_up_time"].AsFloat;
		monster8_base_defense = ConfigManage.Data ["battle_monster_other"] [0] ["monster8_base_defense"].AsFloat;
		monster8_defense_level_up = ConfigManage.Data ["battle_monster_other"] [0] ["monster8_defense_level_up"].AsFloat;
		monster8_base_attack = ConfigManage.Data ["battle_monster_other"] [0] ["monster8_base_attack"].AsFloat;
		monster8_attack_level_up = ConfigManage.Data ["battle_monster_other"] [0] ["monster8_attack_level_up"].AsFloat;
		monster8_max_attack = ConfigManage.Data ["battle_monster_other"] [0] ["monster8_max_attack"].AsFloat;
		monster8_armor = ConfigManage.Data ["battle_monster_other"] [0] ["monster8_armor"].AsFloat;

		burst_move_speed_up = ConfigManage.Data ["burst_effect"] [0] ["burst_move_speed_up"].AsFloat;
		burst_attack_speed_up = ConfigManage.Data ["burst_effect"] [0] ["burst_attack_speed_up"].AsFloat;
		burst_stats_up = ConfigManage.Data ["burst_effect"] [0] ["burst_stats_up"].AsFloat;
		burst_duration = ConfigManage.Data ["burst_effect"] [0] ["burst_duration"].AsFloat;

		// Read from the mentality_loss_stats_down entry of the other table.
		xintaibaozhaPercent = ConfigManage.Data ["other"] [0] ["mentality_loss_stats_down"].AsFloat;

		// Row 0, 1 and 2 of attack_strategy give the three entries of the fight, retreat and
		// support lists. The gank and support-move lists below come from support_strategy.
		strategyFightValues.Add ((float)(ConfigManage.Data ["attack_strategy"] [0] ["attack_time_proportion"].AsFloat));
		strategyFightValues.Add ((float)(ConfigManage.Data ["attack_strategy"] [1] ["attack_time_proportion"].AsFloat));
		strategyFightValues.Add ((float)(ConfigManage.Data ["attack_strategy"] [2] ["attack_time_proportion"].AsFloat));

		strategyRetreatValues.Add ((float)(ConfigManage.Data ["attack_strategy"] [0] ["retreat_time_proportion"].AsFloat));
		strategyRetreatValues.Add ((float)(ConfigManage.Data ["attack_strategy"] [1] ["retreat_time_proportion"].AsFloat));
		strategyRetreatValues.Add ((float)(ConfigManage.Data ["attack_strategy"] [2] ["retreat_time_proportion"].AsFloat));

		strategySupportValues.Add ((float)(ConfigManage.Data ["attack_strategy"] [0] ["support_invite_time_proportion"].AsFloat));
		strategySupportValues.Add ((float)(ConfigManage.Data ["attack_strategy"] [1] ["support_invite_time_proportion"].AsFloat));
		strategySupportValues.Add ((float)(ConfigManage.Data ["attack_strategy"] [2] ["support_invite_time_proportion"].AsFloat));

		strategyGankValues.Add ((float)(ConfigManage.Data ["support_strategy"] [0] ["support_income_proportion"].AsFloat));
		strategyGankValues.Add ((float)(ConfigManage.Data ["support_strategy"] [1] ["support_income_proportion"].AsFloat));
		strategyGankValues.Add ((float)(ConfigManage.Data ["support_strategy"] [2] ["support_income_proportion"].AsFloat));

		strategySupportMoveValues.Add ((float)(ConfigManage.Data ["support_strategy"] [0] ["support_time_proportion"].AsFloat));
		strategySupportMoveValues.Add ((float)(ConfigManage.Data ["support_strategy"] [1] ["support_time_proportion"].AsFloat));
		strategySupportMoveValues.Add ((float)(ConfigManage.Data ["support_strategy"] [2] ["support_time_proportion"].AsFloat));

		bigDragonBufTime =  ConfigManage.Data ["battle_monster_base"] [7] ["monster_buff_time"].AsFloat;
	}

	/// <summary>
	/// Requires Awake to have run. init spawns the heroes first, and the timers are then measured
	/// from this call. result is set to 0 last, and that value is what lets Update and updateTime
	/// run.
	/// </summary>
	public void startBattle(){
		init ();

		// The first tick comes 1 second after startBattle, then one tick per second.
		InvokeRepeating ("updateTime", 1f, 1f);

		StartCoroutine(CommonManage.DelayToInvokeDo(()=>{
			hideHeroObstacle();
		},game_start_hero_wait_time));

		//回家上线，打野时间不够12秒，回家上线
		StartCoroutine(CommonManage.DelayToInvokeDo(()=>{
			startHeroToLine();
		},75));


		StartCoroutine(CommonManage.DelayToInvokeDo(()=>{
			startHeroToBattle();
		},94));

		result = 0;

	}

	/// <summary>
	/// Does nothing once result is above zero, so the clock freezes when the battle ends.
	/// battleTime counts ticks, not battleRealTime.
	/// </summary>
	void updateTime(){
		if(result > 0){return;}
		battleTime++;
		//显示战斗时间
		ui_battle.updateTime (battleTime);
		//更新英雄的 income
		foreach (BattlePlayer player in allPlayers) {
			// Passive gold starts only after the first wave time. Every hero, support or not,
			// receives hero_auto_gold per tick.
			if (player.isHero () && battleRealTime > spawn_initial_time) {
				if (player.battle_station == battleStation.sup){
					player.addMoney (hero_auto_gold);
				} else {
					player.addMoney (hero_auto_gold);
				}
			}
		}
	}

	/// <summary>
	/// Runs only while result is exactly 0, which is between startBattle and endBattle.
	/// Time.timeScale follows the UI speed each frame, so the deltaTime added to both timers
	/// already includes the speed-up.
	/// </summary>
	void Update(){
		if(result != 0){return;}
		Time.timeScale = ui_battle.speedUp;

		soldierTime -= Time.deltaTime;
		battleRealTime += Time.deltaTime;
		//产生小兵
		if(soldierTime <= 0){
			wave++;
			createMinionWave (wave);
			soldierTime = wave_spawn_time;
		}
	}

	/// <summary>
	/// Blue heroes come from playerList entries marked inMatch. Red heroes come from the opponent's
	/// NPC config rows that pass isCurrentSeasonEnemy. In both cases the hero each player uses is
	/// looked up by team and position through matchInfo.getTeamUseHero.
	/// </summary>
	private void init(){
		foreach (RoleAttribute attribute in playerList) {
			if(attribute.inMatch){
				createHero (teamType.blue, attribute, ClubController.singleton.matchInfo.getTeamUseHero(teamType.blue, attribute.battlePosId));
			}
		}

		int compId = ClubController.singleton.matchInfo.teamId;
		List<JSONNode> playerList_ = CompetitionManage.getNpcPlayerConfigListByTeamId(compId,5);
		foreach (JSONNode playerpc in playerList_) {
			if(RoleManage.isCurrentSeasonEnemy(playerpc, compId)) {
				createHero (teamType.red, BaseRole.createPlayerAttribute(playerpc), 
					ClubController.singleton.matchInfo.getTeamUseHero(teamType.red, playerpc["player_role"].ToString()));
			}
		}

		ui_battle.TeamNameText1.text = teamName;
		ui_battle.TeamNameText2.text = CompetitionManage.getTeamName(compId);
		// The UI refresh is deferred by 0.02 seconds through a coroutine, so it runs on a later
		// frame than this setup.
		StartCoroutine (CommonManage.DelayToInvokeDo (() => {
			ui_battle.refreshData ();
		}, 0.02f));
		//攻击强弱判定
		StartCoroutine(CommonManage.DelayToInvokeDo(()=>{
			// The first system report is scheduled 30 seconds before the first minion wave.
			showSystemSentence(1);
		},spawn_initial_time - 30));
		// This must follow hero creation because it walks allHeros to attach lineup buffs.
		updateHeroAddition();
	}

	/// <summary>
	/// Only 1 (win) and 2 (loss) count as ended. -1 (before startBattle) and 0 (running) both
	/// return false.
	/// </summary>
	public bool isBattleEnd(){
		if(result > 0){return true;}
		return false;
	}


	//隐藏英雄的出战界面
	private void hideHeroObstacle(){
		foreach (BattlePlayer player in allHeros) {
			player.tryBuyEquipment ();
			
			//10秒出兵，10-70秒相对静止状态，70秒开始移动位置
			player._battleMove.setStartMovePoint ();
			player._battleAttack.canAttack = false;
			player._battleMove.outIdle ();
		}
		showCommentarySentence(1);
	}
	/// <summary>
	/// 回家上线，打野时间不够12秒，回家上线
	/// </summary>
	private void startHeroToLine (){
		foreach (BattlePlayer player in allHeros) {
			if(player.heroJungle.isInJungleStatus()){
				player._battleMove.moveToMyFirstMonster();
			} else {
				player._battleMove.setOwnTowerMovePoint ();
			}
			player._battleMove.outIdle();
		}
	}
	/// <summary>
	/// 半肉，打野也到70秒后才开打。刷新兵线和出发打架的时问都是这个
	/// </summary>
	private void startHeroToBattle(){
		foreach (BattlePlayer player in allHeros) {
			float time = 0;
			if(player.isJungle()){
				time = 8f;
			} else if (player.way_type == wayType.mid){
				time = 0;
			} else {
				time = 6f;
			}
			// Since C# 5 the foreach variable is fresh on every iteration, so each delayed lambda
			// enables its own hero.
			StartCoroutine(CommonManage.DelayToInvokeDo(()=>{
				player._battleAttack.canAttack = true;
				player._battleMove.outIdle();
			},time));
		}
	}

	/// <summary>
	/// Waves 1 to 68 read rows 0 to 67 of battle_minion_wave, and every later wave reuses row 68.
	/// For example, wave 100 reads row 68. Both teams get the same group strings, so the lanes
	/// differ only by barrack state inside createPileMinions.
	/// </summary>
	private void createMinionWave(int wave){
		JSONNode jn;
		if (wave < 69) {
			jn = ConfigManage.Data ["battle_minion_wave"] [wave - 1];
		} else {
			jn = ConfigManage.Data ["battle_minion_wave"] [68];
		}

		createPileMinions (jn["top_minion_group"].ToString(), teamType.blue, wayType.top);
		createPileMinions (jn["mid_minion_group"].ToString(), teamType.blue, wayType.mid);
		createPileMinions (jn["down_minion_group"].ToString(), teamType.blue, wayType.bot);

		createPileMinions (jn["top_minion_group"].ToString(), teamType.red, wayType.top);
		createPileMinions (jn["mid_minion_group"].ToString(), teamType.red, wayType.mid);
		createPileMinions (jn["down_minion_group"].ToString(), teamType.red, wayType.bot);
	}
	/// <summary>
	/// 创建一批小兵
	/// </summary>
	private void createPileMinions(string soldier_config,teamType team, wayType way){
		//判断争霸水晶是否是可以攻击的，ture代表可以攻击。
		bool barrack_damaged_changeSuperSoldier = isBarrackDamge (getEnemyTeamType(team),way);
		bool battlestorm_crystal_is_damaged = isBarrackAllDamge (getEnemyTeamType(team));

		string[] arr = soldier_config.Split('_');
		float delay = 0;
		//兵先出超级兵
		if (barrack_damaged_changeSuperSoldier) {
			createOneMinion (soldierType.super, team, way);
			delay++;
		}
		//先做判断
		if (battlestorm_crystal_is_damaged){
			StartCoroutine (CommonManage.DelayToInvokeDo (() => {
				createOneMinion (soldierType.super, team, way);
			}, delay));
			delay++;
		}
		//开始出本波小兵
		for(int i=0; i<arr.Length; i++){
			string[] groupArr = arr [i].Split ('-');
			int minion_type_id = int.Parse (groupArr [0]);
			int minion_number = int.Parse (groupArr [1]);
			// Type 2 groups are dropped only when the lane barrack is down, because the super
			// minion above has already replaced them.
			if (barrack_damaged_changeSuperSoldier == true && minion_type_id == 2) {
				continue;
			}
			for (int j = 0; j < minion_number; j++) {
				// The closure captures minion_type_id, team and way. delay is read when the
				// coroutine starts, so every minion keeps its own one-second slot.
				StartCoroutine(CommonManage.DelayToInvokeDo(()=>{
					createOneMinion((soldierType)minion_type_id, team, way);
				},delay));

				delay++;
			}
		}

	}
	/// <summary>
	/// 创建1个小兵
	/// </summary>
	private void createOneMinion(soldierType type, teamType team, wayType way){
		// Worked index: with way 2 and team 1 the index is 2 - 1 + 3 = 4.
		GameObject go = Instantiate (SoldierPrefab, startPoints [(int)way - 1 + (int)team * 3].position, Quaternion.identity);
		// With worldPositionStays false, the spawn position becomes the minion's local position
		// under this transform.
		go.transform.SetParent (this.transform, false);

		BattleMinion minion = go.GetComponent<BattleMinion> ();
		minion.initSoldier (this, type, team, way);
		// The name is set after initSoldier so it uses the soldier_type that initSoldier stored.
		go.name = "minion_" + team + "_" + minion.soldier_type;
	}

	/// <summary>
	/// The position string becomes a battle station, and the team picks the home point. roleHero is
	/// assigned before initHero so that initialisation can read it.
	/// </summary>
	private void createHero(teamType team, RoleAttribute attribute ,RoleHero roleHero){
		//新创建强制2D精灵显示层
		battleStation battleStation = getBattleStation (attribute.battlePosId);
		wayType wayType = getWayType (battleStation);
		Transform t = blueHomePoint;
		if(team == teamType.red){
			t = redHomePoint;
		}

		GameObject go = Instantiate (HeroPrefab,t.position, Quaternion.identity);
		go.name = "Hero_" + team + "_" + battleStation;
		go.transform.SetParent (this.transform, false);
		BattleHero hero = go.GetComponent<BattleHero> ();
		hero.roleHero = roleHero;
		hero.initHero (team, attribute);
	}


	/// <summary>
	/// 获得本方玩家数据列表1
	/// </summary>
	public List<RoleAttribute> getMyPlayerAttributeList(){
		List<RoleAttribute> attList = new List<RoleAttribute> ();
		foreach (BattlePlayer player in allPlayers) {
			if(player.isHero() && player.team_type == teamType.blue){
				attList.Add (player.attribute);
			}
		}
		return attList;
	}

	/// <summary>
	/// The match is exact and case-sensitive. Any string other than the five codes, including null,
	/// falls back to mid.
	/// </summary>
	public static battleStation getBattleStation(string str){
		battleStation station = battleStation.mid;
		switch(str){
		case "TOP":
			station = battleStation.top;
			break;
		case "JUN":
			station = battleStation.jun;
			break;
		case "MID":
			station = battleStation.mid;
			break;
		case "ADC":
			station = battleStation.adc;
			break;
		case "SUP":
			station = battleStation.sup;
			break;
		}
		return station;
	}

	/// <summary>
	/// A jungler is grouped with the top lane, and any value not listed falls back to mid.
	/// </summary>
	public static wayType getWayType(battleStation bs){
		wayType wayType = wayType.mid;
		switch (bs) {
		case battleStation.top:
			wayType= wayType.top;
			break;
		case battleStation.jun:
			wayType= wayType.top;
			break;
		case battleStation.mid:
			wayType= wayType.mid;
			break;
		case battleStation.adc:
			wayType= wayType.bot;
			break;
		case battleStation.sup:
			wayType= wayType.bot;
			break;
		}
		return wayType;
	}

	//战场上英雄状态最大值
	public List<float> getMaxStatistics(){
		List<float> fList = new List<float> ();
		fList.Add (0);
		fList.Add (0);
		fList.Add (0);
		fList.Add (0);
		fList.Add (0);
		fList.Add (0);
		foreach (BattlePlayer player in allPlayers) {
			if(player.isHero()){
				var score = player.getScore();
				if(score > fList[0]){
					fList[0] = score;
				}
				if (player.kdaData.heroDamage > fList [1]) {
					fList [1] = player.kdaData.heroDamage;
				}
				if (player.kdaData.bearHeroDamage > fList [2]) {
					fList [2] = player.kdaData.bearHeroDamage;
				}
				if (player.kdaData.pokeDamage > fList [3]) {
					fList [3] = player.kdaData.pokeDamage;
				}
				if (player.kdaData.reductionDamage > fList [4]) {
					fList [4] = player.kdaData.reductionDamage;
				}
				if (player.kdaData.dodgeCount > fList [5]) {
					fList [5] = player.kdaData.dodgeCount;
				}
			}
		}
		return fList;
	}

	/// <summary>
	/// Sums killCount over the team's heroes.
	/// </summary>
	public int getAllKillCount(teamType type){
		int count = 0;
		foreach (BattlePlayer player in allHeros) {
			if(player.isHero() && player.team_type == type){
				count += player.kdaData.killCount;
			}
		}
		return count;
	}

	/// <summary>
	/// KDA entries for blue heroes. getEnemyKDAList below does the same for red.
	/// </summary>
	public List<KDAData> getKDAList(){
		List<KDAData> kdaList = new List<KDAData> ();
		foreach (BattlePlayer player in allHeros) {
			if(player.isHero() && player.team_type == teamType.blue){
				kdaList.Add (player.kdaData);
			}
		}
		return kdaList;
	}
	public List<KDAData> getEnemyKDAList(){
		List<KDAData> kdaList = new List<KDAData> ();
		foreach (BattlePlayer player in allHeros) {
			if(player.isHero() && player.team_type == teamType.red){
				kdaList.Add (player.kdaData);
			}
		}
		return kdaList;
	}

	/// <summary>
	/// 战斗结束
	/// </summary>
	/// <param name="isWin"></param>
	public void endBattle(bool isWin){
		if (isWin) {
			result = 1;
		} else {
			result = 2;
		}

		ui_battle.endBattle (isWin);
	}

	/// <summary>
	/// A stronghold is matched by team alone, because it has no lane. Any other type must also
	/// match the way. Returns the first match, or null if there is none.
	/// </summary>
	public BattlePlayer getStructureByType(teamType team,structureType type, wayType way){
		foreach (BattlePlayer player in allStructures) {
			//水晶没有路线
			if(player.team_type == team && type == structureType.stronghold && player.structure_type == structureType.stronghold){
				return player;
			}else if(player.team_type == team && player.way_type == way && player.structure_type == type){
				return player;
			}
		}
		return null;
	}

	/// <summary>
	/// 获取切牙塔的信息，用来判断是全输还是三输
	/// </summary>
	public BattlePlayer getIncisorTowerStructure(teamType team,wayType way){
		foreach (BattlePlayer player in allStructures) {
			if(player.team_type == team && player.incisorTowerType == way && player.structure_type == structureType.incisorTower){
				return player;
			}
		}
		return null;
	}



	/// <summary>
	/// 计算战斗中的伤害值(仅传出伤害数值，防止运算函数滥用产生不可预知的错误)
	/// </summary>
	/// <returns>The battle damage.</returns>
	/// <param name="fromPlayer">From player.</param>
	/// <param name="targetPlayer">Target player.</param>
	public static DamageData calculateDamage(BattlePlayer fromPlayer,BattlePlayer targetPlayer, damageType dType = damageType.common){
		
		//单次攻击伤害的绝对值计算
		DamageData damageData = new DamageData();
		damageData.fromPlayer = fromPlayer;
		damageData.targetPlayer = targetPlayer;
		damageData.type = dType;
		DateTime t1 = DateTime.Now;
		float defenseValue = 0;
		// Armor of zero or less gives no reduction, which also avoids dividing by zero when armor
		// is −100.
		if(targetPlayer.armor > 0){
			defenseValue = targetPlayer.armor / (targetPlayer.armor + 100);
		}
		//真实伤害
		float attackValue = fromPlayer.attackLevel * (1-defenseValue);

		// All the hero-against-hero modifiers live in this block, including crits. No other
		// pairing can crit here.
		if (fromPlayer.isHero () && targetPlayer.isHero()) {
			// For matches whose teamId is 1, blue heroes deal 0.15 more and red heroes 0.08 less
			// against heroes.
			if(ClubController.singleton.matchInfo.teamId == 1){
				if(fromPlayer.team_type == teamType.blue){
					damageData.damagePlus += 0.15f;
				} else {
					damageData.damagePlus -= 0.08f;
				}
			}

			if(dType == damageType.poke){
				damageData.damagePlus += fromPlayer.tacticSkill.getFloatValue(SkillValueType.pokeDamageRate,targetPlayer);
				//获得添加BUFF的数值
				damageData.damagePlus += fromPlayer.battleBuff.getBuffValue(BuffType.HeroPokeDamage_p);

				damageData.damagePlus += targetPlayer.tacticSkill.getFloatValue(SkillValueType.pokeBearDamageRate);
				damageData.damagePlus -= targetPlayer.battleBuff.getBuffValue(BuffType.HeroBearPoke_p);

				// A target that checkLastBePoke reports as recently poked takes 0.65 less.
				if(targetPlayer.heroPoke.checkLastBePoke()){
					//减伤65%
					damageData.damagePlus -= 0.65f;
				}
			}
			damageData.damagePlus += BattleMath.getDamagePercent(fromPlayer, targetPlayer);

			//// 获得添加BUFF的数值
			damageData.damagePlus += fromPlayer.tacticSkill.getFloatValue(SkillValueType.heroDamageRate,targetPlayer);
			damageData.damagePlus += fromPlayer.battleBuff.getBuffValue (BuffType.HeroDamage_p); // 百分比

			damageData.damagePlus += targetPlayer.tacticSkill.getFloatValue(SkillValueType.heroBearDamageRate,null,fromPlayer);
			damageData.damagePlus += targetPlayer.battleBuff.getBuffValue(BuffType.HeroBearDamage_p);
			/// <summary>
			/// 英雄暴击、暴击伤害影响
			/// </summary>

			damageData.critRate += fromPlayer.tacticSkill.getFloatValue(SkillValueType.heroCritRate,targetPlayer);
			damageData.critRate += fromPlayer.battleBuff.getBuffValue(BuffType.Crit_p);//负面效果回叠加

			damageData.critDamagePlus += fromPlayer.tacticSkill.getFloatValue(SkillValueType.heroCritDamageRate,targetPlayer);
			damageData.critDamagePlus += fromPlayer.battleBuff.getBuffValue(BuffType.CritDamage_p);
			damageData.critDamagePlus -= targetPlayer.battleBuff.getBuffValue(BuffType.BearCrit_p);//负面效果回叠加

			
			//本次伤害是否可以暴击
			bool fromCanCrit = fromPlayer.tacticSkill.getBoolValue (SkillValueType.canCrit, targetPlayer);
			bool targetCanBeCrit = targetPlayer.tacticSkill.getBoolValue (SkillValueType.canBeCrit, null ,fromPlayer);
			// For poke damage, whether the attacker can crit comes from pokeCanCrit instead of
			// canCrit. The target's canBeCrit still applies.
			if (dType == damageType.poke) {
				fromCanCrit = fromPlayer.tacticSkill.getBoolValue (SkillValueType.pokeCanCrit, targetPlayer);
			}
			// Only one crit source is used per hit, in this order: the nextSureCrit flag, which is
			// cleared; then the tactic79 buff, which is removed; then a random roll against
			// critRate.
			if (fromCanCrit && targetCanBeCrit) {
				bool isTargetCrit = false;
				if (fromPlayer.tacticSkill.getBoolValue (SkillValueType.nextSureCrit, targetPlayer)) {
					BattleTools.debugLog(fromPlayer.gameObject.name + " 使用了下一次必定暴击 :");
					fromPlayer.tacticSkill._nextSureCrit = false;
					isTargetCrit = true;
				} else if (fromPlayer.battleBuff.getActiveBuff (BattleBuff.tactic79) != null) {
					BattleTools.debugLog(fromPlayer.gameObject.name + " 多少秒内 下一次必定暴击 buff  tactic79 :");
					fromPlayer.battleBuff.removeBuff (BattleBuff.tactic79);
					isTargetCrit = true;
				} else if (CommonManage.isRandomHit (damageData.critRate)) {
					isTargetCrit = true;
				}
				if (isTargetCrit) {
					damageData.isCrit = true;
					// Crit damage is added to damagePlus, not multiplied. For example, damagePlus
					// 0.2 plus critDamagePlus 0.5 gives ×1.7.
					damageData.damagePlus += damageData.critDamagePlus;
				}
			}
		}
		DateTime t2 = DateTime.Now;
		//防御塔处于游戏时长小于游戏进程3分24秒时，会对英雄减伤1000点伤害，持续3分24秒
		//和获得英雄对塔的减伤
		if (targetPlayer.player_category == playerCategory.structure && singleton.battleRealTime < game_start_turret_reduced_damage_time) {
			damageData.damagePlus -= game_start_turret_reduced_damage;
		}
		//最后一个小兵死亡10秒后，会对英雄减免1000点伤害，持续3分24秒。防御塔对小兵不生效
		if(targetPlayer.player_category == playerCategory.structure && !targetPlayer.isMinionNearby()){
			damageData.damagePlus -= no_minion_turret_reduced_damage;
		}
		//大龙BUFF对小兵减伤
		if (targetPlayer.isMinion () && targetPlayer.battleBuff.isHaveBuff (BattleBuff.bigDragonBuffId)) {
			damageData.damagePlus -= 0.5f;
		}

		if(fromPlayer.isMinion()){
			if(targetPlayer.player_category == playerCategory.structure){
				//小兵碰到防御塔+20%伤害
				damageData.damagePlus += minion_to_turret_increased_damage;
				// For any structure except an outer tower, the code looks for a living hero of the
				// minion's own team within 1600 yards of the minion. If there is none, the minion
				// deals 0.65 less.
				if(targetPlayer.structure_type != structureType.outerTower){
					//小兵碰到水晶和水晶以上等级的防御塔1600码内没有英雄则小兵减伤65%
					bool haveEnemyHero = false;
					foreach (BattlePlayer hero in singleton.allHeros) {
						if(hero.isAlive() && hero.team_type == fromPlayer.team_type){
							if(fromPlayer.isTargetInRange(hero,BattleMath.yards2meter(1600))){
								haveEnemyHero = true;
							}
						}
					}
					if(!haveEnemyHero){
						damageData.damagePlus -= 0.65f;
					}
				}
			} else if(targetPlayer.player_category == playerCategory.hero){
				//小兵碰到英雄
				damageData.damagePlus -= minion_to_hero_reduced_damage;
			} else if (targetPlayer.player_category == playerCategory.minion) {
				// Minion against minion depends on the attacker's team lead in floored average
				// hero level and in living towers on the attacker's lane.
				int moreHeroLevel = getHeroLevelMore(fromPlayer.team_type);
				int moreTowerNumber = getTowerMore (fromPlayer.team_type, fromPlayer.way_type);
				// A lead of at least 3 levels and 2 towers gives 9× the bonus. Otherwise each kind
				// of positive lead adds 1×. For example, +1 level and −1 tower adds one bonus.
				if(moreHeroLevel >= 3 && moreTowerNumber >= 2){
					damageData.damagePlus += 9 * minion_to_minion_increased_damage;
				} else {
					if(moreHeroLevel > 0){
						//每超过一次，小兵则+9%伤害
						damageData.damagePlus += minion_to_minion_increased_damage;
					}
					if(moreTowerNumber > 0){
						//每超一座塔，小兵 +9%伤害
						damageData.damagePlus += minion_to_minion_increased_damage;
					}
				}
				// The penalty applies only when both leads are negative, scaled by their product.
				// For example, −2 levels and −1 tower gives 2× the reduction, and −3 levels and −2
				// towers gives mult 2 × 3 × 2 = 12×.
				if (moreHeroLevel < 0 && moreTowerNumber < 0) {
					float mult = 1;
					if(moreHeroLevel <= -3 && moreTowerNumber <= -2){
						mult = 2;
					}
					//数值减1次就多5%的血量
					damageData.damagePlus -= minion_to_minion_reduce_damage * mult * Mathf.Abs (moreHeroLevel) * Mathf.Abs (moreTowerNumber);
				}
			}
		}

		// Blue structures other than outer towers take less damage when blue's kill label leads
		// red's by more than 5. The reduction is 0.05 per extra kill, capped at 0.5. For example,
		// 12 kills against 4 gives (12 − 4 − 5) × 0.05 = 0.15. int.Parse requires the labels to
		// hold plain integers.
		if(targetPlayer.team_type == teamType.blue && targetPlayer.isStructure() && targetPlayer.structure_type != structureType.outerTower){
			int myKill = int.Parse(singleton.ui_battle.KillText1.text);
			int enemyKill = int.Parse(singleton.ui_battle.KillText2.text);
			if(myKill > enemyKill + 5){
				int differ = myKill - enemyKill - 5;
				float plus = (float)(differ) * 0.05f;
				if(plus > 0.5f){
					plus = 0.5f;
				}
				damageData.damagePlus -= plus;
			}
		}

		if (fromPlayer.isJungleMonster () && targetPlayer.isHero ()) {
			damageData.damagePlus +=  targetPlayer.tacticSkill.getFloatValue (SkillValueType.monsterBearDamageRate, null, fromPlayer);
		}
		if (fromPlayer.isHero () && targetPlayer.isMinion ()) {
			// The minion damage rate is logged only when it is non-zero, then added in either
			// case.
			if (fromPlayer.tacticSkill.getFloatValue(SkillValueType.minionDamageRate,targetPlayer) != 0) {
				BattleTools.debugLog(fromPlayer.gameObject.name + " 对小兵伤害 :" + fromPlayer.tacticSkill.getFloatValue(SkillValueType.minionDamageRate,targetPlayer));
			}
			damageData.damagePlus += fromPlayer.tacticSkill.getFloatValue(SkillValueType.minionDamageRate,targetPlayer);
			damageData.damagePlus += fromPlayer.battleBuff.getBuffValue(BuffType.MinionDamage_p);
		}
		if (fromPlayer.isHero () && targetPlayer.isStructure ()) {
			damageData.damagePlus += fromPlayer.tacticSkill.getFloatValue(SkillValueType.structureDamageRate,targetPlayer);
			damageData.damagePlus += targetPlayer.tacticSkill.getFloatValue(SkillValueType.structureBearDamageRate);
		}
		// Junglers against jungle monsters get the flat JUN bonus plus skill and buff rates, and a
		// dragon-only rate for the two dragons.
		if (fromPlayer.isJungle () && targetPlayer.isJungleMonster ()) {
			damageData.damagePlus += JUN_to_monster_damage_up;//25%
			damageData.damagePlus += fromPlayer.tacticSkill.getFloatValue(SkillValueType.monsterDamageRate,targetPlayer);
			damageData.damagePlus += fromPlayer.battleBuff.getBuffValue(BuffType.MonsterDamage_p);
			if (targetPlayer.monster_type == monsterType.bigDragon || targetPlayer.monster_type == monsterType.smallDragon) {
				damageData.damagePlus += fromPlayer.tacticSkill.getFloatValue(SkillValueType.dragonDamageRate,targetPlayer);
			}
			float percent = 0;
			if (targetPlayer.monster_type == monsterType.bigDragon) {
				percent = 0.08f;
			} else if (targetPlayer.monster_type == monsterType.smallDragon) {
				percent = 0.15f;
			} else if (targetPlayer.monster_type == monsterType.blueBuff || targetPlayer.monster_type == monsterType.redBuff) {
				percent = 0.3f;
			}
			//逢魔血色百分比
			if (percent > 0 && (targetPlayer.blood / targetPlayer.bloodInit) <= percent) {

				fromPlayer.battleEffect.showChengJieText();
				damageData.damage = Mathf.CeilToInt(targetPlayer.blood);
				return damageData;
			}
		}
		// The clamp keeps the multiplier at zero or above, so stacked reductions can cut damage to
		// 0 but never make it heal.
		if (damageData.damagePlus < -1) {
			damageData.damagePlus = -1;
		}

		attackValue *= (1+damageData.damagePlus);

		// Tower hits on melee, remote and super minions replace the computed value with a fraction
		// of the minion's bloodInit, ignoring damagePlus. Tower hits on heroes add a bloodInit
		// fraction and then the tower's accumulated flat bonus against that hero.
		if (fromPlayer.player_category == playerCategory.structure) {
			//攻击兵的
			if(targetPlayer.player_category == playerCategory.minion){
				if(targetPlayer.soldier_type == soldierType.melee){
					attackValue = targetPlayer.bloodInit * turret_to_melee_max_hp_damage;
				} else if (targetPlayer.soldier_type == soldierType.remote) {
					attackValue = targetPlayer.bloodInit * turret_to_cannon_max_hp_damage;
				} else if (targetPlayer.soldier_type == soldierType.super) {
					attackValue = targetPlayer.bloodInit * turret_to_super_max_hp_damage;
				}
			} else if(targetPlayer.player_category == playerCategory.hero){
				//防御塔攻击英雄时，额外造成n%英雄生命值的伤害
				attackValue += targetPlayer.bloodInit * turret_to_hero_extra_max_hp_damage;
				//防御塔攻击处于保护状态的英雄时，每攻击1次，会提升防御塔针对该英雄的伤害1%，上限10%
				attackValue += fromPlayer.turret_continuous_attack_hero_up_value;
			}
		}

		int damageInt = Mathf.RoundToInt(attackValue);

		damageData.damage = damageInt;

		return damageData;
	}



	/// <summary>
	/// The difference of the floored average levels. For example, levels 5, 6 and 7 give 6, and
	/// enemy levels 4 and 5 give 4, so the result is 2.
	/// </summary>
	public static int getHeroLevelMore(teamType team){
		int heroLevel = getHeroLevelAverage (team);
		teamType enemyTeam = getEnemyTeamType (team);
		int enemyHeroLevel = getHeroLevelAverage (enemyTeam);
		return heroLevel - enemyHeroLevel;
	}
	/// <summary>
	/// Returns 0 for a team with no heroes, which avoids dividing by zero.
	/// </summary>
	public static int getHeroLevelAverage(teamType team){
		int count = 0;
		int levelNumber = 0;
		foreach (BattlePlayer hero in singleton.allHeros) {
			if (hero.team_type == team) {
				count++;
				levelNumber += hero.level;
			}
		}
		int key = 0;
		if(count > 0){
			key = Mathf.FloorToInt (levelNumber *1f / count);
		}
		return key;
	}


	/// <summary>
	/// Counts only living outer, mid and highland towers of that team on that lane. Barracks,
	/// incisor towers and strongholds are not counted.
	/// </summary>
	public static int getWayTowerCount(teamType team, wayType way){
		int count = 0;
		foreach (BattlePlayer player in singleton.allStructures) {
			if(player.player_category == playerCategory.structure && player.team_type == team && player.way_type == way && player.isAlive()){
				if(player.structure_type == structureType.outerTower || player.structure_type == structureType.midTower || player.structure_type == structureType.highlandTower){
					count ++;
				}
			}
		}
		return count;
	}

	public static int getTowerMore(teamType team, wayType way){
		int sTowerNumber = getWayTowerCount (team, way);
		int eTowerNumber = getWayTowerCount (getEnemyTeamType (team), way);
		return sTowerNumber - eTowerNumber;
	}


	/// <summary>
	/// Anything other than blue, including neutral, maps to blue.
	/// </summary>
	public static teamType getEnemyTeamType(teamType myTeam){
		teamType enemyTeam = teamType.red;
		if (myTeam == teamType.blue) {
			enemyTeam = teamType.red;
		} else {
			enemyTeam = teamType.blue;
		}
		return enemyTeam;
	}



	//争霸水晶无法摧毁时，判断本泳道是否开始召唤超级兵
	public bool isBarrackDamge(teamType team, wayType way){
		foreach (BattlePlayer player in allStructures) {
			if(player.team_type == team && player.way_type == way
				&& player.player_category == playerCategory.structure
				&&player.structure_type == structureType.barrack){
				if (player.isDie) {
					return true;
				} else {
					return false;
				}
			}
		}
		return false;
	}
	//争霸兵营三路同时无法摧毁，判断本泳道判断本泳道争霸水晶是否开始召唤超级兵
	public bool isBarrackAllDamge(teamType team){
		bool is_all_damaged = false;
		foreach (BattlePlayer player in allStructures) {
			if(player.team_type == team && player.structure_type == structureType.barrack){
				if (player.isAlive ()) {
					is_all_damaged = true;
				} 
			}
		}
		if(is_all_damaged){
			return false;
		} else {
			return true;
		}
	}

	/// <summary>
	/// Filters allHeros by category and team into a new list. Changing the returned list does not
	/// change allHeros.
	/// </summary>
	public List<BattlePlayer> getTeamHeroList(teamType team){
		List<BattlePlayer> list = new List<BattlePlayer> ();
		foreach (BattlePlayer player in allHeros) {
			if(player.player_category == playerCategory.hero && player.team_type == team){
				list.Add (player);
			}
		}
		return list;

	}

	/*----------特殊字段----------*/
	/// <summary>
	/// 战斗减士气
	/// </summary>
	public void triggerReduceSpirit(int id, BattlePlayer player){
		if (player.team_type == teamType.red) {return;}
		if (battleReduceSpiritDict.ContainsKey (id)) {
			float value = battleReduceSpiritDict [id];
			float RointingPlus = 0;
			float WarResourcePlus = 0;
			// Only id 1 also adds skill values 126 (from the player) and 150 (with no player) to
			// the multiplier.
			if(id == 1){
				RointingPlus = SkillManage.getSkillValue(126, player.attribute);
				WarResourcePlus = SkillManage.getSkillValue(150, null);
			}
			float staffSkillPlus = 0;
			if(value < 0){
				staffSkillPlus = player.attribute.getStaffSkillBuffValue(staffSkillBuff.SpiritConsume);
			} else if(value > 0){
				staffSkillPlus = player.attribute.getStaffSkillBuffValue(staffSkillBuff.SpiritRecovery);
			}
			value *= (1+RointingPlus+WarResourcePlus+staffSkillPlus);
			
			player.attribute.addSpirit (value);
			player.uiData.updateSpirit ();
		}
	}

	/// <summary>
	/// Acts only when team is blue, so a call for red changes nothing.
	/// </summary>
	public void triggerReduceSpirit(int id, teamType team){
		foreach (BattlePlayer player in allHeros) {
			if(team == teamType.blue && player.team_type == team){
				triggerReduceSpirit(id, player);
			}
		}

	}

	/// <summary>
	/// 获取队伍名
	/// </summary>
	public string getTeamName(teamType type){
		if(type == teamType.blue){
			return teamName;
		}
		return enemyTeamName;
	}


	//战斗评述语
	public void showCommentarySentence(int type,BattlePlayer p1 = null,BattlePlayer p2 = null,teamType s1 = teamType.neutral,teamType s2 = teamType.neutral){
		List<string> strList = new List<string>();
		for (int i = 0; i < ConfigManage.Data ["commentator_talk"].Count; i++) {
			var jn = ConfigManage.Data ["commentator_talk"][i];
			if(jn["sentence_type"].AsInt == type){
				string tStr = CommonManage.getLanguageByID(jn["L_commentator_talk"]) + "";
				string p1Str = "";
				string p2Str = "";
				if(p1 != null){
					p1Str = p1.attribute.nickname;
					// A non-hero p1, such as a structure, is shown as its team name in upper case
					// instead of a nickname.
					if(!p1.isHero()){
						p1Str = singleton.getTeamName(p1.team_type).ToUpper();
					}
				}
				if(p2 != null){
					p2Str = p2.attribute.nickname;
				}
				if(p1 != null){
					string p1Color = getTeamTypeColor2(p1.team_type);
					// Placeholders %p1, %p2, %s1 and %s2 are replaced with rich-text color tags in
					// the commentary palette from getTeamTypeColor2. Tokens whose argument is
					// missing stay in the text.
					tStr = tStr.Replace ("%p1", "<color="+ p1Color +">" + p1Str+ "</color>");
				}
				if(p2 != null){
					string p2Color = getTeamTypeColor2(p2.team_type);
					tStr = tStr.Replace ("%p2", "<color="+ p2Color +">" + p2Str + "</color>");
				}
				if(s1 != teamType.neutral){
					string s1Color = getTeamTypeColor2(s1);
					tStr = tStr.Replace ("%s1", "<color="+ s1Color +">" + singleton.getTeamName(s1) + "</color>");
				}
				if(s2 != teamType.neutral){
					string s2Color = getTeamTypeColor2(s2);
					tStr = tStr.Replace ("%s2", "<color="+ s2Color +">" + singleton.getTeamName(s2) + "</color>");
				}
				strList.Add (tStr);
			}
		}
		// Random.Range with int arguments excludes the maximum, so every collected sentence can be
		// picked.
		int index = UnityEngine.Random.Range(0,strList.Count);
		ui_battle.showCommentarySentence (strList[index]);
	}

	/// <summary>
	/// 显示系统提示语句 - 战报类
	/// </summary>
	public void showSystemSentence(int type,BattlePlayer p1 = null,BattlePlayer p2 = null, teamType s1 = teamType.neutral,teamType s2 = teamType.neutral){
		showSystemSentenceHero( type, p1 , p2,s1,s2);
		var jn = ConfigManage.Data ["system_commentary"] [type-1]; //第几场战报

		if (jn == null) {
			return;
		}

		string tStr = CommonManage.getLanguageByID(jn["L_system_commentary"]) +"";

		string p1Str = "";
		string p2Str = "";
		if(p1 != null){
			if(!p1.isHero()){
				p1Str = singleton.getTeamName(p1.team_type).ToUpper();
			} else {
				p1Str = p1.attribute.nickname;
			}
		}
			
		if(p2 != null){
			p2Str = p2.attribute.nickname;
		}


		if(p1 != null){
			string p1Color = getTeamTypeColor(p1.team_type);
			tStr = tStr.Replace ("%p1", "<color="+ p1Color +">" + p1Str+ "</color>");
		}
		if(p2 != null){
			string p2Color = getTeamTypeColor(p2.team_type);
			tStr = tStr.Replace ("%p2", "<color="+ p2Color +">" + p2Str + "</color>");
		}
		if(s1 != teamType.neutral){
			string s1Color = getTeamTypeColor(s1);
			tStr = tStr.Replace ("%s1", "<color="+ s1Color +">" + singleton.getTeamName(s1) + "</color>");
		}
		if(s2 != teamType.neutral){
			string s2Color = getTeamTypeColor(s2);
			tStr = tStr.Replace ("%s2", "<color="+ s2Color +">" + singleton.getTeamName(s2) + "</color>");
		}
		ui_battle.showSystemSentence (tStr);
	}

	/// <summary>
	/// 显示系统提示语句 - 英雄名类
	/// </summary>
	private void showSystemSentenceHero(int type,BattlePlayer p1 = null,BattlePlayer p2 = null, teamType s1 = teamType.neutral,teamType s2 = teamType.neutral){
		var jn = ConfigManage.Data ["system_commentary"] [type-1]; //第几场战报

		if (jn == null) {
			return;
		}

		string tStr = CommonManage.getLanguageByID(jn["L_system_commentary"]) +"";

		string p1Str = "";
		string p2Str = "";
		if(p1 != null){
			if(!p1.isHero()){
				p1Str = singleton.getTeamName(p1.team_type).ToUpper();
			} else {
				p1Str = HeroManage.getHeroName(p1.roleHero.heroId);
			}
		}
		if(p2 != null){
			p2Str = HeroManage.getHeroName(p2.roleHero.heroId);
		}
		if(p1 != null){
			string p1Color = getTeamTypeColor(p1.team_type);
			tStr = tStr.Replace ("%p1", "<color="+ p1Color +">" + p1Str+ "</color>");
		}
		if(p2 != null){
			string p2Color = getTeamTypeColor(p2.team_type);
			tStr = tStr.Replace ("%p2", "<color="+ p2Color +">" + p2Str + "</color>");
		}
		if(s1 != teamType.neutral){
			string s1Color = getTeamTypeColor(s1);
			tStr = tStr.Replace ("%s1", "<color="+ s1Color +">" + singleton.getTeamName(s1) + "</color>");
		}
		if(s2 != teamType.neutral){
			string s2Color = getTeamTypeColor(s2);
			tStr = tStr.Replace ("%s2", "<color="+ s2Color +">" + singleton.getTeamName(s2) + "</color>");
		}
		ui_battle.showSystemSentenceHero (tStr);
	}

	/// <summary>
	/// Report colors: red teams get the second value, and every other team, neutral included, gets
	/// the first. getTeamTypeColor2 applies the same split for commentary.
	/// </summary>
	private string getTeamTypeColor(teamType type){
		string color = "#00AFFF";
		if(type == teamType.red){
			color = "#FF4646";
		}
		return color;
	}
	private string getTeamTypeColor2(teamType type){
		string color = "#00ffc6";
		if(type == teamType.red){
			color = "#ff99a5";
		}
		return color;
	}

	/// <summary>
	/// Zeroes the shared dictionary, then counts living heroes of the team that are nearer the
	/// enemy home than their own, grouped by attack_way_type. Heroes whose way_type is none are
	/// skipped.
	/// </summary>
	public Dictionary<wayType,int> getSelfWayHeroPassMidCount(teamType team){
		wayHeroPassMidCount[wayType.top] = 0;
		wayHeroPassMidCount[wayType.mid] = 0;
		wayHeroPassMidCount[wayType.bot] = 0;
		wayHeroPassMidCount[wayType.home] = 0;
		wayHeroPassMidCount[wayType.none] = 0;
		foreach (BattlePlayer player in singleton.allHeros) {
			if(player.isAlive() && player.team_type == team && player.way_type != wayType.none){
				float distanceStart = Vector2.Distance(player.pos,player.homePos);
				float distanceEnd = Vector2.Distance(player.pos,player.enemyHomePos);
				if(distanceStart > distanceEnd){
					wayHeroPassMidCount[player.attack_way_type] ++;
				}
			}
		}
		return wayHeroPassMidCount;
	}

	/// <summary>
	/// Adds up attribute points per attribute number across each side's picked heroes: heroList0 is
	/// blue and heroList1 is red. Attribute keys must be 1 to 5 to fit the five-slot arrays. Each
	/// lineup row is then checked against both teams.
	/// </summary>
	private void updateHeroAddition(){
		//统计属性点数
		float[] myHerosAttributePoints = new float[5];
		float[] enemyHerosAttributePoints = new float[5];
		List<int> myHeroList = new List<int>();
		List<int> enemyHeroList = new List<int>();
		foreach (RoleHero roleHero in ClubController.singleton.matchInfo.heroList0) {
			myHeroList.Add(roleHero.heroId);
			var attributeList = roleHero.heroStatus.getAttributeList(); //获取属性加成列表
			foreach (KeyValuePair<int, int> pair in attributeList) {
				myHerosAttributePoints[pair.Key-1] += pair.Value;
			}
		}
		foreach (RoleHero roleHero in ClubController.singleton.matchInfo.heroList1) {
			enemyHeroList.Add(roleHero.heroId);
			var attributeList = roleHero.heroStatus.getAttributeList(); //获取属性加成列表
			foreach (KeyValuePair<int, int> pair in attributeList) {
				enemyHerosAttributePoints[pair.Key-1] += pair.Value;
			}
		}

		for (int i = 0; i < ConfigManage.Data ["lineup"].Count; i++) {
			JSONNode jn = ConfigManage.Data ["lineup"] [i];
			string[] strArr = jn ["lineup_demand"].ToString().Split('_');
			int attributeNo = 0;
			int minAttributeValue = 0;
			int hero1no = 0;
			int hero2no = 0;
			// When lineup_hide is 0, lineup_demand is an attribute number and a threshold. A
			// threshold of 5 triggers when the team total is at least 5. A threshold of 0 triggers
			// when the total is negative. Any other threshold does nothing.
			if(jn["lineup_hide"].AsInt == 0){
				attributeNo = int.Parse(strArr[0]);
				minAttributeValue = int.Parse(strArr[1]);
				if(minAttributeValue == 5){
					if(myHerosAttributePoints[attributeNo-1] >= 5){
						updateLineUpEffectByPoints(jn,teamType.blue);
					}

					if(enemyHerosAttributePoints[attributeNo-1] >= 5){
						updateLineUpEffectByPoints(jn,teamType.red);
					}
				} else if (minAttributeValue == 0){
					if(myHerosAttributePoints[attributeNo-1] < 0){
						updateLineUpEffectByPoints(jn,teamType.blue);
					}

					if(enemyHerosAttributePoints[attributeNo-1] < 0){
						updateLineUpEffectByPoints(jn,teamType.red);
					}
				}

			} else {
				//双英雄
				hero1no = int.Parse(strArr[0]);
				hero2no = int.Parse(strArr[1]);
				if(myHeroList.Contains(hero1no) && myHeroList.Contains(hero2no)){
					foreach (BattlePlayer player in allHeros) {
						if(player.team_type == teamType.blue && player.roleHero.heroId == hero2no){
							updateLineUpEffectByGroup_player(jn,player);
						}
					}
				}
				if(enemyHeroList.Contains(hero1no) && enemyHeroList.Contains(hero2no)){
					foreach (BattlePlayer player in allHeros) {
						if(player.team_type == teamType.red && player.roleHero.heroId == hero2no){
							updateLineUpEffectByGroup_player(jn,player);
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Applies the lineup buff to every hero of the team, each using its own proficiency.
	/// </summary>
	private void updateLineUpEffectByPoints(JSONNode node, teamType team){
		int lineupId = node ["lineup_id"].AsInt;
		foreach (BattlePlayer player in allHeros) {
			if(player.team_type == team){
				updateLineUpEffectByPoints_player(node,player,player.roleHero.proficiency);
			}
		}
	}

	/// <summary>
	/// The value comes from s1, or, when proficiency_effcet is 1, from the s column numbered by
	/// proficiency. For example, proficiency 3 reads s3. The buff id is lineupSkillStart +
	/// lineup_id and uses foreverTime.
	/// </summary>
	private void updateLineUpEffectByPoints_player(JSONNode node,BattlePlayer player,int Proficiency)
	{
		int lineupId = node ["lineup_id"].AsInt;
		//阵容加成数值类型为均衡之道1只有发挥值
		float value = node ["s1"].AsFloat;
		if(node["proficiency_effcet"].AsInt == 1){
			value = node ["s" + Proficiency].AsFloat;
		}
		player.battleBuff.addBuff(BattleBuff.lineupSkillStart + lineupId , (BuffType)node ["lineup_effcet_type"].AsInt, value,BattleBuff.foreverTime,false);
	}

	/// <summary>
	/// The two-hero version always uses s1, whatever the player's proficiency.
	/// </summary>
	private void updateLineUpEffectByGroup_player(JSONNode node,BattlePlayer player){
		int lineupId = node ["lineup_id"].AsInt;
		//阵容加成数值类型为均衡之道1只有发挥值
		float value = node ["s1"].AsFloat;
		print(player.team_type + "," + player.attribute.battlePosId + " 双英雄组合效果 id:" + lineupId);
		player.battleBuff.addBuff(BattleBuff.lineupSkillStart + lineupId , (BuffType)node ["lineup_effcet_type"].AsInt, value,BattleBuff.foreverTime,false);
	}

	/// <summary>
	/// Runs only in champion matches. When blue's kill label leads by at least 10, red heroes get
	/// −0.1 HeroBearDamage_p; a lead of 5 to 9 gives −0.05; any smaller lead removes the buff. All
	/// these cases use the same buff id.
	/// </summary>
	public void checkBothKillCount(){
		bool isChampion = CompetitionManage.isChampionOfMatch (ClubController.singleton.matchInfo.id);
		if(!isChampion){
			return;
		}
		int killCount1 = int.Parse(ui_battle.KillText1.text);
		int killCount2 = int.Parse(ui_battle.KillText2.text);
		bool changeBuff = false;
		float buffValue = 0;
		if(killCount1 - killCount2 >= 10){
			changeBuff = true;
			buffValue = -0.1f;
		} else if (killCount1 - killCount2 >= 5) {
			changeBuff = true;
			buffValue = -0.05f;
		} else {
			changeBuff = false;
		}
		if(changeBuff){
			// Each allHeros entry is cast to BattleHero, so the loop throws if any entry is
			// another BattlePlayer type.
			foreach (BattleHero hero in allHeros) {
				if(hero.team_type == teamType.red){
					hero.battleBuff.addBuff (BattleBuff.haveChampionRedBehindBuffId, BuffType.HeroBearDamage_p, buffValue, BattleBuff.foreverTime, false);
				}
			}
		} else {
			foreach (BattleHero hero in allHeros) {
				if (hero.team_type == teamType.red) {
					hero.battleBuff.removeBuff (BattleBuff.haveChampionRedBehindBuffId);
				}
			}
		}
	}
}
