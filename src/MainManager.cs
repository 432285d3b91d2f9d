/*
 * Top-level manager for the splash screen. If it starts in the splash state, Initialize registers
 * a timer on this object for GoMenu after splashScreenDurationSeconds. Moving to the menu state
 * destroys the sub-manager and loads the MainMenu scene.
 */
using UnityEngine;

public class MainManager : GenericManager<MainManager>
{
	public enum ManagerState { inSplashScreen, inMenu }
	public ManagerState curState;

    public float splashScreenDurationSeconds = 1;
  
    
    private LogProperties logP = new LogProperties("MainManager", true, true, true);

    protected override void ManagerAwake() 
    {
        _StartupPriority = StartupPriorities.MainManager;
    }

    public override void Initialize()
    {
        if(curState == ManagerState.inSplashScreen)
            TimerManager.Instance.RegisterTimer(gameObject,"GoMenu", splashScreenDurationSeconds);
    }

    


    public void GoMenu()
    {
         Log.Info(logP,"GoMenu() !");
 MoveToState(ManagerState.inMenu);
    }

    private void MoveToState(ManagerState newState)
	{
	    Log.Info(logP,"Changing state !");
	
		// A request for the current state is ignored, so the menu scene loads only once.
		if(curState == newState)
			return ;

        DestroySubManager();

        switch(newState)
        {
		    case ManagerState.inMenu:
                Application.LoadLevel("MainMenu");
            break ;
        }
		curState = newState;
	}

}
