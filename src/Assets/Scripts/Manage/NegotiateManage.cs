/*
 * Builds and keeps the transfer-market roster of players, plus the season and day each staff
 * member was recruited. The static constructor indexes the negotiate config by player id.
 * createMarketPlayerList, or setMarketList when loading a save, then fills the shared
 * marketPlayerList; the query methods filter it for display and removeMarketPlayer shrinks it
 * after a signing. Adding a player runs through three overloads: an id is looked up in the player
 * config, a config node becomes a RoleAttribute with its negotiate costs, and that attribute is
 * appended.
 */
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using System;
using Spine;
using Spine.Unity;
using UnityEngine.EventSystems;
using DG.Tweening;

public static class NegotiateManage {

	/// <summary>
	/// Shared market roster. createMarketPlayerList and setMarketList replace its contents; the
	/// other methods read it or append to it.
	/// </summary>
	public static List<RoleAttribute> marketPlayerList = new List<RoleAttribute>();
	public static Dictionary<int, JSONNode> negotiateList = new Dictionary<int, JSONNode>();
	public static List<marketStaffConfig> marketStaffList = new List<marketStaffConfig>();

	static NegotiateManage () {

		// Each negotiate row is keyed by its player id, and Dictionary.Add throws if two rows
		// share an id.
		for (int i = 0; i < ConfigManage.Data ["negotiate"].Count; i++) {
			JSONNode node = ConfigManage.Data ["negotiate"] [i];
			int player_id = node ["negotiate_player_id"].AsInt;
			negotiateList.Add (player_id, node);
		}

	}

	/// <summary>
	/// 创建转会市场的选手列表
	/// </summary>
	/// <returns>The market player list.</returns>
	public static List<RoleAttribute> createMarketPlayerList () {
		// Rebuilds from scratch, so contact progress on the previous roster is dropped.
		marketPlayerList.Clear ();
		for (int i = 0; i < ConfigManage.Data ["player"].Count; i++) {
			JSONNode node = ConfigManage.Data ["player"] [i];
			int player_id = node ["player_id"].AsInt;
			// A player enters the market only if all four hold: no team (0), the current season, a
			// negotiate row exists, and that row's base_player is 0.
			if (node ["player_team"].AsInt == 0 && node ["season_id"].AsInt == ClubController.singleton.teamSeason && negotiateList.ContainsKey (player_id) && negotiateList [player_id] ["base_player"].AsInt == 0) {
				addPlayerToMarket (node);
			}


		}
		return marketPlayerList;
	}

	/// <summary>
	/// 存档初始化转会市场列表
	/// </summary>
	/// <param name="_list">List.</param>
	public static void setMarketList (List<RoleAttribute> _list,List<marketStaffConfig> _marketStaffList) {
		// Replaces the references rather than copying, so later market changes edit the lists the
		// save handed in.
		marketPlayerList = _list;
		marketStaffList = _marketStaffList;
	}

	/// <summary>
	/// 新增选手到市场,用于逐步解锁新增选手，加载入市场
	/// </summary>
	/// <param name="player_id">Player identifier.</param>
	public static void addPlayerToMarket (int player_id) {
		JSONNode node = RoleManage.PlayerList [player_id];
		addPlayerToMarket (node);
	}

	public static void addPlayerToMarket (JSONNode node) {
		int player_id = node ["player_id"].AsInt;
		JSONNode negotiateNode = getNegotiateNode (player_id);
		RoleAttribute attribute = new RoleAttribute ();
		attribute.type = RoleType.player;
		attribute.roleid = player_id;
		attribute.nickname = (string)node ["player_name"];
		attribute.battlePosId = (string)node ["player_role"];
		attribute.talentLevel = node ["player_talent_level"].AsInt;
		attribute.level = node ["player_level"].AsInt;
		attribute.salary = negotiateNode ["player_week_salary"].AsInt;
		attribute.worth = negotiateNode ["sign_price"].AsInt;
		attribute.popularity = negotiateNode ["base_popular"].AsInt;
		attribute.workOnceTime = ClubController.randomTrainTime ();
		attribute.gender = (RoleGender)node ["player_gender"].AsInt;
		HabitManage.initRoleHabit (attribute);
		attribute.tacticsList [0] = node ["player_tactic_base"].AsInt;

		RoleAvatar roleAvatar = new RoleAvatar ((string)node ["player_avatar"]);
		attribute.roleAvatar = roleAvatar;

		attribute.contactDegree = 0;
		attribute.initHeroProficiencyList ();

		// This is the same negotiate row as negotiateNode, looked up again by id.
		JSONNode eventNode = negotiateList [attribute.roleid];

		attribute.negotiateCondition = (string)eventNode ["negotiate_player_unlock"];
		attribute.negotiateReputation = eventNode ["base_reputation"].AsInt;

		// The points cost is the part after the first '-' in workpoints_expend; text with no dash
		// makes the index throw.
		string[] pointsStrs = eventNode ["workpoints_expend"].ToString().Split('-');
		attribute.negotiatePoints = int.Parse (pointsStrs [1]);
		// time_expend is in game hours; multiplying by eachHourTime converts it, so 2 becomes 2 ×
		// eachHourTime.
		attribute.negotiateTime = eventNode ["time_expend"].AsInt * ClubController.eachHourTime;

		addPlayerToMarket (attribute);
	}

