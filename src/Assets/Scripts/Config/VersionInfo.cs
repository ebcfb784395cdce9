/// <summary>
/// 版本信息（Resources/Config/version.json）
/// </summary>
public class VersionInfo
{
	public VersionChannel channel = VersionChannel.Steam;
	public int version;
	public bool isExperience = true;
	public bool needCheckVersion = true;
	public int WeGameAppId;
}
