/// <summary>
/// 战斗统计数据类型 助攻 击杀 死亡
/// </summary>
public enum battleDataType
{
	kill,	//击杀
	die,	//死亡
	assist	//助攻
}
