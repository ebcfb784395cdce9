using LitJson;

/// <summary>
/// 通过期望值得到的平均值，如果没打比赛就都是0
/// </summary>
public class playerBattleResult
{
	public float averageKDA = 0.0f;//用来存储平均KDA
	public int battleTimes = 0;//用来存储出场场次
}
