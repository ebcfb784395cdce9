/*
 * Stores one character's saved state and derives its battle numbers from that state. RoleHabit,
 * RoleHero and HeroProficiency are small serializable records kept in RoleAttribute's lists.
 * RoleAttribute holds the stats, work, training and negotiation fields of one role, and its roleid
 * keys into the RoleManage config tables. The attribute getters combine level, config
 * coefficients, training gains, equipment adds, SkillManage values and the per-role staff-skill
 * buff dictionary, so buffs added through addStaffSkillBuff after resetStaffSkillBuff change later
 * results. Hero, hero proficiency and staff-skill lists are built from config on first use while
 * they are empty, and the stat setters clamp values into fixed or skill-derived ranges.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

[Serializable]
public class RoleHabit
{
	public int habitId;

	public bool isLock;
    
    public bool isUpgraded;
    
    public int day;

    public int beReplacedHabitId;

    /// <summary>
    /// beReplacedHabitId defaults to 0 when no replaced habit is given, and isUpgraded is left
    /// false.
    /// </summary>
    public RoleHabit(int id, bool _isLock, int _day,int beReplacedHabitId = 0)
    {
        habitId = id;
        isLock  = _isLock;
        day     = _day;
        this.beReplacedHabitId = beReplacedHabitId;
    }
}

[Serializable]
public class RoleHero
{
	public int heroId;
	
	public heroStatus heroStatus;
	
	public int proficiency = 1;

    /// <summary>
    /// heroStatus is not set here; getAllHeroList fills it in and overwrites proficiency on every
    /// call.
    /// </summary>
    public RoleHero(int heroId, int proficiency)
    {
        this.heroId = heroId;
        this.proficiency = proficiency;
    }
}

[Serializable]
public class HeroProficiency
{
	public int heroId;
	
	public int proficiency;
	
	public int tropism;
	
	public List<int> attributeList;

    /// <summary>
    /// Starts at proficiency 1 and tropism 1 with sixteen zeroed attribute slots.
    /// getHeroProficiencyDict skips any slot that holds 0, and initHeroProficiencyList fills slots
    /// 0 through (proficiency - 1) * 5.
    /// </summary>
    public HeroProficiency()
    {
        proficiency = 1;
        tropism = 1;
        var list = new List<int>();
        list.Add(0);
        list.Add(0);
        list.Add(0);
        list.Add(0);
        list.Add(0);
        list.Add(0);
        list.Add(0);
        list.Add(0);
        list.Add(0);
        list.Add(0);
        list.Add(0);
        list.Add(0);
        list.Add(0);
        list.Add(0);
        list.Add(0);
        list.Add(0);
        attributeList = list;
    }
}
//具体属性
[Serializable]
public class RoleAttribute
{
	public int roleid = 1; //角色编号
	
	public string nickname = string.Empty; //角色昵称
	
	public RoleAvatar roleAvatar = new RoleAvatar(0, 0, 0, 0, 0, -1,-1); //角色造型
	
	public RoleGender gender; //角色性别
	
	public RoleType type; //角色类型
	
	public Vector3 nowPos;
	
	public string customStaffName = string.Empty;
	
	public RoleStaffType staffType = RoleStaffType.assistant;
	
	public eveningPlanType eveningPlan;
	
	public workType work_type = workType.Free; //角色当前工作类型
	
	public int day; //角色上任时间
	
	public int salary; //角色每日的工资
	
	public Vector3 work_pos = Vector3.zero;
	
	public int work_id; // 角色现在的工作ID
	
	public float work_time;
	
	public float work_total_time;
	
	public float worth;
	
	public int workSeq = 1;
	
	//等级
	public int level = 1;
	//职业天赋
    public int talentLevel = 1;
	//经验值
	public int exp;
	
	//升级需求经验值
	public int levelUpExp;
	
	//职业品质
	public int quality = 1;
	
	//最大体力
	public float maxStrength = 100f;
	
	//实时体力
	public float strength = 100f;

    //身体素质
    public float physique = 100;
    
    //心情
    public float mood = 100;
    
    //活跃度
    public float vitality = 75f;

	//自信值
	public float spirit = 75;

	public List<RoleHabit> habitList = new List<RoleHabit>(); //习惯记录列表

	//亲密度
	public float contactDegree = 100f;

    //游戏粉丝数
    public float fans;

    //属性养成增加列表
    public List<float> attTrainList = new List<float>
    {
        0f,
        0f,
        0f,
        0f
    };

	public string battlePosId = string.Empty; //对局位置Id TOP JUN MID ADC SUP

    public int trainPosId;  //角色训练位置Id
    
    public float trainUp; //每日训练成长值

    public float trainUpMax; //训练成长上限

    public int trainUpDay;

    public int trainLevel;

    public int score;

    public int noTriggerChatTimes;
    
    public string negotiateCondition = string.Empty; //职业选手谈判意见

	public int negotiateReputation;

	public int negotiatePoints; //职业选手谈判后的价格

    public float negotiateTime;  //职业选手谈判每天记录time

    //选手装备
    public List<int> equipmentList = new List<int>
    {
        1,
        11,
        21
    };

	public bool inMatch; //是否处于比赛状态

	public int battleSerialOn; //连赢次数

	public int battleSerialOff; //连输次数
	
	public float workTime; //基础工作时长
	
	public float workOnceTime; //核心工作改善后的工作时长

	public float nightWorkTime; //夜间干活的时间
	
	public float nightWorkOnceTime; //当天黑夜工作的时间
	
	public int dayNewHabitCount; //每日新增习惯计数器
	
	public int noNewHabitDays; //连续没有习惯的计数器
	
	public List<workType> nightWorkHistory = new List<workType>(); // 晚上干活历史

	public int popularity = 0; // 人气

    public int webcastId; // 直播Id

    /// <summary>
    /// 0 means unset; getMasterConsumeId then falls back to roleid and stores it here.
    /// </summary>
    public int masterConsumeId; //用来计算价格的对象
    
    public List<HeroProficiency> heroProficiencyList = new List<HeroProficiency>();  //选手英雄配置

    public float trainHeroTime = 0f;

    public float trainHeroAllTime = 100f;

    public int trainHeroId = 0;  //训练时设置英雄ID

    public int trainHeroOption = 0;  //使用人脸还是键盘

    public int lastTrainHeroId;  //上一次训练英雄ID

    public List<float> staffBuffList = new List<float>();

    private List<RoleHero> heroList = new List<RoleHero>();
    
    public List<workType> workHistoryList = new List<workType>();
    
    /// <summary>
    /// Summed buff values for each staffSkillBuff kind. The battle attribute getters read them as
    /// (1 + value) multipliers, and getHeroProficiencyLevel reads one as an integer bonus. Only
    /// resetStaffSkillBuff empties it.
    /// </summary>
    private Dictionary<staffSkillBuff,float> staffSkillBuffDict = new Dictionary<staffSkillBuff, float>();

    /// <summary>
    /// Built on the first getStaffSkillInfo call and returned unchanged on later calls.
    /// </summary>
    private StaffSkillInfo staffSkillInfo;
    
    public List<RoleHabit> workProgress = new List<RoleHabit>();
    
    public List<int> tacticsList = new List<int>
    {
        0,
        0,
        0,
        0,
        0
    };

    /// <summary>
    /// Role level plus SkillManage value 147, truncated toward zero; for example, level 5 with a
    /// skill value of 1.8 gives 6.
    /// </summary>
    public int tacticsPoints
    {
        get
        {
            var extra = (int) SkillManage.getSkillValue(147);
            return level + extra;
        }
    }

    public string ablityDesc
    {
        get
        {
            return CommonManage.getLanguageByID((string) RoleManage.StaffList[roleid]["L_staff_introduce"]);
        }
    }

	public string staffName
	{
		get
		{
			// A non-empty custom name takes precedence over the localized name from the roleid row
			// of StaffList.
			if (customStaffName != string.Empty)
			{
				return customStaffName;
			}
			return CommonManage.getLanguageByID((string) RoleManage.StaffList[roleid]["L_staff_name"]);
		}
	}

	public string work_points = string.Empty; //使用的工作档位
	
	public int officePosId;
	
	public float officeTime;
	
	public int battlePosKey
	{
		get
		{
			// Maps TOP, JUN, MID, ADC and SUP to 1 through 5; an empty or unrecognized battlePosId
			// also yields 1, the same as TOP.
			var index = 1;
			switch (battlePosId)
			{
				case "TOP":
					index = 1;
					break;
				case "JUN":
					index = 2;
					break;
				case "MID":
					index = 3;
					break;
				case "ADC":
					index = 4;
					break;
				case "SUP":
					index = 5;
					break;
			}
			return index;
		}
	}

	#region 技能加成

	public int skillId; //使用的技能

	public float skillValue; //技能效果结算值

	public bool workCrit; //核心工作暴击状态

	public bool nightWorkCrit; //夜间训练状态

	public bool specialTrainingCrit;//专项训练暴击状态
	
	public List<int> staffSkillUnlockList = new List<int>();
	
	public List<int> staffSkillUseList = new List<int>();

	#endregion

	#region 功能方法

	/// <summary>
	/// 判断最近几个夜晚是否一直做某件事
	/// </summary>
	/// <param name="times"></param>
	/// <param name="work"></param>
	/// <returns></returns>
	public bool isContinuousWork(int times,workType work)
	{
		// Checks only the newest times entries at the end of nightWorkHistory. For example,
		// history A, B, B with work B returns true for times 2 but false for times 3. A times of 0
		// returns true because the loop never runs.
		if (nightWorkHistory.Count < times)
		{
			return false;
		}
		for (var i = nightWorkHistory.Count - times; i < nightWorkHistory.Count; i++)
		{
			if (nightWorkHistory[i] != work)
			{
				return false;
			}
		}
		return true;
	}

	#endregion

	#region 属性方法

	//获取等级加成对局基础属性值
	public List<float> getLevelAttributeList(int attribute_id = 0)
	{
		// Returns one value for each attribute index 1 to 4, or a single-entry list for
		// attribute_id. Each value is the talent coefficient × the role coefficient at index - 1 ×
		// (initLevelAttCoefficient + level), with no training, equipment or skill terms. For
		// example, talent 1.2, coefficient 5, base 10 and level 3 give 1.2 × 5 × 13 = 78.
		var resultList = new List<float>();
		var coeList = RoleManage.getAttributeCoefficientList(roleid);
		var sIndex = 1;
		var eIndex = 4;
		if (attribute_id > 0)
		{
			sIndex = attribute_id;
			eIndex = attribute_id;
		}
		
		for (var i = sIndex; i <= eIndex; i++)
		{
			float result;
			var innerNumber = RoleManage.getTalentAttCoefficient(this);
			var proficiency = coeList[i-1];
			var outerNumber = RoleManage.initLevelAttCoefficient + level;
			result = innerNumber * proficiency * outerNumber;
			resultList.Add(result);
		}
		
		return resultList;
	}
	
	/// <summary>
	/// Builds the battle value for each attribute index 1 to 4 (or only attribute_id) in stages. It
	/// starts with the level formula plus the attTrainList gain, then adds the equipment adds
	/// scaled by skills 111 and 58. It then applies the config difficulty multiplier, then skills
	/// 54 to 57 by index for roles with trainLevel 0, and finally the matching staff-skill buff.
	/// </summary>
	public List<float> getRealBattleAttributeList(int attribute_id = 0)
	{
		var resultList = new List<float>();
		var coeList = RoleManage.getAttributeCoefficientList(roleid);
		var eqpmnAddList = getEquipmentAddList();
		var sIndex = 1;
		var eIndex = 4;
		if (attribute_id > 0)
		{
			sIndex = attribute_id;
			eIndex = attribute_id;
		}
		
		for (var i = sIndex; i <= eIndex; i++)
		{
			float result;
			var innerNumber = RoleManage.getTalentAttCoefficient(this);
			var proficiency = coeList[i-1];
			var outerNumber = RoleManage.initLevelAttCoefficient + level;
			var train = attTrainList[i-1];
			result = innerNumber * proficiency * outerNumber + train;
			result += eqpmnAddList[i-1] * (1 + SkillManage.getSkillValue(111) + SkillManage.getSkillValue(58, this));
			// For roles with a trainLevel, the value is rebuilt with the NPC growth level added to
			// the level term and with raw equipment adds. The attTrainList gain and the skill
			// scaling of equipment then no longer count. For example, base 10, level 3 and growth
			// 2 give talent × coefficient × 15 plus equipment.
			if (trainLevel > 0)
			{
				var trainLv = getNpcPlayerGrowUpTrainLevel();
				result = innerNumber * proficiency * (outerNumber + trainLv) + eqpmnAddList[i-1];
			}
			
			// The difficulty value from the PlayerList row multiplies every value. In debug mode,
			// a per-position override for trained roles and then a per-roleid override replace it
			// when they are above zero; the roleid override wins if both apply.
			var modifier = RoleManage.PlayerList[roleid]["difficulty"].AsFloat;
			if (ClubController.testDebugOpen)
			{
				if (ClubController.enemyPlayerDifficulty[battlePosId] > 0f && trainLevel > 0)
				{
					modifier = ClubController.enemyPlayerDifficulty[battlePosId];
				}

				if (ClubController.enemyPlayerIdDifficulty.ContainsKey(roleid) &&
				    ClubController.enemyPlayerIdDifficulty[roleid] > 0f)
				{
					modifier = ClubController.enemyPlayerIdDifficulty[roleid];
				}
			}
			result *= modifier;
			
			var _staffSkillX = 0f;
			// The staff-skill percentages 54 to 57, one for each attribute index, apply only to
			// roles with trainLevel 0.
			if (trainLevel == 0)
			{
				switch (i)
				{
					case 1:
						_staffSkillX += SkillManage.getSkillValue(54, this);
						break;
					case 2:
						_staffSkillX += SkillManage.getSkillValue(55, this);
						break;
					case 3:
						_staffSkillX += SkillManage.getSkillValue(56, this);
						break;
					case 4:
						_staffSkillX += SkillManage.getSkillValue(57, this);
						break;
				}
			}

			var _realAtt = result * (1 + _staffSkillX);
			var _buffValue = 0f;
			// Indices 1 to 4 read the APM, Reflexes, Accuracy and Intuition buffs, and a buff
			// never added counts as 0. Both factors multiply: a result of 100 with a skill value
			// of 0.1 and a buff of 0.2 gives 100 × 1.1 × 1.2 = 132.
			switch (i)
			{
				case 1:
					_buffValue = getStaffSkillBuffValue(staffSkillBuff.APM);
					break;
				case 2:
					_buffValue = getStaffSkillBuffValue(staffSkillBuff.Reflexes);
					break;
				case 3:
					_buffValue = getStaffSkillBuffValue(staffSkillBuff.Accuracy);
					break;
				case 4:
					_buffValue = getStaffSkillBuffValue(staffSkillBuff.Intuition);
					break;
			}
			_realAtt *= (1 + _buffValue);
			resultList.Add(_realAtt);
		}
		return resultList;
	}

	/// <summary>
	/// Gives an upper bound for each attribute index 1 to 4. result1 plus its doubled copy is three
	/// times the level formula, so a base of 20 becomes 20 + 40 = 60, before the scaled equipment
	/// adds and skills 54 to 57. It ignores attTrainList, trainLevel, the difficulty multiplier and
	/// the staff-skill buffs.
	/// </summary>
	public List<float> getRealBattleAttributeMaxList()
	{
		var resultList = new List<float>();
		var coeList = RoleManage.getAttributeCoefficientList(roleid);
		var eqpmnAddList = getEquipmentAddList();
		for (var i = 1; i <= 4; i++)
		{
			var innerNumber = RoleManage.getTalentAttCoefficient(this);
			var proficiency = coeList[i-1];
			var outerNumber = RoleManage.initLevelAttCoefficient + level;
			var result1 = innerNumber * proficiency * outerNumber;
			outerNumber = (RoleManage.initLevelAttCoefficient + level) * 2;
			var _result2 = innerNumber * proficiency * outerNumber;

			var result = result1 + _result2;
			result += eqpmnAddList[i-1] * (1 + SkillManage.getSkillValue(111) + SkillManage.getSkillValue(58, this));
			
			var _staffSkillX = 0f;
			switch (i)
			{
				case 1:
					_staffSkillX += SkillManage.getSkillValue(54, this);
					break;
				case 2:
					_staffSkillX += SkillManage.getSkillValue(55, this);
					break;
				case 3:
					_staffSkillX += SkillManage.getSkillValue(56, this);
					break;
				case 4:
					_staffSkillX += SkillManage.getSkillValue(57, this);
					break;
			}

			var _realAtt = result * (1 + _staffSkillX);
			
			resultList.Add(_realAtt);
		}
		return resultList;
	}
	
	public List<float> getEquipmentAddList()
	{
		// Starts with four zero slots, so every attribute index has a sum even when no equipment
		// is worn.
		var resultList = new List<float>();
		for (var i = 1; i <= 4; i++)
		{
			resultList.Add(0f);
		}

		foreach (var _equipmentId in equipmentList)
		{
			var _addDict = ItemManage.getEquipmentAddValue(_equipmentId);
			foreach (var _add in _addDict)
			{
				// Keys from ItemManage are used as 1-based attribute indices, so a key of 2 adds
				// to the second slot, and adds on the same key from several items are summed.
				resultList[_add.Key - 1] += _add.Value;
			}
		}
		
		return resultList;
	}

	#endregion
	
	public int signingPrice
	{
		get
		{
			// Roles of RoleType.None get worth scaled by 1 plus skill 113 and rounded, so worth
			// 1000 with 0.1 gives 1100; other types truncate worth and ignore the skill.
			if (type == RoleType.None)
			{
				return Mathf.RoundToInt(worth * (1 + SkillManage.getSkillValue(113)));
			}
			return (int) worth;
		}
	}

	#region 生活相关
	
	/// <summary>
	/// 角色获取练经验
	/// </summary>
	/// <returns></returns>
	public TrainResult addExp(int add_exp,addExpReason reason)
	{
		// At the level cap, add_exp is forced to 0. At most one level is gained per call, and any
		// surplus stays in exp without being checked again: with levelUpExp 100 and exp 90,
		// gaining 130 gives one level and exp 120. The comparison uses the stored levelUpExp,
		// while oldUpExp is read from the player_exp row for the current level.
		var result = new TrainResult();
		result.oldExp = exp;
						
		if (level < ClubController.playerLevelMax)
		{
			result.oldUpExp = ConfigManage.Data["player_exp"][level-1]["player_exp"].AsInt;
		}
		else
		{
			add_exp = 0;
		}
				
		result.addExp = add_exp;
		exp += result.addExp;
				
		if (exp >= levelUpExp && level < ClubController.playerLevelMax)
		{
			result.isUpLevel = true;
			exp -= levelUpExp;
			level += 1;
			// The level-up notice is shown only for the Item and Free reasons.
			if (reason == addExpReason.Item || reason == addExpReason.Free)
			{
				TipsManage.showNotice((int)NoticeType.LevelUp,nickname,level.ToString());
			}
						
			// On reaching playerLevelMax, levelUpExp becomes 1 instead of a table value; below the
			// cap it is read from the player_exp row indexed by the new level - 1.
			if (level == ClubController.playerLevelMax)
			{
				levelUpExp = 1;
			}
			else
			{
				levelUpExp = ConfigManage.Data["player_exp"][level-1]["player_exp"].AsInt;
			}
		}

		return result;
	}
	
	/// <summary>
	/// 改变体力
	/// </summary>
	public void addStrength(int add)
	{
		// A negative change first calls RoleManage.checkReducePhysique with this role, and only
		// then is strength lowered. The result is clamped to 0 through 100, independent of
		// maxStrength.
		if (add < 0)
		{
			RoleManage.checkReducePhysique(this);
		}
		strength += add;
		if (strength >= 100)
		{
			strength = 100;
		}
		else if (strength <= 0)
		{
			strength = 0;
		}
	}

    /// <summary>
    /// 改变身体素质
    /// </summary>
    public void addPhysique(int add)
    {
        // The result is clamped to 0 through 100.
        physique += add;
        if (physique >= 100)
        {
            physique = 100;
        }
        else if (physique <= 0)
        {
	        physique = 0;
        }
    }
    
    /// <summary>
    /// 改变心情
    /// </summary>
    public void addMood(int add)
    {
        // The result is clamped to 0 through 100.
        mood += add;
        if (mood >= 100)
        {
            mood = 100;
        }
        else if (mood <= 0)
        {
	        mood = 0;
        }
    }
    
    /// <summary>
    /// 改变活跃度
    /// </summary>
    public void addVitality(int add, int addReason = 0)
    {
        // The cap is 100 unless SkillManage value 114 for this role rounds to a positive number;
        // for example, 120.4 gives a cap of 120. With addReason 1, achievement 3 completes
        // whenever vitality ends at the cap, including when it was already there.
        vitality += add;
        var _max = 100;
        var _current = Mathf.RoundToInt(SkillManage.getSkillValue(114, this));
        if (_current > 0)
        {
	        _max = _current;
        }
        if (vitality >= _max)
        {
	        vitality = _max;
        }
        else if (vitality <= 0)
        {
	        vitality = 0;
        }

        if (addReason == 1)
        {
	        if (vitality == _max)
	        {
		        AchievementManage.finishAchievementOnce(3);
	        }
        }
    }

    /// <summary>
    /// 改变自信值
    /// </summary>
    public void addSpirit(float add, int addReason = 0)
    {
		// Works like addVitality, but the cap is the unrounded float from skill 115 and the
		// achievement is 4.
		spirit += add;
	    var _max = 100f;
	    var _current = SkillManage.getSkillValue(115, this);
	    if (_current > 0)
	    {
		    _max = _current;
	    }
	    if (spirit >= _max)
	    {
		    spirit = _max;
	    }
	    else if (spirit <= 0)
	    {
		    spirit = 0;
	    }
	    
	    if (addReason == 1)
	    {
		    if (spirit == _max)
		    {
			    AchievementManage.finishAchievementOnce(4);
		    }
	    }
    }

    /// <summary>
    /// 按习惯id直接获取习惯对象
    /// </summary>
    public RoleHabit getRoleHabitById(int id)
    {
	    // Returns the first habit with a matching habitId, or null when none matches.
	    RoleHabit result = null;
	    foreach (var r in habitList)
	    {
		    if (r.habitId == id)
		    {
			    result = r;
			    break;
		    }
	    }
	    return result;
    }
    
    /// <summary>
    /// 改变人气
    /// </summary>
    /// <param name="add"></param>
    public void addPopularity(int add)
    {
        // Clamped below at 0 and above at the max_popular config value.
        popularity += add;
        if (popularity <= 0)
        {
            popularity = 0;
        }
        if (popularity >= ConfigManage.otherNode["max_popular"].AsInt)
        {
	        popularity = ConfigManage.otherNode["max_popular"].AsInt;
        }
    }

    /// <summary>
    /// 获取习惯中最晚的获得天数
    /// </summary>
    /// <returns></returns>
    public int getLatestDayHabit()
    {
	    // Returns 0 for an empty habitList or when every habit day is 0 or less.
	    var lastDay = 0;
        foreach (var item in habitList)
        {
	        if (item.day > lastDay)
	        {
		        lastDay = item.day;
	        }
        }
        return lastDay;
    }
    #endregion

    #region 训练营
    
    /// <summary>
    /// 给角色增加可游玩的英雄
    /// </summary>
    /// <param name="rh"></param>
    public void addHero(RoleHero rh)
    {
        // Appends the hero without checking for duplicates.
        heroList.Add(rh);
    }
	
    /// <summary>
    /// 获取选手所有英雄列表
    /// </summary>
    /// <returns></returns>
	public List<RoleHero> getAllHeroList()
	{
		// The first call fills an empty list through HeroManage.initPlayerHeroList. Every call
		// then refreshes each entry's status and proficiency, including the ChampionProficiency
		// buff. It returns the internal list itself, so edits by callers change it.
		if (heroList.Count == 0)
		{
			HeroManage.initPlayerHeroList(this);
		}
		for (var i = 0;i < heroList.Count;i++)
		{
			heroList[i].heroStatus = HeroManage.getHeroStatus(heroList[i].heroId);
			heroList[i].proficiency = getHeroProficiencyLevel(heroList[i].heroId);
		}
		return heroList;
	}
	
	/// <summary>
	/// 获取选手已解锁的英雄列表
	/// </summary>
	/// <returns></returns>
	public List<RoleHero> getUnlockHeroList()
	{
		// Goes through getAllHeroList, so statuses are refreshed before locked heroes are filtered
		// out.
		var allList = getAllHeroList();
		var resultList = new List<RoleHero>();
		foreach (var _roleHero in allList)
		{
			if (!_roleHero.heroStatus.isLock)
			{
				resultList.Add(_roleHero);
			}
		}
		return resultList;
	}

	public int getMasterConsumeId()
	{
		// A value of 0 marks the id as unset, so roleid is stored and used until
		// setMasterConsumeId changes it.
		if (masterConsumeId == 0)
		{
			masterConsumeId = roleid;
		}
		return masterConsumeId;
	}
	
	public MasterConsumeConfig getMasterConsume()
	{
		var _id = getMasterConsumeId();
		return UpgradeTalentManage.createMasterConsume(_id);
	}
	
	public void setMasterConsumeId(int newId)
	{
		masterConsumeId = newId;
	}
	#endregion

	#region 英雄熟练度与员工技能
    //初始化选手英雄熟练度列表
    public void initHeroProficiencyList()
    {
	    // Runs only while the list is empty and roleid has a PlayerList row. Otherwise it does
	    // nothing, and getHeroProficiencyList tries again on its next call.
	    if (heroProficiencyList.Count == 0 && RoleManage.PlayerList.ContainsKey(roleid))
	    {
		    var rs = RoleManage.PlayerList[roleid];
		    var isMyTeam = false;
		    // Any non-zero player_team sets isMyTeam.
		    if (rs["player_team"].AsInt != 0)
		    {
			    isMyTeam = true;
		    }
		    // Reads hero_N_id, hero_N_lv and hero_N_tropism for N from 1 to onePlayerHaveHeroMax
		    // and adds one entry for each N.
		    for (var i = 1; i <= ClubController.onePlayerHaveHeroMax; i++)
		    {
			    var _heroId = rs["hero_" + i + "_id"].AsInt;
			    var _proficiency = rs["hero_" + i + "_lv"].AsInt;
			    var _tropism = rs["hero_" + i + "_tropism"].AsInt;

			    var _heroProficiency = new HeroProficiency();
			    _heroProficiency.heroId = _heroId;
			    _heroProficiency.proficiency = _proficiency;
			    _heroProficiency.tropism = _tropism;
			    // Fills slots 0 through (proficiency - 1) * 5 inclusive, so proficiency 2 fills
			    // slots 0 to 5 and proficiency 4 fills all sixteen. Slots 0, 5, 10 and 15 get 1.
			    // The other slots get 1 when isMyTeam is set and otherwise a random 1 or 2,
			    // because integer Random.Range excludes its upper bound.
			    for (var j = 0; j <= ((_heroProficiency.proficiency - 1) * 5); j++)
			    {
				    if (j == 0 || j == 5 || j == 10 || j == 15)
				    {
					    _heroProficiency.attributeList[j] = 1;
				    }
				    else
				    {
					    if (isMyTeam)
					    {
						    _heroProficiency.attributeList[j] = 1;
					    }
					    else
					    {
						    _heroProficiency.attributeList[j] = Random.Range(1, 3);
					    }
				    }
			    }

			    heroProficiencyList.Add(_heroProficiency);
		    }
	    }
    }
    
    /// <summary>
    /// A missing hero gives 1. A found hero gives its proficiency plus the ChampionProficiency buff
    /// truncated to an int, capped at 4: proficiency 3 with a buff of 1.6 gives 4, and 3 with a
    /// buff of 2 gives 5, capped to 4.
    /// </summary>
    public int getHeroProficiencyLevel(int heroId)
    {
	    var result = 1;
	    foreach (var m in getHeroProficiencyList())
	    {
		    if (m.heroId == heroId)
		    {
			    result = m.proficiency;
			    result += (int) getStaffSkillBuffValue(staffSkillBuff.ChampionProficiency);
			    if (result > 4)
			    {
				    result = 4;
			    }
			    return result;
		    }
	    }
	    return result;
    }

    /// <summary>
    /// Returns the first entry for heroId, or null; the list is built first if it is empty.
    /// </summary>
    public HeroProficiency getHeroProficiency(int heroId)
    {
	    foreach (var m in getHeroProficiencyList())
	    {
		    if (m.heroId == heroId)
		    {
			    return m;
		    }
	    }

	    return null;
    }

    private List<HeroProficiency> getHeroProficiencyList()
    {
	    if (heroProficiencyList.Count == 0)
	    {
		    initHeroProficiencyList();
	    }
        return heroProficiencyList;
    }
    
    /// <summary>
    /// 根据英雄配置，获取英雄属性并编组
    /// </summary>
    /// <param name="heroId"></param>
    /// <returns></returns>
    public Dictionary<int,float> getHeroProficiencyDict(int heroId)
    {
	    // An unknown hero gives an empty dictionary. Slots where isProficiencyBigIndex is true are
	    // skipped, and so are slots whose tier is 0. Every other slot looks up its type and effect
	    // keys by slot number i + 1 and its tier, and effects of the same type are summed: two
	    // slots of type 2 with 0.05 and 0.1 give {2: 0.15}.
	    var heroProficiency = getHeroProficiency(heroId);
	    var heroNode = HeroManage.getHeroNode(heroId);
	    var resultValue = new Dictionary<int, float>();
	    if (heroProficiency == null)
	    {
		    return resultValue;
	    }
	    for (var i = 0; i < heroProficiency.attributeList.Count; i++)
	    {
		    if (HeroManage.isProficiencyBigIndex(i))
		    {
			    //属性是倍数属性，不算单体加成
			    continue;
		    }
		    var _index = heroProficiency.attributeList[i];
		    if (_index == 0)
		    {
			    continue;
		    }
		    var type = heroNode[HeroManage.getHeroProficiencyAttributeKey(i+1, _index, "type")].AsInt;
		    var value = heroNode[HeroManage.getHeroProficiencyAttributeKey(i+1, _index, "effect")].AsFloat;

		    if (resultValue.ContainsKey(type))
		    {
			    resultValue[type] += value;
		    }
		    else
		    {
			    resultValue.Add(type, value);
		    }
	    }
	    return resultValue;
    }
    
    /// <summary>
    /// Built once and then cached. Its unlock and use lists are the same list objects as
    /// staffSkillUnlockList and staffSkillUseList, so changes made through either are seen by both.
    /// allStaffSkillList is parsed from staff_skill_pool in the roleid StaffList row.
    /// </summary>
    public StaffSkillInfo getStaffSkillInfo()
    {
	    if (staffSkillInfo != null)
	    {
		    return staffSkillInfo;
	    }
	    staffSkillInfo =  new StaffSkillInfo();
	    
	    if (staffSkillUnlockList.Count == 0)
	    {
		    //如果是旧存档
		    initStaffSkillList();
	    }

	    var node = RoleManage.StaffList[roleid];
	    staffSkillInfo.unlockStaffSkillList = staffSkillUnlockList;
	    staffSkillInfo.useStaffSkillList = staffSkillUseList;
	    staffSkillInfo.allStaffSkillList = CommonManage.splitStringToList((string) node["staff_skill_pool"]);
	    return staffSkillInfo;
    }

    /// <summary>
    /// Seeds both the unlock list and the use list with base_innate_skill and then with one id
    /// picked at random from base_random_skill. It does nothing once any skill is unlocked, so
    /// repeated calls do not add entries again.
    /// </summary>
    private void initStaffSkillList()
    {
	    if (staffSkillUnlockList.Count != 0)
	    {
		    return;
	    }
	    var node = RoleManage.StaffList[roleid];
	    //处理自带技能
	    staffSkillUnlockList.Add(node["base_innate_skill"].AsInt);
	    staffSkillUseList.Add(node["base_innate_skill"].AsInt);
	    
	    var list = CommonManage.splitStringToList((string) node["base_random_skill"]);
	    var index = Random.Range(0, list.Count);
	    var skillId = list[index];
	    staffSkillUnlockList.Add(skillId);
	    staffSkillUseList.Add(skillId);
    }

    public void resetStaffSkillBuff()
    {
	    staffSkillBuffDict.Clear();
    }
    
    /// <summary>
    /// Values for the same buff are summed, so adding 0.1 and then 0.15 to APM stores 0.25 until
    /// resetStaffSkillBuff clears them all.
    /// </summary>
    public void addStaffSkillBuff(staffSkillBuff buffId, float value)
    {
	    if (staffSkillBuffDict.ContainsKey(buffId))
	    {
		    staffSkillBuffDict[buffId] += value;
	    }
	    else
	    {
		    staffSkillBuffDict.Add(buffId, value);
	    }
    }
    
    /// <summary>
    /// Returns the live dictionary, not a copy.
    /// </summary>
    public Dictionary<staffSkillBuff, float> getStaffSkillBuff()
    {
	    return staffSkillBuffDict;
    }
    
    /// <summary>
    /// Returns 0 for a buff not added since the last reset.
    /// </summary>
    public float getStaffSkillBuffValue(staffSkillBuff type)
    {
	    if (staffSkillBuffDict.ContainsKey(type))
	    {
		    return staffSkillBuffDict[type];
	    }

	    return 0f;
    }

    /// <summary>
    /// Picks at random among habit entries that HabitManage reports as bad, and returns 0 when
    /// there are none.
    /// </summary>
    public int getRandomBadHabitId()
    {
	    var result = 0;
	    var list = new List<int>();
	    foreach (var v in habitList)
	    {
		    if (HabitManage.isBadHabit(v.habitId))
		    {
			    list.Add(v.habitId);
		    }
	    }
	    if (list.Count > 0)
	    {
		    result = list[Random.Range(0, list.Count)];
	    }

	    return result;
    }

    /// <summary>
    /// Removes only the first habit with this id; an id that is not present leaves the list
    /// unchanged.
    /// </summary>
    public void removeOneHabit(int habitId)
    {
	    var index = -1;
	    for (var i = 0; i < habitList.Count; i++)
	    {
		    if (habitList[i].habitId == habitId)
		    {
			    index = i;
			    break;
		    }
	    }

	    if (index != -1)
	    {
		    habitList.RemoveAt(index);
	    }
    }
    
    /// <summary>
    /// Returns trainLevel plus a growth term when gameDifficulty is 1 and the team's growth day
    /// count is positive. The growth term is trainUp × day capped at trainUpMax, so trainLevel 2,
    /// trainUp 0.5, day 10 and cap 3 give 2 + 3 = 5. In other cases it returns trainLevel alone.
    /// </summary>
    public float getNpcPlayerGrowUpTrainLevel()
    {
	    var value = (float) trainLevel;
	    //成长系数
	    var day = CompetitionManage.getNpcTeamGrowUpDay(RoleManage.PlayerList[roleid]["player_team"].AsInt);
	    if (ClubController.singleton.gameDifficulty == 1  && day > 0)
	    {
		    var tempNumber = trainUp * day;
		    if (tempNumber > trainUpMax)
		    {
			    tempNumber = trainUpMax;
		    }
		    value += (float)tempNumber;
	    }
	    
	    return value;
    }

    #endregion
    
}
