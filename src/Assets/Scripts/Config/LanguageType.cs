/// <summary>
/// 游戏语言（globalData.language 存的是它的数值；多语言表的列名就是成员名）
/// </summary>
public enum LanguageType
{
	English = 0,
	Cn_Ch = 1,
	Cn_TW = 2,
	Japanese = 3,
	Korean = 4
}
