/*
 * Loads the night activity settings from ConfigManage.Data and tracks each night's assignments,
 * facility wear and repair costs. There are leisure facility rows and webcast slots. The static
 * constructor builds nightWorkList and webcastList once, on first access to the class. Each night,
 * resetSelectPeople clears the counts. The startNightWork overloads then place roles, raising
 * currentPeople and filling selectPeopleList, and refreshWorkQueue packs the queues when roles
 * leave. Endurance is kept in activityEquipmentList, indexed by activity id minus one.
 * refreshService mirrors it onto serviceObjectDic, keyed by activity id.
 */
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using System;

/// <summary>
/// One leisure facility row from the "leisure" table, plus the per-night assignment state kept on
/// it.
/// </summary>
public class night_work_config {
	public int id;
	public string nameId;
	public string desc;
	public int type;
	/// <summary>
	/// Default of 1, but the static constructor overwrites it from leisure_participant.
	/// </summary>
	public int allPeople = 1;
	/// <summary>
	/// Number of roles placed on this facility tonight; it is also the 1-based slot number passed
	/// to gotoWork.
	/// </summary>
	public int currentPeople;
	/// <summary>
	/// The static constructor sets this to 1 as a flag, and sets either this or spiritAdd for each
	/// row, never both.
	/// </summary>
	public int vitalityAdd;
	public int spiritAdd;
	public int moneyAdd;
	public int vitalityAdd_min;
	public int vitalityAdd_max;
	public int spiritAdd_min;
	public int spiritAdd_max;
	public string vitalityAddEffect = "+";
	public string spiritAddEffect = "+";
	public int consumePoints;
	public int consumeType = 1;
	public int consumeStrength;
	/// <summary>
	/// Length of one session: fund_time hours times ClubController.eachHourTime.
	/// </summary>
	public float consumeTime;
	public int upkeep;
	public workType workType;
	public string file_icon;
	public List<RoleAnimation> selectPeopleList = new List<RoleAnimation>();
	public string unlockString = string.Empty;
	public string img1String = string.Empty;
}

/// <summary>
/// 夜间直播配置
/// </summary>
public class night_work_webcast {

	/// <summary>
	/// One webcast slot parsed from the "webcast" table.
	/// </summary>
	public int id;
	public string nameId;
	public workType workType = workType.Webcast;
	public int currentRoleId;
	public float baseFund;
	public int AddLevel;
	public int unlockFans;
	public int signBonus;
}


public static class NightWorkManage {

	/// <summary>
	/// Filled in config order; the endurance and cost methods index it as id - 1, so row ids are
	/// expected to run 1..n in order.
	/// </summary>
	public static List<night_work_config> nightWorkList = new List<night_work_config>();
	public static List<night_work_webcast> webcastList = new List<night_work_webcast>();

	/// <summary>
	/// Endurance per facility, 0-100, at index activity id - 1.
	/// </summary>
	public static List<int> activityEquipmentList = new List<int>();
	/// <summary>
	/// Keyed by activity id, so index i of activityEquipmentList maps to key i + 1.
	/// </summary>
	public static Dictionary<int,GameObject> serviceObjectDic = new Dictionary<int, GameObject>();

	/// <summary>
	/// Compared with the unlocked webcast count in isWebcastVacancy, and reset to 0 each night.
	/// </summary>
	public static int nightWorkWebCastId = 0;

	//夜间活动增加的体力，精神值
	public static List<RoleAttribute> tonightAddVitality = new List<RoleAttribute>();
	public static List<RoleAttribute> tonightAddSpirit = new List<RoleAttribute>();

