/// <summary>
/// 发行渠道
/// </summary>
public enum VersionChannel
{
	Steam = 0,
	WeGame = 1,
	TapTap = 2,
	Bilibili = 3
}
