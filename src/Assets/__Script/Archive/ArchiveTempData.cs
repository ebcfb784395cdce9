/// <summary>
/// 新建存档时选择的战队信息（开始新游戏时写进俱乐部）
/// </summary>
public class ArchiveTempData
{
	public string teamName = "MY TEAM";
	public int teamSeason = 8;
	public TeamLogoData logoData = new TeamLogoData { logoId = 1, logoPanelId = 1, color1 = "FFFFFF", color2 = "FFFFFF", color3 = "FFFFFF", color4 = "FFFFFF" };
	public int gameDifficulty = 0;
}