	/// <summary>
	/// Runs on first use of NightWorkManage, so ConfigManage.Data must already hold the "leisure"
	/// and "webcast" tables.
	/// </summary>
	static NightWorkManage() {
		for (int i = 0; i < ConfigManage.Data ["leisure"].Count; i++) {
			JSONNode node = ConfigManage.Data ["leisure"] [i];

			night_work_config nwc = new night_work_config ();
			nwc.id = node ["leisure_id"].AsInt;
			nwc.nameId = node ["L_leisure_name"];
			nwc.desc = node ["leisure_desc"];
			nwc.type = node ["leisure_type"].AsInt;
			nwc.allPeople = node ["leisure_participant"].AsInt;

			// Recovery text is split on '-'. A first segment starting with '1' selects vitality,
			// otherwise spirit. The second segment is the amount: min "1-5" with max "1-10" gives
			// vitalityAdd_min 5 and vitalityAdd_max 10.
			string[] minStr = node ["min_recovery"].ToString().Split('-');
			string[] maxStr = node ["max_recovery"].ToString().Split('-');
			string item = minStr [0];
			if (item [0].ToString () == "1") {
				nwc.vitalityAdd = 1;
				nwc.vitalityAdd_min = int.Parse (minStr [1]);
				nwc.vitalityAdd_max = int.Parse (maxStr [1]);
			} else {
				nwc.spiritAdd = 1;
				nwc.spiritAdd_min = int.Parse (minStr [1]);
				nwc.spiritAdd_max = int.Parse (maxStr [1]);
			}

			nwc.consumeStrength = 0;

			nwc.unlockString = node ["leisure_unlock"];

			// For example, fund_time 2 with an eachHourTime of 30 gives a consumeTime of 60.
			nwc.consumeTime = node ["fund_time"].AsFloat * ClubController.eachHourTime;
			nwc.upkeep = node ["maintenance_fund"].AsInt;

			// Maps the fixed ids 1-6 to a workType and an image path; any other id keeps the
			// default workType and an empty image.
			switch (nwc.id) {
			case 1:
				nwc.workType = workType.Dumbbell;
				nwc.img1String = "UI/Panel37_pic_Dumbbells";
				break;

			case 2:
				nwc.workType = workType.Treadmill;
				nwc.img1String = "UI/Panel37_pic_Treadmill";

				break;

			case 3:
				nwc.workType = workType.PunchingBag;
				nwc.img1String = "UI/Panel37_pic_Sandbags";

				break;

			case 4:
				nwc.workType = workType.PoolTable;
				nwc.img1String = "UI/Panel37_pic_Club";

				break;

			case 5:
				nwc.workType = workType.TVGame;
				nwc.img1String = "UI/Panel37_pic_Ps4";

				break;

			case 6:
				nwc.workType = workType.Dartboard;
				nwc.img1String = "UI/Panel37_pic_Darts";

				break;

			}

			nightWorkList.Add (nwc);

		}

		for (int i = 0; i < ConfigManage.Data ["webcast"].Count; i++) {
			JSONNode node = ConfigManage.Data ["webcast"] [i];
			night_work_webcast wc = new night_work_webcast ();
			wc.id = node ["webcast_id"].AsInt;
			wc.nameId = node ["L_webcast_name"];
			wc.AddLevel = node ["fund_level"].AsInt;
			wc.baseFund = node ["fund_base"].AsFloat;
			wc.unlockFans = node ["unlock_fans"].AsInt;
			wc.signBonus = node ["sign_bonus"].AsInt;
			webcastList.Add (wc);
		}

	}

	/// <summary>
	/// Linear search; returns null when no webcast has this id.
	/// </summary>
	public static night_work_webcast getWebcastConfig(int id) {
		foreach (night_work_webcast item in webcastList) {
			if (item.id == id) {
				return item;
			}
		}
		return null;
	}


	/// <summary>
	/// 当存档未初始化的时候，生成设施耐久度列表
	/// </summary>
	public static List<int> createActivityEquipmentList() {
		// Appends one entry of 100 per leisure row to the existing list, so a second call doubles
		// its length.
		for (int i = 0; i < ConfigManage.Data ["leisure"].Count; i++) {
			int endurance = 100;
			activityEquipmentList.Add (endurance);
		}
		return activityEquipmentList;
	}

	/// <summary>
	/// 当存档初始化的时候，加载设施耐久度列表
	/// </summary>
	public static void setActivityEquipmentList(List<int> list) {
		// Takes over the caller's list itself, so later endurance changes are visible through that
		// reference.
		activityEquipmentList = list;
		//初始化影响界面的显示
		refreshService ();
	}

