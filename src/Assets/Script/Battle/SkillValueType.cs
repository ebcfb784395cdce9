/// <summary>
/// 战术技能数值类型 (名字与 TacticSkill 中 "_" + 名字 的字段一一对应, getFloatValue/getBoolValue 按名字反射读取)
/// </summary>
public enum SkillValueType
{
	heroDamageRate,				//对英雄伤害
	heroBearDamageRate,			//承受英雄伤害
	monsterDamageRate,			//对野怪伤害
	monsterBearDamageRate,		//承受野怪伤害
	dragonDamageRate,			//对大小龙伤害
	minionDamageRate,			//对小兵伤害
	structureDamageRate,		//对建筑伤害
	structureBearDamageRate,	//建筑承受伤害
	heroCritRate,				//暴击率
	heroCritDamageRate,			//暴击伤害
	heroDodgeRate,				//闪避率
	pokeDamageRate,				//消耗伤害
	pokeBearDamageRate,			//承受消耗伤害
	attackSpeedRate,			//攻击速度
	moveSpeedRate,				//移动速度
	hitRate,					//命中率
	soldierMomeyRate,			//小兵金钱
	monsterMomeyRate,			//野怪金钱
	heroMomeyRate,				//英雄金钱
	jingyaTimeRate,				//惊讶时间
	bloodSuckRate,				//吸血
	pokeCanCrit,				//消耗可暴击
	secondEquipment,			//第二套装备
	nextSureCrit,				//下一次必定暴击
	canCrit,					//可以暴击
	canBeCrit,					//可以被暴击
	certainHit					//必定命中
}
