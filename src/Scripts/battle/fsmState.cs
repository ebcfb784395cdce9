/// <summary>
/// 状态机 (none 为初始状态: 小兵/建筑/野怪只在 none/attack 时攻击)
/// idle 与 battle 是 none 的别名: 英雄复活/回城/脱战后为 idle, 仍要打兵推塔 (BattleAttack); 支援/传送/消耗只在 battle 时发生, 而没有代码设置 battle
/// </summary>
public enum fsmState
{
	none,		//无
	attack,		//攻击
	gank,		//埋伏gank
	support,	//支援
	dragon,		//抢龙
	retreat,	//撤退
	tp,			//传送
	home,		//回家 泉水
	die,		//死亡
	idle = none,	//空闲
	battle = none	//在线上 (空闲)
}
