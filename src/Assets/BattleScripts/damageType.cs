/// <summary>
/// 伤害方式
/// </summary>
public enum damageType
{
	common,	//普通攻击
	poke	//消耗 放风筝
}
