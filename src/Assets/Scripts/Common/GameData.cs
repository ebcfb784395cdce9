/// <summary>
/// 游戏里用到的常量
/// </summary>
public class GameData
{
	/// <summary>
	/// 解锁检测类型（unlock表的解锁id）
	/// </summary>
	public enum tipsCheckType
	{
		gameFinish_1 = 28,  //赛事完成度
		gameFinish_5 = 29,  //二级杯赛冠军数
		gameFinish_6 = 30,  //三级杯赛冠军数
		gameFinish_7 = 31,  //四级杯赛冠军数
		gameFinish_8 = 32   //一级杯赛冠军数
	}

	/// <summary>
	/// 目标id（target表）
	/// </summary>
	public enum AIMS_ID
	{
		ID_16 = 16
	}
}
