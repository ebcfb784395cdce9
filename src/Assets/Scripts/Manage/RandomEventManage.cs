/*
 * Runs a queue of one-off random events for players: during the day on a player who qualifies, or
 * at night on a top-talent player, and it also sets the night event's time. Ids come from
 * randomEventList first, then from cancelled events in randomEventCancelList, and when both are
 * empty every configured id is queued again. Callers peek with getCurrentRandomEventId() to check
 * the event's player_role positions and remove it with isDelete true only once a role qualifies.
 * ClubController's randomEventTime.status drives the night tip: setEventList shows it when status
 * is 1, showNightRandomEvent sets 2 and hideNightRandomEventTips sets 0.
 */
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using System;

[Serializable]
public class timeEvent {
	public int hour = 0;
	public int minute = 0;
	public int status = 0;

	public timeEvent () {
	}

	/// <summary>
	/// Carries whole hours out of the minutes: 21:30 plus 40 gives 70 minutes, so 22:10.
	/// </summary>
	public void addMinute (int addMinute) {
		this.minute += addMinute;
		this.hour += this.minute / 60;
		this.minute = this.minute % 60;
	}


}

public static class RandomEventManage {

	public static List<int> randomEventList = new List<int> ();
	public static List<int> randomEventCancelList = new List<int> ();
	public static Dictionary<int, JSONNode> randomEventConfig = new Dictionary<int, JSONNode> ();
	public static int currentEventId = 0;
	public static bool isTrggerRandomEventToday = false;
	private static RoleAnimation role;

	static RandomEventManage () {
		for (int i = 0; i < ConfigManage.Data ["random_event"].Count; i++) {
			JSONNode node = ConfigManage.Data ["random_event"] [i];
			randomEventConfig.Add (node ["random_event_id"].AsInt, node);
		}
	}

	public static List<int> createEventList() {
		randomEventList.Clear ();
		foreach (JSONNode node in randomEventConfig.Values) {
			randomEventList.Add (node ["random_event_id"].AsInt);
		}
		return randomEventList;
	}

	public static List<int> createEventCancelList() {
		randomEventCancelList.Clear ();
		return randomEventCancelList;
	}

	public static void setEventList(List<int> _list, List<int> _listCancel) {
		randomEventList = _list;
		randomEventCancelList = _listCancel;

		if (ClubController.singleton.randomEventTime.status == 1) {
			showNightRandomEventTips ();
		}
	}

	public static JSONNode getRandomEventNode (int id) {
		return randomEventConfig [id];
	}

	public static void triggerRandomEvent (RoleAnimation _role) {
		// At most one daytime event per day, none while the cooldown runs, and only when the time
		// is from 10 to 16 inclusive.
		if (isTrggerRandomEventToday) {
			return;
		}
		if (ClubController.singleton.randomEventDayCD > 0) {
			return;
		}
		if (ClubController.singleton.time >= 10 && ClubController.singleton.time <= 16) {
			
		} else {
			return;
		}

		int Id = getCurrentRandomEventId ();
		JSONNode node = getJsonNode (Id);
		List<int> jobIdList = CommonManage.splitStringToList (node ["player_role"].ToString ());
		if (!jobIdList.Contains(_role.roleInfo.attribute.battlePosKey)) {
			return;
		}

		role = _role;

		// The same id that was peeked above, now removed from its list.
		currentEventId = getCurrentRandomEventId (true);
		isTrggerRandomEventToday = true;
		// Stores CD_time + 1 in randomEventDayCD, and any positive value blocks the next trigger.
		ClubController.singleton.randomEventDayCD = node ["CD_time"].AsInt + 1;

		//角色原地停下
		role.startRandomEventAnimation ();
	}

	/// <summary>
	/// 获取事件
	/// </summary>
	public static int getCurrentRandomEventId (bool isDelete = false) {
		int id = 0;

		if (randomEventList.Count > 0) {
			id = randomEventList [0];
			if (isDelete) {
				randomEventList.RemoveAt (0);
			}
		} else if (randomEventCancelList.Count > 0) {
			id = randomEventCancelList [0];
			if (isDelete) {
				randomEventCancelList.RemoveAt (0);
			}
		} else {
			// With both lists empty, every configured id is queued again.
			foreach (JSONNode node in randomEventConfig.Values) {
				randomEventList.Add (node ["random_event_id"].AsInt);
			}
			id = randomEventList [0];
			if (isDelete) {
				randomEventList.RemoveAt (0);
			}
		}

		return id;
	}

