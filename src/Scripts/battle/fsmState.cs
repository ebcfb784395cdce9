/// <summary>
/// 状态机 (none 为初始状态: 小兵/建筑/野怪只在 none/attack 时攻击)
/// </summary>
public enum fsmState
{
	none,		//无
	idle,		//空闲
	attack,		//攻击
	battle,		//团战
	gank,		//埋伏gank
	support,	//支援
	dragon,		//抢龙
	retreat,	//撤退
	tp,			//传送
	home,		//回家 泉水
	die			//死亡
}
