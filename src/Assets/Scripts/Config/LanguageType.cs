/// <summary>
/// 游戏语言（globalData.language 存的是它的数值，与设置界面UI_SetUpPC的选项一致：0中文，1英文；多语言表的列名就是成员名）
/// </summary>
public enum LanguageType
{
	Cn_Ch = 0,
	English = 1,
	Cn_TW = 2,
	Japanese = 3,
	Korean = 4
}
