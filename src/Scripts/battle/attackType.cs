/// <summary>
/// 伤害类型 远/近
/// </summary>
public enum attackType
{
	melee,	//近战
	remote	//远程
}