	public static void addPlayerToMarket (RoleAttribute attribute) {
		// Every add rereads the name from the player config and resets contact to 0, whatever the
		// attribute held.
		attribute.nickname = (string)RoleManage.PlayerList[attribute.roleid]["player_name"];
		attribute.contactDegree = 0;
		marketPlayerList.Add (attribute);
	}

	public static JSONNode getNegotiateNode (int player_id) {
		if (negotiateList.ContainsKey (player_id)) {
			return negotiateList [player_id];
		} else {
			return null;
		}
	}

	public static List<RoleAttribute> getUnlockMarketPlayerList () {
		List<RoleAttribute> list = new List<RoleAttribute>();
		foreach (RoleAttribute item in marketPlayerList) {
			// Players at 100 contact are left out here; getFullPercentageMarketPlayerList returns
			// them instead.
			if (item.contactDegree < 100 && (ClubController.testAllPlayerUnlock || TipsManage.isReadLetter (unlockType.Player, item.roleid))) {
				list.Add (item);
			}
		}
		return list;
	}

	public static List<RoleAttribute> getUnlockMarketPlayerListByBattlePos (string pos) {
		List<RoleAttribute> list = new List<RoleAttribute>();
		foreach (RoleAttribute item in marketPlayerList) {
			// Unlike getUnlockMarketPlayerList, this does not exclude players at 100 contact.
			if (item.battlePosId == pos && (ClubController.testAllPlayerUnlock || TipsManage.isReadLetter (unlockType.Player, item.roleid))) {
				list.Add (item);
			}
		}
		return list;
	}

	public static List<RoleAttribute> getFullPercentageMarketPlayerList () {
		List<RoleAttribute> list = new List<RoleAttribute>();
		foreach (RoleAttribute item in marketPlayerList) {
			if (ClubController.testAllPlayerUnlock || item.contactDegree >= 100) {
				list.Add (item);
			}
		}
		return list;
	}

	public static List<RoleAttribute> getUnlockStaffList () {
		// Ids of staff already hired, so that they are not offered again.
		Dictionary<int, bool> dict = new Dictionary<int, bool> ();
		foreach (RoleAttribute item in ClubController.singleton.staffList) {
			dict.Add (item.roleid,true);
		}
		List<RoleAttribute> list = new List<RoleAttribute>();
		for (int i = 0; i < ConfigManage.Data ["staff"].Count; i++) {
			JSONNode node = ConfigManage.Data ["staff"] [i];
			int staff_id = node ["staff_id"].AsInt;
			// && binds tighter than ||, so when testAllStaffUnlock is set every configured staff
			// member is listed, hired or not.
			if (!dict.ContainsKey (staff_id) && TipsManage.isReadLetter (unlockType.Staff, staff_id) || ClubController.testAllStaffUnlock) {
				list.Add (BaseRole.createStaffAttribute (node));
			}
		}
		return list;
	}

	/// <summary>
	/// 记录员工的招募时间
	/// </summary>
	/// <param name="roleId">Role identifier.</param>
	public static void recruitStaff (int roleId) {
		bool add = true;
		marketStaffConfig staffItem = new marketStaffConfig ();
		// Scans the whole list; if the id occurs more than once, the last match is the one
		// stamped.
		foreach (marketStaffConfig item in marketStaffList) {
			if (item.roleId == roleId) {
				add = false;
				staffItem = item;
			}
		}
		if (add) {
			staffItem.roleId = roleId;
			marketStaffList.Add (staffItem);
		}

		staffItem.recruitSeason = ClubController.singleton.Season;
		staffItem.recruitDay = ClubController.singleton.Day;


	}

	/// <summary>
	/// 成功招聘到选手，从转会市场中移除
	/// </summary>
	public static void removeMarketPlayer (int player_id) {
		// Only the first entry with this id is removed.
		for (int i = 0; i < marketPlayerList.Count; i++) {
			if (marketPlayerList[i].roleid == player_id) {
				marketPlayerList.RemoveAt (i);
				break;
			}
		}	
	}
}
