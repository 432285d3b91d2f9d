/*
 * Exercises Log by printing one message per level while debug, then info, then warning are turned
 * off in turn on one LogProperties object.
 */
using UnityEngine;

public static class LogUnitTest {

	public static void Run()
	{
		LogProperties lp = new LogProperties("Log", true,true,true);
		
		// Section headers use Log.Error because errors ignore the flags, so the headers always
		// show.
		Log.Error(lp, "################# ALL ENABLED ############");
		Log.Error(lp, "Error message are always displayed !");
		Log.Warning(lp, "This warning message shall be displayed!");
		Log.Info(lp, "This info message shall be displayed!");
		Log.Debug(lp, "This debug message shall be displayed!");
		
		Log.Error(lp, "################# INFO & WARN  ENABLED ############");
		// The flags are read at each call, so changing the shared object takes effect from the
		// next message.
		lp.doLogDebug = false;
		Log.Error(lp, "Error message are always displayed !");
		Log.Warning(lp, "This warning message shall be displayed!");
		Log.Info(lp, "This info message shall be displayed!");
		Log.Debug(lp, "This debug message shall NOT be displayed!");
		
		Log.Error(lp, "################# WARNING ENABLED ############");
		lp.doLogInfo = false;
		Log.Error(lp, "Error message are always displayed !");
		Log.Warning(lp, "This warning message shall be displayed!");
		Log.Info(lp, "This info message shall NOT be displayed!");
		Log.Debug(lp, "This debug message shall NOT be displayed!");
		
		Log.Error(lp, "################# NONE ENABLED ############");
		lp.doLogWarning = false;
		Log.Error(lp, "Error message are always displayed !");
		Log.Warning(lp, "This warning message shall NOT be displayed!");
		Log.Info(lp, "This info message shall NOT be displayed!");
		Log.Debug(lp, "This debug message shall NOT be displayed!");
	}
}
