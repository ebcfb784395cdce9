/// <summary>
/// 队伍阵营 (int值: 蓝方0 红方1, 用于 startPoints/heroFirstPoints/battleDataList 下标 *3 *5)
/// </summary>
public enum teamType
{
	blue = 0,		//蓝方 我方 (heroList0)
	myTeam = 0,		//我方 = 蓝方
	A = 0,			//A队(左侧) = 蓝方
	red = 1,		//红方 敌方 (heroList1)
	neutral = 2		//中立 野怪
}