	public static void refreshService() {
		// Each index needs a matching key i + 1 in serviceObjectDic, or the dictionary lookup
		// throws.
		for (int i = 0; i < activityEquipmentList.Count; i++) {
			int endurance = activityEquipmentList [i];
			// Below 50 endurance, the facility's service object is shown; at 50 or more it is
			// hidden.
			if (endurance < 50) {
				serviceObjectDic [i + 1].SetActive (true);
			} else {
				serviceObjectDic [i + 1].SetActive (false);
			}
		}

	}

	/// <summary>
	/// 获取相对应的设施的剩余耐久度
	/// </summary>
	public static int getActivityEquipmentEndurance (int activityId) {
		return activityEquipmentList [activityId - 1];
	}

	/// <summary>
	/// 消耗相应设施的耐久度
	/// </summary>
	public static void reduceActivityEquipmentEndurance (int activityId, int value) {
		// No lower bound, so endurance can drop below zero.
		activityEquipmentList [activityId - 1] -= value;

	}

	/// <summary>
	/// 恢复相应设施的耐久度所需的费用
	/// </summary>
	public static int getEquipmentServiceMoney (int activityId) {
		// Cost = upkeep × missing endurance × (1 + value of skill 50), rounded. For example,
		// upkeep 3 at endurance 40 with a skill value of 0.2 gives 3 × 60 × 1.2 = 216.
		int endurance = 100 - activityEquipmentList[activityId - 1];
		return Mathf.RoundToInt(nightWorkList[activityId - 1].upkeep * (float)endurance * (1f + SkillManage.getSkillValue(50)));
	}

	public static void recoverActivityEquipmentEndurance(int activityId) {
		// The cost is taken before the reset to 100, so it reflects the current wear.
		int money = getEquipmentServiceMoney (activityId);
		ClubController.singleton.addMoney (-money);
		activityEquipmentList [activityId - 1] = 100;
	}

	/// <summary>
	/// 按耐久度不同，直接获得不同的使用效率 0 - 1
	/// </summary>
	public static float getActivityEquipmentEnduranceDamage(int endurance) {
		float crit = 0;
		// Each leisure_upkeep row holds an inclusive "high-low" range. The first row containing
		// the endurance wins: endurance 30 matches "49-20". A value outside every range yields 0.
		for (int i = 0; i < ConfigManage.Data ["leisure_upkeep"].Count; i++) {
			JSONNode node = ConfigManage.Data ["leisure_upkeep"] [i];
			string[] condition = node ["leisure_upkeep"].ToString ().Split ('-');
			if (endurance <= int.Parse (condition [0]) && endurance >= int.Parse (condition [1])) {
				crit = node ["damage_effect"].AsFloat;
				break;
			}
		}
		return crit;
	}

	public static List<night_work_config> getUnlockNightWorkList () {
		List<night_work_config> list = new List<night_work_config>();
		foreach (night_work_config item in nightWorkList) {
			// "0" marks a facility as always available; any other text goes to UnlockManage.
			if (item.unlockString == "0") {
				list.Add (item);
			} else {
				if (UnlockManage.isUnlockedByString (item.unlockString)) {
					list.Add (item);
				}
			}
		}
		return list;
	}

	public static List<night_work_webcast> getUnlockWebcastList () {
		List<night_work_webcast> list = new List<night_work_webcast>();
		foreach (night_work_webcast item in webcastList) {
			// A webcast counts as unlocked once its letter is read, or when the test flag unlocks
			// all webcasts.
			if (TipsManage.isReadLetter (unlockType.Webcast, item.id) || ClubController.testAllWebcastUnlock) {
				list.Add (item);
			}
		}
		return list;
	}

	public static bool isUnlockWebcast (int webcastId) {
		return TipsManage.isReadLetter (unlockType.Webcast, webcastId) || ClubController.testAllWebcastUnlock;
	}


	public static bool isWebcastVacancy () {
		// With 3 unlocked webcasts, ids 0-2 leave a vacancy and 3 does not.
		return nightWorkWebCastId < getUnlockWebcastList ().Count;
	}

