/*
 * Shared base MonoBehaviour for battle units: heroes, minions, towers, structures and jungle
 * monsters. It holds their team and lane tags, stats and view effects, plus query helpers that the
 * AI classes call. Awake caches child renderers and effects, takes BattleManage.singleton and
 * builds the effect, buff and attribute helpers. Start fetches the BattleMove and BattleAttack
 * components, runs the virtual initAtttibute (which registers the unit in allPlayers), then builds
 * BattleAttackWay. Each frame Update copies the transform's x/z into pos and ticks buffs. Damage
 * enters through beAttack, which keeps KDA stats and calls doDie then triggerDie when blood
 * reaches 0.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

public class BattlePlayer : MonoBehaviour
{

	public playerCategory player_category;  //玩家种类
	public playerType player_type;          //角色种类
	public teamType team_type;              //队伍
	public wayType way_type;                //兵线
	public wayType attack_way_type;         //进攻兵线
	public attackType attack_type;          //伤害类型 远/近
	public battleStation battle_station;    //战场位置
	public soldierType soldier_type;        //小兵种类 炮兵 近战
	public monsterType monster_type;        //野怪种类 大小龙
	public teamType monster_team_type;      //野怪阵营 中立/友方红 友方蓝
	public structureType structure_type;    //建筑物类型
	public wayType incisorTowerType;        //护城河 兵线

	public string name = string.Empty;     //角色id，用于读取配表数据
	public BattleManage battleManage;      //场景管理类

	/*--------------------============psa==============-------------------*/
	public RoleAttribute attribute;
	public float exp;                     //每场经验
	public int equipment_level;           //装备等级
	public float money;                   //每场金钱
	public float armor;
	public float moveSpeed;               //计算后的移动速度

	public float bloodRestoreES;          //泉水加血速度系数
	public float attackLevelGrowValue;    //攻击成长系数
	public float defenseLevelGrowValue;   //防御成长系数
	public float armorGrowValue;          //护甲成长系数
	public float levelGrowInterval;       //成长系数
	public float armorMaxValue;           //格挡封顶
	public float attackLevelMaxValue;     //攻击成长封顶

	public int slayer_bonus;				//击杀奖励
	public float level_slayer_bonus_up;     //英雄击杀奖励等级系数

	public float nearby_extra_bonus_average;   //附近击杀奖励千分比
	public float nearby_extra_bonus_each;      //附近击杀额外奖励
	public float global_extra_bonus_each;      //全局击杀额外奖励
	public float global_reward_exp_each;		//全局击杀经验奖励
	public float nearby_reward_exp_average;    //附近击杀奖励经验千分比	
	public float respawn_interval;		//死亡时间等级系数
	public float change_target_cd;		//转换目标cd
	public float change_target_interval;  //变更目标系数
	public float turret_continuous_attack_hero_up_value;  //防御塔连续攻击同一英雄额外伤害

	public bool springRestoreStatus;      //兵营泉水加血状态
	/*------------------------------------------------------------*/

	public float bloodInit = 1.0f;        //初始血量
	/// <summary>
	/// Kept between 0 and bloodInit by beAttack and addBlood; setBloodInit moves it by the same
	/// amount as the new maximum.
	/// </summary>
	public float blood = 1.0f;            //当前血量
	public int level = 1;                 //等级
	public int attackInit = 1;            //初始攻击力
	public int attack = 1;                //攻击力
	public float attackLevel = 1;       //攻击等级
	public float defenseLevel = 1;      //防御等级
	public float attackLevelGrowTime = 9999;  //大于等于此时间增加一次攻击等级
	public float armorGrowTime = 9999;        //大于等于此时间增加一次护甲的最大上限
	public float bloodRestoreTime = 1;         //达成某些条件后可以降低加血的时间

	public float respawn_time = 9999f;         //基础增加的下一次复活时间

	public BattleData uiData;             //对应小UI
	public KDAData kdaData = new KDAData();  //战斗KDA圈圈

	/// <summary>
	/// Read by isTargetInAttackRange, which adds the target's body_radius on top of this value.
	/// </summary>
	public float attack_radius;           //攻击范围圈 bodyradius + 英雄基础攻击距离
	public float body_radius;             //身体范围圈
	public float target_dis;              //仇恨范围圈
	/// <summary>
	/// Used as this unit's own sight by isTargetInView, isNotInEnemyView, getViewEnemyHeroList and
	/// calculateThreatValue; isNotInEnemyHeroView reads each enemy's value instead.
	/// </summary>
	public float view_radius;             //视野范围圈
	public float attack_cd;               //攻击cd
	public BattlePlayer attackTarget;     //当前仇恨目标
	public float attack_interval = 99;    //攻击间隔 实际时间
	public BattlePlayer maxValueMonsterTarget;  //大乱斗仇恨目标
	public BattlePlayer potentialAttackTarget;  //大乱斗在视野范围内的敌对英雄中，最具威胁的一个玩家
	public BattlePlayer helpDefenseTarget;      //协防目标

	public int battleGroup;               //组队id
	/// <summary>
	/// Written only in beAttack when a hero hits a hero. Keyed by the attacking hero, so repeat
	/// hits overwrite the time rather than adding entries. getLastAttackHero reads it with an 8
	/// second window.
	/// </summary>
	public Dictionary<BattlePlayer, float> attackHistoryTime = new Dictionary<BattlePlayer, float>();  //记录伤害我的敌方英雄列表和时间
	public float estimateAttack;					//进攻评估值
	public BattlePlayer lastAttackMePlayer;		//最近攻击我的玩家
	public float lastBeAttackTime;				//最近被攻击时间

	public float lastKillTime;				//上一次连续击杀时间
	public int continuousKill = 0;			//连续杀人数//助攻数不算
	public int multipleKill = 0;			//多杀 //助攻数红包进度不会增加

	public bool isDie;  //是否死亡

	public float xiefangquanRadiusScale = 1.5f; //协防圈倍数

	public float x;  //坐标x
	public float y;  //坐标z
	/// <summary>
	/// Holds (transform.x, transform.z). It is set in Awake and again at the start of each Update,
	/// and every distance query here reads this cached value, not the transform.
	/// </summary>
	public Vector2 pos; //坐标
	public Vector2 idlePos;	//从家出去的位置

	public SpriteRenderer spriteRenderer;  //精灵

	public SpriteRenderer heroHeadSpriteRenderer;  //精灵 小兵头像精灵
	[System.NonSerialized]
	public Sprite selfSprite;				//本体 小兵头像 原精灵图
	public Material nomalMaterial;         //精灵原材质
	public Material hitMaterial;           //受击材质
	public TextMesh stationText;     //英雄主动技能文本
	public Transform arrowTransform;   //英雄箭头tra
	[System.NonSerialized]
	public GameObject bloodBar;            //血条 BattleRes.bloodBar  NGUI预设体
	/// <summary>
	/// Stays null until initBloodBar runs; setBloodPercent tests it for that reason.
	/// </summary>
	private SpriteRenderer bloodBarRenderer;  //血条
	/// <summary>
	/// Holds the running hit-flash coroutine so that a new hit can stop it and restart the 0.1
	/// second timer.
	/// </summary>
	private Coroutine recoveryCoroutine;   //受击恢复协程

	[System.NonSerialized]
	public Transform burstEffect;        //士气爆棚特效 fightEffect
	[System.NonSerialized]
	public Transform bigDragonEffect;    //大龙状态  baronEffect
	[System.NonSerialized]
	public Transform jianSuEffect;       //减速状态	Effect_jingya
	[System.NonSerialized]
	public Transform jingYaEffect;       //净压状态	 // Effect_jingya1
	[System.NonSerialized]
	public Transform gankRangeCircle;    //gank范围圈特效
	public Animator strategyAnimator;          //策略动画机
	public Sprite[] strategySprites;       // [0] 推进策略 [1] gank策略 [2] 支援策略 [3]防守策略
	public Sprite gankFanweiRedSprite;	//gank范围圈红色图

	public BattlePlayer followMinion;

	public fsmState state;               //状态机
	public RoleHero roleHero;            //英雄总控类
	public HeroFSM heroFSM;              //状态机
	public HeroPoke heroPoke;            //放风筝
	public HeroTP heroTP;                //传送
	public HeroFight heroFight;          //团战
	public HeroGank heroGank;            //埋伏gank
	public BattleBuff battleBuff;        //buff类
	public BattleMove _battleMove;		  //移动类
	public BattleAttack _battleAttack;   //攻击类 小兵就是一个小兵攻击另一个小兵的类
	public BattleAttackWay battleAttackWay;
	public HeroSupport heroSupport;      //支援
	public BattleAttribute battleAttribute;  //属性 移动速度等
	public HeroRiseBlood heroRiseBlood;  //具体英雄回血的函数处理类
	public BattleEffect battleEffect;    //战斗飘字类
	public HeroJungle heroJungle;        //打野
	public HeroDragon heroDragon;        //抢龙类
	public TacticSkill tacticSkill;      //战术技能

	public int VVV_tpPoint;
	public int VVV_tpBloodPoint;

    /// <summary>
    /// Any team other than red, neutral included, resolves to the blue home point.
    /// </summary>
    public Transform homeTransform
    {
        get {
            Transform homeTra = battleManage.blueHomePoint;
            if (team_type == teamType.red)
                homeTra = battleManage.redHomePoint;
            return homeTra;
        }
    }
    /// <summary>
    /// Mirror of homeTransform: any team other than red gets the red home point.
    /// </summary>
    public Transform enemyHomeTransform
    {
        get
        {
            Transform homeTra = battleManage.redHomePoint;
            if (team_type == teamType.red)
                homeTra = battleManage.blueHomePoint;
            return homeTra;
        }
    }
    public Vector2 enemyHomePos
    {
        get
        {
            Transform homeTra = battleManage.redHomePoint;
            if (team_type == teamType.red)
                homeTra = battleManage.blueHomePoint;
            return new Vector2(homeTra.position.x, homeTra.position.z);
        }
    }

    /// <summary>
    /// Unlike the home properties this tests blue, so a neutral unit resolves to the red
    /// stronghold.
    /// </summary>
    public BattlePlayer homePlayer    //本方家的strongHold
    {
        get
        {
            if(team_type == teamType.blue)
            {
                return battleManage.blueStronghold;
            }
            else
            {
                return battleManage.redStronghold;
            }
        }
    }

	/// <summary>
	/// The home point's x and z packed as a 2D position, matching the layout of pos.
	/// </summary>
	public Vector2 homePos  //出生点坐标
	{
		get {
			Transform homeTra = battleManage.blueHomePoint;
			if (team_type == teamType.red)
				homeTra = battleManage.redHomePoint;

			return new Vector2 (homeTra.position.x, homeTra.position.z);
		}
	}

	public teamType enemyTeamType
	{
		get {
			return BattleManage.getEnemyTeamType (team_type);
		}
	}

	/// <summary>
	/// A child named "sprite" is required, as are the effect children under it; changeState,
	/// isInRetreatStatus and isInJingYaStatus dereference jianSuEffect and jingYaEffect without
	/// null checks.
	/// </summary>
	protected void Awake()
	{
		//渲染设置
		spriteRenderer = transform.Find("sprite").GetComponent<SpriteRenderer>();
		nomalMaterial = spriteRenderer.material;
		selfSprite = spriteRenderer.sprite;
		hitMaterial = Resources.Load<Material>("Materials/BattleHit");

		burstEffect = transform.Find ("sprite/GoodCondition");
		bigDragonEffect = transform.Find ("sprite/BaronCondition");
		jianSuEffect = transform.Find ("sprite/Effect_jingya");
		jingYaEffect = transform.Find ("sprite/Effect_jingya1");
		gankRangeCircle = transform.Find ("sprite/FanWei_Gank");	

		// BattleManage.singleton must already be set when any unit wakes, because the home
		// properties and every list query go through this reference.
		battleManage = BattleManage.singleton;

		// Created in Awake so they exist before the first Update, which calls battleBuff.update.
		battleEffect = new BattleEffect (this);
		battleBuff = new BattleBuff (this);
		battleAttribute = new BattleAttribute (this);

		// Fills pos before any other object's Start or Update can query this unit's position.
		updatePos ();
	}

	/// <summary>
	/// initAtttibute runs after both components are fetched, so overrides can use _battleMove and
	/// _battleAttack; BattleAttackWay is built last, after attributes are set.
	/// </summary>
	protected void Start()
	{
		_battleMove = GetComponent<BattleMove> ();
		_battleAttack = GetComponent<BattleAttack> ();
		initAtttibute ();
		battleAttackWay = new BattleAttackWay (this);
	}

	public void Update()
	{
		// Position is refreshed before the buff update so buff logic sees this frame's
		// coordinates.
		updatePos ();
		battleBuff.update ();
	}

	private void updatePos()
	{
		x = transform.position.x;
		y = transform.position.z;
		pos.x = x;
		pos.y = y;
	}

	//属性初始化 具体在后面的继承类里面实现
	public virtual void initAtttibute()
	{
		isDie = false;  //活着
		battleManage.allPlayers.Add (this); //加入总列表
	}

	//被杀死 各种具体的角色里面实现
	public virtual void triggerDie(BattlePlayer fromPlayer)
	{
		
	}

	//是不是空闲状态
	public bool isFreeStatus()
	{
		// Units in the jungle count as free only when idle, able to attack and without a target;
		// all other units only need the idle state.
		if (isJungle ()) {
			if (state == fsmState.idle && _battleAttack.canAttack && attackTarget == null) {
				return true;
			}
		} else {
			if (state == fsmState.idle) {
				return true;
			}
		}
		return false;
	}

	//是不是活着
	public bool isAlive()
	{
		return !isDie;
	}

	//死亡
	public void doDie()
	{
		// changeState can keep the state at retreat while the jingYa effect is active; isDie is
		// set either way.
		changeState (fsmState.die);
		isDie = true;

		// For unit types without a special branch, showDieEffect destroys the GameObject.
		showDieEffect ();
	}

	//复活
	public virtual void doRevive()
	{
		// The base version only switches the state to idle and leaves isDie untouched.
		changeState (fsmState.idle);
	}

	//初始血条 血条预设来自BattleRes.BloodBar  是NGUI的
	public void initBloodBar()
	{
		// Must run before setBloodPercent has any effect; for heroes, showDieEffect and
		// checkBloodBarIsShow also dereference bloodBar.
		bloodBar = Object.Instantiate (BattleRes.BloodBar);
		bloodBar.transform.SetParent (spriteRenderer.transform);
		bloodBar.transform.localPosition = new Vector3 (0f, 0f, -0.01f);
		bloodBar.transform.Find ("bg").localPosition = new Vector3 (0, 0.2f, 0);
		bloodBarRenderer = bloodBar.transform.Find ("bar").GetComponent<SpriteRenderer> ();
		bloodBarRenderer.transform.localPosition = new Vector3 (-0.09f, 0.2f, -0.01f);
		// Only red units swap to the enemy bar sprite; every other team keeps the prefab's sprite.
		if (team_type == teamType.red) {
			bloodBarRenderer.sprite = battleManage.enemyBloodSprite;
		}
	}

	//设置为当前血量血值比例
	public void setBloodPercent()
	{
		if (bloodBarRenderer)
		{
			// Full width is 0.18 and scales with the health ratio; for example blood 50 of
			// bloodInit 200 gives a width of 0.045.
			bloodBarRenderer.size = new Vector2 (0.18f * blood / bloodInit, 0.03f);
		} 
	}
	/// <summary>
	/// isHero, isTower and isJungleMonster test player_type, while isStructure and isMinion test
	/// player_category; isJungle tests battle_station.
	/// </summary>
	public bool isHero()
	{
		return player_type == playerType.hero;
	}
	public bool isTower()
	{
		return player_type == playerType.tower;
	}
	public bool isStructure()
	{
		return player_category == playerCategory.structure;
	}
	public bool isMinion()       //小兵 普通小兵  这个探索
	{
		return player_category == playerCategory.minion;
	}
	public bool isJungleMonster()   //野怪 大小龙
	{
		return player_type == playerType.jungleMonster;
	}
	public bool isJungle()         //位置位于丛林之中
	{
		return battle_station == battleStation.jun;
	}
	public bool isNeutral()       //中立状态
	{
		return team_type == teamType.neutral;
	}
	public bool isStronghold()   //水晶基地
	{
		return structure_type == structureType.stronghold;
	}

	//获取红（蓝）方大（小）龙 敌方无法获得
	public BattlePlayer getSelfMonster(monsterType type)
	{
		// Returns the first monster in allMonsters whose monster_team_type equals this unit's team
		// and whose kind matches, or null if there is none.
		BattlePlayer player = null;
		foreach (BattlePlayer p in battleManage.allMonsters)
		{
			if (p.monster_team_type == team_type && p.monster_type == type)
			{
				player = p;
				break;
			}
		}
		return player;
	}

	//我被攻击了 负责计算伤害
	public void beAttack(BattlePlayer fromPlayer,DamageData damage)
	{
		// Hits on a dead unit are dropped before any bookkeeping.
		if (isDie)
			return;

		lastAttackMePlayer = fromPlayer;
		lastBeAttackTime = battleManage.battleRealTime;

		if (isHero() && fromPlayer.isHero())
		{
			attackHistoryTime[fromPlayer] = battleManage.battleRealTime; //记录最近伤害我的英雄和时间
			fromPlayer.kdaData.heroDamage += damage.damage;
			kdaData.bearHeroDamage += damage.damage; //英雄给我的伤害，防守伤害
			// A negative percent means damage was reduced. With percent -0.2 and 80 damage dealt,
			// the raw value is 80/0.8 = 100, so 100 × 0.2 = 20 is recorded as reduced.
			float percent = BattleMath.getDamagePercent (fromPlayer, this);
			if (percent < 0)
				kdaData.reductionDamage += Mathf.RoundToInt(damage.damage / (1f + percent) * -1f * percent);
			if (damage.type == damageType.poke)
				fromPlayer.kdaData.pokeDamage += damage.damage;

			// Tower reactions are only checked in the hero-on-hero branch.
			checkRangeTowerAttackHero (fromPlayer);  //被攻击时 会触发防御塔是否攻击英雄的判定
		}
			

		blood -= damage.damage;
		if (blood < 0)
			blood = 0;

		setBloodPercent ();

		// The exact comparison works because blood is clamped at 0 above. doDie runs first, so
		// triggerDie already sees isDie true.
		if (blood == 0)
		{
			doDie ();
			triggerDie (fromPlayer);
		}
		else
		{
			//受击效果
			if (recoveryCoroutine != null)
				StopCoroutine (recoveryCoroutine);
			spriteRenderer.material = hitMaterial;
			recoveryCoroutine = StartCoroutine (recoveryNormal ());
		}
	}

	//防守计算
	public virtual void checkWayDefense()
	{}

	//检查指定英雄是否在塔的仇恨列表中数据 防御塔条件计算
	public virtual void checkRangeTowerAttackHero(BattlePlayer fromPlayer)
	{
		// Each live tower on the victim's team that has both the victim and the attacker in attack
		// range is pointed at the attacker.
		foreach (BattlePlayer p in battleManage.allStructures)
		{
			if (p.isTower () && p.team_type == team_type && p.isAlive () && p.isTargetInAttackRange (this) && p.isTargetInAttackRange (fromPlayer)) {
				p._battleAttack.findTarget (fromPlayer); //把之前判定不了或者优先级低的这次攻击重新判定并攻击
				p.attackTarget = fromPlayer;
			}
				
		}
	}

	//查询我在8秒内，最近一次伤害我的英雄
	public BattlePlayer getLastAttackHero()
	{
		// Picks the newest timestamp younger than 8 seconds. With entries A at 100 and B at 105,
		// time 112 returns B, and time 114 returns null. A timestamp of 0 is never chosen because
		// last starts at 0.
		float last = 0f;
		BattlePlayer attackHero = null;

		foreach (KeyValuePair<BattlePlayer, float> kv in attackHistoryTime)
		{
			if (kv.Value > last && battleManage.battleRealTime - kv.Value < 8f)
			{
				last = kv.Value;
				attackHero = kv.Key;
			}
		}
		return attackHero;
	}

	//增加金钱
	public void addMoney(float add)
	{
		// A zero amount returns early without a UI refresh; negative amounts pass through. uiData
		// must be assigned.
		if (add == 0)
			return;
		money += add;
		kdaData.money += add;		
		uiData.refreshData ();
		battleManage.ui_battle.refreshData ();
	}

	//增加助攻 击杀 死亡数
	public void addCountData(battleDataType type,int count = 1)
	{
		// Other battleDataType values change no count but still refresh the UI.
		switch (type)
		{
		case battleDataType.assist:
			kdaData.assistCount += count;
			break;
		case battleDataType.kill:
			kdaData.killCount += count;
			break;
		case battleDataType.die:
			kdaData.dieCount += count;
			break;
		}
		uiData.refreshData ();
		battleManage.ui_battle.refreshData ();
	}

	//连续被击杀，如果是英雄被击杀，则断掉连续数
	public void shutdownKill()
	{
		// Only the kill streak resets; multipleKill is handled by the time window in
		// doMultipleKill.
		continuousKill = 0;  //人头连续数 断
	}


	//设置为连续击杀数
	public void doContinuousKill(BattlePlayer diePlayer)
	{
		continuousKill++;
		// Announcements start at the third kill. Sentence ids for streaks 3 to 7 are 12 to 16, and
		// 8 or more uses 17, which repeats with the text effect on every later kill. The isFirst
		// flags live on BattleManage, so each commentary fires once for all units together.
		if (continuousKill > 2) {
			if (continuousKill >= 8) {
				this.battleEffect.showChaoShenText ();
				battleManage.showSystemSentence (17, this, null, teamType.neutral, teamType.neutral);
				if (battleManage.isFirstChaoShen) {
					battleManage.isFirstChaoShen = false;
					battleManage.showCommentarySentence (12, this, diePlayer, team_type, enemyTeamType);
				}
				if (team_type == teamType.blue) {
					AchievementManage.finishAchievementOnce (11);
				}

			} else if (continuousKill >= 7) {
				battleManage.showSystemSentence (16, this, null, teamType.neutral, teamType.neutral);
			} else if (continuousKill >= 6) {
				battleManage.showSystemSentence (15, this, null, teamType.neutral, teamType.neutral);
			} else if (continuousKill >= 5) {
				battleManage.showSystemSentence (14, this, null, teamType.neutral, teamType.neutral);

			} else if (continuousKill >= 4) {
				this.battleEffect.showBaoZouText ();
				battleManage.showSystemSentence (13, this, null, teamType.neutral, teamType.neutral);
				if (battleManage.isFirstBaoZou) {
					battleManage.isFirstBaoZou = false;
					battleManage.showCommentarySentence (11, this, diePlayer, team_type, enemyTeamType);
				}
			} else if (continuousKill >= 3) {
				battleManage.showSystemSentence (12, this, null, teamType.neutral, teamType.neutral);
			} 
		}
		// kdaData.continuousKill keeps the best streak. The banner only shows when that best is
		// beaten: "baozou" for 4 to 7 and "chaoshen" for 8 or more.
		if (continuousKill > kdaData.continuousKill) {
			if (continuousKill >= 8) {
				uiData.showLianSha ("chaoshen");
			} else if (continuousKill >= 4) {
				uiData.showLianSha ("baozou");
			}
			kdaData.continuousKill = continuousKill;
		}
	}

	//设置为连续击杀数
	public void doMultipleKill(BattlePlayer diePlayer)
	{
		// The window is measured from the previous kill, not the first, so kills at 100, 105 and
		// 111 count as 1, 2 and 3. A gap of 8 seconds or more resets the count to 1.
		if (battleManage.battleRealTime - lastKillTime < 8f)  //8秒内相同的连续算记为同一次连续
		{
			multipleKill ++;
			if (multipleKill > 1) {
				// Sentence ids 7 to 10 cover counts 2 to 5; higher counts keep growing but get no
				// announcement.
				switch (multipleKill) {
				case 2:
					battleManage.showSystemSentence(7, this, null, teamType.neutral, teamType.neutral);
					if (battleManage.isFirstShuangSha) {
						battleManage.isFirstShuangSha = false;
						battleManage.showCommentarySentence (13, this, diePlayer, team_type, enemyTeamType);
					}
					break;
				case 3:
					this.battleEffect.showDuoShaText(3);
					battleManage.showSystemSentence(8, this, null, teamType.neutral, teamType.neutral);
					if (battleManage.isFirstSanSha) {
						battleManage.isFirstSanSha = false;
						battleManage.showCommentarySentence (14, this, diePlayer, team_type, enemyTeamType);
					}
					break;
				case 4:
					this.battleEffect.showDuoShaText(4);
					battleManage.showSystemSentence(9, this, null, teamType.neutral, teamType.neutral);
					battleManage.showCommentarySentence (15, this, diePlayer, team_type, enemyTeamType);
					break;
				case 5:
					this.battleEffect.showDuoShaText(5);
					battleManage.showSystemSentence(10, this, null, teamType.neutral, teamType.neutral);
					battleManage.showCommentarySentence (16, this, diePlayer, team_type, enemyTeamType);
					if (team_type == teamType.blue) {
						AchievementManage.finishAchievementOnce (22);
					}
					break;
				}
			}
			if (multipleKill > kdaData.multipleKill) {
				uiData.showDuoSha (multipleKill);
				kdaData.multipleKill = multipleKill;
			}
		}
		else
		{
			multipleKill = 1;
		}
		// The battle event is sent with the current count on every kill, reset or not, before
		// lastKillTime moves forward.
		BattleManage.singleton.ui_battle.addBattleEvent (1, multipleKill, this, diePlayer);
		lastKillTime = battleManage.battleRealTime;
	}

	//受击后回复原色
	public IEnumerator recoveryNormal()
	{
		yield return new WaitForSeconds (0.1f); //0.1秒后为原色
		spriteRenderer.material = nomalMaterial;
	}

	//设置箭头角度
	public void setForward(Vector2 targetPos)
	{
		// Skipped when there is no arrow or the target sits on this unit's own position; 90
		// degrees is added to the computed angle.
		if (arrowTransform && targetPos != this.pos)
		{
			float angle = (float)BattleMath.AngleBetween (targetPos, this.pos);
			arrowTransform.transform.localRotation = Quaternion.Euler (0, 0, angle + 90);
		}
	}

	//获得当前kda评分
	public float getScore()
	{
		return kdaData.getKDAScore();
	}

	//个人参团率 分队赛结算用
	public float getGroupFightPercent()
	{
		// The 1f factor forces float division, so a team kill count of 0 gives NaN or Infinity
		// rather than an exception. For example, 3 kills and 2 assists out of 10 team kills gives
		// 0.5.
		float value = (kdaData.killCount + kdaData.assistCount) / (battleManage.getAllKillCount (team_type) * 1f);
		return value;
	}

	//设置血量初始值
	public void setBloodInit()
	{
		float p = bloodInit;
		// Missing health is kept: with bloodInit 100 and blood 60, a new maximum of 150 lifts
		// blood to 110. The result is not clamped here.
		bloodInit = defenseLevel * BattleManage.defense_to_hp;
		blood += bloodInit - p;
		setBloodPercent ();
	}

	//回血函数
	public void addBlood(float add)
	{
		// Only the upper bound is clamped; a negative amount can push blood below 0 without
		// triggering death.
		blood += add;
		if (blood > bloodInit)
			blood = bloodInit;
		setBloodPercent ();
	}

	//附近是否有小兵
	public bool isMinionNearby()
	{
		foreach (BattlePlayer p in battleManage.allPlayers)
		{
			// Only enemy minions count, searched in allPlayers.
			if (p.player_category == playerCategory.minion && p.isAlive () && p.team_type != team_type)
			{
				float dis = Vector2.Distance (p.pos, this.pos);
				if (dis <= BattleManage.nearby_range)
				{
					return true;
				}
			}
		}
		return false;
	}

	//附近有敌方英雄列表 nearby_range = 10f;
	public List<BattlePlayer> getNearbyEnemyHeroList()
	{
		// Builds a fresh list on each call with live enemy heroes within nearby_range.
		List<BattlePlayer> list = new List<BattlePlayer> ();
		foreach (BattlePlayer p in battleManage.allHeros)
		{
			if (p.isHero() && p.team_type != team_type && p.isAlive ())
			{
				float dis = Vector2.Distance (p.pos, pos);
				if (dis <= BattleManage.nearby_range)
				{
					list.Add (p);
				}
			}
		}
		return list;
	}

	//附近有友方英雄列表 nearby_range = 10f;
	public List<BattlePlayer> getNearbyFriendHeroList()
	{
		List<BattlePlayer> list = new List<BattlePlayer> ();
		foreach (BattlePlayer p in battleManage.allHeros)
		{
			if (p.isHero() && p.team_type == team_type && p.isAlive ())
			{
				float dis = Vector2.Distance (p.pos, pos);
				if (dis <= BattleManage.nearby_range)
				{
					list.Add (p);
				}
			}
		}
		return list;
	}

	//附近是否没有敌方单位
	public bool isNotInEnemyView(float scale = 1)
	{
		// Uses this unit's own view_radius times scale, and counts enemy heroes, minions and
		// towers.
		foreach (BattlePlayer p in battleManage.allPlayers)
		{
			if (p.isAlive () && p.team_type != team_type )
			{
				if (p.isHero() || p.isMinion() || p.isTower())
				{
					float dis = Vector2.Distance (p.pos, pos);
					if (dis <= view_radius * scale)
					{
						return false;
					}
				}
			}
		}
		return true;
	}

	//附近是否没有友方英雄
	public bool isNotInFriendHeroView(float range )
	{
		foreach (BattlePlayer p in battleManage.allHeros)  
		{
			// Excludes this unit itself, so a lone hero gets true.
			if (p.isAlive () && p != this && p.team_type == team_type )
			{
				float dis = Vector2.Distance (p.pos, pos);
				if (dis <= range)
				{
					return false;
				}
			}
		}
		return true;
	}

	//附近是否存在防御塔
	public bool isNearByFriendTower()
	{
		// Only live towers of this unit's own team within nearby_range count.
		foreach (BattlePlayer p in battleManage.allStructures)
		{
			if (p.isAlive() && p.isTower() && p.team_type == team_type)
			{
				float dis = Vector2.Distance (p.pos, pos);
				if (dis <= BattleManage.nearby_range)
				{
					return true;
				}
			}
		}
		return false;
	}
	//附近有友方英雄列表数量
	public int getNearByFriendHeroCount()
	{
		int ret = 0;
		foreach (BattlePlayer p in battleManage.allHeros)
		{
			// Counts live allied heroes within nearby_range, excluding this unit.
			if (p.isAlive () && p != this && p.team_type == team_type )
			{
				float dis = Vector2.Distance (p.pos, pos);
				if (dis <= BattleManage.nearby_range)
				{
					++ret;
				}
			}
		}
		return ret;

	}

	//附近有敌方英雄列表数量
	public int getNearByEnemyHeroCount()
	{
		int ret = 0;
		foreach (BattlePlayer p in battleManage.allHeros)
		{
			// Unlike getNearbyEnemyHeroList, this does not check isHero on the entries of
			// allHeros.
			if (p.isAlive () && p.team_type != team_type )
			{
				float dis = Vector2.Distance (p.pos, pos);
				if (dis <= BattleManage.nearby_range)
				{
					++ret;
				}
			}
		}
		return ret;

	}

	//附近敌方英雄视角范围是否都没有我 view_radius默认为英雄攻击距离+4f
	public bool isNotInEnemyHeroView(float scale = 1)
	{
		// Each enemy's own view_radius times scale is used, not this unit's.
		foreach (BattlePlayer p in battleManage.allHeros)
		{
			if (p.isAlive () && p.team_type != team_type)
			{
				float dis = Vector2.Distance (p.pos, pos);
				if (dis <= p.view_radius * scale)
				{
					return false;
				}
			}
		}
		return true;
	}

	//附近的敌方英雄列表
	public List<BattlePlayer> getViewEnemyHeroList()
	{
		List<BattlePlayer> list = new List<BattlePlayer> ();
		foreach (BattlePlayer p in battleManage.allHeros)
		{
			if (p.isHero() && p.team_type != team_type && p.isAlive())
			{
				float dis = Vector2.Distance (p.pos, pos);
				// Uses this unit's own view_radius, unlike the nearby_range lists above.
				if (dis <= view_radius)
				{
					list.Add (p);
				}
			}
		}
		return list;
	}

	//获得全部地方英雄列表
	public List<BattlePlayer> getAllEnemyHeroList()
	{
		List<BattlePlayer> list = new List<BattlePlayer> ();
		foreach (BattlePlayer p in battleManage.allHeros)
		{
			// Dead heroes are included, and the test uses player_category rather than isHero.
			if (p.player_category == playerCategory.hero 
				&& p.team_type != team_type)
			{
				list.Add (p);
			}
		}
		return list;
	}

	//试图购买装备，如果不满足购买条件，则不执行购买
	public virtual void tryBuyEquipment()
	{}

	//增加经验 具体实现在继承类中
	public virtual void addExp(float add)
	{}

	//提升等级（增加攻防等级）
	public virtual void upgradeLevel()
	{}

	//死亡特效
	public virtual void showDieEffect()
	{
		// Towers, strongholds and crystals stay in place with a damaged sprite and a 2 second
		// effect. Heroes hide their sprite, bar and arrow, so heroes need bloodBar and
		// arrowTransform set. Any other type is destroyed.
		if (player_type == playerType.tower)
		{
			var go = BattleRes.getDamagedTowerEffect (team_type);
			GameObject effectObj = (GameObject)Instantiate (go);
			effectObj.transform.SetParent (battleManage.transform, false);
			effectObj.transform.position = transform.position + new Vector3 (0, 2f, 0);
			Destroy (effectObj, 2.0f);
			spriteRenderer.sprite = BattleRes.getDamagedTowerSprite (team_type);
		}
		else if(player_type == playerType.stronghold)
		{
			var go = BattleRes.getDamagedCrystalEffect (team_type);
			// SetParent with false keeps the given coordinates as local ones, so here the effect
			// lands relative to battleManage's transform; the tower branch instead sets the world
			// position after parenting.
			GameObject effectObj = Instantiate (go, transform.position + new Vector3 (0f, 2f, 0f), Quaternion.Euler (-18.349f, 0f, 0f)) as GameObject;
			effectObj.transform.SetParent (battleManage.transform, false);
			Destroy (effectObj, 2.0f);
			spriteRenderer.sprite = BattleRes.getDamagedStrongHoldSprite (team_type);
		}
		else if(player_type == playerType.crystal)
		{
			var go = BattleRes.getDamagedCrystalEffect (team_type);
			GameObject effectObj = Instantiate (go, transform.position + new Vector3 (0f, 2f, 0f), Quaternion.Euler (-18.349f, 0f, 0f)) as GameObject;
			effectObj.transform.SetParent (battleManage.transform, false);
			Destroy (effectObj, 2.0f);
			spriteRenderer.sprite = BattleRes.getDamagedCrystalSprite (team_type);
		}
		else if(player_type == playerType.hero)
		{
			var go = BattleRes.getHeroDieEffect (team_type);
			GameObject effectObj = Instantiate (go, transform.position + new Vector3 (0f, 2f, 0f), Quaternion.Euler (90f, 0f, 0f)) as GameObject;
			effectObj.transform.SetParent (battleManage.transform, false);
			Destroy (effectObj, 2.0f);
			spriteRenderer.gameObject.SetActive (false);
			bloodBar.SetActive (false);
			arrowTransform.gameObject.SetActive (false);
		}
		else
		{
			Destroy (this.gameObject);
		}
	}

	//目标是否在视野范围内
	public bool isTargetInView(BattlePlayer target)
	{
		// Ignores the target's body_radius, unlike the attack range check.
		float dis = Vector2.Distance (target.pos, pos);
		if( dis <= view_radius)
		{
			return true;
		}
		return false;
	}

	//目标是否在攻击范围内
	public bool isTargetInAttackRange(BattlePlayer target)
	{
		float dis = Vector2.Distance (target.pos, pos);
		// With attack_radius 3 and a target body_radius of 0.5, any distance up to 3.5 counts as
		// in range.
		if (dis <= attack_radius + target.body_radius)
		{
			return true;
		}
		return false;
	}

	//目标是否在范围内
	public bool isTargetInRange(BattlePlayer target, float range)
	{
		float dis = Vector2.Distance (target.pos, pos);
		if (dis <= range)
		{
			return true;
		}
		return false;
	}

	public virtual void showTPEffect()
	{}
	public virtual void unShowTPEffect()
	{}
	public virtual void showHealingEffect()
	{}
	public virtual void unShowHealingEffect()
	{}

	//改变状态机，几种状态 fsmState.die--死亡 fsmState.attack--攻击 fsmState.idle--空闲 
	//fsmState.move--移动 fsmState.tp--传送 fsmState.retreat--撤退 fsmState.goHome--回家
	public void changeState(fsmState s)
	{
		// While retreating with the jingYa effect active, every switch to another state is
		// refused, die included.
		if( state == fsmState.retreat && s != fsmState.retreat && jingYaEffect.gameObject.activeSelf)
		{
			return;
		}
		state = s;
	}

	//设置自身体型为scale倍数
	public void setBodySize(float scale)
	{
		transform.localScale = Vector3.one * scale;
	} 

	public void checkBloodBarIsShow()
	{
		// The bar is hidden at full health or when dead.
		if (blood < bloodInit && isAlive ()) {
			bloodBar.SetActive (true);
		} else {
			bloodBar.SetActive (false);
		}
	}

	//计算地方英雄的威胁值 用于大乱斗中切换仇恨目标
	public Dictionary<BattlePlayer,float> calculateThreatValue()
	{
		Dictionary<BattlePlayer,float> threatDic = new Dictionary<BattlePlayer, float> (); //威胁值列表
		Dictionary<BattlePlayer,float> distanceDic = new Dictionary<BattlePlayer, float> ();   //距离列表
		// Sum of the distances to all visible enemy heroes.
		float globalDis = 0;
		//先计算出距离我视野范围内的所有地方
		foreach(BattlePlayer p in BattleManage.singleton.allHeros)
		{
			if( p.team_type != this.team_type && p.isAlive() )
			{	
				float dis = Vector2.Distance (this.pos, p.pos);
				if (dis <= view_radius)
				{
					distanceDic.Add (p, dis);
					globalDis += dis;
				}
			}
		}

		foreach (KeyValuePair<BattlePlayer,float> kv in distanceDic)
		{
			BattlePlayer player = kv.Key;
			float distance = kv.Value;

			float dps = player.attackLevel / player.blood;
			// threat = (attackLevel/blood) × (globalDis/distance)² × √(bloodInit/blood). With
			// enemies at 2 and 6, globalDis is 8, so the middle factor is 16 for the closer one
			// and about 1.78 for the farther; a single visible enemy gets 1.
			float threat = dps * (Mathf.Pow (globalDis, 2) / Mathf.Pow (distance, 2)) * Mathf.Pow (player.bloodInit / player.blood, 0.5f);
			threatDic.Add (player, threat);
		}
		return threatDic;
	}

	//设置大乱斗中威胁值最大的玩家
	public void setMaxThreatPlayer()
	{
		Dictionary<BattlePlayer,float> threatDic = calculateThreatValue ();
		BattlePlayer maxThreatPlayer = null;
		float maxThreat = 0;
		foreach (KeyValuePair<BattlePlayer,float> kv in threatDic)
		{
			BattlePlayer player = kv.Key;
			// Enemies out of reach that are teleporting or retreating at least as fast as this
			// unit are skipped, since they cannot be caught.
			if (!isTargetInAttackRange (player))
			{
				if (player.state == fsmState.tp || player.state == fsmState.retreat)
				{
					if (player.battleAttribute.moveSpeed >= this.battleAttribute.moveSpeed)
					{
						continue;
					}
				}
			}

			// maxThreat starts at 0, so a zero threat is never chosen and the target stays null
			// when none qualifies.
			if (kv.Value > maxThreat)
			{
				maxThreat = kv.Value;
				maxThreatPlayer = player;
			}
		}
		potentialAttackTarget = maxThreatPlayer;
	}

	//得到对应目标的重要程度 大乱斗使用 
	public int getTargetStrategicValue(BattlePlayer target)
	{ 
		int value = 0;
		// Outer and mid towers score 1, or 2 for an outer tower on this unit's lane when the unit
		// is not in the jungle. Deeper structures score 3, raised to 4 for an allied incisor tower
		// or barrack and to 5 for an allied stronghold.
		if (target && target.player_category == playerCategory.structure && target.isAlive ())
		{
			if (target.structure_type == structureType.outerTower || target.structure_type == structureType.midTower)
			{
				if (target.way_type == way_type &&
					target.structure_type == structureType.outerTower &&
					!isJungle ())
				{
					value = 2;
				} 
				else
				{
					value = 1;
				} 
			}
			else if (target.structure_type == structureType.highlandTower ||
			         target.structure_type == structureType.barrack ||
			         target.structure_type == structureType.incisorTower ||
			         target.structure_type == structureType.stronghold)
			{
				value = 3;
				if (target.team_type == team_type)
				{
					if (target.structure_type == structureType.incisorTower ||
					    target.structure_type == structureType.barrack)
					{
						value = 4;
					}
					else if (target.structure_type == structureType.stronghold)
					{
						value = 5;
					}
				}
			} 
		}

		// Checked after the structure block, so a live jungle monster's score replaces it: 5 for
		// the big dragon, 3 for the small dragon and 1 for others.
		if (target && target.isJungleMonster () && target.isAlive ())
		{
			if (target.monster_type == monsterType.bigDragon)
			{
				value = 5;
			}
			else if (target.monster_type == monsterType.smallDragon)
			{
				value = 3;
			}
			else
			{
				value = 1;
			}
		}

		return value;
	}

	//检查移动AI
	public virtual moveAI checkMoveAI()
	{
		moveAI move = new moveAI ();
		// The base version blocks movement when dead, when battleManage.result is above 0 or when
		// at home; otherwise it returns a default moveAI.
		if (isDie || battleManage.result > 0 || state == fsmState.home)
		{
			move.canMove = false;
			return move;
		}
		return move;
	}

	//检查自己是否为撤退状态
	public bool isInRetreatStatus()
	{
		// Retreat status is read from whether the jianSu effect object is active.
		return (jianSuEffect.gameObject.activeSelf);
	}

	//检查是否被净化
	public bool isInJingYaStatus()
	{
		return jingYaEffect.gameObject.activeSelf;
	}

	//总击杀数
	public int getTeamKillCount()
	{
		// The count is parsed from UI text, so int.Parse throws if the label holds anything but an
		// integer; blue reads KillText1 and every other team reads KillText2.
		if (team_type == teamType.blue)
		{
			return int.Parse (BattleManage.singleton.ui_battle.KillText1.text);
		}
		else
		{
			return int.Parse (BattleManage.singleton.ui_battle.KillText2.text);
		}
	}

	//敌方总击杀数
	public int getEnemyTeamKillCount()
	{
		if (team_type == teamType.blue)
		{
			return int.Parse (BattleManage.singleton.ui_battle.KillText2.text);
		}
		else
		{
			return int.Parse (BattleManage.singleton.ui_battle.KillText1.text);
		}
	}

	//进攻策略
	public int getSelfAttackStrategy()
	{
		// Blue reads the strategy chosen in BattleManage; every other team always gets 2. The two
		// strategy getters below follow the same rule.
		if (team_type == teamType.blue)
		{
			return BattleManage.singleton.attackStrategy;
		}
		else
		{
			return 2;
		}
	}

	//支援策略
	public int getSelfSupportStrategy()
	{
		if (team_type == teamType.blue)
		{
			return BattleManage.singleton.supportStrategy;
		}
		else
		{
			return 2;
		}
	}

	//推进策略
	public int getSelfPushStrategy()
	{
		if (team_type == teamType.blue)
		{
			return BattleManage.singleton.pushStrategy;
		}
		else
		{
			return 2;
		}
	}

	//家与点之间是否存在敌方英雄
	public bool isHomeToPlayerHaveEnemyHero(BattlePlayer p)
	{
		foreach(BattlePlayer t in battleManage.allHeros)
		{
			if( t.isAlive() && t.team_type != this.team_type)
			{
				// Each live enemy hero is measured against the line from the home position to p's
				// coordinates; one closer than 0.2 returns true.
				double dis = BattleMath.pointToLine (homePos.x,homePos.y,p.x,p.y,t.pos.x,t.pos.y);
				if( dis < 0.2f )
				{
					return true;
				}
			}
		}
		return false;
	}
}
