/*
 * Builds lookup tables from the loaded ConfigManage data and turns them into role values for the
 * club simulation. initRoleManage must run first. It fills PlayerList for one season, StaffList
 * and the chat lines grouped by type, and reads the coefficients that the NPC score formula needs.
 * The health, vitality and energy tables are scanned for the row whose "high-low" section holds a
 * value, and those rows drive stamina loss, energy recovery, experience and crit checks. Other
 * helpers read ClubController.singleton's player and staff lists to count, filter and sort roles,
 * roll chat lines, and build NPC and fan avatars.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using LitJson;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public static class RoleManage
{
	/// <summary>
	/// Holds player config rows for the season passed to initRoleManage, keyed by player_id;
	/// looking up an id from another season throws KeyNotFoundException.
	/// </summary>
	public static Dictionary<int,JSONNode> PlayerList = new Dictionary<int, JSONNode>();
	public static Dictionary<int,JSONNode> StaffList = new Dictionary<int, JSONNode>();
	/// <summary>
	/// Holds chat line rows grouped by chat_type; checkChat picks one row at random from the list
	/// for the chosen type.
	/// </summary>
	public static Dictionary<int,List<JSONNode>> chatDesConfig = new Dictionary<int, List<JSONNode>>();
	public static float initLevelAttCoefficient = 0;
	public static float trainAttMaxCoefficient = 0;
	/// <summary>
	/// Holds 50 only until initRoleManage replaces it with player_level_max from the "other" table.
	/// </summary>
	public static int playerMaxLevel = 50;

	public static void initRoleManage(int teamSeason){
		Debug.Log("Rolemanage 构造赛季=" + teamSeason);

		// Clearing first lets a new season rebuild the tables; Dictionary.Add throws on a repeated
		// player_id within the season or a repeated staff_id.
		PlayerList.Clear();
		StaffList.Clear();
		chatDesConfig.Clear();
		for(int i=0;i<ConfigManage.Data["player"].Count;i++){
			JSONNode node = ConfigManage.Data["player"][i];
			int player_id = node["player_id"].AsInt;
			int season_id = node["season_id"].AsInt;
			// Keeps only rows of the requested season, so the same player_id may appear in other
			// seasons without clashing.
			if (season_id == teamSeason){
				PlayerList.Add(player_id,node);
			}
		}
		for(int i=0;i<ConfigManage.Data["staff"].Count;i++){
			JSONNode node = ConfigManage.Data["staff"][i];
			int staff_id = node["staff_id"].AsInt;
			StaffList.Add(staff_id,node);
		}
		for(int i=0;i<ConfigManage.Data["chat_des"].Count;i++){
			JSONNode node = ConfigManage.Data["chat_des"][i];
			int chat_type = node["chat_type"].AsInt;
			if (!chatDesConfig.ContainsKey(chat_type)){
				chatDesConfig.Add(chat_type,new List<JSONNode>());
			}
			chatDesConfig[chat_type].Add(node);
		}
		// Reads these from the first row of the "other" table; getNpcPlayerScore adds
		// initLevelAttCoefficient to every NPC's level.
		initLevelAttCoefficient = ConfigManage.Data["other"][0]["player_base_stats_level"].AsFloat;
		trainAttMaxCoefficient = ConfigManage.Data["other"][0]["player_training_stats_level_max"].AsFloat;
		playerMaxLevel = ConfigManage.Data["other"][0]["player_level_max"].AsInt;
	}
	
	/**  
	* 获得可成长选手的相关属性的影响值
	* @param player_id - 获得的
	* @return : float -
	*/
	public static List<float> getAttributeCoefficientList(int player_id){
		// Returns player_stats1 to player_stats4 in order, so index 0 holds stat 1; the id must
		// belong to the season loaded by initRoleManage.
		List<float> floatList = new List<float>();
		JSONNode playerNode = PlayerList[player_id];
		for (int i = 1;i<5;i++){
			floatList.Add(playerNode["player_stats"+i].AsFloat);
		}
		return floatList;
	}

	public static float getTalentAttCoefficient(RoleAttribute attribute){
		// Uses the attribute's getMasterConsumeId value as the key into the current season's
		// players.
		JSONNode playerNode = PlayerList[attribute.getMasterConsumeId()];
		return playerNode["player_talent"].AsFloat;
	}

	public static JSONNode getPhysiqueConfig(float physique){
		JSONNode tempNode = null;
		for(int i=0;i<ConfigManage.Data["health"].Count;i++){
			JSONNode node = ConfigManage.Data["health"][i];
			// Each section is written high first, such as "80-60": a physique of 70 passes both
			// checks and selects that row. The first matching row wins, and null is returned when
			// none matches.
			var array = node["health_section"].ToString().Split('-');
			if (physique <= int.Parse(array[0]) && physique >= int.Parse(array[1])){
				tempNode = node;
				break;
			}
		}
		return tempNode;
	}
	
	public static JSONNode getVitalityConfig(float vitality){
		JSONNode tempNode = null;
		for(int i=0;i<ConfigManage.Data["vitality"].Count;i++){
			JSONNode node = ConfigManage.Data["vitality"][i];
			// Runs the same "high-low" scan as getPhysiqueConfig, over the vitality table.
			var array = node["vitality"].ToString().Split('-');
			if (vitality <= int.Parse(array[0]) && vitality >= int.Parse(array[1])){
				tempNode = node;
				break;
			}
		}
		return tempNode;
	}
	
	public static string getPlayerBattlePos(int roleid){
		return PlayerList[roleid]["player_role"].ToString();
	}
	
	/**  
	* 获得精力配置
	* @param strength: 精力
	*/
	public static JSONNode getStrengthConfig(float strength){
		// Runs the same "high-low" scan over the energy table; the matched row also carries the
		// physique loss odds and range read by checkReducePhysique.
		JSONNode tempNode = null;
		for(int i=0;i<ConfigManage.Data["energy"].Count;i++){
			JSONNode node = ConfigManage.Data["energy"][i];
			var array = node["energy_section"].ToString().Split('-');
			if (strength <= int.Parse(array[0]) && strength >= int.Parse(array[1])){
				tempNode = node;
				break;
			}
		}
		return tempNode;
	}
		
	public static void checkReducePhysique(RoleAttribute attribute){
		JSONNode strengthNode = getStrengthConfig(attribute.strength);
		if (strengthNode["health_reduce_odds"].AsFloat > 0){
			// The roll lies between 0.0001 and 1 inclusive, so an odds value of 1 always passes;
			// an odds value of 0 never reaches the roll because of the outer check.
			float odds = UnityEngine.Random.Range(0.0001f,1);
			if (odds <= strengthNode["health_reduce_odds"].AsFloat){
				//随机一个体力减少的值
				var array = strengthNode["health_reduce"].ToString().Split('-');
				// The int overload of Random.Range excludes its maximum, so adding 1 makes both
				// ends possible: "3-5" removes 3, 4 or 5 physique.
				int subNum = UnityEngine.Random.Range(int.Parse(array[0]),int.Parse(array[1])+1);
				attribute.addPhysique(-subNum);
			}
		}
	}
	
	public static int getRecoverStrengthByPhysique(float physique){
		// These helpers read the matched health row directly, so the physique passed in should
		// fall inside a configured section.
		JSONNode node = getPhysiqueConfig(physique);
		return node["energy_recovery"].AsInt;
	}
	
	public static float getExpAddByPhysique(float physique){
		JSONNode node = getPhysiqueConfig(physique);
		return node["exp_effect"].AsFloat;
	}
	
	public static float getWebcastAddByPhysique(float physique){
		JSONNode node = getPhysiqueConfig(physique);
		return node["webcast_effect"].AsFloat;
	}
	
	public static bool canCritByPhysique(float physique){
		JSONNode node = getPhysiqueConfig(physique);
		// A value of 1 in action_burst enables crits for this health section; any other value
		// disables them.
		if (node["action_burst"].AsInt == 1){//暂定1为开启暴击
			return true;
		}
		return false;
	}
	
	public static float getCritByVitality(float vitality){
		// Divides as floats before rounding up: vitality 45 gives ceil(4.5) = 5 and a crit bonus
		// of 0.1, while vitality 40 gives 0.08.
		float result =  Mathf.CeilToInt(vitality / 10) * 0.02f;
		return result; 
	}

	public static bool isTired(RoleAttribute attribute){
		// Strength below 60 counts as tired; exactly 60 does not.
		if (attribute.strength < 60){ 
			return true;
		}
		return false;
	}

	/**
	 * n 教练  2 经理  3 分析师 4 公关
	 * */
	public static List<RoleAttribute> getCanBeChangePlayerList(RoleAttribute changeAttribute){
		// Counts players per battle position, adds one for the incoming role, then returns the
		// players whose position count is above one. Example: with one player at position A and an
		// incoming role also at A, that player is listed. A lone player at position B with no
		// incoming B is not listed, so each returned player can leave while the position stays
		// filled.
		List<RoleAttribute> result = new List<RoleAttribute>();
		Dictionary<string,int> playerMap = new Dictionary<string, int>();
		foreach(RoleAttribute roleAttr in ClubController.singleton.playerList){
			if (playerMap.ContainsKey(roleAttr.battlePosId)){
				playerMap[roleAttr.battlePosId]++;
			}else{
				playerMap[roleAttr.battlePosId] = 1;
			}
		}
		playerMap[changeAttribute.battlePosId] = playerMap.ContainsKey(changeAttribute.battlePosId) ? playerMap[changeAttribute.battlePosId] + 1 : 1;
		foreach(RoleAttribute roleAttr in ClubController.singleton.playerList){
			if (playerMap[roleAttr.battlePosId] > 1){
				result.Add(roleAttr);
			}
		}
		return result;
	}

	public static List<RoleAttribute> getCanBeChangeStaffList(RoleAttribute changeAttribute){
		// Applies the same counting as getCanBeChangePlayerList, grouped by staffType over the
		// staff list.
		List<RoleAttribute> result = new List<RoleAttribute>();
		Dictionary<RoleStaffType,int> staffMap = new Dictionary<RoleStaffType, int>();
		foreach(RoleAttribute roleAttr in ClubController.singleton.staffList){
			if (staffMap.ContainsKey(roleAttr.staffType)){
				staffMap[roleAttr.staffType]++;
			}else{
				staffMap[roleAttr.staffType] = 1;
			}
		}
		staffMap[changeAttribute.staffType] = staffMap.ContainsKey(changeAttribute.staffType) ? staffMap[changeAttribute.staffType] + 1 : 1;
		foreach(RoleAttribute roleAttr in ClubController.singleton.staffList){
			if (staffMap[roleAttr.staffType] > 1){
				result.Add(roleAttr);
			}
		}
		return result;
	}

	public static int getAllStaffQuality(){
		int counter = 0;
		foreach(RoleAttribute roleAttr in ClubController.singleton.staffList){
			// Sums the quality of all staff; an empty staff list gives 0.
			counter += roleAttr.quality;
		}
		return counter;
	}
	
	public static int getNpcPlayerScore(int playerId){
		JSONNode playerNode = PlayerList[playerId];
		return getNpcPlayerScore(playerNode);
	}

	/**
	 * NPC 分数  1 主页自定义难度金手指所带来的影响
	 * */
	public static int getNpcPlayerScore(JSONNode node){
		// Builds the score in three steps: equipment bonuses per stat, then the difficulty
		// multiplier, then the per-stat formula summed and scaled.
		int playerId = node["player_id"].AsInt;
		float index = 0;
		//npc自带装备属性值
		List<float> attributeList = new List<float>();
		for(int i = 1;i<5;i++){
			attributeList.Add(0f);
		}
		List<int> npcEquipIdList = new List<int>();
		npcEquipIdList.Add(node["base_mouse"].AsInt);
		npcEquipIdList.Add(node["base_keyboard"].AsInt);
		npcEquipIdList.Add(node["base_headset"].AsInt);
		foreach(int equipId in npcEquipIdList){
			Dictionary<int,float> attInfoMap = ItemManage.getEquipmentAddValue(equipId);
			foreach(KeyValuePair<int,float> kv in attInfoMap){
				attributeList[kv.Key - 1] += kv.Value;
			}
		}

		//选手额外提升比例
		float levelAdd = node["difficulty"].AsFloat;
		// In debug mode, a positive value set for the player's role overrides the configured
		// difficulty, and a positive per-player value overrides both.
		if (ClubController.testDebugOpen){
			if (ClubController.enemyPlayerDifficulty[node["player_role"].ToString()] > 0){
				levelAdd = ClubController.enemyPlayerDifficulty[node["player_role"].ToString()];
			}
			if (ClubController.enemyPlayerIdDifficulty.ContainsKey(playerId) && ClubController.enemyPlayerIdDifficulty[playerId] > 0){
				levelAdd = ClubController.enemyPlayerIdDifficulty[playerId];
			}
		}

		for (int i = 1;i<5;i++){
			float plusTrain = getNpcPlayerGrowUpTrainLevel(node);
			// Computes each stat as (talent × stat × (initLevelAttCoefficient + level + training)
			// + equipment) × levelAdd × score_up. Example: talent 1, stat 10, coefficient 2, level
			// 3, training 0, equipment 5, levelAdd 1 and score_up 1 give 1×10×5+5 = 55.
			float eachIndex = (node["player_talent"].AsFloat * node["player_stats" + i].AsFloat * (initLevelAttCoefficient + node["player_level"].AsInt + plusTrain) + attributeList[i-1]) * levelAdd * ConfigManage.Data["score"][0]["score_up"].AsFloat;
			index += eachIndex;
		}
		int playerAccessory = 0;
		// playerAccessory is 0 here, so the factor is 1 and the result is the floored sum.
		float indexAdd = 1 + playerAccessory * ConfigManage.Data["score"][1]["score_up"].AsFloat;
		index = index * indexAdd;
		/**0=>player_value,1=>player_accessory*/
		return Mathf.FloorToInt(index);
	}

	public static int getNpcTeamScore(int teamId){
		// Team id 0 returns the club's own team score from ScoreManage instead of summing config
		// rows.
		if (teamId == 0){
			return ScoreManage.getTeamScore();
		}
		int counter = 0;
		List<JSONNode> nodeList = CompetitionManage.getNpcPlayerConfigListByTeamId(teamId,5);
		foreach(JSONNode node in nodeList){
			// Skips rows from another season or team even when the lookup returns them.
			if (isCurrentSeasonEnemy(node,teamId)){
				int playerScore = getNpcPlayerScore(node);
				counter += playerScore;
			}
		}
		return counter;
	}

	public static int getTalentBetterPlayerCount(int talentLevel){
		int counter = 0;
		foreach(RoleAttribute attr in ClubController.singleton.playerList){
			// Counts only players strictly above talentLevel; players at exactly that level are
			// not counted.
			if (attr.talentLevel > talentLevel){
				counter++;
			}
		}
		return counter;
	}

	/**
	*  1.漫谈 2.专项训练 3.生活指导 4.拉赞助 5.战术研习 6.比赛 7.台球 8.桌游 9.飞镖 10.练腹肌 11.跑步机 12.拳击
	*/
	public static void checkChat(RoleAnimation role,workType work){
		// Runs only when the game language is Chinese; otherwise it returns without touching
		// noTriggerChatTimes.
		if (!ConfigManage.isChineseLanguage()){
			return;
		}
		bool playerSource = true;
		JSONNode chatLogic = ConfigManage.Data["chat_logic"][0];
		if (role.roleInfo.attribute.type == RoleType.staff){
			playerSource = false;
			// Staff use the second chat_logic row and players use the first.
			chatLogic = ConfigManage.Data["chat_logic"][1];
		}
		
		int chatType = 0;
		// Each work type gives a chat type for one side only. Players chat in free time, matches
		// and the leisure activities; staff chat during training, guidance, sponsorship and
		// tactical research. Any other pairing leaves chatType at 0 and nothing happens.
		switch(work){
		case workType.Free:
			if (playerSource){
				chatType = 1;
			}
			break;
		case workType.SpecialTraining:
			if (!playerSource){
				chatType = 2;
			}
			break;
		case workType.LifeGuidance:
			if (!playerSource){
				chatType = 3;
			}
			break;
		case workType.Sponsor:
			if (!playerSource){
				chatType = 4;
			}
			break;
		case workType.TacticalResearch:
			if (!playerSource){
				chatType = 5;
			}
			break;
		case workType.Match:
			if (playerSource){
				chatType = 6;
			}
			break;
		case workType.PoolTable:
			if (playerSource){
				chatType = 7;
			}
			break;
		case workType.TVGame:
			if (playerSource){
				chatType = 8;
			}
			break;
		case workType.Dartboard:
			if (playerSource){
				chatType = 9;
			}
			break;
		case workType.Dumbbell:
			if (playerSource){
				chatType = 10;
			}
			break;
		case workType.Treadmill:
			if (playerSource){
				chatType = 11;
			}
			break;
		case workType.PunchingBag:
			if (playerSource){
				chatType = 12;
			}
			break;
		}
		
		if (chatType > 0){
			// The chance grows with each miss: a base of 0.1 and a step of 0.05 give 0.2 after two
			// misses. A hit resets the counter to 0.
			float targetPercent = chatLogic["chat_base_probability"].AsFloat + chatLogic["chat_probability_up"].AsFloat * role.roleInfo.attribute.noTriggerChatTimes;
			if (CommonManage.isRandomHit(targetPercent)){
				role.roleInfo.attribute.noTriggerChatTimes = 0;
				// Needs at least one chat_des row for this chat type; the row's text ID is
				// resolved through the language table.
				int randomNum = UnityEngine.Random.Range(0,chatDesConfig[chatType].Count);
				string result = CommonManage.getLanguageByID((string)chatDesConfig[chatType][randomNum]["L_chat_des"],string.Empty);
				//过长字符串强制换行
				if (result.Length > 7 && ConfigManage.isChineseLanguage()){
					// Adds a newline after the seventh character to keep the bubble narrow.
					result = result.Insert(7,"\n");
				}
				if (!ConfigManage.isChineseLanguage()){
					result = CommonManage.warpEnglishString(result,26);
				}
				role.startChat(result);
			}else{
				role.roleInfo.attribute.noTriggerChatTimes++;
			}
		}
	}

	public static bool isDispatchWorking(RoleAnimation role){
		// Free time, special training, life guidance and talent upgrading do not count as
		// dispatched work; every other state does.
		if (role.currentWork == workType.Free || role.currentWork == workType.SpecialTraining || role.currentWork == workType.LifeGuidance || role.currentWork == workType.UpgradeTalent){
			return false;
		}
		return true;
	}

	public static bool isDispatchWorking(int playerId){
		RoleAnimation role = ClubController.singleton.getRoleAnimationById(playerId,RoleType.player);
		// A player with no role animation is reported as working.
		if (role == null){
			return true;
		}

		return isDispatchWorking(role);
	}

	public static RoleAttribute getNpcRoleAttribute(int npcId){
		JSONNode npcNode = null;
		// Scans linearly for the first NPC row with this id; if none exists, a default
		// RoleAttribute is returned.
		for(int i=0;i<ConfigManage.Data["NPC"].Count;i++){
			if (ConfigManage.Data["NPC"][i]["NPC_id"].AsInt == npcId){
				npcNode = ConfigManage.Data["NPC"][i];
				break;
			}
		}
		RoleAttribute result = new RoleAttribute();
		if (npcNode != null){
			// Only 1 sets woman; other values leave the gender at its default.
			if (npcNode["NPC_dender"].AsInt == 1){
				result.gender = RoleGender.woman;
			}
			result.nickname = CommonManage.getLanguageByID((string)npcNode["L_NPC_name"],string.Empty);
			result.roleAvatar = new RoleAvatar((string)npcNode["NPC_avatar"]);
		}
		return result;
	}

	public static string getNpc2Name(int npcId){
		JSONNode npcNode = null;
		// Returns an empty string when no NPC2 row has this id.
		for(int i=0;i<ConfigManage.Data["NPC2"].Count;i++){
			if (ConfigManage.Data["NPC2"][i]["NPC2_id"].AsInt == npcId){
				npcNode = ConfigManage.Data["NPC2"][i];
				break;
			}
		}
		string result = string.Empty;
		if (npcNode != null){
			result = CommonManage.getLanguageByID((string)npcNode["L_NPC_name"],string.Empty);
		}
		return result;
	}

	public static RoleAttribute getMatchRoleAttribute(int matchId){
		RoleAttribute attribute = new RoleAttribute();
		
		// Copies the invitation avatar and inviter name from the match config onto a new
		// RoleAttribute.
		JSONNode node = CompetitionManage.getMatchConfig(matchId);
		
		attribute.roleAvatar = new RoleAvatar((string)node["match_invitation_avatar"]);
		
		string des = CommonManage.getLanguageByID((string)node["L_match_inviter"],string.Empty);
		attribute.nickname = des;
		return attribute;
	}

	/**
	 * 按照天赋等级降序进行排序
	 * */
	public static void refreshPlayerListOrder(List<RoleAttribute> list){
		// Sorts in place by talentLevel descending, then level descending, then battle station
		// ascending. List.Sort is not stable, so fully tied roles may end in any order.
		list.Sort(delegate (RoleAttribute a1, RoleAttribute a2){
			if (a2.talentLevel == a1.talentLevel){
				if (a2.level == a1.level){
					return BattleManage.getBattleStation(a1.battlePosId).CompareTo(BattleManage.getBattleStation(a2.battlePosId));
				}else{
					return a2.level.CompareTo(a1.level);
				}
			}else{
				return a2.talentLevel.CompareTo(a1.talentLevel);
			}
		});
	}

	public static void refreshPlayerListOrder(List<RoleAnimation> list){
		// Applies the same ordering as the RoleAttribute overload, read through each animation's
		// attribute.
		list.Sort(delegate (RoleAnimation r1, RoleAnimation r2){
			RoleAttribute a1 = r1.roleInfo.attribute;
			RoleAttribute a2 = r2.roleInfo.attribute;
			if (a2.talentLevel == a1.talentLevel){
				if (a2.level == a1.level){
					return BattleManage.getBattleStation(a1.battlePosId).CompareTo(BattleManage.getBattleStation(a2.battlePosId));
				}else{
					return a2.level.CompareTo(a1.level);
				}
			}else{
				return a2.talentLevel.CompareTo(a1.talentLevel);
			}
		});
	}

	/**
	 * 首次指导的id
	 * */
	public static int getFirstGuidePlayerId(){
		// Player ids carry the season in the thousands: season 2 gives 2006.
		return ClubController.singleton.teamSeason * 1000 + 6;
	}

	/**
	 * 第二位固定选手id
	 * */
	public static int getSecondPlayerId(){
		// Season 2 gives 2007.
		return ClubController.singleton.teamSeason * 1000 + 7; 
	}

	public static bool isCurrentSeasonEnemy(JSONNode node,int enemyTeamId){
		// Returns true only when the row belongs to the given team and to the club's current
		// season.
		if (node["player_team"].AsInt == enemyTeamId && node["season_id"].AsInt == ClubController.singleton.teamSeason){
			return true;
		}
		return false;
	}

	public static List<RoleAttribute> getPlayerListByBattlePos(string pos){
		List<RoleAttribute> resultList = new List<RoleAttribute>();
		foreach(RoleAttribute attr in ClubController.singleton.playerList){
			if (attr.battlePosId == pos){
				resultList.Add(attr);
			}
		}
		return resultList;
	}

	public static RoleAvatar getRandomFansAvatar(int gender){
		List<string> bodyKeyList = new List<string>();
		List<string> colorIdList = new List<string>();
		List<string> bodyIdList = new List<string>();
		List<string> colorList = new List<string>();
		// Collects rows for the requested gender. project_id lists body part options, and colour,
		// when present, lists weighted colour options.
		for(int i=0;i<ConfigManage.Data["fans_avatar"].Count;i++){
			JSONNode node = ConfigManage.Data["fans_avatar"][i];
			int fans_gender = node["fans_gender"].AsInt;
			string project_id = node["project_id"];
			string colour = node["colour"].ToString();
			if (fans_gender == gender){
				bodyKeyList.Add(project_id);
				if (colour != string.Empty){
					colorIdList.Add(colour);
				}
			}
		}
		foreach(string str in bodyKeyList){
			string[] array = str.Split('_');
			// Picks one of each body part's underscore-separated options with equal chance.
			int randNum = UnityEngine.Random.Range(0,array.Length);
			bodyIdList.Add(array[randNum]);
		}
		foreach(string project_id in colorIdList){
			List<id_weight> idWeightList = new List<id_weight>();
			List<string> colorKeyList = new List<string>();
			string[] array = project_id.Split('_');
			int counter = 0;
			foreach(string idAndWeight in array){
				// Colour entries read "id-weight". The list index is passed as the id, so
				// getRandomId's result indexes colorKeyList. For "A-3_B-1", A has weight 3 and B
				// has weight 1.
				string[] array2 = idAndWeight.Split('-');
				colorKeyList.Add(array2[0]);
				idWeightList.Add(new id_weight(counter,int.Parse(array2[1])));
				counter++;
			}
			int randNum = CommonManage.getRandomId(idWeightList);
			colorList.Add(colorKeyList[randNum]);
		}
		// Joins body ids, then colours, then a fixed tail of three white colours and two -1 values
		// to form the avatar string.
		string roleAvatarString = string.Join("_",bodyIdList.ToArray()) + "_" + string.Join("_",colorList.ToArray()) + "_FFFFFF_FFFFFF_FFFFFF_-1_-1";
		RoleAvatar avatar = new RoleAvatar(roleAvatarString);
		return avatar;
	}
	
	public static float getNpcPlayerGrowUpTrainLevel(JSONNode node){
		// Training level grows with the team's growth days only on game difficulty 1, capped at
		// training_upgrade_max. Example: level 2, upgrade 0.5 and 10 days give an addition of 5,
		// capped at 3, so 5 is returned.
		float oldLevel = node["training_level"].AsFloat;
		float upLevel = node["training_upgrade"].AsFloat;
		float upMax = node["training_upgrade_max"].AsFloat;
		int upDay = CompetitionManage.getNpcTeamGrowUpDay(node["player_team"].AsInt);
		
		float result = oldLevel;
		if (ClubController.singleton.gameDifficulty == 1 && upDay >0){
			float addLevel = upLevel * upDay;
			if (addLevel > upMax){
				addLevel = upMax;
			}
			result += addLevel;
		}
		return result;
	}
}
