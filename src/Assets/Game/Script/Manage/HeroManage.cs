/*
 * Keeps the season's hero pool and lineup unlock state in static lists, and runs hero version
 * updates and AI ban/pick choices over them. The static constructor indexes hero and lineup rows
 * from ConfigManage by id. createLockHeroList builds allHeroList fresh for a season, while
 * setLockHeroList takes saved lists and repairAllHeroList aligns them with the current season.
 * updateHeroStatus advances the hero version, marks random heroes as strengthened or weakened and
 * unlocks one locked hero. initBanPickData must run before the ban and pick helpers, which filter
 * allHeroList by locks, bans and picks.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using LitJson;
using System;



public static class HeroManage
{
	/// <summary>
	/// Hero ids that the season row lists as first-slot new heroes per position. These start
	/// locked, and randomNewHero unlocks them before any in lockHeroIdList2. Refilled by
	/// initLockHeroList.
	/// </summary>
	private static List<int> lockHeroIdList1 = new List<int>();
	/// <summary>
	/// Second-slot new heroes per position. randomNewHero draws from them only once no first-slot
	/// hero is still locked.
	/// </summary>
	private static List<int> lockHeroIdList2 = new List<int>();
	
	/// <summary>
	/// 所有英雄
	/// </summary>
	public static List<heroStatus> allHeroList = new List<heroStatus>();
	/// <summary>
	/// Lineup ids unlocked so far. getUnlockLineUpList shows a hidden lineup only when its id is
	/// here.
	/// </summary>
	public static List<int> unlockLineUpList = new List<int>();
	/// <summary>
	/// Hero config rows keyed by hero_id. The static constructor fills it once, and every lookup by
	/// hero id goes through it.
	/// </summary>
	public static Dictionary<int,JSONNode> config = new Dictionary<int,JSONNode>();
	public static Dictionary<int,JSONNode> lineUpConfig = new Dictionary<int,JSONNode>();

	/// <summary>
	/// Maps attribute numbers 1 to 5 to the point columns of a hero row. changeHeroStatus reads
	/// those columns through Values.
	/// </summary>
	public static Dictionary<int,string> heroAttributeConfig = new Dictionary<int, string>();

	/// <summary>
	/// Ban/pick state of each side. initBanPickData must create it before any ban or pick helper
	/// runs, because those helpers dereference it.
	/// </summary>
	public static BanPickInfo blueBanPickInfo;
	public static BanPickInfo redBanPickInfo;

	static HeroManage()
	{
		// Dictionary.Add throws on a repeated key, so each hero_id and lineup_id must be unique in
		// the config.
		for (int i = 0; i < ConfigManage.Data["hero"].Count; i++) {
			JSONNode node = ConfigManage.Data["hero"][i];
			config.Add(node["hero_id"].AsInt,node);
		}

		for (int i = 0; i < ConfigManage.Data["lineup"].Count; i++) {
			JSONNode node = ConfigManage.Data["lineup"][i];
			lineUpConfig.Add(node["lineup_id"].AsInt,node);
		}

		heroAttributeConfig.Add (1,"assassinate_points");
		heroAttributeConfig.Add (2,"poke_points");
		heroAttributeConfig.Add (3,"control_points");
		heroAttributeConfig.Add (4,"protect_points");
		heroAttributeConfig.Add (5,"late_points");
	}

	public static int trainHeroHours{
		get{return ConfigManage.otherNode["champion_pool_training"].AsInt;}
	}
	/// <summary>
	/// 初始化开局解锁英雄列表
	/// </summary>
	private static void initLockHeroList(int season_id)
	{
		lockHeroIdList1.Clear();
		lockHeroIdList2.Clear();
		// Both lists are cleared first and every season row is scanned. If no row matches
		// season_id, both lists stay empty and no hero starts locked; if several rows match, all
		// their ids are appended.
		for (int i = 0; i < ConfigManage.Data["season"].Count; i++) {
			JSONNode node = ConfigManage.Data["season"][i];
			if (node["season_id"].AsInt != season_id) {
				continue;
			}
			lockHeroIdList1.Add(node["top_new_hero_1"].AsInt);
			lockHeroIdList1.Add(node["jun_new_hero_1"].AsInt);
			lockHeroIdList1.Add(node["mid_new_hero_1"].AsInt);
			lockHeroIdList1.Add(node["adc_new_hero_1"].AsInt);
			lockHeroIdList1.Add(node["sup_new_hero_1"].AsInt);
			
			lockHeroIdList2.Add(node["top_new_hero_2"].AsInt);
			lockHeroIdList2.Add(node["jun_new_hero_2"].AsInt);
			lockHeroIdList2.Add(node["mid_new_hero_2"].AsInt);
			lockHeroIdList2.Add(node["adc_new_hero_2"].AsInt);
			lockHeroIdList2.Add(node["sup_new_hero_2"].AsInt);
		}
	}

	public static List<heroStatus> getUnLockHeroList()
	{
		List<heroStatus> result = new List<heroStatus>();
		foreach(heroStatus hs in allHeroList)
		{
			if(!hs.isLock)
			{
				result.Add(hs);
			}
		}
		return result;
	}
	
	public static List<heroStatus> createLockHeroList(int season_id)
	{
		allHeroList.Clear();
		initLockHeroList(season_id);

		for (int i = 0; i < ConfigManage.Data["hero"].Count; i++) {
			JSONNode heroConfig = ConfigManage.Data["hero"][i];
			// The season column holds season ids joined by underscores. For example, "1_3" splits
			// to {"1","3"}, which matches season 3 but not season 13. Heroes not listed for the
			// season are left out of the pool.
			string[] season_configs = heroConfig["season"].ToString().Split('_');
			if(!season_configs.Contains(season_id.ToString()))
			{continue;}
			heroStatus hs = new heroStatus();
			hs.heroId = heroConfig["hero_id"].AsInt;
			hs.status = 0;
			hs.changeType = -1;
			hs.isLock = false;
			// New heroes listed for the season start locked. All others start unlocked with no
			// strength change (status 0, changeType -1).
			if(lockHeroIdList1.Contains(hs.heroId) || lockHeroIdList2.Contains(hs.heroId))
			{
				hs.isLock = true;
			}
			allHeroList.Add(hs);
		}
		return allHeroList;
	}

	public static void setLockHeroList(List<heroStatus> _allHeroList,List<int> _unlockLineUpList)
	{
		// Stores the passed lists themselves, not copies, then aligns them with the team's current
		// season.
		allHeroList = _allHeroList;
		unlockLineUpList = _unlockLineUpList;
		repairAllHeroList(ClubController.singleton.teamSeason);
	}

	

	private static void repairAllHeroList(int season_id)
	{
		initLockHeroList(season_id);
		List<int> localHeroIdList = new List<int>();
		// Walks backwards so that RemoveAt(i) does not shift entries not yet visited. Every saved
		// id is recorded, including ones removed for being off-season, and saved entries keep
		// their own isLock and status. A saved id missing from config makes the indexer throw.
		for (int i = allHeroList.Count-1; i >= 0; i--) {
			heroStatus hero = allHeroList[i];
			localHeroIdList.Add(hero.heroId);

			string[] season_configs = config[hero.heroId]["season"].ToString().Split('_');
			if(!season_configs.Contains(season_id.ToString()))
			{
				allHeroList.RemoveAt(i);
			}
		}

		// Adds in-season heroes the save did not have, with the same default state
		// createLockHeroList gives. This way, heroes added to the config show up in an older save.
		foreach(KeyValuePair<int,JSONNode> item in config)
		{
			int heroId = item.Key;
			JSONNode heroConfig = item.Value;
			string[] season_configs = heroConfig["season"].ToString().Split('_');
			if(!season_configs.Contains(season_id.ToString())||localHeroIdList.Contains(heroId))
			{continue;}

			heroStatus hs = new heroStatus();
			hs.heroId = heroConfig["hero_id"].AsInt;
			hs.status = 0;
			hs.changeType = -1;
			hs.isLock = false;
			if(lockHeroIdList1.Contains(hs.heroId) || lockHeroIdList2.Contains(hs.heroId))
			{
				hs.isLock = true;
			}
			allHeroList.Add(hs);
		}
	}
	
	public static void unlockLineUp(int id)
	{
		// Skips ids already present, so each lineup is held once.
		if(!unlockLineUpList.Contains(id))
		{
			unlockLineUpList.Add(id);
		}
	}
	
	public static bool isUnlockLineUp(int id)
	{
		return unlockLineUpList.Contains(id);
	}

	public static JSONNode getHeroNode(int heroId)
	{
		return config[heroId];
	}
	
	public static JSONNode getHeroName(int heroId)
	{
		return CommonManage.getLanguageByID(config[heroId]["L_hero_name"].ToString(),string.Empty);
	}
	
	public static void initPlayerHeroList(RoleAttribute attribute)
	{
		// Adds one RoleHero per hero slot, 1 to onePlayerHaveHeroMax, reading hero_N_id and
		// hero_N_lv from the player's config row. A role without a row gets no heroes.
		if(RoleManage.PlayerList.ContainsKey(attribute.roleid))
		{
			JSONNode node = RoleManage.PlayerList[attribute.roleid];
			for (int i = 1; i <= ClubController.onePlayerHaveHeroMax; i++) {
				int hero_id = node["hero_" + i + "_id"].AsInt;
				int hero_lv = node["hero_" + i + "_lv"].AsInt;
				attribute.addHero(new RoleHero(hero_id,hero_lv));
			}
		}
	}
	
	/// <returns>The new hero.</returns>
	/// <param name="version">活动版本.</param>
	public static heroStatus randomNewHero(int version)
	{
		// Refreshes the slot lists for the team's season, then splits the still-locked heroes into
		// first-slot heroes and the rest. A hero is drawn uniformly from the first group, or from
		// the second only when the first is empty. It is unlocked in place inside allHeroList,
		// stamped with version so getNewHero can find it, and flagged with a red point. Returns
		// null when nothing is locked.
		initLockHeroList(ClubController.singleton.teamSeason);
		
		//优先解锁1队的英雄
		List<heroStatus> allLockHeroList = new List<heroStatus>();
		List<heroStatus> allLockHeroList2 = new List<heroStatus>();
		foreach(heroStatus hs in allHeroList)
		{
			if(hs.isLock)
			{
				if(lockHeroIdList1.Contains(hs.heroId))
				{
					allLockHeroList.Add(hs);
				}
				else
				{
					allLockHeroList2.Add(hs);
				}
			}
		}

		List<heroStatus> usedRandomList = new List<heroStatus>();
		if(allLockHeroList.Count > 0)
		{
			usedRandomList = allLockHeroList;
		}
		else if(allLockHeroList2.Count > 0)
		{
			usedRandomList = allLockHeroList2;
		}

		if(usedRandomList.Count > 0)
		{
			heroStatus unlockHero = usedRandomList[UnityEngine.Random.Range(0,usedRandomList.Count)];
			unlockHero.isLock = false;
			unlockHero.unlockVersion = version;

			RedPointManage.addNewRedPoint(redPointType.NewUnlockHero,unlockHero.heroId);
			return unlockHero;
		}
		else{return null;}
	}

	public static heroStatus getNewHero(int version)
	{
		// Returns the first unlocked hero stamped with this version, or null; randomNewHero
		// unlocks at most one hero per call.
		foreach (heroStatus item in allHeroList) {
			if(!item.isLock && item.unlockVersion == version)
			{
				return item;
			}
		}
		return null;
	}

	public static void updateHeroStatus()
	{
		// In the experience build, the version stops advancing once heroVersion is above 1.
		if(ConfigManage.isExperienceVersion && ClubController.singleton.heroVersion > 1)
		{
			return;
		}
		// Order matters here. The version is bumped first so that the hero unlocked below carries
		// the new number. The changed set is also drawn before resetHeroStatus clears the old
		// statuses, so heroes changed in the previous version (status not 0) are not drawn again.
		ClubController.singleton.heroVersion++;

		// Random.Range with int bounds excludes the upper bound, so 6 to 8 heroes change and 3 or
		// 4 of them are strengthened.
		int changeHeroCount = UnityEngine.Random.Range(6,9);
		int strengthenHeroCount = UnityEngine.Random.Range(3,5);
		List<int> heroIdList = new List<int>();
		randomChangeHero(heroIdList,changeHeroCount);

		List<int> strengthenHeroIdList = new List<int>();
		randomStrengthenHero(heroIdList,strengthenHeroIdList,strengthenHeroCount);
		List<int> weakenHeroIdList = new List<int>();
		// randomStrengthenHero has already removed the strengthened ids from heroIdList, so the
		// rest are weakened; for example, 7 changed minus 3 strengthened leaves 4 weakened.
		weakenHeroIdList = heroIdList;
		resetHeroStatus(strengthenHeroIdList,weakenHeroIdList);

		randomNewHero(ClubController.singleton.heroVersion);
		ReportManage.addReport(0);
	}

	private static int change_onePosMaxCount = 3;
	private static int change_onePosStrengthenMaxCount = 2;
	private static void randomChangeHero(List<int> heroList,int heroCount)
	{
		// Recursive: each call adds one random eligible hero until heroList holds heroCount ids. A
		// hero is eligible when it is unchanged (status 0), unlocked and not yet chosen, and its
		// hero_role has fewer than change_onePosMaxCount entries, so at most 3 heroes per position
		// change. Position counts are rebuilt from heroList on every call.
		if(heroList.Count == heroCount)
		{return;}

		Dictionary<string,int> heroPosCountDict = new Dictionary<string, int>();
		heroPosCountDict["TOP"] = 0;
		heroPosCountDict["JUN"] = 0;
		heroPosCountDict["MID"] = 0;
		heroPosCountDict["ADC"] = 0;
		heroPosCountDict["SUP"] = 0;
		foreach(int listHeroId in heroList)
		{
			heroPosCountDict[config[listHeroId]["hero_role"]] ++;
		}

		List<int> heroIdList = new List<int>();
		foreach(heroStatus hs in allHeroList)
		{
			if(hs.status == 0 && !hs.isLock && !heroList.Contains(hs.heroId) && heroPosCountDict[config[hs.heroId]["hero_role"]] < change_onePosMaxCount)
			{
				heroIdList.Add(hs.heroId);
			}
		}

		int heroId = heroIdList[UnityEngine.Random.Range(0,heroIdList.Count)];
		heroList.Add(heroId);
		randomChangeHero(heroList,heroCount);
	}
	
	private static void randomStrengthenHero(List<int> heroList,List<int> strengthenList,int strengthenCount)
	{
		// Each call moves one random id from heroList into strengthenList until strengthenCount is
		// reached. heroList is changed in place and must hold at least that many ids.
		if(strengthenList.Count == strengthenCount)
		{return;}
		
		int randomIndex = UnityEngine.Random.Range(0,heroList.Count);
		int id = heroList[randomIndex];
		heroList.RemoveAt(randomIndex);
		strengthenList.Add(id);
		randomStrengthenHero(heroList,strengthenList,strengthenCount);
	}
	
	
	private static void resetHeroStatus(List<int> strengthenList,List<int> weakenList)
	{
		// Every hero is cleared first so that the previous version's changes do not persist.
		// Heroes in neither list end at status 0, changeType -1.
		foreach(heroStatus hs in allHeroList)
		{
			hs.status = 0;
			hs.changeType = -1;
		}
		foreach(heroStatus hs in allHeroList)
		{
			if(strengthenList.Contains(hs.heroId))
			{
				changeHeroStatus(hs,1);
			}
			else if(weakenList.Contains(hs.heroId))
			{
				changeHeroStatus(hs,-1);
			}
		}
	}
	
	private static int typePointMax = 4;
	private static int typePointMin = -2;
	private static void changeHeroStatus(heroStatus hs,int strengthenOrWeaken = 0)
	{
		JSONNode heroNode = config[hs.heroId];

		// Collects the hero's points for each attribute column, in the order heroAttributeConfig
		// yields its values.
		List<int> tagPointList = new List<int>();
		foreach(string str in heroAttributeConfig.Values)
		{
			tagPointList.Add(heroNode[str].AsInt);
		}

		if(strengthenOrWeaken > 0)
		{
			hs.status = 1;
			List<int> availableTypeList = new List<int>();
			for (int i = 0; i < tagPointList.Count; i++) {
				// Strengthening may only pick an attribute the hero has (non-zero) that is not
				// already at typePointMax, and changeType is the index plus one. For example,
				// points {0,2,4,1,-2} allow indexes 1, 3 and 4, giving changeType 2, 4 or 5.
				if(tagPointList[i]!=0 && tagPointList[i]!=typePointMax)
				{
					availableTypeList.Add(i);
				}
			}
			hs.changeType = availableTypeList[UnityEngine.Random.Range(0,availableTypeList.Count)]+1;
		}
		else if(strengthenOrWeaken < 0)
		{
			hs.status = -1;
			List<int> availableTypeList = new List<int>();
			for (int i = 0; i < tagPointList.Count; i++) {
				// Weakening skips zero attributes and those already at typePointMin. For example,
				// points {0,2,4,1,-2} allow indexes 1, 2 and 3, giving changeType 2, 3 or 4.
				if(tagPointList[i]!=0 && tagPointList[i]!=typePointMin)
				{
					availableTypeList.Add(i);
				}
			}
			hs.changeType = availableTypeList[UnityEngine.Random.Range(0,availableTypeList.Count)]+1;
		}
	}

	public static heroStatus getHeroStatus(int heroId)
	{
		// Linear search of allHeroList; returns the first match, or null for a hero outside the
		// pool.
		foreach(heroStatus item in allHeroList)
		{
			if(item.heroId == heroId)
			{
				return item;
			}
		}
		return null;
	}

	public static List<JSONNode> getAllLineUpList()
	{
		List<JSONNode> result = new List<JSONNode>();
		for (int i = 0; i < ConfigManage.Data["lineup"].Count; i++) {
			result.Add(ConfigManage.Data["lineup"][i]);
		}
		return result;
	}
	
	public static List<JSONNode> getUnlockLineUpList()
	{
		List<JSONNode> result = new List<JSONNode>();
		for (int i = 0; i < ConfigManage.Data["lineup"].Count; i++) {
			JSONNode lineupNode = ConfigManage.Data["lineup"][i];
			// Lineups with lineup_hide 1 are listed only once unlocked; all other lineups are
			// always listed.
			if(lineupNode["lineup_hide"].AsInt == 1 && !isUnlockLineUp(lineupNode["lineup_id"].AsInt)){continue;}
			result.Add(lineupNode);
		}
		return result;
	}

	public static string getLineUpEffectDesc(JSONNode node)
	{
		// Replaces {s1} in the localized effect text with the absolute value of s1 times 100. For
		// example, s1 = -0.5 gives "50".
		string desc = CommonManage.getLanguageByID((string)node["L_lineup_effcet"],string.Empty).ToString().Replace("{s1}",Mathf.Abs(node["s1"].AsFloat*100).ToString());
		return desc;
	}
	
	public static int getPlayerHeroProficiency(int roleId,int heroId)
	{
		// Scans the role's hero slots for heroId and returns that slot's level. Returns 0, after a
		// log, when the role lacks the hero. The role must have a PlayerList row, or the indexer
		// throws.
		JSONNode node = RoleManage.PlayerList[roleId];
		for (int i = 1; i <= ClubController.onePlayerHaveHeroMax; i++) {
			if(heroId == node["hero_" + i + "_id"].AsInt)
			{
				return node["hero_" + i + "_lv"].AsInt;
			}
		}
		Debug.Log("ERRRRRRRRRRRRRRRRRRRRRRRRRRRRRRR 没有找到队员:" + roleId + " 英雄:" + heroId + " 的熟练度！");
		return 0;
	}
	
	public static string getHeroBattlePos(int heroId)
	{
		return config[heroId]["hero_role"].ToString();
	}
	
	public static string getHeroVersion()
	{
		// Builds the season number plus a two-digit hero version. For example, season 3 with
		// version 7 gives "3.07", and version 12 gives "3.12".
		string heroVersion = ClubController.singleton.heroVersion.ToString();
		if(ClubController.singleton.heroVersion < 10)
		{
			heroVersion = "0"+heroVersion;
		}
		return ClubController.singleton.teamSeason +"."+ heroVersion;
	}
	
	public static bool isStrengthenHero(int heroId)
	{
		// The hero must be in allHeroList, because getHeroStatus returns null otherwise.
		return getHeroStatus(heroId).status == 1;
	}
	
	public static string getHeroProficiencyAttributeKey(int num,int option,string keyPre)
	{
		// Appends a group-step code to keyPre. num 1, 6, 11 and 16 give "1-0" to "4-0" with no
		// option. Other nums in 2 to 15 append the group-step code plus the option; for example,
		// num 8 with option 2 turns "k" into "k2-2_2". Any other num returns keyPre unchanged.
		switch (num) 
		{
		case 1:
			keyPre += "1-0";
			break;
		case 2:
			keyPre += ("1-1"+"_"+option);
			break;
		case 3:
			keyPre += ("1-2"+"_"+option);
			break;
		case 4:
			keyPre += ("1-3"+"_"+option);
			break;
		case 5:
			keyPre += ("1-4"+"_"+option);
			break;
		case 6:
			keyPre += "2-0";
			break;
		case 7:
			keyPre += ("2-1"+"_"+option);
			break;
		case 8:
			keyPre += ("2-2"+"_"+option);
			break;
		case 9:
			keyPre += ("2-3"+"_"+option);
			break;
		case 10:
			keyPre += ("2-4"+"_"+option);
			break;
		case 11:
			keyPre += "3-0";
			break;
		case 12:
			keyPre += ("3-1"+"_"+option);
			break;
		case 13:
			keyPre += ("3-2"+"_"+option);
			break;
		case 14:
			keyPre += ("3-3"+"_"+option);
			break;
		case 15:
			keyPre += ("3-4"+"_"+option);
			break;
		case 16:
			keyPre += "4-0";
			break;
		}
		return keyPre;
	}
	
	public static string getHeroProficiencyAttributeTitle(int num)
	{
		// Gives the same codes as getHeroProficiencyAttributeKey without the option. num 1, 6, 11,
		// 16 and out-of-range values give an empty string.
		string str = string.Empty;
		switch (num) 
		{
		case 2:
			str = "1-1";
			break;
		case 3:
			str = "1-2";
			break;
		case 4:
			str = "1-3";
			break;
		case 5:
			str = "1-4";
			break;
		case 7:
			str = "2-1";
			break;
		case 8:
			str = "2-2";
			break;
		case 9:
			str = "2-3";
			break;
		case 10:
			str = "2-4";
			break;
		case 12:
			str = "3-1";
			break;
		case 13:
			str = "3-2";
			break;
		case 14:
			str = "3-3";
			break;
		case 15:
			str = "3-4";
			break;
		}
		return str;
	}

	public static bool isProficiencyBigIndex(int index)
	{
		// True for 0, 5, 10 and 15, which are num 1, 6, 11 and 16 from the key mapping, each less
		// one.
		if(index == 0 || index == 5 || index == 10|| index == 15)
		{
			return true;
		}
		else{return false;}
	}

	public static int getHaveHeroPlayerCountByQuality(int level)
	{
		// Counts players with at least one unlocked hero at or above the given proficiency level.
		// isOver keeps a player from being counted twice.
		int count = 0;
		foreach(RoleAttribute rd in ClubController.singleton.playerList)
		{
			bool isOver = false;
			List<RoleHero> heroList = rd.getUnlockHeroList();
			foreach(RoleHero rh in heroList)
			{
				int lv = rd.getHeroProficiencyLevel(rh.heroId);
				if(lv >= level && !isOver)
				{
					isOver = true;
					count ++;
				}
			}
		}
		return count;
	}

	public static void initBanPickData(List<RoleAttribute> bluePlayerList,List<RoleAttribute> redPlayerList)
	{
		blueBanPickInfo = new BanPickInfo(teamType.blue,bluePlayerList);
		redBanPickInfo = new BanPickInfo(teamType.red,redPlayerList);
	}

	public static heroStatus banByProficiencyAndQuality(teamType team)
	{
		// Fills both sides' best-proficiency and best-quality data over the bannable heroes, then
		// tries three choices in order. First, a strengthened hero that the opponent is best at
		// and this side is not. Second, any such hero at the opponent's best quality. Third, among
		// heroes at the opponent's best quality, one with the highest opponent proficiency. Ties
		// are broken at random, and a uniform pick from canBanList is the last resort.
		BanPickInfo selfInfo = getSelfBanPickInfo(team);
		BanPickInfo opponentInfo = getOpponentBanPickInfo(team);
		List<heroStatus> canBanList = getCanBanHeroList(team);
		selfInfo.setMaxProficiencyAndMaxQuality(canBanList);
		opponentInfo.setMaxProficiencyAndMaxQuality(canBanList);

		List<heroStatus> opponentBestList = new List<heroStatus>();
		foreach(heroStatus hs in canBanList)
		{
			if(opponentInfo.isMaxProficiency(hs.heroId) && !selfInfo.isMaxProficiency(hs.heroId))
			{
				opponentBestList.Add(hs);
			}
		}

		List<heroStatus> strengthenList = new List<heroStatus>();
		foreach(heroStatus hs in opponentBestList)
		{
			if(hs.status > 0)
			{
				strengthenList.Add(hs);
			}
		}
		if(strengthenList.Count > 0)
		{
			return strengthenList[UnityEngine.Random.Range(0,strengthenList.Count)];
		}

		List<heroStatus> bestQualityList = new List<heroStatus>();
		foreach(heroStatus hs in opponentBestList)
		{
			if(opponentInfo.isMaxQuality(hs.heroId))
			{
				bestQualityList.Add(hs);
			}
		}
		if(bestQualityList.Count > 0)
		{
			return bestQualityList[UnityEngine.Random.Range(0,bestQualityList.Count)];
		}

		List<heroStatus> maxQualityList = new List<heroStatus>();
		foreach(heroStatus hs in canBanList)
		{
			if(opponentInfo.isMaxQuality(hs.heroId))
			{
				maxQualityList.Add(hs);
			}
		}
		if(maxQualityList.Count > 0)
		{
			// maxProficiency starts at 0, so if every proficiency is 0, the next pass still
			// collects every hero.
			int maxProficiency = 0;
			foreach(heroStatus hs in maxQualityList)
			{
				if(opponentInfo.proficiencyDict[hs.heroId] >= maxProficiency)
				{
					maxProficiency = opponentInfo.proficiencyDict[hs.heroId];
				}
			}
			List<heroStatus> maxProficiencyList = new List<heroStatus>();
			foreach(heroStatus hs in maxQualityList)
			{
				if(opponentInfo.proficiencyDict[hs.heroId] == maxProficiency)
				{
					maxProficiencyList.Add(hs);
				}
			}
			return maxProficiencyList[UnityEngine.Random.Range(0,maxProficiencyList.Count)];
		}
		Debug.Log(team + "ERRRRRRRRRRRRRRRRRRRRRR BUG BUG 没有英雄可以BAN ???????");
		return canBanList[UnityEngine.Random.Range(0,canBanList.Count)];
	}

	public static heroStatus pickByProficiencyAndQuality(teamType team)
	{
		// Prefers a strengthened hero at this side's best proficiency. Next comes any
		// best-proficiency hero with the highest quality, and otherwise a random pickable hero.
		// bestList is still empty when the second pass starts, because the first check returns
		// whenever it has entries.
		BanPickInfo selfInfo = getSelfBanPickInfo(team);
		List<heroStatus> canPickList = getCanPickHeroList(team);
		selfInfo.setMaxProficiencyAndMaxQuality(canPickList);

		List<heroStatus> bestList = new List<heroStatus>();
		foreach(heroStatus hs in canPickList)
		{
			if(selfInfo.isMaxProficiency(hs.heroId) && hs.status > 0)
			{
				bestList.Add(hs);
			}
		}
		if(bestList.Count > 0)
		{
			return bestList[UnityEngine.Random.Range(0,bestList.Count)];
		}

		foreach(heroStatus hs in canPickList)
		{
			if(selfInfo.isMaxProficiency(hs.heroId))
			{
				bestList.Add(hs);
			}
		}
		if(bestList.Count > 0)
		{
			int maxQuality = 0;
			foreach(heroStatus hs in bestList)
			{
				if(selfInfo.qualityDict[hs.heroId] >= maxQuality)
				{
					maxQuality = selfInfo.qualityDict[hs.heroId];
				}
			}
			List<heroStatus> maxQualityList = new List<heroStatus>();
			foreach(heroStatus hs in bestList)
			{
				if(selfInfo.qualityDict[hs.heroId] == maxQuality)
				{
					maxQualityList.Add(hs);
				}
			}
			return maxQualityList[UnityEngine.Random.Range(0,maxQualityList.Count)];
		}
		return canPickList[UnityEngine.Random.Range(0,canPickList.Count)];
	}

	public static heroStatus banLastTimeHero(teamType team)
	{
		List<heroStatus> canBanList = getCanBanHeroList(team);
		// Looks at the latest finished match. A strengthened, bannable hero from heroList0 is
		// banned first. Otherwise, heroes used by the blue side are weighted by their player's
		// KDA, with unbannable ones given weight 0. If there is no match or the drawn id is 0, it
		// falls back to a uniform pick.
		matchInformation lastMatch = CompetitionManage.getLatestFinishedMatchInfo(0);
		if(lastMatch != null)
		{
			List<heroStatus> strengthenList = new List<heroStatus>();
			foreach(RoleHero rh in lastMatch.heroList0)
			{
				heroStatus hs = getHeroStatus(rh.heroId);
				if(hs != null && hs.status == 1 && canBanList.Contains(hs))
				{
					strengthenList.Add(hs);
				}
			}
			if(strengthenList.Count > 0)
			{
				return strengthenList[UnityEngine.Random.Range(0,strengthenList.Count)];
			}

			List<id_weight> weightList = new List<id_weight>();
			foreach(KDAData kda in lastMatch.kdaList0)
			{
				RoleHero useHero = lastMatch.getTeamUseHero(teamType.blue,RoleManage.getPlayerBattlePos(kda.roleid));
				if(useHero == null)
				{continue;}
				float weight = CompetitionManage.calculateKDA(kda.killCount,kda.dieCount,kda.assistCount);
				if(!canBanList.Contains(getHeroStatus(useHero.heroId)))
				{
					weight = 0f;
				}
				weightList.Add(new id_weight(useHero.heroId,weight));
			}
			int heroId = CommonManage.getRandomId(weightList);
			if(heroId != 0)
			{
				return getHeroStatus(heroId);
			}
		}
		return canBanList[UnityEngine.Random.Range(0,canBanList.Count)];
	}

	public static List<heroStatus> getCanBanHeroList(teamType team)
	{
		List<heroStatus> result = new List<heroStatus>();
		BanPickInfo selfInfo = getSelfBanPickInfo(team);
		BanPickInfo opponentInfo = getOpponentBanPickInfo(team);
		foreach(heroStatus hs in allHeroList)
		{
			// Skips locked heroes, any hero already banned or picked by either side, and heroes in
			// a position this side may not ban any more of.
			if(hs.isLock || selfInfo.banHeroList.Contains(hs) || selfInfo.isBanBattlePosMax(getHeroBattlePos(hs.heroId),false) || selfInfo.pickHeroList.Contains(hs) || opponentInfo.banHeroList.Contains(hs) || opponentInfo.pickHeroList.Contains(hs))
			{continue;}
			result.Add(hs);
		}
		return result;
	}

	public static List<heroStatus> getCanPickHeroList(teamType team)
	{
		List<heroStatus> result = new List<heroStatus>();
		BanPickInfo selfInfo = getSelfBanPickInfo(team);
		BanPickInfo opponentInfo = getOpponentBanPickInfo(team);
		foreach(heroStatus hs in allHeroList)
		{
			// Unlike banning, picking also excludes heroes whose position is already in this
			// side's pickPosList.
			if(hs.isLock || selfInfo.banHeroList.Contains(hs) || opponentInfo.banHeroList.Contains(hs) || selfInfo.pickHeroList.Contains(hs) || opponentInfo.pickHeroList.Contains(hs) || selfInfo.pickPosList.Contains(getHeroBattlePos(hs.heroId)))
			{continue;}
			result.Add(hs);
		}
		return result;
	}

	public static BanPickInfo getSelfBanPickInfo(teamType team)
	{
		// Any team other than blue is treated as red.
		if(team == teamType.blue)
		{
			return blueBanPickInfo;
		}
		return redBanPickInfo;
	}

	public static BanPickInfo getOpponentBanPickInfo(teamType team)
	{
		if(team == teamType.blue)
		{
			return redBanPickInfo;
		}
		return blueBanPickInfo;
	}

	public static bool isBeBan(int heroId)
	{
		if(blueBanPickInfo.banHeroList.Contains(getHeroStatus(heroId)) || redBanPickInfo.banHeroList.Contains(getHeroStatus(heroId)))
		{
			return true;
		}
		return false;
	}

	public static bool isBePick(int heroId)
	{
		if(blueBanPickInfo.pickHeroList.Contains(getHeroStatus(heroId)) || redBanPickInfo.pickHeroList.Contains(getHeroStatus(heroId)))
		{
			return true;
		}
		return false;
	}
}