	/// <summary>
	/// Returns null when the role's webcastId matches no configured webcast.
	/// </summary>
	public static night_work_webcast getWebcastByRoleAttribute (RoleAttribute attribute) {
		night_work_webcast wc = null;
		foreach (night_work_webcast item in webcastList) {
			if (attribute.webcastId == item.id) {
				wc = item;
				break;
			}
		}
		return wc;
	}

	public static List<night_work_config> getNightWorkListByType (int type) {
		List<night_work_config> list = new List<night_work_config>();
		foreach (night_work_config item in nightWorkList) {
			if (item.type == type) {
				list.Add (item);
			}
		}
		return list;
	}

	/// <summary>
	/// Per-night reset. Only player-type roles have isArrangeNightWork cleared.
	/// </summary>
	public static void resetSelectPeople() {
		foreach (night_work_config item in nightWorkList) {
			item.currentPeople = 0;
			item.selectPeopleList.Clear ();
		}

		foreach (RoleAnimation role in ClubController.singleton.roleList) {
			if (role.roleInfo.attribute.type == RoleType.player) {
				role.isArrangeNightWork = false;
			}
		}

		tonightAddVitality.Clear ();
		tonightAddSpirit.Clear ();

		nightWorkWebCastId = 0;

	}

	public static night_work_config getNightWorkConfig (int id) {
		foreach (night_work_config item in nightWorkList) {
			if (item.id == id) {
				return item;
			}
		}
		return null;
	}

	public static night_work_config getNightWorkConfigByType (workType type) {
		foreach (night_work_config item in nightWorkList) {
			if (item.workType == type) {
				return item;
			}
		}
		return null;
	}



	/// <summary>
	/// 即刻开始舍施
	/// </summary>
	public static void startNightWork (RoleAnimation role, workType work, nightWorkItem selectItem) {

		//为了精英回归
		role.roleInfo.attribute.nightWorkHistory.Add (work);

		//战队模块，根据不同工作种类调用不同的动画方式
		if (selectItem == nightWorkItem.train) {

			//首先让角色不再自动工作
			role.autoWorking = false;
			// Training stops automatic work before seating the role at its training position.
			role.isWorking = false;

			role.setPosition (ClubController.trainPosList[role.roleInfo.attribute.trainPosId].transform, ActionType.sit_work);

			AimsManage.tryDoneAims (7, 1);

		} else if (selectItem == nightWorkItem.webCast) {

			role.setPosition (ClubController.trainPosList[role.roleInfo.attribute.trainPosId].transform, ActionType.sit_work);
			role.checkWebcastIsCrit ();

			AimsManage.tryDoneAims (8, 1);

		} else {

			if (selectItem == nightWorkItem.fitness) {
				//响应设备暴击

				role.checkFitnessIsCrit ();

				AimsManage.tryDoneAims (9, 1);


			} else if (selectItem == nightWorkItem.leisure) {

				role.checkLeisureIsCrit ();

				AimsManage.tryDoneAims (10, 1);

			}

		}

		// This overload raises currentPeople but adds nothing to selectPeopleList, so
		// refreshWorkQueue will not see these roles.
		role.gotoWork (work, default(Vector3), 1);
		role.showBurstEffect (false);

		foreach (night_work_config item in nightWorkList) {
			if (work == item.workType) {
				item.currentPeople++;
				if (work == workType.PoolTable) {
					// Random.Range with ints excludes its upper bound. The second arrival at the
					// pool table gets position 0 or 1; any other arrival gets 2 or 3.
					if (item.currentPeople == 2) {
						role.setPosition (ClubController.poolTablePosList [UnityEngine.Random.Range(0, 2)],ActionType.idle);
					} else {
						role.setPosition (ClubController.poolTablePosList [UnityEngine.Random.Range(2,4)],ActionType.idle);
					}
				} else if (work == workType.TVGame) {
					// Slot index is currentPeople - 1, so each transform list must be at least as
					// long as the facility's occupancy.
					role.setPosition (ClubController.tvgameTransformList [item.currentPeople - 1],ActionType.idle);
				} else if (work == workType.Treadmill) {
					role.setPosition (ClubController.treadmillTransformList [item.currentPeople - 1],ActionType.idle);
				} else if (work == workType.Dumbbell) {
					role.setPosition (ClubController.dumbbellTransformList [item.currentPeople - 1],ActionType.idle);
				} else if (work == workType.Dartboard) {
					role.setPosition (ClubController.dartsTransform,ActionType.idle);
				} else if (work == workType.PunchingBag) {
					role.setPosition (ClubController.boxingTransform,ActionType.idle);
				}
			}
		}

	}

