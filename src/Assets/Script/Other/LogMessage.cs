/*
 * Captures Unity log messages and sends the error-level ones toward a server. OnEnable makes this
 * instance the static singleton, caches device details from SystemInfo and subscribes HandleLog to
 * Application.logMessageReceived. OnDisable unsubscribes it. HandleLog stores the latest message
 * and passes errors, exceptions and asserts to postError. The two coroutines each build a WWWForm
 * holding the message plus device, team and archive fields. They post it to the server URL with a
 * script name chosen by kind, then log either the response text or the request error.
 */
using UnityEngine;
using System.Collections;

public class LogMessage : MonoBehaviour{
	private string output = string.Empty;
	private string stack = string.Empty;
	private LogType type;
	
	private string deviceModel;
	private string deviceName;
	private string deviceType;
	private string operatingSystem;
	private string deviceUniqueIdentifier;
	public static LogMessage singleton;

	/// <summary>
	/// Device details are read once here, so every post reuses the cached strings instead of
	/// querying SystemInfo again.
	/// </summary>
	void OnEnable(){
		singleton = this;
		deviceModel = SystemInfo.deviceModel;
		deviceName = SystemInfo.deviceName;
		deviceType = SystemInfo.deviceType.ToString();
		operatingSystem = SystemInfo.operatingSystem;
		deviceUniqueIdentifier = SystemInfo.deviceUniqueIdentifier;
		Application.logMessageReceived += HandleLog;
	}
	
	void OnDisable(){
		Application.logMessageReceived -= HandleLog;
	}

	void HandleLog(string logString, string stackTrace, LogType type){
		output = logString;
		stack = stackTrace;
		this.type = type;
		// Plain Log and Warning messages are only stored in the fields and are not passed to
		// postError.
		if(type == LogType.Error || type == LogType.Exception || type == LogType.Assert){
			postError(logString,stackTrace,type);
		}
	}
	
	public void postLog(int logType,string logContent){
	}
	
	public void postError(string logString, string stackTrace, LogType type){
	}
	
	private	IEnumerator DoPostLog(int logType,string logContent){
		WWWForm form = new WWWForm();
		form.AddField("logType",logType);
		form.AddField("logContent",logContent);
		// Team fields are read from ClubController.singleton when the coroutine runs, so that
		// instance must already exist by then.
		form.AddField("teamDay",ClubController.singleton.Day);
		form.AddField("teamName",ClubController.singleton.teamName);
		form.AddField("deviceModel",deviceModel);
		form.AddField("deviceName",deviceName);
		form.AddField("deviceType",deviceType);
		form.AddField("operatingSystem",operatingSystem);
		form.AddField("deviceUniqueIdentifier",deviceUniqueIdentifier);
		form.AddField("archiveId",ArchiveController.archiveId);
		
		WWW www = new WWW(VersionManage.serverUrl+"log.php",form);
		yield return www;
		if(www.error == null){
			Debug.Log(www.text);
			
		}else {
			Debug.Log(www.error.ToString());  
		}
	}
	
	private	IEnumerator DoPostError(string logString, string stackTrace, LogType type){
		WWWForm form = new WWWForm();
		
		form.AddField("error",logString);
		form.AddField("stackTrace",stackTrace);
		form.AddField("type",type.ToString());
		form.AddField("teamDay",ClubController.singleton.Day);
		form.AddField("teamName",ClubController.singleton.teamName);
		form.AddField("deviceModel",deviceModel);
		form.AddField("deviceName",deviceName);
		form.AddField("deviceType",deviceType);
		form.AddField("operatingSystem",operatingSystem);
		form.AddField("deviceUniqueIdentifier",deviceUniqueIdentifier);
		
		WWW www = new WWW(VersionManage.serverUrl+"error.php",form);
		yield return www;
		if(www.error == null){
			Debug.Log(www.text);
			
		}else {
			Debug.Log(www.error.ToString());  
		}
	}
}
