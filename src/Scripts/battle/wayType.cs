/// <summary>
/// 兵线 ((int)-1 为 middlePoints/startPoints 下标 0..2)
/// </summary>
public enum wayType
{
	none = 0,	//无兵线 (打野)
	top = 1,	//上路
	mid = 2,	//中路
	bot = 3,	//下路
	home = 4	//基地
}