	/// <summary>
	/// 为角色安排休闲活动
	/// </summary>
	/// <param name="role">Role.</param>
	/// <param name="work">Work.</param>
	public static void startNightWork (RoleAnimation role, workType work) {
		// A repeated arrangement is only logged. The role is still re-arranged and gets a second
		// history entry.
		if (role.isArrangeNightWork) {
			Debug.Log ("重复安排晚上的工作");
		}
		role.isArrangeNightWork = true;
		role.beArrangeNightWork = work;

		//为了精英回归
		role.roleInfo.attribute.nightWorkHistory.Add (work);

		// Free and Webcast roles are sent off at once. Facility roles get gotoWork in the loop
		// below, with the facility position and their queue slot.
		if (work == workType.Free) {
			
			role.gotoWork (work, default(Vector3), 1);
		} else if (work == workType.Webcast) {


			// Session length = eachHourTime × webcast_fund_time from the shared config node.
			role.roleInfo.attribute.nightWorkOnceTime =ClubController.eachHourTime * ConfigManage.otherNode["webcast_fund_time"].AsFloat;


			role.checkWebcastIsCrit ();
			role.gotoWork (work, default(Vector3), 1);
			
		} else if (isFitness (work)) {
			// getNightWorkConfigByType returns null when no row maps to this type, and then
			// .consumeTime throws.
			role.roleInfo.attribute.nightWorkOnceTime = getNightWorkConfigByType (work).consumeTime;
			role.checkFitnessIsCrit ();
		} else if (isLeisure (work)) {
			role.roleInfo.attribute.nightWorkOnceTime = getNightWorkConfigByType (work).consumeTime;
			role.checkLeisureIsCrit ();
		}

		// Only facility types match a row, so Free and Webcast roles are not counted here.
		foreach (night_work_config item in nightWorkList) {
			if (work == item.workType) {
				item.currentPeople++;
				item.selectPeopleList.Add (role);
				role.gotoWork (work, getSheshiTransform(work).position, item.currentPeople);
			}
		}

	}

	/// <summary>
	/// Returns a reference point for each facility type, and null for any other type.
	/// </summary>
	public static Transform getSheshiTransform (workType work) {
		Transform sheshiTransform = null;
		if (work == workType.PoolTable) {
			sheshiTransform = ClubController.poolTablePosList [1];
		} else if (work == workType.TVGame) {
			sheshiTransform = ClubController.tvgameTransformList [0];
		} else if (work == workType.Treadmill) {
			sheshiTransform = ClubController.treadmillTransformList [0];
		} else if (work == workType.Dumbbell) {
			sheshiTransform = ClubController.dumbbellTransformList [0];
		} else if (work == workType.Dartboard) {
			sheshiTransform = ClubController.dartsTransform;
		} else if (work == workType.PunchingBag) {
			sheshiTransform = ClubController.boxingTransform;
		}
		return sheshiTransform;	
	}


