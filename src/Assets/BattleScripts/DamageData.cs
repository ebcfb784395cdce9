/// <summary>
/// 单次攻击伤害数据 (BattleManage.calculateDamage 计算, BattlePlayer.beAttack 扣血)
/// </summary>
public class DamageData {
	public BattlePlayer fromPlayer;		//攻击者
	public BattlePlayer targetPlayer;	//被攻击者
	public damageType type = damageType.common;	//普通/消耗
	public int damage;					//最终伤害值
	public float damagePlus;			//伤害加成 (百分比累加, 最低-1)
	public float critRate;				//暴击率 (来自战术技能和BUFF)
	public float critDamagePlus = 0.5f;	//暴击时额外伤害加成 (基础50%)
	public bool isCrit;					//本次是否暴击
}
