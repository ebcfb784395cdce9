/*
 * Passes a log post to LogMessage.singleton when that object exists and drops it otherwise.
 */
using UnityEngine;

public class LogManage
{
	public static void postLog(int logType, string logContent)
	{
		if(LogMessage.singleton)
		{
			LogMessage.singleton.postLog(logType, logContent);
		}
	}
}
