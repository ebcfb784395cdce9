/*
 * Loads the habit config table and manages the habits in each role's habitList. createNewHabit
 * draws a weighted random habit after excluding habits already held, their mutually exclusive
 * habits, habits not obtainable by the given action, and a type that produced the last three new
 * habits. When a role already holds three habits of the drawn type, an unlocked one is removed
 * first, or the draw fails. randomOneGoodHabitId runs a reduced version limited to type 1 habits.
 * The other methods read the table to classify and count habits and to build their display text
 * and costs. Type 1 counts as good and type 2 as bad throughout.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;
using DG.Tweening;
using System.Globalization;

public static class HabitManage
{
	public static Dictionary<int, JSONNode> habitConfigList;

	/// <summary>
	/// Duplicate habit_id values in the config throw here, since Add rejects repeated keys.
	/// </summary>
	static HabitManage()
	{
		habitConfigList = new Dictionary<int, JSONNode>();
		for(int i=0;i<ConfigManage.Data["habit"].Count;i++)
		{ 
			JSONNode info = ConfigManage.Data["habit"][i];
			habitConfigList.Add(info["habit_id"].AsInt,info);
		}
	}

	/// <summary>
	/// The config base day count plus the value of skill 49.
	/// </summary>
	public static int stubbornHabitDay
	{
		get{
			int day = ConfigManage.otherNode["stubborn_bad_habit_base"].AsInt + (int)SkillManage.getSkillValue(49);
			return day;
		}
	}

	public static int lockGoodHabitCount
	{
		get{
			int lockHabitCount = (int)SkillManage.getSkillValue(22);	
			return lockHabitCount;
		}
	}

	public static bool isGoodHabit(int id)
	{
		JSONNode config = habitConfigList[id];
		if(config["habit_type"].AsInt == 1)
			return true;
		return false;
	}

	public static bool isBadHabit(int id)
	{
		JSONNode config = habitConfigList[id];
		if(config["habit_type"].AsInt == 2)
			return true;
		return false;
	}

	public static string getHabitName(int id)
	{
	
		JSONNode config = habitConfigList[id];
		return CommonManage.getLanguageByID(config["L_habit"]);
	}

	/// <summary>
	/// Builds display data for one habit. lockedGoodHaitCount is the role's number of locked good
	/// habits, as returned by getGoodHabitLockedCount.
	/// </summary>
	public static habit_config getHabitConfig(RoleHabit habit,int lockedGoodHaitCount)
	{
		habit_config hc = new habit_config();
		int id = habit.habitId;
		JSONNode config = habitConfigList[id];
		hc.id = id;
		hc.nameId = config["L_habit"];
		hc.effectDec = config["habit_effect"];
		if(config["habit_type"].AsInt == 1)
			hc.isGood = true;
		else
			hc.isGood = false;
		
		hc.isLock = habit.isLock;
		hc.isUpgraded = habit.isUpgraded;

		// Talk type by habit state: unlocked bad is 1, locked bad is 2, unlocked good with no
		// locked good habit yet is 3, other unlocked good is 4, and locked good is 5.
		int talk_type = 0;
		if(!hc.isGood)
		{
			if(hc.isLock)
				talk_type = 2;
			else
				talk_type = 1;
		}
		else if(hc.isGood)
		{
			if(hc.isLock)
				talk_type = 5;
			else if(lockedGoodHaitCount == 0)
				talk_type = 3;
			else
				talk_type = 4;
		}

		// Reads costs from the talk row with that id. If several rows match, the last wins; if
		// none match, the cost fields keep their defaults.
		for(int i=0;i<ConfigManage.Data["talk"].Count;i++)
		{
			JSONNode talk_config = ConfigManage.Data["talk"][i];
			if(talk_config["talk_id"].AsInt == talk_type)
			{
				// Only the part after the first '-' is used as the count, and a value with no '-'
				// throws.
				string[] tmpStr = talk_config["base_talk_expend"].ToString().Split ('-');
				hc.consume_manage_count = int.Parse (tmpStr[1]);
				// Skill 23 is added to the hour count before converting to time with eachHourTime.
				hc.consume_time = (talk_config["time_expend"].AsFloat + SkillManage.getSkillValue(23))* ClubController.eachHourTime;
				hc.consume_strength = talk_config["energy_expend"].AsFloat;
			}
		}

		// Sprite choice: bad habits get sprite 0, plus sprite 4 when locked; locked good habits
		// get 2 and 5; unlocked good habits get 1, or 5 once upgraded.
		if(!hc.isGood )
		{
			hc.file_icon = UIController.singleton.habitStatusSprites[0];
			if(hc.isLock)
				hc.file_icon1 = UIController.singleton.habitStatusSprites[4];
		}
		else if(hc.isLock)
		{
			hc.file_icon = UIController.singleton.habitStatusSprites[2];
			hc.file_icon1 = UIController.singleton.habitStatusSprites[5];
		}
		else if(!habit.isUpgraded)
		{
			hc.file_icon = UIController.singleton.habitStatusSprites[1];
		}
		else
		{
			hc.file_icon = UIController.singleton.habitStatusSprites[5];
		}
		
		return hc;
	}

	public static int getGoodHabitLockedCount(List<RoleHabit> habit_list)
	{
		int count = 0;
		foreach(RoleHabit habit in habit_list)
		{
			if(habit.isLock && habitConfigList[habit.habitId]["habit_type"].AsInt == 1)
				count++;
		}
		return count;
	}

	/// <summary>
	/// Random.Range with int bounds excludes the upper one, so a new role gets one or two habits.
	/// actionId 0 skips the action filters and leaves each habit's day at 0.
	/// </summary>
	public static void initRoleHabit(RoleAttribute attribute)
	{
		int count = UnityEngine.Random.Range(1,3);
		for(int i=0;i<count;i++)
		{
			createNewHabit(attribute,0);
		}
	}
		
	public static int createNewHabit(RoleAttribute attribute,int actionId)
	{
		int day = attribute.getLatestDayHabit();
		// Cooldown example: after a habit stamped on day 10, nothing new appears on days 11 or 12,
		// but one may on day 13. A stamped day of 0 disables the check.
		if(day > 0 && ClubController.singleton.Day - day < 3)
		{
			return 0;
		}

		Dictionary<int,bool> dic = new Dictionary<int, bool>();
		Dictionary<int,bool> dic2 = new Dictionary<int, bool>();
		List<int> canCreateList = new List<int>();

		// dic holds the ids the role owns, and dic2 collects every id excluded from the draw. A
		// role holding the same id twice throws on Add.
		foreach(RoleHabit habit in attribute.habitList)
		{
			dic.Add(habit.habitId,true);
		}

		// If the last three new habits across the club were all one type, that type is excluded
		// this time.
		int limitHabitType = 0;
		if(ClubController.singleton.lastHabitTypeList.Count == 3 && ClubController.singleton.lastHabitTypeList[0] == ClubController.singleton.lastHabitTypeList[1] && ClubController.singleton.lastHabitTypeList[1] == ClubController.singleton.lastHabitTypeList[2])
		{
			limitHabitType = ClubController.singleton.lastHabitTypeList[0];
		}

		foreach(JSONNode config in habitConfigList.Values)
		{
			int habit_id = config["habit_id"].AsInt;
			int habit_get = config["habit_get"].AsInt;
			int habit_type = config["habit_type"].AsInt;

			if(limitHabitType != 0 && habit_type == limitHabitType && !dic2.ContainsKey(habit_id))
			{
				dic2.Add(habit_id,true);
			}

			//如果训练/比赛是习惯获得方式，则不符合要求
			if(actionId > 0 && habit_get!=3 && !dic2.ContainsKey(habit_id) && habit_get != actionId)
			{
				dic2.Add(habit_id,true);
			}

			//已有的习惯，互斥习惯不能产生
			if(dic.ContainsKey(habit_id))
			{
				//添加已有的习惯
				if(!dic2.ContainsKey(habit_id))
				{
					dic2.Add(habit_id,true);
				}

				if(config["habit_mutex"].ToString()!=string.Empty && config["habit_mutex"].ToString()!="0")
				{
					List<int> list = CommonManage.splitStringToList(config["habit_mutex"].ToString());
					foreach(int id in list)
					{
						if(!dic2.ContainsKey(id))
						{
							dic2.Add(id,true);
						}
					}
				}
			}	

			// checkSpecialCondition runs only for action-triggered draws, and only on habits not
			// already excluded.
			if(actionId > 0 && !dic2.ContainsKey(habit_id))
			{
				if(!checkSpecialCondition(attribute,habit_id))
					dic2.Add(habit_id,true);
			}
				
		}

		// Each id in weightList is a position in canCreateList, so the index returned by
		// getRandomId maps back to a habit id.
		List<id_weight> weightList = new List<id_weight>();
		int k = 0;
		foreach(JSONNode config in habitConfigList.Values)
		{
			int habit_id = config["habit_id"].AsInt;
			//判断都符合的习惯集合
			if(dic2.ContainsKey(habit_id))
			{
				continue;
			}
			else
			{
				canCreateList.Add(habit_id);
				weightList.Add(new id_weight(k,config["habit_weight"].AsInt));
				k++;
			}
		}

		if(weightList.Count == 0)
		{
			Debug.Log("没有可随机的习惯!!");
			return 0;
		}

		k = CommonManage.getRandomId(weightList);
		int new_habit_id = canCreateList[k];

		bool canGetNewHabit = true;
		bool isStubbonHabit = false;
		JSONNode new_habit_config = habitConfigList[new_habit_id];
		int habitType = new_habit_config["habit_type"].AsInt;

		// Skill 48 is a chance to block a drawn bad habit outright: with a value of 0.3, a roll in
		// (0, 0.3] discards the draw.
		float badHabitP = SkillManage.getSkillValue(48);
		if(habitType==2 && badHabitP>0)
		{
			float random = UnityEngine.Random.Range(0.0f,1.0f);
			if(random>0 && random<=badHabitP)
			{
				return 0;
			}

		}

		//如果已有3个某类型习惯则需要判断是否有自动解除的习惯
		//坏习惯的解除有一定概率变成固执的坏习惯，自动解除的坏习惯不包含固执的坏习惯
		int removeHabitId = 0;
		// Cap of three per type: the drawn habit enters only if an unlocked habit of the same type
		// can make room.
		int habitCount = getHabitCountByType(attribute,habitType);
		if(habitCount >= 3)
		{
			List<RoleHabit> unLockedList = getUnlockHabitListByType(attribute,habitType);
			//坏习惯有机会变成固执的坏习惯
			bool isHitStubborn = CommonManage.isRandomHit(ConfigManage.otherNode["stubborn_bad_habit_probability"].AsFloat);
			// On a stubborn hit for a bad habit, the drawn habit is dropped. Instead, the first
			// unlocked bad habit is removed and re-added as stubborn.
			if(habitType == 2 && isHitStubborn)
			{
				if(unLockedList.Count > 0)
				{
					isStubbonHabit = true;
					new_habit_id = unLockedList[0].habitId;
					removeHabitId = removeHabitById(attribute,unLockedList[0].habitId);
				}
			}

			// Otherwise a random unlocked habit of the type is removed. If all are locked, nothing
			// is added and the method returns 0.
			if(!isStubbonHabit)
			{
				if(unLockedList.Count > 0)
				{
					int removeIndex = UnityEngine.Random.Range(0,unLockedList.Count);
					removeHabitId = removeHabitById(attribute,unLockedList[removeIndex].habitId);
				}
				else
					canGetNewHabit = false;
			}

		}


		if(canGetNewHabit)
		{
			// Only action-triggered habits are stamped with today's day, so initial habits never
			// start the cooldown.
			int latestDayHabit = 0;
			if(actionId > 0)
			{
				latestDayHabit = ClubController.singleton.Day;
			}
			RoleHabit newHabit = new RoleHabit(new_habit_id,isStubbonHabit,latestDayHabit,removeHabitId);
			attribute.habitList.Add(newHabit);
			
			// lastHabitTypeList is a sliding window of the last three new habit types, shared
			// across all roles through ClubController.
			if(ClubController.singleton.lastHabitTypeList.Count < 3)
			{
				ClubController.singleton.lastHabitTypeList.Add(habitConfigList[new_habit_id]["habit_type"].AsInt);
			}
			else
			{
				ClubController.singleton.lastHabitTypeList[0] = ClubController.singleton.lastHabitTypeList[1];
				ClubController.singleton.lastHabitTypeList[1] = ClubController.singleton.lastHabitTypeList[2];
				ClubController.singleton.lastHabitTypeList[2] = habitConfigList[new_habit_id]["habit_type"].AsInt;
			}
			return new_habit_id;
		}

		return 0;
		
	}

	//随机出一个好习惯
	public static int randomOneGoodHabitId(RoleAttribute attribute)
	{
		// Same draw as createNewHabit, but only good habits can result. It has no cooldown, action
		// filter, type-streak rule or bad-habit block, and the stubborn path never runs because
		// isStubbonHabit stays false.
		Dictionary<int,bool> dic = new Dictionary<int, bool>();
		Dictionary<int,bool> dic2 = new Dictionary<int, bool>();
		List<int> canCreateList = new List<int>();
		
		foreach(RoleHabit habit in attribute.habitList)
		{
			dic.Add(habit.habitId,true);
		}
		foreach(JSONNode config in habitConfigList.Values)
		{
			int habit_id = config["habit_id"].AsInt;
			int habit_get = config["habit_get"].AsInt;
			int habit_type = config["habit_type"].AsInt;

			//已有的习惯，互斥习惯不能产生
			if(dic.ContainsKey(habit_id))
			{
				//添加已有的习惯
				if(!dic2.ContainsKey(habit_id))
				{
					dic2.Add(habit_id,true);
				}
				
				if(config["habit_mutex"].ToString()!=string.Empty && config["habit_mutex"].ToString()!="0")
				{
					List<int> list = CommonManage.splitStringToList(config["habit_mutex"].ToString());
					foreach(int id in list)
					{
						if(!dic2.ContainsKey(id))
						{
							dic2.Add(id,true);
						}
					}
				}
			}
			
			// Excludes every bad habit, leaving only type 1 habits.
			if(habit_type == 2 && !dic2.ContainsKey(habit_id))
			{
				dic2.Add(habit_id,true);
			}

		}
		
		List<id_weight> weightList = new List<id_weight>();
		int k = 0;
		foreach(JSONNode config in habitConfigList.Values)
		{
			int habit_id = config["habit_id"].AsInt;
			//判断都符合的习惯集合
			if(dic2.ContainsKey(habit_id))
			{
				continue;
			}
			else
			{
				canCreateList.Add(habit_id);
				weightList.Add(new id_weight(k,config["habit_weight"].AsInt));
				k++;
			}
		}
		
		if(weightList.Count == 0)
		{
			Debug.Log("没有可随机的习惯!!");
			return 0;
		}
		
		k = CommonManage.getRandomId(weightList);
		int new_habit_id = canCreateList[k];
		
		bool canGetNewHabit = true;
		bool isStubbonHabit = false;
		JSONNode new_habit_config = habitConfigList[new_habit_id];
		int habitType = new_habit_config["habit_type"].AsInt;


		//如果已有3个某类型习惯则需要判断是否有自动解除的习惯
		int removeHabitId = 0;
		int habitCount = getHabitCountByType(attribute,habitType);
		// The three-per-type cap still applies: a random unlocked good habit makes room, or
		// nothing is added.
		if(habitCount >= 3)
		{
			List<RoleHabit> unLockedList = getUnlockHabitListByType(attribute,habitType);
			if(!isStubbonHabit)
			{
				if(unLockedList.Count > 0)
				{
					int removeIndex = UnityEngine.Random.Range(0,unLockedList.Count);
					removeHabitId = removeHabitById(attribute,unLockedList[removeIndex].habitId);
				}
				else
					canGetNewHabit = false;
			}
			
		}
		
		
		if(canGetNewHabit)
		{
			int latestDayHabit = 0;

			// Always stamped with today's day, so a habit added here does start createNewHabit's
			// cooldown. lastHabitTypeList is not updated.
			latestDayHabit = ClubController.singleton.Day;

			RoleHabit newHabit = new RoleHabit(new_habit_id,isStubbonHabit,latestDayHabit,removeHabitId);
			attribute.habitList.Add(newHabit);
			
			return new_habit_id;
		}
		
		return 0;
		
	}


	public static bool checkSpecialCondition(RoleAttribute attribute,int habitId)
	{
		return true;
	}

	//习惯触发动作  
	public static void triggerHabitAction(int actionId,RoleAttribute attribute)
	{
	}

	public static void triggerHabitAction(int actionId,List<RoleAttribute> list)
	{
	}

	/// <summary>
	/// Runs createNewHabit for each role and returns, in input order, those that received a habit.
	/// </summary>
	public static List<RoleAttribute> triggerNewHabitAction(int actionId,List<RoleAttribute> list)
	{
		List<RoleAttribute> returnList = new List<RoleAttribute>();
		foreach(RoleAttribute attribute in list)
		{
			int habitId = createNewHabit(attribute,actionId);
			if(habitId > 0)
				returnList.Add(attribute);
		}
		return returnList;
	}

	/// <summary>
	/// Returns unlocked habits of the type in habitList order; createNewHabit's stubborn path takes
	/// the first.
	/// </summary>
	public static List<RoleHabit> getUnlockHabitListByType(RoleAttribute attribute,int type)
	{
		List<RoleHabit> habitList = new List<RoleHabit>();
		foreach(RoleHabit rh in attribute.habitList)
		{
			if(!rh.isLock && habitConfigList[rh.habitId]["habit_type"].AsInt == type)
				habitList.Add(rh);
		}
		return habitList;
	}

	public static int getHabitCountByType(RoleAttribute attribute,int type)
	{
		int count = 0;
		foreach(RoleHabit habit in attribute.habitList)
		{
			if(habitConfigList[habit.habitId]["habit_type"].AsInt == type)
				count++;
		}
		return count;
	}

	/// <summary>
	/// Removes the first habit with that id and returns the id, or returns 0 when the role has
	/// none.
	/// </summary>
	public static int removeHabitById(RoleAttribute attribute,int id)
	{
		int index = 0;
		bool find = false;
		foreach(RoleHabit habit in attribute.habitList)
		{
			if(habit.habitId == id){
				find = true;
				break;
			}
			index++;
		}
		if(find)
		{
			attribute.habitList.RemoveAt(index);
			return id;
		}
		return 0;
	}


	//显示习惯效果
	public static string getHabitDesc(RoleHabit habit,bool isShowUpgrade=false){

		// Builds the effect text by filling the {s1}, {s2}, ... placeholders with the habit's
		// skill values.
		JSONNode config = habitConfigList[habit.habitId];

		//获取习惯效果描述字符串，获取技能ID对应的百分比小位数、以及变化值，最后替换原字符串中的未知变量
		string str = string.Empty;
		string skillIdStr = string.Empty;
		string skillValueStr = string.Empty;

		// Locked or upgraded habits show the stubborn effect text and values.
		if(habit.isLock ||habit.isUpgraded){
			str = CommonManage.getLanguageByID(config["L_stubborn_habit_effect"]);
			skillIdStr = config["stubborn_habit_skill_id"];
			skillValueStr = config["stubborn_habit_skill_s"];
		}
		else{
			str = CommonManage.getLanguageByID(config["L_habit_effect"]);
			skillIdStr = config["habit_skill_id"];
			skillValueStr = config["habit_skill_s"];
		}

		if(skillIdStr!=null){

			// Skill ids and values are '_'-separated lists paired by position, and value i fills
			// placeholder {s(i+1)}. The values list therefore needs at least as many entries as
			// the ids.
			string[] skillID = skillIdStr.ToString().Split('_');
			string[] skillValue = skillValueStr.ToString().Split('_');


			for(int i = 0 ;i< skillID.Length; i++){
            
				int id = int.Parse(skillID[i]);
				bool isPercent = SkillManage.isPercent(id);
				string _return = string.Empty;

				if(isPercent){
					// Percent skills show the absolute value times 100, so -0.5 shows as 50%.
					// Other skills show the absolute value unchanged.
					_return = Mathf.Abs(float.Parse(skillValue[i], CultureInfo.InvariantCulture))*100 + "%";
				}
				else{
					_return = Mathf.Abs(float.Parse(skillValue[i], CultureInfo.InvariantCulture))+"";
				}
				str = str.Replace("{s"+(i+1)+"}",_return);
			}
		}

		//如果是要显示好习惯的升级效果则修改升级效果
		if(isShowUpgrade && isGoodHabit(habit.habitId) && !habit.isLock && !habit.isUpgraded)
		{
			// The upgrade preview replaces the whole text: {s1} gets the current value and {s2}
			// the stubborn value. habit_skill_id is read here as a single number, and percent
			// values carry spaces around the sign.
			str = CommonManage.getLanguageByID(config["L_habit_upgrade"]);
			int skillId = config["habit_skill_id"].AsInt;
			bool isPercent = SkillManage.isPercent(skillId);
			string habitValue = string.Empty;
			string upgradeHabitValue = string.Empty;
			if(isPercent){
				habitValue = Mathf.Abs(config["habit_skill_s"].AsFloat)*100 +" % ";
				upgradeHabitValue = Mathf.Abs(config["stubborn_habit_skill_s"].AsFloat)*100 +" % ";
			}else{
				habitValue = Mathf.Abs(config["habit_skill_s"].AsFloat)+"";
				upgradeHabitValue = Mathf.Abs(config["stubborn_habit_skill_s"].AsFloat)+"";
			}
			
			str = str.Replace("{s1}",habitValue);
			str = str.Replace("{s2}",upgradeHabitValue);

		}

		return str;
	}

	/// <summary>
	/// Counts only habits flagged score_habit 1. Type 1 counts unlocked bad habits, type 2 locked
	/// bad habits, and type 3 good habits; any other type gives 0.
	/// </summary>
	public static int getScoreHabitCount(RoleAttribute attribute,int type)
	{
		int count = 0;
		foreach(RoleHabit habit in attribute.habitList)
		{
			JSONNode config = habitConfigList[habit.habitId];
			int s = config["score_habit"].AsInt;
			int t = config["habit_type"].AsInt;

			if(s == 1)
			{
				switch(type)
				{
				case 1:
					if(t==2 && !habit.isLock)
					{count++;}
					break;
				case 2:
					if(t==2 && habit.isLock)
					{count++;}
					break;
				case 3:
					if(t==1)
					{count++;}
					break;
				}
			}
		}

		return count;
	}
}
