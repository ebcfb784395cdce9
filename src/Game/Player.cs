/*
 * Works out what the player role gains from training, night work and webcasting. Each action
 * starts from a base value, adds skill bonuses and applies the crit multiplier. It then updates
 * the attribute data or club money and queues delayed pop-ups through roleAnimation coroutines.
 * trainOnce also resets the work timer and sets the next interval.
 */
using UnityEngine;

/// <summary>
/// Returned by attribute.addExp; trainOnce reads isUpLevel to decide whether to queue the level-up
/// pop-up.
/// </summary>
public class TrainResult
{
	public int oldExp;//未加经验前的经验值
	public int oldUpExp = 1;//升级所需要的经验值
	public int addExp;//实际加的经验
	public bool isUpLevel;//是否升级
}

public class Player:BaseRole
{
	public override void initWithData (RoleAnimation ani)
	{
		base.initWithData (ani);
	}

	/// <summary>
	/// Base hourly rate plus 0.5·√Professional, with negative values clamped to 0; for example,
	/// Professional 16 gives base + 2.
	/// </summary>
	public static float eachHourTrainExp {
		get{ 
			int num = ClubController.singleton.Professional;
			if (num < 0) {
				num = 0;
			}
			return ClubController.eachHourTrainExp + 0.5f * Mathf.Pow(num, 0.5f);
		}
	}

	/// <summary>
	/// Same formula as eachHourTrainExp, but uses the opponent's value.
	/// </summary>
	public static float eachHourMatchExp (int enemyProfessional)
	{
		int num = enemyProfessional;
		if (num < 0) {
			num = 0;
		}
		return ClubController.eachHourTrainExp + 0.5f * Mathf.Pow(num, 0.5f);
	}


	/// <summary>
	/// Vitality is checked first, so a config with both gains grants only vitality. In each branch
	/// the flat skill bonus is added before the time multiplier, and crit is applied last.
	/// </summary>
	public override void nightWorkOnce (night_work_config work)
	{
		if (work.vitalityAdd > 0) {

			// 获得体力
			int addValue = Random.Range (work.vitalityAdd_min, work.vitalityAdd_max);
			addValue += Mathf.RoundToInt (SkillManage.getSkillValue (132));// 获得的体力增加

			float timeCoef = 1f + SkillManage.getSkillValue (116, attribute);
			addValue = Mathf.RoundToInt (addValue * timeCoef);
			if (attribute.nightWorkCrit) {
				addValue = Mathf.RoundToInt (addValue * ClubController.burstMultiple);
			}
			showAddVitality (addValue);

			float extraSpirit = SkillManage.getSkillValue (117, attribute);
			if (extraSpirit != 0) {
				// The side gain pops up 0.8s later but is applied at once, with the (int) cast
				// dropping any fraction.
				roleAnimation.StartCoroutine (CommonManage.DelayToInvokeDo (() => {
					showAddSpirit (extraSpirit);
				}, 0.8f));
				attribute.addSpirit ((int)extraSpirit);
			}

			attribute.addVitality (addValue);

			// 总体力额增加成就更新
			if (!NightWorkManage.tonightAddVitality.Contains (attribute)) {
				NightWorkManage.tonightAddVitality.Add (attribute);
				AimsManage.tryDoneAims (27, 1);
			}
		
		} else if (work.spiritAdd > 0) {

			// 获得士气
			int addValue = Random.Range (work.spiritAdd_min, work.spiritAdd_max);
			addValue += Mathf.RoundToInt (SkillManage.getSkillValue (133));// 获得的士气增加

			float timeCoef = 1f + SkillManage.getSkillValue (118, attribute);
			addValue = Mathf.RoundToInt (addValue * timeCoef);
			if (attribute.nightWorkCrit) {
				addValue = Mathf.RoundToInt (addValue * ClubController.burstMultiple);
			}
			showAddSpirit (addValue);

			float extraVitality = SkillManage.getSkillValue (119, attribute);
			if (extraVitality != 0) {
				roleAnimation.StartCoroutine (CommonManage.DelayToInvokeDo (() => {
					showAddVitality (extraVitality);
				}, 0.8f));
				attribute.addVitality ((int)extraVitality);
			}

			attribute.addSpirit (addValue);

			// 总士气额增加成就更新
			if (!NightWorkManage.tonightAddSpirit.Contains (attribute)) {
				NightWorkManage.tonightAddSpirit.Add (attribute);
				AimsManage.tryDoneAims (28, 1);
			}
		}
	}

	public override void webCastOnce ()
	{
		float baseFund = NightWorkManage.getWebcastConfig (attribute.webcastId).baseFund;// 基础主播基金
		// For example, popularity 1000 and baseFund 1 give 100^0.68 ≈ 22.9, which rounds to 23.
		int addMoney = Mathf.RoundToInt (Mathf.Pow (attribute.popularity * baseFund * 0.1f, 0.68f));
		if (attribute.nightWorkCrit) {
			addMoney = Mathf.RoundToInt (addMoney * ClubController.burstMultiple);
		}
		clubController.addMoney (addMoney);
		showAddMoney (addMoney);
	}

	public override TrainResult trainOnce (float nextTrainTime = 0)
	{
		// 1.获得训练经验计算
		int add_Exp = Mathf.RoundToInt (attribute.workTime / ClubController.eachHourTime * eachHourTrainExp);
		// The (int) cast truncates here, while the later steps round.
		add_Exp = (int)(add_Exp * (1 + SkillManage.getSkillValue (1) + SkillManage.getSkillValue (100, attribute)));// 玩家训练经验增加技能
		if (attribute.workCrit) {
			add_Exp = Mathf.RoundToInt (add_Exp * ClubController.burstMultiple);
		}

		if (!clubController.isStaffWorkTime ()) {
			//非工作时间训练时加成训练经验增加技能
			float non_Staff_Worktime_ExpCoef = SkillManage.getSkillValue (120, attribute);// 玩家非工作时间训练经验增长系数
			add_Exp = Mathf.RoundToInt (add_Exp * (1.0f + non_Staff_Worktime_ExpCoef));
		}

		// 2.经验增加，UI更新
		TrainResult result = attribute.addExp (add_Exp, addExpReason.Free);
		if (attribute.workCrit) {
			// On a crit the gain is shown as two halves 0.5s apart; integer division drops the
			// remainder of an odd total. The level-up waits 1.5s so it appears after both halves.
			showAddTrainExp (add_Exp / 2, 1);
			roleAnimation.StartCoroutine (CommonManage.DelayToInvokeDo (() => {
				showAddTrainExp (add_Exp / 2, 2);
			}, 0.5f));
			if (result.isUpLevel) {
				roleAnimation.StartCoroutine (CommonManage.DelayToInvokeDo (() => {
					showLevelUp ();
				}, 1.5f));
			}
		} else {
			showAddTrainExp (add_Exp);
			if (result.isUpLevel) {
				roleAnimation.StartCoroutine (CommonManage.DelayToInvokeDo (() => {
					showLevelUp ();
				}, 1.0f));
			}
		}

		// 3.如果未指定下次训练时间，则随机计算训练时间
		if (nextTrainTime == 0) {
			nextTrainTime = ClubController.randomTrainTime ();
		}
		attribute.workTime = 0f;
		attribute.workOnceTime = nextTrainTime;

		// 4.如果该小时是工作时间，则触发训练次数习惯
		if (clubController.isStaffWorkTime ()) {
			HabitManage.triggerHabitAction (8, attribute);//训练次数
			TipsManage.checkHabitEvent ();
		}

		return result;
	}
}
