using System;
using System.Collections.Generic;

/// <summary>
/// 全局设置，与存档无关（音乐、音效 0~1，分辨率序号，语言，成就）
/// </summary>
[Serializable]
public class GlobalData
{
	public float musicSwitch = 1f;
	public float soundSwitch = 1f;
	//0全屏 1:1920x1080 2:1334x750 3:1136x640
	public int resolution = 0;
	//LanguageType
	public int language = (int)LanguageType.English;
	public List<Achievement> achievementList = new List<Achievement>();
}
