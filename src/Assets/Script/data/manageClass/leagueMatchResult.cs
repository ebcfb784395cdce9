/// <summary>
/// Per-team standings record. Every counter starts at zero.
/// </summary>
public class leagueMatchResult
{
	public int teamId = 0;//队伍id
	public string teamName = string.Empty;//队伍名称
	public int matchCount = 0;//比赛次数
	public int winCount = 0;//胜利场次
	public int loseCount = 0;//失败场次
	public int rank = 0;//队伍名次
	public int score = 0;//积分
}
