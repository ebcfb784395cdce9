/// <summary>
/// 语言列表里的一项：显示名、是否已支持
/// </summary>
public class LanguageInfo
{
	public string showName;
	public bool isSupport;

	public LanguageInfo(string showName, bool isSupport)
	{
		this.showName = showName;
		this.isSupport = isSupport;
	}
}
