using UnityEngine;
using System;


/// <summary>
/// Logging object class used to manage log properties for the Log class.
/// </summary>
public class LogProperties
{
	public string moduleName;
	
	public bool doLogDebug;
	
	public bool doLogInfo;
	
	public bool doLogWarning;
	
	public LogProperties(string name, bool debug, bool info, bool warn)
	{
		this.moduleName = name;
		this.doLogDebug = debug;
		this.doLogInfo = info;
		this.doLogWarning = warn;
	}
}


/// <summary>
/// Logging utility class to manage log levels in the application in removing debug and info level debug messages
/// from standalone and mobile code releases.
/// Yeah for performance ;-) !
/// </summary>
public static class Log {
	
	public static void Error(LogProperties lp, string message)
	{
		UnityEngine.Debug.LogError(BuildLogString(lp, message, "ERROR"));
	}

	public static void Warning(LogProperties lp, string message)
	{
		if(lp.doLogWarning)
		{
			UnityEngine.Debug.LogWarning(BuildLogString(lp, message, "WARNG"));
		}
	}
	
	public static void Info(LogProperties lp, string message)
	{
		if(lp.doLogInfo)
		{
			UnityEngine.Debug.Log(BuildLogString(lp, message, "INFOR"));
		}
	}
	
	public static void Debug(LogProperties lp, string message)
	{
		if(lp.doLogDebug)
		{
			UnityEngine.Debug.Log(BuildLogString(lp, message, "DEBUG"));
		}
	}
	
	private static string BuildLogString(LogProperties lp, string message, string level)
	{
		// Fields are joined with '#', e.g. "#<time>#DEBUG#TouchController#message", so logs can be
		// split by that character.
		return ("#"+DateTime.Now.ToString()+"#"+level+"#"+lp.moduleName+"#"+message);
	}
}