	/// <summary>
	/// A queue is rebuilt when any member has switched away from its arranged work or has left
	/// roleList. The rebuild keeps members whose current work is still a facility type and
	/// renumbers their slots from 1. Members with workSeq 1 keep their place and are not sent
	/// again.
	/// </summary>
	public static void refreshWorkQueue () {
		foreach (night_work_config item in nightWorkList) {
			List<RoleAnimation> tempList = new List<RoleAnimation>();
			bool change = false;
			foreach (RoleAnimation role in item.selectPeopleList) {
				tempList.Add (role);
				if (role.currentWork != role.beArrangeNightWork || !ClubController.singleton.roleList.Contains(role)) {
					// Roles that left have their night-work state cleared before the queue is
					// rebuilt.
					role.isNightWorking = false;
					change = true;
				}
			}
			if (change) {
				item.currentPeople = 0;
				item.selectPeopleList.Clear ();
				foreach (RoleAnimation role in tempList) {
					if (isSheshi(role.currentWork) && ClubController.singleton.roleList.Contains(role)) {
						item.currentPeople++;
						item.selectPeopleList.Add (role);
						if (role.roleInfo.attribute.workSeq != 1) {
							role.gotoWork (role.currentWork, getSheshiTransform(role.currentWork).position, item.currentPeople);
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Facilities are the union of the fitness and leisure types.
	/// </summary>
	public static bool isSheshi (workType work) {
		if (isFitness(work) || isLeisure (work)) {
			return true;
		}
		return false;
	}

	public static bool isFitness (workType work) {
		// Fitness types are Dumbbell, Treadmill and PunchingBag.
		if (work == workType.Dumbbell || work == workType.Treadmill || work == workType.PunchingBag) {
			return true;
		}
		return false;
	}

	public static bool isLeisure (workType work) {
		// Leisure types are PoolTable, TVGame and Dartboard.
		if (work == workType.PoolTable || work == workType.TVGame || work == workType.Dartboard) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Dumbbell and TVGame are always available. Room 6 (fitness) or room 7 (leisure) at level 1
	/// adds the second type, and at level 4 the third. Other items return an empty list.
	/// </summary>
	public static List<workType> getUnlockNightWorkList (nightWorkItem work) {
		List<workType> workTypeList = new List<workType>();
		if (work == nightWorkItem.fitness) {
			workTypeList.Add (workType.Dumbbell);
			if (RoomManage.getRoomLevel (6) >= 1) {
				workTypeList.Add (workType.Treadmill);
			}
			if (RoomManage.getRoomLevel (6) >= 4) {
				workTypeList.Add (workType.PunchingBag);
			}
		} else if (work == nightWorkItem.leisure) {
			workTypeList.Add (workType.TVGame);
			if (RoomManage.getRoomLevel (7) >= 1) {
				workTypeList.Add (workType.PoolTable);
			}
			if (RoomManage.getRoomLevel (7) >= 4) {
				workTypeList.Add (workType.Dartboard);
			}
		}
		return workTypeList;
	}

	/// <summary>
	/// Training and webcast map straight to a type. For facilities, it picks at random among the
	/// unlocked types with the fewest people. With Dumbbell 2, Treadmill 1 and PunchingBag 1, it
	/// picks Treadmill or PunchingBag.
	/// </summary>
	public static workType randomNightWorkItem (nightWorkItem workItem) {
		if (workItem == nightWorkItem.train) {
			return workType.Free;
		} else if (workItem == nightWorkItem.webCast) {
			return workType.Webcast;
		} else {
			List<workType> workTypeList = getUnlockNightWorkList (workItem);
			Dictionary<workType, int> dict = new Dictionary<workType, int>();
			// The 99 start works because any unlocked type with fewer occupants lowers it.
			int min = 99;
			foreach (workType item in workTypeList) {
				dict.Add (item, 0);
				foreach (night_work_config cfgitem in nightWorkList) {
					if (cfgitem.workType == item) {
						dict [item] = cfgitem.currentPeople;
						if (cfgitem.currentPeople < min) {
							min = cfgitem.currentPeople;
						}
					}
				}
			}

			//获取人数最少的项目们
			List<workType> targetList = new List<workType>();
			foreach (KeyValuePair<workType, int> item in dict) {
				if (item.Value == min) {
					targetList.Add (item.Key);
				}
			}

			// Needs at least one unlocked type. The upper bound of the int Random.Range is
			// exclusive, so every candidate is equally likely.
			return targetList[UnityEngine.Random.Range(0,targetList.Count)];
		}
	}

}
