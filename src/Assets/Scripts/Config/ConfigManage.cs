using UnityEngine;
using System.Collections.Generic;
using System;
using LitJson;

/// <summary>
/// 配置表管理：Resources/Config 下的所有表在第一次访问时读入
/// </summary>
public static class ConfigManage
{
	//所有配置表，按表名索引（每张表是一个行数组）
	public static JSONNode Data;
	//other表第一行
	public static JSONNode otherNode;
	//版本信息（渠道、版本号、体验版、是否检测版本）
	public static VersionInfo versionInfo;

	//是否模拟赛模式
	public static bool isSimulationMatch = false;
	//模拟赛类型 1单场 2全程 3LPL
	public static int simulationMatchType = 0;
	//新手引导使用小苍形象
	public static bool isUseXiaoCang = false;
	//解说使用记得洛欣
	public static bool isUseJiDeLuoXin = false;

	//语言列表
	public static Dictionary<LanguageType, LanguageInfo> LanguageDict = new Dictionary<LanguageType, LanguageInfo>();

	//多语言文本 id -> 行
	private static Dictionary<string, JSONNode> languageConfig = new Dictionary<string, JSONNode>();
	//按表名分开的多语言文本
	private static Dictionary<string, Dictionary<string, JSONNode>> languageSheetConfig = new Dictionary<string, Dictionary<string, JSONNode>>();

	static ConfigManage()
	{
		Data = JSON.Parse("{}");
		List<string> languageTables = new List<string>();
		foreach (TextAsset t in Resources.LoadAll<TextAsset>("Config"))
		{
			if (t.name == "pingbi" || t.name == "version")
			{
				continue;
			}
			string text = t.text.TrimStart('\uFEFF', ' ', '\t', '\r', '\n');
			if (!text.StartsWith("[") && !text.StartsWith("{"))
			{
				continue;
			}
			Data[t.name] = JSON.Parse(text);
			if (t.name.StartsWith("language"))
			{
				languageTables.Add(t.name);
			}
		}
		otherNode = Data["other"][0];

		//版本信息
		versionInfo = new VersionInfo();
		TextAsset versionAsset = Resources.Load<TextAsset>("Config/version");
		if (versionAsset != null)
		{
			JSONNode node = JSON.Parse(versionAsset.text);
			versionInfo.channel = (VersionChannel)Enum.Parse(typeof(VersionChannel), node["channel"].ToString());
			versionInfo.version = node["version"].AsInt;
			versionInfo.isExperience = node["isExperience"].ToString() == "true";
			versionInfo.needCheckVersion = node["needCheckVersion"].ToString() == "true";
			versionInfo.WeGameAppId = node["WeGameAppId"].AsInt;
		}

		//语言
		LanguageDict.Add(LanguageType.English, new LanguageInfo("English", true));
		LanguageDict.Add(LanguageType.Cn_Ch, new LanguageInfo("简体中文", true));
		LanguageDict.Add(LanguageType.Cn_TW, new LanguageInfo("繁體中文", false));
		LanguageDict.Add(LanguageType.Japanese, new LanguageInfo("日本語", false));
		LanguageDict.Add(LanguageType.Korean, new LanguageInfo("한국어", false));

		foreach (string tableName in languageTables)
		{
			Dictionary<string, JSONNode> sheet = new Dictionary<string, JSONNode>();
			JSONNode table = Data[tableName];
			for (int i = 0; i < table.Count; i++)
			{
				JSONNode row = table[i];
				string id = row["id"].ToString();
				if (id == string.Empty)
				{
					continue;
				}
				sheet[id] = row;
				languageConfig[id] = row;
			}
			languageSheetConfig[tableName] = sheet;
		}

		//I2多语言跟随游戏语言
		setI2Language(getLanguageType());
	}

	public static bool isExperienceVersion
	{
		get { return versionInfo.isExperience; }
	}

	/// <summary>
	/// 测试开关：正式版本不改动，ClubController里的test*保持默认值
	/// </summary>
	public static void setTestOption()
	{
	}

	public static bool isMobilePlatform()
	{
		return Application.platform == RuntimePlatform.Android;
	}

	/// <summary>
	/// 当前语言（不支持的语言按英文）
	/// </summary>
	private static LanguageType getLanguageType()
	{
		LanguageType type = (LanguageType)ArchiveController.globalData.language;
		if (!LanguageDict.ContainsKey(type) || !LanguageDict[type].isSupport)
		{
			type = LanguageType.English;
		}
		return type;
	}

	public static bool isEnglishLanguage()
	{
		return getLanguageType() == LanguageType.English;
	}

	public static bool isChineseLanguage()
	{
		return getLanguageType() == LanguageType.Cn_Ch || getLanguageType() == LanguageType.Cn_TW;
	}

	public static bool isChineseTWLanguage()
	{
		return getLanguageType() == LanguageType.Cn_TW;
	}

	public static bool isJapaneseLanguage()
	{
		return getLanguageType() == LanguageType.Japanese;
	}

	public static bool isKoreanLanguage()
	{
		return getLanguageType() == LanguageType.Korean;
	}

	/// <summary>
	/// 设置语言（调用者随后保存globalData）
	/// </summary>
	public static void setLanguage(int language)
	{
		LanguageType type = (LanguageType)language;
		if (!LanguageDict.ContainsKey(type) || !LanguageDict[type].isSupport)
		{
			return;
		}
		ArchiveController.globalData.language = language;
		setI2Language(type);
	}

	private static void setI2Language(LanguageType type)
	{
		if (type == LanguageType.Cn_Ch)
		{
			I2.Loc.LocalizationManager.SetLanguageAndCode("Chinese (Simplified)", "zh-CN");
		}
		else
		{
			I2.Loc.LocalizationManager.SetLanguageAndCode("English (United States)", "en-US");
		}
	}

	/// <summary>
	/// 根据ID获取当前语言的文本，没有的ID原样返回
	/// </summary>
	public static string getLanguageByID(string id, string sheet)
	{
		if (id == null)
		{
			return string.Empty;
		}
		JSONNode row = null;
		if (!string.IsNullOrEmpty(sheet) && languageSheetConfig.ContainsKey(sheet) && languageSheetConfig[sheet].ContainsKey(id))
		{
			row = languageSheetConfig[sheet][id];
		}
		else if (languageConfig.ContainsKey(id))
		{
			row = languageConfig[id];
		}
		if (row == null)
		{
			return id;
		}
		string text = row[getLanguageType().ToString()].ToString();
		if (text == string.Empty)
		{
			text = row[LanguageType.English.ToString()].ToString();
		}
		if (text == string.Empty)
		{
			return id;
		}
		return text;
	}
}