	public static bool isHaveRandomEvent() {
		// Only the main list counts; cancelled events waiting for a retry are ignored here.
		return randomEventList.Count > 0;
	}

	public static void showRandomEvent (RoleAnimation _role) {
		GameObject go = UIController.singleton.showNode (UI_NODE.UI_RandomEvent);
		// Uses the role stored by triggerRandomEvent, not the argument.
		go.GetComponent<UI_RandomEvent> ().initData (role, currentEventId);
	}

	public static JSONNode getJsonNode( int id) {
		return randomEventConfig [id];
	}

	public static void cancelRandomEvent () {
		// Cancelled ids come up again only after the main list is empty.
		randomEventCancelList.Add (currentEventId);
		currentEventId = 0;
	}

	public static timeEvent createTimeEvent () {
		timeEvent te = new timeEvent ();
		te.hour = 21;
		te.minute = 30;
		te.status = 0;
		// Range(0, 7) on ints yields 0 to 6, so the start falls in 10-minute steps from 21:30 to
		// 22:30.
		int addMinute = UnityEngine.Random.Range (0, 7) * 10;
		te.addMinute (addMinute);
		return te;
	}

	public static void updateNightRandomEvent () {
		// The icon appears 0.5 to 1.5 game hours after this call and is hidden 3.5 game hours
		// after it.
		float delay = UnityEngine.Random.Range (0.5f, 1.5f) * ClubController.eachHourTime;
		ClubController.singleton.StartCoroutine (CommonManage.DelayToInvokeDo (new Action (() => {
			UIController.singleton.uimenu.iconRandomEvent.receiveNewRandomEvent ();
		}), delay));
		ClubController.singleton.StartCoroutine (CommonManage.DelayToInvokeDo (new Action (() => {
			UIController.singleton.uimenu.iconRandomEvent.gameObject.SetActive (false);
		}), 3.5f * ClubController.eachHourTime));
	}

	public static void showNightRandomEventTips () {
		UIController.singleton.uimenu.iconRandomEvent.receiveNewRandomEvent ();
	}

	public static void hideNightRandomEventTips () {
		ClubController.singleton.randomEventTime.status = 0;
		UIController.singleton.uimenu.iconRandomEvent.gameObject.SetActive (false);
	}

	public static void showNightRandomEvent () {
		ClubController.singleton.randomEventTime.status = 2;
		int Id = getCurrentRandomEventId ();
		JSONNode node = getJsonNode (Id);
		List<int> jobIdList = CommonManage.splitStringToList (node ["player_role"].ToString ());

		//每个位置天赋最高的选手
		Dictionary<string, int> talentDict = new Dictionary<string, int> ();
		Dictionary<string, RoleAnimation> roleDict = new Dictionary<string, RoleAnimation> ();
		talentDict.Add ("TOP", 0);
		talentDict.Add ("JUN", 0);
		talentDict.Add ("MID", 0);
		talentDict.Add ("ADC", 0);
		talentDict.Add ("SUP", 0);
		roleDict.Add ("TOP", null);
		roleDict.Add ("JUN", null);
		roleDict.Add ("MID", null);
		roleDict.Add ("ADC", null);
		roleDict.Add ("SUP", null);
		foreach (RoleAnimation item in ClubController.singleton.roleList) {
			RoleAttribute attribute = item.roleInfo.attribute;
			// The comparison is strictly greater, so the first player met wins a tie and a talent
			// of 0 is never chosen; battlePosId must be one of the five keys.
			if (attribute.type == RoleType.player && attribute.talentLevel > talentDict [attribute.battlePosId]) {
				talentDict [attribute.battlePosId] = attribute.talentLevel;
				roleDict [attribute.battlePosId] = item;
			}
		}

		List<RoleAnimation> candidateList = new List<RoleAnimation> ();
		foreach (RoleAnimation item in roleDict.Values) {
			if (item != null && item.roleInfo.attribute.type == RoleType.player && jobIdList.Contains (item.roleInfo.attribute.battlePosKey)) {
				candidateList.Add (item);
			}
		}
		// Returns without consuming the event id, though status is already 2.
		if (candidateList.Count == 0) {
			return;
		}

		RoleAnimation targetRole = candidateList [UnityEngine.Random.Range (0, candidateList.Count)];
		currentEventId = getCurrentRandomEventId (true);
		GameObject go = UIController.singleton.showNode (UI_NODE.UI_RandomEvent);
		go.GetComponent<UI_RandomEvent> ().initData (targetRole, currentEventId);
	}
}
