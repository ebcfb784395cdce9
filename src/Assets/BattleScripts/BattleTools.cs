using UnityEngine;

/// <summary>
/// 战斗调试工具
/// </summary>
public static class BattleTools {

	/// <summary>
	/// 战斗调试日志, 仅在测试调试开关(ClubController.testDebugOpen)打开时输出
	/// </summary>
	public static void debugLog(string message, logType type = logType.Default){
		if (!ClubController.testDebugOpen) {
			return;
		}
		Debug.Log ("[" + type + "] " + message);
	}
}
