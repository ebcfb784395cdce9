using UnityEngine;
using System;
using System.IO;
using System.Collections.Generic;

/// <summary>
/// 存档管理：全局设置（音量、分辨率、语言、成就）和 1~3 正式存档、4~8 模拟赛存档
/// 存档就是 ClubController 组件的可序列化字段（JsonUtility），每次保存前把上一次的存档留作备份
/// </summary>
public static class ArchiveController
{
	//当前存档编号 1~3 正式存档 4~8 模拟赛
	public static int archiveId = 1;
	//全局设置
	public static GlobalData globalData;
	//新建存档时填写的战队信息
	private static ArchiveTempData tmpTeamData = new ArchiveTempData();

	static ArchiveController()
	{
		globalData = new GlobalData();
		string path = getGlobalDataPath();
		if (File.Exists(path))
		{
			try
			{
				JsonUtility.FromJsonOverwrite(File.ReadAllText(path), globalData);
			}
			catch (Exception e)
			{
				Debug.Log("全局设置读取失败:" + e.Message);
				globalData = new GlobalData();
			}
		}
		if (globalData.achievementList == null)
		{
			globalData.achievementList = new List<Achievement>();
		}
		AchievementManage.setAchievementList(globalData.achievementList);
	}

	private static string getGlobalDataPath()
	{
		return Path.Combine(Application.persistentDataPath, "globalData.json");
	}

	private static string getArchivePath(int id)
	{
		return Path.Combine(Application.persistentDataPath, "archive" + id + ".json");
	}

	private static string getBackupArchivePath(int id)
	{
		return Path.Combine(Application.persistentDataPath, "archive" + id + "_backup.json");
	}

	//先写临时文件再替换，写到一半不会损坏原文件
	private static void writeFile(string path, string text)
	{
		string tmpPath = path + ".tmp";
		File.WriteAllText(tmpPath, text);
		if (File.Exists(path))
		{
			File.Replace(tmpPath, path, null);
		}
		else
		{
			File.Move(tmpPath, path);
		}
	}

	/// <summary>
	/// 保存全局设置
	/// </summary>
	public static void writeGlobalData()
	{
		globalData.achievementList = AchievementManage.achievementList;
		writeFile(getGlobalDataPath(), JsonUtility.ToJson(globalData));
	}

	/// <summary>
	/// 读取一个存档文件的概要，文件不存在或损坏时 saveTime 为空
	/// </summary>
	private static ArchiveData readArchiveData(string path)
	{
		ArchiveData data = new ArchiveData();
		if (!File.Exists(path))
		{
			return data;
		}
		try
		{
			JsonUtility.FromJsonOverwrite(File.ReadAllText(path), data);
		}
		catch (Exception e)
		{
			Debug.Log("存档损坏:" + path + " " + e.Message);
			data = new ArchiveData();
		}
		if (data.saveTime == null)
		{
			data.saveTime = string.Empty;
		}
		return data;
	}

	private static bool isValidArchive(string path)
	{
		return readArchiveData(path).saveTime != string.Empty;
	}

	/// <summary>
	/// 保存当前存档
	/// </summary>
	public static void saveArchive()
	{
		ClubController club = ClubController.singleton;
		if (club == null)
		{
			return;
		}
		club.archiveId = archiveId;
		club.saveTime = DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);
		string json = JsonUtility.ToJson(club);

		string path = getArchivePath(archiveId);
		if (isValidArchive(path))
		{
			File.Copy(path, getBackupArchivePath(archiveId), true);
		}
		writeFile(path, json);
	}

	/// <summary>
	/// 读取当前存档到俱乐部，没有存档（新游戏）返回false
	/// </summary>
	public static bool readArchive(ClubController club)
	{
		string path = getArchivePath(archiveId);
		if (!isValidArchive(path))
		{
			return false;
		}
		//场景里的引用不在存档里，读档后保持原样
		TouchController touchController = club.touchController;
		UIController uiController = club.uiController;
		List<RoleAnimation> roleList = club.roleList;

		JsonUtility.FromJsonOverwrite(File.ReadAllText(path), club);

		club.touchController = touchController;
		club.uiController = uiController;
		club.roleList = roleList;
		return true;
	}

	/// <summary>
	/// 读取存档概要给存档列表显示
	/// </summary>
	public static void readArchive(list_archive archive, int id)
	{
		archive.saveTime = string.Empty;
		string path = getArchivePath(id);
		if (!isValidArchive(path))
		{
			return;
		}
		JsonUtility.FromJsonOverwrite(File.ReadAllText(path), archive);
		if (archive.saveTime == null)
		{
			archive.saveTime = string.Empty;
		}
	}

	/// <summary>
	/// 是否创建过存档（存档或备份存在）
	/// </summary>
	public static bool hasCreateArchive(int id)
	{
		return File.Exists(getArchivePath(id)) || File.Exists(getBackupArchivePath(id));
	}

	/// <summary>
	/// 当前存档读不出来而备份完好时可以恢复
	/// </summary>
	public static repairArchiveData hasRepairArchive(int id)
	{
		repairArchiveData data = new repairArchiveData();
		data.currentData = readArchiveData(getArchivePath(id));
		data.backupData = readArchiveData(getBackupArchivePath(id));
		data.isHasRepairArchive = data.currentData.saveTime == string.Empty && data.backupData.saveTime != string.Empty;
		return data;
	}

	/// <summary>
	/// 用备份恢复存档
	/// </summary>
	public static void repairArchive(int id)
	{
		string backupPath = getBackupArchivePath(id);
		if (!isValidArchive(backupPath))
		{
			return;
		}
		writeFile(getArchivePath(id), File.ReadAllText(backupPath));
	}

	/// <summary>
	/// 删除存档和备份
	/// </summary>
	public static void deleteArchive(int id)
	{
		if (File.Exists(getArchivePath(id)))
		{
			File.Delete(getArchivePath(id));
		}
		if (File.Exists(getBackupArchivePath(id)))
		{
			File.Delete(getBackupArchivePath(id));
		}
	}

	public static ArchiveTempData getTmpTeamData()
	{
		return tmpTeamData;
	}

	public static void setTmpTeamData(ArchiveTempData data)
	{
		if (data == null)
		{
			data = new ArchiveTempData();
		}
		tmpTeamData = data;
	}
}
