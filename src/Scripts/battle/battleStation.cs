/// <summary>
/// 战场位置 (名字小写对应 battlePosId "TOP"/"JUN"/"MID"/"ADC"/"SUP", (int)-1 为精灵/数据下标 0..4)
/// </summary>
public enum battleStation
{
	none = 0,	//小兵/建筑 无位置
	top = 1,	//上单
	jun = 2,	//打野
	mid = 3,	//中单
	adc = 4,	//射手
	sup = 5		//辅助
}
