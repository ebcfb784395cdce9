using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// 战斗数学计算 (距离换算、角度、属性对比概率、击杀时间)
/// 选手属性对比统一用 差值/(|差值|+100), 结果在 -1~1 之间
/// </summary>
public static class BattleMath {

	/// <summary>
	/// 无人攻击时的死亡时间(视为不会死亡)
	/// </summary>
	private const float neverDieTime = 9999f;

	/// <summary>
	/// 码 转换为 场景距离 (BattleManage.yards2meter 码 = 1 单位)
	/// </summary>
	public static float yards2meter(float yards){
		return yards / BattleManage.yards2meter;
	}

	/// <summary>
	/// from 指向 to 的方向角度(度), x轴正方向为0, 逆时针为正
	/// </summary>
	public static double AngleBetween(Vector2 from, Vector2 to){
		return Math.Atan2 (to.y - from.y, to.x - from.x) * 180.0 / Math.PI;
	}

	/// <summary>
	/// 点(x0,y0) 到线段 (x1,y1)-(x2,y2) 的距离
	/// </summary>
	public static double pointToLine(double x1, double y1, double x2, double y2, double x0, double y0){
		double dx = x2 - x1;
		double dy = y2 - y1;
		double lengthSquare = dx * dx + dy * dy;
		if (lengthSquare <= 0.000001) {
			//线段退化为点
			return Math.Sqrt ((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1));
		}
		//投影比例,限制在线段内
		double t = ((x0 - x1) * dx + (y0 - y1) * dy) / lengthSquare;
		if (t < 0) {
			t = 0;
		} else if (t > 1) {
			t = 1;
		}
		double px = x1 + t * dx;
		double py = y1 + t * dy;
		return Math.Sqrt ((x0 - px) * (x0 - px) + (y0 - py) * (y0 - py));
	}

	/// <summary>
	/// 属性对比系数 差值/(|差值|+100)
	/// </summary>
	private static float compareRate(float selfValue, float otherValue){
		float differ = selfValue - otherValue;
		return differ / (Mathf.Abs (differ) + 100f);
	}

	/// <summary>
	/// 英雄之间的伤害加成(操作对比反应): 正数增伤,负数为被攻击方的减伤, -30%~30%
	/// </summary>
	public static float getDamagePercent(BattlePlayer fromPlayer, BattlePlayer targetPlayer){
		if (fromPlayer == null || targetPlayer == null || !fromPlayer.isHero () || !targetPlayer.isHero ()) {
			return 0;
		}
		return 0.3f * compareRate (fromPlayer.battleAttribute.apm, targetPlayer.battleAttribute.reaction);
	}

	/// <summary>
	/// 英雄之间的攻击是否被闪避 (被攻击方反应对比攻击方精准, 加战术技能和BUFF)
	/// </summary>
	public static bool isSuccessDodge(BattlePlayer fromPlayer, BattlePlayer targetPlayer, DamageData damageData){
		if (!fromPlayer.isHero () || !targetPlayer.isHero ()) {
			return false;
		}
		//无法闪避
		if (!targetPlayer.tacticSkill._canDodge || targetPlayer.battleBuff.getBuffValue (BuffType.CanNotDodge) > 0) {
			return false;
		}
		//必定命中
		if (fromPlayer.tacticSkill.getBoolValue (SkillValueType.certainHit, targetPlayer)) {
			return false;
		}
		//暴击必定命中
		if (damageData.isCrit && fromPlayer.tacticSkill._critSureHit) {
			return false;
		}
		//下一次必定闪避
		if (targetPlayer.tacticSkill._nextSureDodge) {
			targetPlayer.tacticSkill._nextSureDodge = false;
			BattleTools.debugLog (targetPlayer.gameObject.name + " 使用了下一次必定闪避");
			return true;
		}
		float dodgeRate = 0.1f + 0.1f * compareRate (targetPlayer.battleAttribute.reaction, fromPlayer.battleAttribute.exquisite);
		dodgeRate += targetPlayer.tacticSkill.getFloatValue (SkillValueType.heroDodgeRate, null, fromPlayer);
		dodgeRate += targetPlayer.battleBuff.getBuffValue (BuffType.HeroDodge_p);
		dodgeRate -= fromPlayer.tacticSkill.getFloatValue (SkillValueType.hitRate, targetPlayer);
		dodgeRate -= fromPlayer.battleBuff.getBuffValue (BuffType.Hit_p);
		if (damageData.type == damageType.poke) {
			dodgeRate -= fromPlayer.tacticSkill._pokeHitRate;
		}
		return CommonManage.isRandomHit (dodgeRate);
	}

	/// <summary>
	/// 团战中消耗(放风筝)是否成功 (操作对比)
	/// </summary>
	public static bool isSuccessPoke(BattlePlayer player, BattlePlayer target){
		float pokeRate = 0.3f + 0.2f * compareRate (player.battleAttribute.apm, target.battleAttribute.apm);
		pokeRate += player.tacticSkill._pokeRate;
		return CommonManage.isRandomHit (pokeRate);
	}

	/// <summary>
	/// 被gank的目标是否感知到gank (感知等级1远 2中 3近, 意识对比)
	/// </summary>
	public static bool isPerceive(int perceiveType, BattlePlayer gankPlayer, BattlePlayer target){
		float perceiveRate = 0.05f + 0.2f * perceiveType;
		perceiveRate += 0.25f * compareRate (target.battleAttribute.sense, gankPlayer.battleAttribute.sense);
		perceiveRate += target.tacticSkill._perceiveRate;
		perceiveRate += gankPlayer.tacticSkill._gankBePerceiveRate;
		return CommonManage.isRandomHit (perceiveRate);
	}

	/// <summary>
	/// 是否响应队友的支援请求 (意识越高越容易响应)
	/// </summary>
	public static bool isResponseSupport(BattlePlayer player){
		float sense = Mathf.Max (0, player.battleAttribute.sense);
		float responseRate = 0.4f + 0.5f * sense / (sense + 100f);
		return CommonManage.isRandomHit (responseRate);
	}

	/// <summary>
	/// target 被 attackers 一起攻击时的死亡时间(秒), 不计暴击和随机
	/// </summary>
	public static float getDieTime(BattlePlayer target, List<BattlePlayer> attackers){
		if (target == null || attackers == null) {
			return neverDieTime;
		}
		float defenseValue = 0;
		if (target.armor > 0) {
			defenseValue = target.armor / (target.armor + 100);
		}
		float damagePerSecond = 0;
		foreach (BattlePlayer attacker in attackers) {
			if (attacker == null || attacker == target || !attacker.isAlive ()) {
				continue;
			}
			float damage = attacker.battleAttribute.attackLevel * (1 - defenseValue);
			damage *= (1 + getDamagePercent (attacker, target));
			//防御塔对英雄额外伤害
			if (attacker.isStructure () && target.isHero ()) {
				damage += target.bloodInit * BattleManage.turret_to_hero_extra_max_hp_damage + attacker.turret_continuous_attack_hero_up_value;
			}
			float interval = attacker.battleAttribute.attack_interval;
			if (interval <= 0) {
				interval = 0.1f;
			}
			damagePerSecond += damage / interval;
		}
		if (damagePerSecond <= 0) {
			return neverDieTime;
		}
		return target.blood / damagePerSecond;
	}
}
