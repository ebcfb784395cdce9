/*
 * Builds one battle player's list of tactics from its attribute tactic IDs and config nodes, then
 * serves the combat code's queries about those tactics. The constructor parses each tactic's
 * underscore-separated numbers, and initSkillValue sums the unconditional bonuses into the public
 * underscore fields. getFloatValue and getBoolValue read those fields by reflection and add
 * conditional bonuses that depend on live battle state, including tactics held by other living
 * heroes through checkAroundHeroSkill. update advances the timers for periodic tactics once per
 * frame. The event methods (triggerDodge, perceiveGank, heroRevive, critHit, hitHero, killHero)
 * set flags, add buffs or record kills when the matching battle event happens.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Globalization;

[System.Serializable]
public class TacticSkill
{
	/// <summary>
	/// Owner of these tactics; set once in the constructor and used by every query for blood,
	/// level, position, team and KDA.
	/// </summary>
	private BattlePlayer player;
	/// <summary>
	/// One BattleSkill per positive tactic ID, in the order of player.attribute.tacticsList; a
	/// repeated ID gives repeated entries, and each one is applied separately.
	/// </summary>
	private List<BattleSkill> skillList = new List<BattleSkill>();
	public List<int> vvv_tacticsList;
	/// <summary>
	/// The methods taking target or beTarget parameters read those parameters, which hide these two
	/// fields; nothing in this class reads the fields themselves.
	/// </summary>
	public BattlePlayer target;
	public BattlePlayer beTarget;
	
	/// <summary>
	/// Seconds accumulated since each periodic tactic last fired; update adds Time.deltaTime every
	/// frame whether or not the tactic is owned.
	/// </summary>
	private float skill7_Time  = 0f;
	private float skill24_Time = 0f;
	private float skill76_Time = 0f;
	/// <summary>
	/// Firing periods taken from p1 of tactics 7, 24 and 76; they stay 0 when the tactic is absent,
	/// and checkSkillTime never fires a timer whose period is 0.
	/// </summary>
	private float skill7_Intval = 0f;
	private float skill24_Intval = 0f;
	private float skill76_Intval = 0f;
	/// <summary>
	/// battlePosId values of distinct heroes killed while holding tactic 77; the count, not the
	/// kill total, scales the crit bonus.
	/// </summary>
	private List<string> skill77_killList = new List<string>();


	//技能属性	
	public float _heroDamageRate = 0f;
	/// <summary>
	/// These underscore fields are looked up by reflection as "_" plus a SkillValueType name, so
	/// renaming one without its enum member makes getFloatValue or getBoolValue throw for that
	/// type.
	/// </summary>
	public float _heroBearDamageRate = 0f;
	public float _monsterDamageRate = 0f;
	public float _monsterBearDamageRate = 0f;
	public float _dragonDamageRate = 0f;
	public float _minionDamageRate = 0f;
	public float _structureDamageRate = 0f;
	public float _structureBearDamageRate = 0f;
	public float _heroCritRate = 0f;
	public float _heroCritDamageRate = 0f;
	public float _heroDodgeRate = 0f;
	public float _gankBePerceiveRate = 0f;
	public float _perceiveRate = 0f;
	public float _pokeRate = 0f;
	public float _pokeHitRate = 0f;
	public float _pokeDamageRate = 0f;
	public float _pokeBearDamageRate = 0f;
	public float _attackSpeedRate = 0f;
	public float _moveSpeedRate = 0f;
	public float _hitRate = 0f;
	public float _soldierMomeyRate = 0f;
	public float	_monsterMomeyRate = 0f;
	public float	_heroMomeyRate = 0f;
	public float _jingyaTimeRate = 0f;
	public float _bloodSuckRate = 0f;
	/// <summary>
	/// Flags set to true here by tactics or events; this class never sets them back to false.
	/// </summary>
	public bool _pokeCanCrit = false;
	public bool _secondEquipment = false;
	public bool _nextSureDodge = false;
	public bool _nextSureCrit = false;
	public bool _critSureHit = false;

	/// <summary>
	/// These three default to true; tactic 10 clears _canDodge, and tactic 49 clears _canCrit and
	/// _canBeCrit.
	/// </summary>
	public bool _canCrit = true;
	public bool _canBeCrit = true;
	public bool _canDodge = true;
	/// <summary>
	/// Recomputed on every getBoolValue call rather than kept between calls.
	/// </summary>
	public bool _certainHit = false;

	/// <summary>
	/// player.attribute.tacticsList has to be filled before construction, because initSkillList
	/// reads it right away.
	/// </summary>
	public TacticSkill (BattlePlayer _player)
	{
		player = _player;
		initSkillList();
	}

	/// <summary>
	/// Meant to be called once per frame; a timer keeps no remainder when it fires, so with a
	/// 5-second period and 5.02 seconds accumulated, the extra 0.02 is dropped.
	/// </summary>
	public void update()
	{
		skill7_Time += Time.deltaTime;
		skill24_Time += Time.deltaTime;
		skill76_Time += Time.deltaTime;
		checkSkillTime();
	}

	private void initSkillList()
	{
		// Plain reference assignment, so vvv_tacticsList and player.attribute.tacticsList are the
		// same list object.
		vvv_tacticsList = player.attribute.tacticsList;
		foreach (int tacticID in player.attribute.tacticsList)
		{
			// IDs of zero or below are skipped and get no BattleSkill.
			if (tacticID <= 0)
			{
				continue;
			}
			LitJson.JSONNode node = TacticManage.getTacticNode(tacticID);
			BattleSkill battleSkill = new BattleSkill();
			battleSkill.id = tacticID;
			// A value such as "0.1_0.25" splits into "0.1" and "0.25", and each piece is added to
			// pList in order; any piece that is not a number makes float.Parse throw
			// FormatException.
			string[] arrayTemp = node["tactic_ability_s"].ToString().Split('_');
			foreach(string pValue in arrayTemp){
				// Invariant culture makes "0.1" parse the same on machines whose locale uses a
				// comma as the decimal separator.
				battleSkill.pList.Add(float.Parse(pValue, CultureInfo.InvariantCulture));
			}
			skillList.Add(battleSkill);
		}
		initSkillValue();
	}

	/// <summary>
	/// Adds unconditional bonuses on top of the current field values, so a second call applies
	/// every bonus again; the constructor already calls it once through initSkillList.
	/// </summary>
	public void initSkillValue()
	{
		foreach (BattleSkill skill in skillList)
		{
			switch (skill.id)
			{
				case 1: //近身斗殴
				case 11: //赏金猎人
				case 22: //吹响反攻号角
					// Several IDs share one field and stack: owning tactics 1 and 11 with p1 of
					// 0.1 and 0.05 leaves _heroDamageRate at 0.15.
					_heroDamageRate += skill.p1;
					break;
				case 2: //不屈意志
				case 12: //全甲
				case 23: //擎天之柱
					_heroBearDamageRate += skill.p1;
					break;
				case 3: //夜之魔王
				case 13: //闪电迅捷
				case 29: //独孤求败
					_heroCritRate += skill.p1;
					break;
				case 4: //灵魂之力
				case 14: //怪力
				case 30: //孤注一掷
					_heroDodgeRate += skill.p1;
					break;
				case 5: //浑水摸鱼
					_gankBePerceiveRate += skill.p1;
					break;
				case 6: //刀枪不入
					_heroDamageRate += skill.p1;
					_heroBearDamageRate += skill.p1;
					break;
				case 7: //急救
					// Tactic 7 both arms the periodic heal timer and gives a flat damage bonus.
					skill7_Intval = skill.p1;
					_heroDamageRate += skill.p2;
					break;
				case 8: //直拳
					_pokeRate += skill.p1;
					break;
				case 10: //比赛开始
					_attackSpeedRate += skill.p1;
					_heroCritRate += skill.p2;
					// Tactic 10 turns dodging off completely in exchange for attack speed and
					// crit.
					_canDodge = false;
					break;
				case 17: //征召
					// Tactics 17 and 77 have no static part here; their bonuses are added only in
					// getFloatValue.
					break;
				case 18: //剑盾
				case 19: //不朽长矛
				case 20: //秘银护甲
					_secondEquipment = true;
					_heroDamageRate += skill.p1;
					break;
				case 21: //弓箭
					_pokeDamageRate += skill.p1;
					_pokeHitRate += skill.p2;
					break;
				case 24: //缴械
					skill24_Intval = skill.p1;
					break;
				case 27: //大杀特杀
					_critSureHit = true;
					break;
				case 32: //独孤求败
					_heroCritRate += skill.p1;
					_heroCritDamageRate += skill.p2;
					break;
				case 35: //兵临城下
					_monsterDamageRate += skill.p1;
					_monsterBearDamageRate += skill.p2;
					break;
				case 37: //追逐光芒
					_moveSpeedRate += skill.p1;
					break;
				case 38: //手眼通天
					_perceiveRate += skill.p1;
					break;
				case 40: //屠龙者
					_dragonDamageRate += skill.p1;
					break;
				case 41: //棋子
					_heroCritRate += skill.p1;
					_attackSpeedRate += skill.p2;
					_hitRate += skill.p3;
					break;
				case 42: //坚不可摧
					_structureDamageRate += skill.p1;
					break;
				case 49: //你负责吸引他的注意
					_canCrit = false;
					_canBeCrit = false;
					break;
				case 46: //一路顺风
					_jingyaTimeRate += skill.p1;
					break;
				case 54: //连续出拳
					_heroCritRate += skill.p1;
					_pokeCanCrit = true;
					break;
				case 66: //嗜血者
					// Subtracted, so tactic 66 lowers hero damage while raising life steal.
					_heroDamageRate -= skill.p1;
					_bloodSuckRate += skill.p2;
					break;
				case 76: //上层建筑
					skill76_Intval = skill.p1;
					break;
				case 78: //扬善惩恶
					_pokeBearDamageRate += skill.p1;
					break;
				case 77: //收集奇骏
					break;
			}
		}
	}

	/// <summary>
	/// Starts from the static field named "_" plus type (heroDamageRate reads _heroDamageRate),
	/// adds each owned tactic's conditional bonus for that type, then adds bonuses from other
	/// heroes' tactics. The result is a sum of rates and is not clamped.
	/// </summary>
	public float getFloatValue(SkillValueType type, BattlePlayer target = null, BattlePlayer beTarget = null)
	{
		// The field value is turned into a string and parsed back to float; a type with no
		// matching public field makes GetField return null, and the call then throws.
		float finalValue = float.Parse( this.GetType().GetField("_" + type.ToString()).GetValue(this).ToString() );
		foreach (BattleSkill skill in skillList)
		{
			switch (skill.id)
			{
				case 9: //以弱胜强
					// Tactic 9 applies only against a hero in retreat status; its p1 goes to
					// hitRate and its p2 to heroDamageRate.
					if (target != null && target.isHero() && target.isInRetreatStatus())
					{
						if (type == SkillValueType.hitRate)
						{
							finalValue += skill.p1;
						}
						else if (type == SkillValueType.heroDamageRate)
						{
							finalValue += skill.p2;
						}
					}
					break;
				case 15: //速战速决
					// Active only when the global push strategy equals 3.
					if (BattleManage.singleton.pushStrategy == 3)
					{
						if (type == SkillValueType.attackSpeedRate)
						{
							finalValue += skill.p1;
						}
						else if (type == SkillValueType.heroDodgeRate)
						{
							finalValue += skill.p2;
						}
					}
					break;
				case 16: //逃跑计划
					if (type == SkillValueType.heroDodgeRate && player.isInRetreatStatus())
					{
						finalValue += skill.p1;
					}
					break;
				case 17: //招募新兵
					if (BattleManage.singleton.supportStrategy == 3 && type == SkillValueType.soldierMomeyRate)
					{
						finalValue += skill.p1;
					}
					break;
				case 25: //偷中向导
					if (BattleManage.singleton.supportStrategy == 1 && target != null && target.isHero() && target.isInJingYaStatus() && type == SkillValueType.heroDamageRate)
					{
						finalValue += skill.p1;
					}
					break;
				case 26: //趁胜追击
					// Triggers while the target's remaining blood fraction is below p1; for
					// example, 300 of 1000 blood is 0.3, which is below a p1 of 0.4.
					if (target != null && target.isHero() && target.blood / target.bloodInit < skill.p1)
					{
						if (type == SkillValueType.heroCritRate)
						{
							finalValue += skill.p2;
						}
						else if (type == SkillValueType.hitRate)
						{
							finalValue += skill.p3;
						}
					}
					break;
				case 31: //伏击
					if (target != null && target.isHero() && target.isNotInFriendHeroView(BattleManage.nearby_range))
					{
						if (type == SkillValueType.heroCritRate)
						{
							finalValue += skill.p1;
						}
						else if (type == SkillValueType.hitRate)
						{
							finalValue += skill.p2;
						}
					}
					break;
				case 33: //一鼓作气
					if (target != null && target.isHero() && target.blood > player.blood && type == SkillValueType.heroDamageRate)
					{
						finalValue += skill.p1;
					}
					break;
				case 34: //铁窗泪
					// Requires mutual targeting: each hero has the other as attackTarget.
					if (target != null && target.isHero() && target.attackTarget == player && player.attackTarget == target)
					{
						if (type == SkillValueType.heroDamageRate)
						{
							finalValue += skill.p1;
						}
						else if (type == SkillValueType.heroBearDamageRate)
						{
							finalValue += skill.p2;
						}
						else if (type == SkillValueType.hitRate)
						{
							finalValue += skill.p3;
						}
					}
					break;
				case 36: //抗压
					if (beTarget != null && beTarget.isHero() && type == SkillValueType.heroBearDamageRate && player.isNearByFriendTower())
					{
						BattleTools.debugLog(player.gameObject.name + " 技能36 抗压 来自" + beTarget.gameObject.name + "的伤害 heroBearDamageRate " + skill.p1, logType.BattleTacticSkill );
						finalValue += skill.p1;
					}
					break;
				case 39: //机不可失
					if (target != null && target.isHero() && type == SkillValueType.heroDamageRate)
					{
						// Scales with the owner's level above 1: level 1 adds nothing, and level 6
						// with p1 0.02 adds 0.1.
						finalValue += skill.p1 * (player.level - 1);
					}
					break;
				case 43: //风卷残云
					if (target != null && target.isHero() && player.blood / player.bloodInit > skill.p1)
					{
						if (type == SkillValueType.heroDamageRate)
						{
							finalValue += skill.p2;
						}
						else if (type == SkillValueType.heroCritRate)
						{
							finalValue += skill.p3;
						}
					}
					break;
				case 48: //绝境逢生
					if (player.blood / player.bloodInit < skill.p1)
					{
						if (type == SkillValueType.heroDodgeRate)
						{
							finalValue += skill.p2;
						}
						else if (type == SkillValueType.heroDamageRate)
						{
							finalValue += skill.p3;
						}
					}
					break;
				case 50: //前方高能
					if (beTarget != null && beTarget.isHero() && type == SkillValueType.heroBearDamageRate)
					{
						// Grows with the number of friendly heroes the owner counts nearby; zero
						// of them adds nothing.
						finalValue += skill.p1 * player.getNearByFriendHeroCount();
					}
					break;
				case 52: //车轮战
					if (beTarget != null && beTarget.isHero() && type == SkillValueType.heroBearDamageRate)
					{
						finalValue += skill.p1 * player.getNearByEnemyHeroCount();
					}
					break;
				case 56: //坦克
					if (beTarget != null && beTarget.isHero() && type == SkillValueType.heroBearDamageRate)
					{
						// Uses the attacker's level, so a level 1 attacker adds nothing.
						finalValue += skill.p1 * (beTarget.level - 1);
					}
					break;
				case 58: //久攻不下
					// Applies only while BattleManage reports that isFirstKill is false.
					if (type == SkillValueType.heroDamageRate && !BattleManage.singleton.isFirstKill)
					{
						finalValue += skill.p1;
						BattleTools.debugLog(player.team_type + "," + player.attribute.battlePosId + "技巧58 " + skill.p1, logType.BattleTacticSkill );
					}
					break;
				case 60: //由慢到快
					// p1 is scaled by 60 before the comparison, so a p1 of 5 activates once
					// battleRealTime passes 300.
					if (BattleManage.singleton.battleRealTime > skill.p1 * 60)
					{
						if (type == SkillValueType.heroDamageRate)
						{
							finalValue += skill.p2;
						}
						if (type == SkillValueType.heroCritRate)
						{
							finalValue += skill.p3;
						}
						BattleTools.debugLog(player.team_type + "," + player.attribute.battlePosId + "技巧60 伤害+ " + skill.p2, logType.BattleTacticSkill );
						BattleTools.debugLog(player.team_type + "," + player.attribute.battlePosId + "技巧60 暴击+ " + skill.p3, logType.BattleTacticSkill);
					}
					break;
				case 61: //经济至上
					if (type == SkillValueType.monsterMomeyRate)
					{
						finalValue += skill.p1;
						BattleTools.debugLog(player.team_type + "," + player.attribute.battlePosId + "技巧61 " + skill.p1, logType.BattleTacticSkill );
					}
					break;
				case 63: //这是我的兵
					// Needs a minion target and BattleManage.isBarrackDamge to be true for the
					// owner's team and the target's way_type.
					if (target != null && target.isMinion() && type == SkillValueType.minionDamageRate && BattleManage.singleton.isBarrackDamge(player.team_type, target.way_type))
					{
						finalValue += skill.p1;
						BattleTools.debugLog(player.gameObject.name + "技巧63 " + skill.p1, logType.BattleTacticSkill );
					}
					break;
				case 64: //赏罚分明
					if (type == SkillValueType.heroDamageRate && player.kdaData.killCount > player.kdaData.dieCount)
					{
						finalValue += skill.p1;
						BattleTools.debugLog(player.team_type + "," + player.attribute.battlePosId + "技巧64 造成伤害 " + skill.p1, logType.BattleTacticSkill );
					}
					if (type == SkillValueType.heroBearDamageRate && player.kdaData.killCount < player.kdaData.dieCount)
					{
						finalValue += skill.p2;
						BattleTools.debugLog(player.team_type + "," + player.attribute.battlePosId + "技巧64 承受伤害 " + skill.p2, logType.BattleTacticSkill);
					}
					break;
				case 65: //卧薪尝胆
					if (type == SkillValueType.heroBearDamageRate)
					{
						// Deaths times p1, raised to at least p2: 3 deaths at 0.02 give 0.06,
						// which becomes 0.1 if p2 is 0.1.
						float value = (player.kdaData.dieCount * skill.p1);
						if (value < skill.p2) { value = skill.p2; }
						finalValue += value;
						BattleTools.debugLog(player.team_type + "," + player.attribute.battlePosId + "技巧65 承受伤害 " + skill.p1, logType.BattleTacticSkill );
					}
					break;
				case 67: //定我所想
					if (type == SkillValueType.heroMomeyRate && player.getSelfSupportStrategy() == 1)
					{
						finalValue += skill.p1;
						BattleTools.debugLog(player.gameObject.name + "技巧67 赏金 " + skill.p1, logType.BattleTacticSkill );
					}
					break;
				case 71: //还击少的
					if (target != null && target.isHero() && target.kdaData.killCount < player.kdaData.killCount && type == SkillValueType.heroDamageRate)
					{
						finalValue += skill.p1;
						BattleTools.debugLog(player.gameObject.name + "技巧71 伤害 " + skill.p1, logType.BattleTacticSkill );
					}
					break;
				case 77: //收集奇骏
					if (type == SkillValueType.heroCritRate)
					{
						finalValue += (skill.p1 * skill77_killList.Count);
						BattleTools.debugLog(player.gameObject.name + "技巧77 暴击几率 " + skill.p1 * skill77_killList.Count, logType.BattleTacticSkill );
					}
					break;
				case 82:
					// (int)p3 caps how many assists count: with 8 assists, p3 of 5 and p1 of 0.02,
					// the damage bonus is 5 × 0.02 = 0.1.
					int overLimit = (int)skill.p3;
					int assistCount = player.kdaData.assistCount;
					if (assistCount > overLimit) { assistCount = overLimit; }
					if (assistCount > 0)
					{
						if (type == SkillValueType.heroDamageRate)
						{
							finalValue += (skill.p1 * assistCount);
							BattleTools.debugLog(player.gameObject.name + "技巧82 伤害 " + skill.p1*assistCount, logType.BattleTacticSkill );
						}
						if (type == SkillValueType.heroBearDamageRate)
						{
							finalValue += (skill.p2 * assistCount);
							BattleTools.debugLog(player.gameObject.name + "技巧82 承受伤害 " + skill.p2*assistCount, logType.BattleTacticSkill );
						}
					}
					break;
				case 85:
					if (type == SkillValueType.heroDamageRate)
					{
						// Only a positive kills-minus-deaths margin counts, capped at p2: 6 kills
						// and 2 deaths with p1 0.03 give 0.12, which is capped to 0.1 when p2 is
						// 0.1.
						int value = player.kdaData.killCount - player.kdaData.dieCount;
						if (value > 0)
						{
							float temp = value * skill.p1;
							if(temp > skill.p2) {temp = skill.p2;}
							finalValue += temp;
							BattleTools.debugLog(player.gameObject.name + "技巧85 伤害 " + temp, logType.BattleTacticSkill);
						}
					}
					break;
			}
		}
		// Tactics held by other living heroes add to the result for every type, including types
		// none of this player's own tactics touch.
		finalValue = finalValue + checkAroundHeroSkill(type, target, beTarget);
		return finalValue;
	}

	public bool getBoolValue(SkillValueType type, BattlePlayer target = null, BattlePlayer beTarget = null)
	{
		// Reset before the loop on every call, whatever the type, so _certainHit is true only
		// while tactic 59's condition holds at the time of the call.
		_certainHit = false;
		foreach (BattleSkill skill in skillList)
		{
			switch (skill.id)
			{
				case 59: //墙头草
					if (type == SkillValueType.certainHit && target != null && target.isHero() && target.blood / target.bloodInit < skill.p1)
					{
						_certainHit = true;
						BattleTools.debugLog(player.team_type + "," + player.attribute.battlePosId + "技巧59 " + _certainHit, logType.BattleTacticSkill);
					}
					break;
			}
		}
		// Returns the field named "_" plus type after tactic 59 has had its chance to set
		// _certainHit; the parse round trip works because bool.ToString gives "True" or "False".
		return bool.Parse(this.GetType().GetField("_" + type.ToString()).GetValue(this).ToString());
	}

	#region 技能累计时间/新添加的技巧就写在此处
	/// <summary>
	/// Fires each armed timer whose accumulated time has reached its period, then resets it to 0.
	/// Tactic 73 is passed to triggerSkill on every call with no timer, so it runs every frame.
	/// </summary>
	private void checkSkillTime()
	{
		if (skill7_Intval > 0 && skill7_Time >= skill7_Intval)
		{
			skill7_Time = 0;
			triggerSkill(7);
		}
		if (skill24_Intval > 0 && skill24_Time >= skill24_Intval)
		{
			skill24_Time = 0;
			triggerSkill(24);
		}
		if (skill76_Intval > 0 && skill76_Time >= skill76_Intval)
		{
			skill76_Time = 0;
			triggerSkill(76);
		}
		triggerSkill(73);
	}
	#endregion
	/// <summary>
	/// Called after a dodge; tactic 55 makes the next crit certain through _nextSureCrit.
	/// </summary>
	public void triggerDodge()
	{
		foreach (BattleSkill skill in skillList)
		{
			switch (skill.id)
			{
				case 55: //一闪而过
					_nextSureCrit = true;
					break;
			}
		}
	}


	/// <summary>
	/// Runs the effect once for each owned entry whose id matches; an ID that is not owned does
	/// nothing.
	/// </summary>
	private void triggerSkill(int id)
	{
		foreach (BattleSkill skill in skillList)
		{
			if (skill.id == id)
			{
				switch (skill.id)
				{
					case 7:
						// The lowest-blood search starts at 9999, so an ally with 9999 blood or
						// more is never chosen. On equal blood, the first ally in allHeros wins
						// because the comparison is strict.
						float minBlood = 9999;
						BattlePlayer toPlayer = null;
						foreach (BattlePlayer hero in BattleManage.singleton.allHeros)
						{
							if (hero.isAlive() && hero.team_type == player.team_type && hero != player)
							{
								// The heal goes only to a living teammate other than the owner
								// within BattleManage.nearby_range; the amount is the owner's
								// battleAttribute.attackLevel.
								float dis = Vector2.Distance(hero.pos, player.pos);
								if (dis <= BattleManage.nearby_range && hero.blood < minBlood)
								{
									minBlood = hero.blood;
									toPlayer = hero;
								}
							}
						}
						if (toPlayer != null)
						{
							BattleTools.debugLog(player.gameObject.name + "施放技能7加血=>" + toPlayer.gameObject.name + " + " + player.battleAttribute.attackLevel, logType.BattleTacticSkill);
							toPlayer.addBlood(player.battleAttribute.attackLevel);
						}
						break;
					case 24:
						_nextSureDodge = true;
						break;
					case 73:
						List<BattlePlayer> hero73List = player.getNearbyEnemyHeroList();
						foreach (BattlePlayer itemHero in hero73List)
						{
							if (itemHero.isInRetreatStatus())
							{
								// Adds a MoveSpeed buff of negative p1 to nearby enemy heroes that
								// are retreating; since this path runs every frame, the buff is
								// reapplied for as long as the condition holds.
								itemHero.battleBuff.addBuff(BattleBuff.tactic73, BuffType.MoveSpeed, -skill.p1, 1);
							}
						}
						break;
					case 76:
						_nextSureCrit = true;
						break;
				}
			}
		}
	}

	#region 遍历身边玩家(循环)
	/// <summary>
	/// Adds the bonuses that other living heroes' tactics give this player: enemy tactics 28 and 53
	/// first, then tactics 44, 45, 47, 51, 57 and 80 held by teammates other than the player. Each
	/// holder counts separately, so two nearby allies with tactic 45 add p1 twice.
	/// </summary>
	private float checkAroundHeroSkill(SkillValueType type, BattlePlayer target = null, BattlePlayer beTarget = null)
	{
		float p = 0;
		//敌方
		foreach (BattlePlayer hero in BattleManage.singleton.allHeros)
		{
			if (hero.isAlive() && hero.team_type != player.team_type)
			{
				// Reads another instance's private skillList, which C# allows within the same
				// class.
				foreach (BattleSkill skill in hero.tacticSkill.skillList)
				{
					switch (skill.id)
					{
						case 28: //洞察
							if (type == SkillValueType.hitRate && player.isTargetInRange(hero, BattleManage.nearby_range))
							{
								p += skill.p1;
							}
							break;
						case 53: //千面狐
							if (type == SkillValueType.heroDamageRate && hero.attackTarget == player)
							{
								p += skill.p1;
							}
							break;
					}
				}
			}
		}
		//己方
		foreach (BattlePlayer hero in BattleManage.singleton.allHeros)
		{
			if (hero.isAlive() && hero != player && hero.team_type == player.team_type)
			{
				foreach (BattleSkill skill in hero.tacticSkill.skillList)
				{
					switch (skill.id)
					{
						case 44: //我的地盘
							if (type == SkillValueType.heroBearDamageRate && player.isTargetInRange(hero, BattleManage.nearby_range))
							{
								float minBlood = 9999;
								BattlePlayer minPlayer = null;
								foreach (BattlePlayer friendHero in BattleManage.singleton.allHeros)
								{
									// Among the holder's teammates in range, excluding the holder,
									// finds the one with the least blood; only that hero, if it is
									// this player, gets the bonus.
									if (friendHero.isAlive() && friendHero != hero && hero.team_type == friendHero.team_type && friendHero.isTargetInRange(hero, BattleManage.nearby_range) && friendHero.blood < minBlood)
									{
										minBlood = friendHero.blood;
										minPlayer = friendHero;
									}
								}
								if (player == minPlayer)
								{
									p += skill.p1;
								}
							}
							break;
						case 45: //我的人
							if (type == SkillValueType.heroBearDamageRate && player.isTargetInRange(hero, BattleManage.nearby_range))
							{
								p += skill.p1;
							}
							break;
						case 47: //偷梁换柱
							// Compares attackTarget with target by reference; when both are null
							// the condition is also met.
							if (type == SkillValueType.heroDamageRate && hero.attackTarget == target)
							{
								p += skill.p1;
							}
							break;
						case 51: //巫蛊之术
							if (type == SkillValueType.heroDamageRate && player.isTargetInRange(hero, BattleManage.nearby_range))
							{
								p += skill.p1;
							}
							break;
						case 57: //建筑工
							// Applies only when this player is itself a structure and the type is
							// structureBearDamageRate.
							if (player.isStructure() && type == SkillValueType.structureBearDamageRate && player.isTargetInRange(hero, BattleManage.nearby_range))
							{
								p += skill.p1;
							}
							break;
						case 80: //最强助攻
							if (type == SkillValueType.heroCritRate && player.isTargetInRange(hero, BattleManage.nearby_range))
							{
								// Picks the in-range teammate with the highest attackLevel;
								// maxLevel starts at 0, so a teammate with an attackLevel of 0 or
								// below is never chosen, and on a tie the first one in allHeros
								// wins.
								float maxLevel = 0;
								BattlePlayer maxPlayer = null;
								foreach (BattlePlayer friendHero in BattleManage.singleton.allHeros)
								{
                                    if (friendHero.isAlive() && friendHero != hero && hero.team_type == friendHero.team_type && friendHero.isTargetInRange(hero, BattleManage.nearby_range) && friendHero.attackLevel > maxLevel)
									{
                                        maxLevel = friendHero.attackLevel;
										maxPlayer = friendHero;
									}
								}
								if (player == maxPlayer)
								{
									p += skill.p1;
								}
							}
							break;
					}
				}
			}
		}
		return p;
	}

	#endregion

	#region 遍历所有玩家(触发)
	/// <summary>
	/// Event hook: with tactic 68, every friendly hero from getNearbyFriendHeroList gets a
	/// MoveSpeed buff of p2 and a HeroBearDamage_p buff of p3, both passing p1 as the last
	/// argument.
	/// </summary>
	public void perceiveGank()
	{
		foreach (BattleSkill skill in player.tacticSkill.skillList)
		{
			switch (skill.id)
			{
				case 68: //义结金兰
					List<BattlePlayer> pList = player.getNearbyFriendHeroList();
					foreach (BattlePlayer itemHero in pList)
					{
						itemHero.battleBuff.addBuff(BattleBuff.tactic68, BuffType.MoveSpeed, skill.p2, skill.p1);
						itemHero.battleBuff.addBuff(BattleBuff.tactic68, BuffType.HeroBearDamage_p, skill.p3, skill.p1);
					}
					break;
			}
		}
	}

	public void heroRevive()
	{
		foreach (BattleSkill skill in player.tacticSkill.skillList)
		{
			switch (skill.id)
			{
				case 69: //安民告示
					// p1 is scaled by 60 when it is passed, so a p1 of 2 gives 120.
					player.battleBuff.addBuff(BattleBuff.tactic69, BuffType.HeroDamage_p, skill.p2, skill.p1 * 60);
					player.battleBuff.addBuff(BattleBuff.tactic69, BuffType.HeroBearDamage_p, skill.p3, skill.p1 * 60);
					break;
			}
		}
	}

	/// <summary>
	/// Tactic 72 lowers nothing on the owner and instead adds dodge and hit buffs to the struck
	/// target. Tactic 81 buffs the owner.
	/// </summary>
	public void critHit(BattlePlayer target)
	{
		foreach (BattleSkill skill in player.tacticSkill.skillList)
		{
			switch (skill.id)
			{
				case 72: //势大力沉
					target.battleBuff.addBuff(BattleBuff.tactic72, BuffType.HeroDodge_p, skill.p1, skill.p3);
					target.battleBuff.addBuff(BattleBuff.tactic72, BuffType.Hit_p, skill.p2, skill.p3);
					break;
				case 81: //推倒
					player.battleBuff.addBuff(BattleBuff.tactic81, BuffType.HeroBearDamage_p, skill.p2, skill.p1);
					break;
			}
		}
		//判断玩家天赋是否有连击
		BattleSkill haveSkill = player.tacticSkill.getHaveSkill(79); //连击
		if (haveSkill != null)
		{
			player.battleBuff.addBuff(BattleBuff.tactic79, BuffType.NextSureCrit, 1, haveSkill.p1);
		}
	}

	public void hitHero(BattlePlayer target)
	{
		foreach (BattleSkill skill in player.tacticSkill.skillList)
		{
			switch (skill.id)
			{
				case 83: //我的领域
					// Each hit from a tactic 83 owner gives the target a CanNotDodge buff with p1
					// as its last argument.
					target.battleBuff.addBuff(BattleBuff.tactic83, BuffType.CanNotDodge, 1, skill.p1);
					break;
			}
		}
	}

	public void killHero(BattlePlayer target)
	{
		foreach (BattleSkill skill in player.tacticSkill.skillList)
		{
			switch (skill.id)
			{
				case 74: //高高在上
					player.battleBuff.addBuff(BattleBuff.tactic74, BuffType.HeroDodge_p, skill.p1, skill.p2);
					break;
				case 77: //收集奇骏
					// Repeat kills of the same battlePosId are not added again, so the tactic 77
					// crit bonus grows only per distinct victim.
					if (!skill77_killList.Contains(target.attribute.battlePosId))
					{
						skill77_killList.Add(target.attribute.battlePosId);
					}
					break;
				case 84: //打野专家
					// Tactic 84 passes p1 to the owner's uiData.addBurstTime on every hero kill.
					player.uiData.addBurstTime(skill.p1);
					break;
			}
		}
	}
	#endregion

	/// <summary>
	/// Returns the first entry whose id matches, or null when none does.
	/// </summary>
	public BattleSkill getHaveSkill(int id)
	{
		BattleSkill tempSkill = null;
		foreach (BattleSkill skill in player.tacticSkill.skillList)
		{
			if (skill.id == id)
			{
				return skill;
			}
		}
		return tempSkill;
	}

}
