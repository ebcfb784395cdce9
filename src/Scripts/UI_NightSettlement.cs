/*
 * Settles the night shift for every player role and shows each of them as a row in a two-column
 * grid. Start first sorts players into fitness, leisure and webcast lists by their current work.
 * It then calls endNightWorkEffect, which clears the facility animations and sends roles to sleep
 * or away. The static endNightWork applies one player's rewards: training exp for free time, money
 * for webcasts, or vitality or spirit plus equipment wear for configured activities. On close, the
 * three lists are handed to the habit triggers.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using LitJson;
using System;

public class UI_NightSettlement : UI_Base {

	public Button closeButton;
	public GameObject scrollView;
	public GameObject player_prefab;

	/// <summary>
	/// Guards onClose; while it is false, closing does nothing.
	/// </summary>
	bool canClose;

	/// <summary>
	/// Filled by showNightWorkList and read by checkEvent on close. Free players, and activities
	/// whose config type is neither 1 nor 2, go into none of these lists.
	/// </summary>
	List<RoleAttribute> fitnessList = new List<RoleAttribute>();
	List<RoleAttribute> leisureList = new List<RoleAttribute>();
	List<RoleAttribute> webcastList = new List<RoleAttribute>();

	public override void Start () {
		base.Start ();
		showGrayFloor (0);
		// Runs before endNightWorkEffect, so each role's currentWork is read before gotoWork is
		// called on it.
		showNightWorkList ();
		endNightWorkEffect ();
		// Moving the top bar to the last sibling makes it draw above this panel.
		uiController.uitop.transform.SetAsLastSibling ();

		closeButton.GetComponent<CanvasGroup> ().alpha = 0;
	}

	void showNightWorkList(){
		// j counts only player rows, so staff roles leave no gaps in the grid.
		int j = 0;
		foreach (RoleAnimation roleAnimating in clubController.roleList) {
			if (roleAnimating.roleInfo.attribute.type == RoleType.player) {
				if (roleAnimating.currentWork == workType.Webcast) {
					webcastList.Add (roleAnimating.roleInfo.attribute);
				} else if (roleAnimating.currentWork == workType.Free) {

				} else {
					night_work_config config = NightWorkManage.getNightWorkConfigByType (roleAnimating.currentWork);
					if (config.type == 1) {
						fitnessList.Add (roleAnimating.roleInfo.attribute);
					} else if (config.type == 2) {
						leisureList.Add (roleAnimating.roleInfo.attribute);
					}
				}
				GameObject o = Instantiate (player_prefab);
				o.GetComponent<list_night2> ().initWithData (roleAnimating);
				// Two columns 660 apart, with rows 97 apart going down from y 216. For example, j
				// = 3 gives x = -330 + 660 = 330 and y = 216 - 97 = 119.
				o.transform.localPosition = new Vector3 (-330 + j % 2 * 660, 216 - 97 * (j / 2), 0);
				o.transform.SetParent (scrollView.transform, false);
				j++;
			}
		}
	}

	/// <summary>
	/// Applies endNightWork to each player role and skips all other roles.
	/// </summary>
	public static void showNightWorkEffect(){
		foreach (RoleAnimation roleAnimating in ClubController.singleton.roleList) {
			if (roleAnimating.roleInfo.attribute.type == RoleType.player) {
				endNightWork (roleAnimating);
			}
		}
	}

	public static void endNightWorkEffect(){
		// Each facility animation object may be absent, so it is checked before track 0 is cleared
		// with a 0.2 second mix.
		if (ClubController.sandbagsObject) {
			ClubController.sandbagsObject.AnimationState.SetEmptyAnimation (0, 0.2f);
		}
		if (ClubController.dartsObject) {
			ClubController.dartsObject.AnimationState.SetEmptyAnimation (0, 0.2f);
		}

		foreach (RoleAnimation roleAnimation in ClubController.singleton.roleList) {
			if (roleAnimation.roleInfo.attribute.type == RoleType.player) {
				roleAnimation.isNightWorking = false;
				roleAnimation.gotoWork (workType.Sleep, new Vector3 (), 1);

				// Skill 141 grants every player exp scaled from one hour of training. For example,
				// a value of 0.5 with eachHourTrainExp 20 rounds to 10 exp.
				float value = SkillManage.getSkillValue (141);
				if (value > 0) {
					float exp = Player.eachHourTrainExp * value;
					Debug.Log ("技能141 增加经验值:" + exp);
					roleAnimation.roleInfo.attribute.addExp (Mathf.RoundToInt(exp), addExpReason.Skill_141);
				}
			}else{
				// Non-player roles go to the leave state instead of sleeping.
				roleAnimation.gotoWork(workType.leave, new Vector3(), 1);
			}
			// Progress bars are hidden for every role, players or not.
			roleAnimation.setWorkProgressVisible (false);
		}
	}

	/// <summary>
	/// Rewards one role for its current night work. A config whose type is neither 1 nor 2 gives
	/// nothing.
	/// </summary>
	public static void endNightWork(RoleAnimation role){
		RoleAttribute attribute = role.roleInfo.attribute;
		role.showBurstEffect (false);
		if (role.currentWork == workType.Free) {
			// Free time is worth six hours of training exp, raised by skill 82. For example,
			// eachHourTrainExp 10 and a skill value of 0.25 give 60, then 75.
			int exp = Mathf.RoundToInt (6*Player.eachHourTrainExp);
			//技能82 自由训练经验
			exp = Mathf.RoundToInt(exp*(1 + SkillManage.getSkillValue(82, attribute)));
			role.roleInfo.showAddTrainExp (exp, 0);
			role.roleInfo.attribute.addExp (exp, addExpReason.Free);
		} else if (role.currentWork == workType.Webcast) {
			night_work_webcast config = NightWorkManage.getWebcastByRoleAttribute (attribute);

			//主播收入=base_fund×(粉丝数×0.2)^0.48
			int income = Mathf.RoundToInt (config.baseFund * Mathf.Pow (ClubController.singleton.Fans * 0.2f, 0.48f));
			//技能2 直播收入
			income = Mathf.RoundToInt(income*(1 + SkillManage.getSkillValue(2) + SkillManage.getSkillValue(104, attribute)));
			// A crit doubles the income after the skill bonuses have been applied.
			if (attribute.nightWorkCrit) {
				income *= 2;
			}

			ClubController.singleton.addMoney (income);
		} else {
			night_work_config config = NightWorkManage.getNightWorkConfigByType (role.currentWork);
			if (config.type == 1) {
				int vitalityAdd = config.vitalityAdd;
				float reduceDamage = NightWorkManage.getActivityEquipmentEnduranceDamage (NightWorkManage.getActivityEquipmentEndurance(config.id));
				//技能64 获得体力及属性基础
				float att = SkillManage.getSkillValue(64, attribute);
				// Each fitness activity id adds its own skills on top of skill 64. Ids outside 1
				// to 3 use skill 64 alone.
				switch (config.id) {
				case 1:
					att += SkillManage.getSkillValue (11);
					att += SkillManage.getSkillValue (65, attribute);
					break;
				case 2:
					att += SkillManage.getSkillValue (13);
					att += SkillManage.getSkillValue (66, attribute);
					break;
				case 3:
					att += SkillManage.getSkillValue (67, attribute);
					break;
				}
				// For example, a base of 20 with reduceDamage and att summing to 0.5 gives
				// round(20 × 1.5) = 30.
				vitalityAdd = Mathf.RoundToInt (vitalityAdd * (1+reduceDamage+att));
				role.roleInfo.attribute.addVitality (vitalityAdd, 0);

				// Equipment wears only for configured activities, never for free time or webcasts.
				reduceEndurance (config.id, role.roleInfo.attribute);

			} else if (config.type == 2) {
				int spiritAdd = config.spiritAdd;
				float reduceDamage = NightWorkManage.getActivityEquipmentEnduranceDamage (NightWorkManage.getActivityEquipmentEndurance(config.id));
				float att = SkillManage.getSkillValue (72, attribute);
				// Leisure follows the fitness pattern, with skill 72 as the base and activity ids
				// 4 to 6.
				switch (config.id) {
				case 4:
					att += SkillManage.getSkillValue (16);
					att += SkillManage.getSkillValue (73, attribute);
					break;
				case 5:
					att += SkillManage.getSkillValue (18);
					att += SkillManage.getSkillValue (74, attribute);
					break;
				case 6:
					att += SkillManage.getSkillValue (75, attribute);
					break;
				}
				spiritAdd = Mathf.RoundToInt (spiritAdd * (1+reduceDamage+att));
				role.roleInfo.attribute.addSpirit (spiritAdd, 0);

				reduceEndurance (config.id, role.roleInfo.attribute);
			}
		}
	}

	public static void reduceEndurance(int activityId, RoleAttribute attribute){
		// The config value holds a minimum and a maximum joined by '-'. The int form of
		// Random.Range excludes its upper bound, hence the +1, so "2-4" yields 2, 3 or 4.
		string[] str = ConfigManage.otherNode ["facilities_durability_reduce"].ToString ().Split ('-');
		int value = UnityEngine.Random.Range (int.Parse (str [0]), int.Parse (str [1]) + 1);
		//技能61 减少装备耐久度
		value += (int)SkillManage.getSkillValue (61, attribute);
		NightWorkManage.reduceActivityEquipmentEndurance (activityId, value);
	}

	public void onClose(){
		if (!canClose) {
			return;
		}

		DestroyUI ();
		checkEvent();
		touchController.cameraMoveUp ();
	}

	void checkEvent(){
		// Habit actions 6, 7 and 10 receive the fitness, leisure and webcast players in turn. The
		// tips check runs after all three.
		HabitManage.triggerHabitAction (6, fitnessList);
		HabitManage.triggerHabitAction (7, leisureList);
		HabitManage.triggerHabitAction (10, webcastList);

		TipsManage.checkHabitEvent ();
	}
}
