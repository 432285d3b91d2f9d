/*
 * State machine for the menu and game screens. Every go method goes through MoveToState, which
 * destroys the current sub-manager, logs a screen metric, loads the scene for the new state,
 * switches between the menu and game tracks, and then stores the state. buttonPressed reads button
 * names according to the current state, and Escape is treated as a Back press. Each Playtomic
 * analytics call sits in its own try/catch, so a failure is only logged.
 */
using UnityEngine;

public class MainMenuManager : GenericManager<MainMenuManager>
{
	public enum ManagerState { inMainMenu, inGameSelect, inGameLevelSelect, inGame, inCredits, inBuyFullGame }
	public ManagerState curState;

    public AudioClip menuMusic;
    public AudioClip gameMusic;
	/// <summary>
	/// The spawned object of the track playing now, replaced each time PlayMusic runs.
	/// </summary>
	private GameObject currentMusic;
	
	private LogProperties logP = new LogProperties("MainMenuManager", false, false, true);
	
	private float musicVolume = 0.8f ; 
	
	 protected override void ManagerAwake() 
	 {
        _StartupPriority = StartupPriorities.SubManagerLvl1;
	 }

	/// <summary>
	/// Escape on any screen takes the same path as a Back button. In the main menu state there is
	/// no Back case, so it does nothing.
	/// </summary>
	public void Update() 
	{
		if (Input.GetKeyUp(KeyCode.Escape)) 
			buttonPressed("Back");
	}
	
	/// <summary>
	/// Ignored until the component is initialized, because analytics are set up in Initialize.
	/// </summary>
	private void OnApplicationPause(bool pause)
    {
        if (!_initialized)
            return;

        // Pausing forces queued analytics to send, and resuming counts a fresh view.
        if (pause)
        {
            Log.Debug(logP, "OnApplicationPause: APP PAUSED ");

            try
            {
                Playtomic.Log.ForceSend();
            }
            catch (System.Exception ex)
            {
                Log.Error(logP, "PLAYTOMIC EXCEPTION CATCHED !");
            }

        }
        else
        {
            Log.Debug(logP, "OnApplicationPause : APP OUT OF PAUSE !");

            try
            {
                Playtomic.Log.View();
                Playtomic.Log.CustomMetric("S_Views", "Screens");
            }
            catch (System.Exception ex) {
                Log.Error(logP, "PLAYTOMIC EXCEPTION CATCHED !");
            }
        }
    }

    public override void Initialize()
    {
        Log.Debug(logP, "Initialize !");

		// Registers as MainManager's sub-manager, so MainManager's next state change destroys this
		// object.
		MainManager.Instance.RegisterSubManager(gameObject);		
		
		// Music for the starting state is played here, because HandleMusicChange only acts on
		// transitions.
		PlayMusic(curState);
		
		InitAnalytics();
    }

    /// <summary>
    /// Flushes analytics before the base class clears the singleton reference in OnApplicationQuit.
    /// </summary>
    protected override void ManagerOnApplicationQuit()
    {
        Log.Debug(logP, "ManagerOnApplicationQuit !");

        try
        {
            Playtomic.Log.ForceSend();
        }
        catch (System.Exception ex)
        {
            Log.Error(logP, "PLAYTOMIC EXCEPTION CATCHED !");
        }

    }

	/// <summary>
	/// Reads credentials from ConstantsManager, initializes Playtomic, and counts the first view.
	/// Any exception is logged and Initialize still carries on.
	/// </summary>
	private void InitAnalytics()
	{	
        try
        {                      
            myPlaytomicCredentials p = ConstantsManager.getPlaytomicCredentials();
			Playtomic.Initialize(p.gameID, p.guid, p.apiKey);
            
            Playtomic.Log.View();
            Playtomic.Log.CustomMetric("S_Views", "Screens");
            
        }
        catch (System.Exception ex)
        {
            Log.Error(logP, "PLAYTOMIC EXCEPTION CATCHED !");
        }
	}



	public void buttonPressed(string buttonName)
	{
	    Log.Info(logP,"buttonPressed received from " + buttonName);
	 	

		// Button names only count in the state they belong to. For example, "Play" pressed in any
		// state other than inMainMenu does nothing.
		switch(curState)
		{
		    case ManagerState.inMainMenu:
		        if (buttonName == "Play")
		        {
                    try
                    {
			            Playtomic.Log.Play();
                    }
                    catch (System.Exception ex)
                    {
                        Log.Error(logP, "PLAYTOMIC EXCEPTION CATCHED !");
                    }

		        	goGameSelect();
						}
		        else if (buttonName == "Help")
		        {
		            goCredits();
		        }
		        else if (buttonName == "BuyFullGame")
		        {
					showFullGameOnMarket();
		        }
		        else if (buttonName == "MusicMute")
		        {
		        	// Toggles between 0 and 1. PlayMusic then either just stops the current track
		        	// when muted, or restarts the menu track.
		        	if(DataManager.Instance.pp.isMusicMuted == 0)
		        	{
						try
						{
							Playtomic.Log.CustomMetric("A_MuteMusic", "Actions");

						}
						catch (System.Exception ex)
						{
							Log.Error(logP, "PLAYTOMIC EXCEPTION CATCHED !");
						}

						DataManager.Instance.pp.isMusicMuted = 1 ;
		        	}
		        	else
		        	{
						try
						{
							Playtomic.Log.CustomMetric("A_UnMuteMusic", "Actions");
						}
						catch (System.Exception ex)
						{
							Log.Error(logP, "PLAYTOMIC EXCEPTION CATCHED !");
						}

						DataManager.Instance.pp.isMusicMuted = 0 ;
		        	}
		        	PlayMusic(curState);
		        }
		        break;
			case ManagerState.inGameSelect:
		        if (buttonName == "Back")
		        {
		            goMainMenu();
		        }
		        break;
			case ManagerState.inGameLevelSelect:
		        if (buttonName == "Back")
		        {
		            goGameSelect();
		        }
		        break;
            // In game, Escape or the on-screen back button returns to level select. This is one
            // step up the chain of main menu, episode select, level select, game.
            case ManagerState.inGame:
                if (buttonName == "Back" || buttonName == "InGameBackButton")
                {
                    goGameLevelSelect();
                }
                break;
            case ManagerState.inCredits:
                if (buttonName == "Back")
                {
                    goMainMenu();
                }
                break;
			// Buy opens the store page and goes to the main menu, NotBuy goes to episode select,
			// and other names are ignored.
			case ManagerState.inBuyFullGame:
                if (buttonName == "Buy")
                {
					try
					{
						Playtomic.Log.CustomMetric("A_BuyFullGame", "Actions");
					}
					catch (System.Exception ex)
					{
						Log.Error(logP, "PLAYTOMIC EXCEPTION CATCHED !");
					}
	  
	                showFullGameOnMarket();
	                goMainMenu();
                }
                else if (buttonName == "NotBuy")
                {
					try
					{
						Playtomic.Log.CustomMetric("A_NotBuyFullGame", "Actions");
					}
					catch (System.Exception ex)
					{
						Log.Error(logP, "PLAYTOMIC EXCEPTION CATCHED !");
					}

					goGameSelect();
                }
                break;
		    default:
				break;
		}

	}
	public void showFullGameOnMarket()
    {     
		try
		{
			Playtomic.Log.CustomMetric("S_ShowFullGameOnMarket", "Screens");
		}
		catch (System.Exception ex)
		{
			Log.Error(logP, "PLAYTOMIC EXCEPTION CATCHED !");
		}
				
        Application.OpenURL(ConstantsManager.GetFullGameUrl());
    }

	public void goBuyFullGame() 
	{	
		MoveToState(ManagerState.inBuyFullGame);
	}
	public void goCredits()
	{
		MoveToState(ManagerState.inCredits);
	}
	
	public void goMainMenu() 
	{	
		MoveToState(ManagerState.inMainMenu);
	}

	public void goGameSelect() 
	{
		MoveToState(ManagerState.inGameSelect);
	}

	public void goGameLevelSelect() 
	{
		MoveToState(ManagerState.inGameLevelSelect);
	}

	public void goGame() 
	{
	    Log.Info(logP,"GoGame() !");
	
		MoveToState(ManagerState.inGame);
	}

	/// <summary>
	/// Unlike MainManager, there is no same-state check here, so requesting the current state
	/// reloads its scene. This is how goGame from inGame restarts a level for
	/// GameManager.LoadLevel.
	/// </summary>
	private void MoveToState(ManagerState newState)
	{
	    Log.Info(logP,"Changing state !");
		
        // The sub-manager of the screen being left is destroyed before the new scene loads.
        DestroySubManager();
 
		switch(newState)
		{
		    case ManagerState.inMainMenu:
				try
				{
					Playtomic.Log.CustomMetric("S_MainMenu", "Screens");
				}
				catch (System.Exception ex)
				{
					Log.Error(logP, "PLAYTOMIC EXCEPTION CATCHED !");
				}
              
                Application.LoadLevel("MainMenu");
                break;
		    case ManagerState.inGameSelect:
				try
				{
                	Playtomic.Log.CustomMetric("S_EpisodeSelect", "Screens");
				}
				catch (System.Exception ex)
				{
					Log.Error(logP, "PLAYTOMIC EXCEPTION CATCHED !");
				}
			      
                Application.LoadLevel("GameSelect");
                break;
			case ManagerState.inGameLevelSelect:			 

				try
				{
                	Playtomic.Log.CustomMetric("S_EpisodeLevelSelect", "Screens");
				}
				catch (System.Exception ex)
				{
					Log.Error(logP, "PLAYTOMIC EXCEPTION CATCHED !");
				}
			    Application.LoadLevel("GameLevelSelect");
                break;
            case ManagerState.inGame:
                
				 try
				 {
					 Playtomic.Log.CustomMetric("L_LevelPlayedTotal", "Levels");
					 // Episode and level appear 1-based in metric names. For example,
					 // currentGameId 0 and level index 4 are logged as episode 1, level 5.
					 Playtomic.Log.CustomMetric("L_LevelPlayedInEpisode#" + (DataManager.Instance.gv.currentGameId + 1).ToString() , "Levels");
                	 Playtomic.Log.LevelCounterMetric("Episode" + (DataManager.Instance.gv.currentGameId+1), DataManager.Instance.gv.currentGameLevelId+1 );
				 }
				 catch (System.Exception ex)
				 {
					 Log.Error(logP, "PLAYTOMIC EXCEPTION CATCHED !");
				 }
				
                Application.LoadLevel("GameLevel");
             
                break;
			case ManagerState.inCredits:
				try
				{
					Playtomic.Log.CustomMetric("S_Credits", "Screens");
				}
				catch (System.Exception ex)
				{
					Log.Error(logP, "PLAYTOMIC EXCEPTION CATCHED !");
				}

                Application.LoadLevel("Credits");

                break; 	
            case ManagerState.inBuyFullGame:
                try
                {
                    Playtomic.Log.CustomMetric("S_BuyFullGame", "Screens");
                }
                catch (System.Exception ex)
                {
                    Log.Error(logP, "PLAYTOMIC EXCEPTION CATCHED !");
                }

                Application.LoadLevel("BuyFullGame");

                break; 	
        }
        
        // Runs before curState changes, because it needs the old state to decide whether the track
        // must change.
        HandleMusicChange(curState, newState);
        
		curState = newState;
	}
	
    /// <summary>
    /// The current track is always destroyed first, so a muted call stops the music. Otherwise all
    /// menu states share menuMusic and inGame uses gameMusic.
    /// </summary>
    private void PlayMusic(ManagerState state)
    {
		if(currentMusic != null)
			Destroy(currentMusic);
		
		if(DataManager.Instance.pp.isMusicMuted == 1)
			return ;
		
        switch (state)
        {
            case ManagerState.inMainMenu:        
            case ManagerState.inGameSelect:    
            case ManagerState.inGameLevelSelect:    
            case ManagerState.inCredits:                   
            case ManagerState.inBuyFullGame:                   
                currentMusic = AudioManager.PlayClip(menuMusic, transform, musicVolume, 1, true);              
                break;

            case ManagerState.inGame:
				currentMusic = AudioManager.PlayClip(gameMusic, transform, musicVolume, 1, true);        
                break;
        }
    }
    
    /// <summary>
    /// The track restarts only when crossing between the game and any menu state. Moving between
    /// two menu screens, or reloading the game, keeps the current track playing.
    /// </summary>
    private void HandleMusicChange(ManagerState oldState, ManagerState newState)
    {
        switch (oldState)
        {

            case ManagerState.inMainMenu:
            case ManagerState.inGameSelect:
            case ManagerState.inGameLevelSelect:
            case ManagerState.inCredits:
            case ManagerState.inBuyFullGame:
                if (newState == ManagerState.inGame)
                    PlayMusic(newState);
                break;

            case ManagerState.inGame:
                if (newState != ManagerState.inGame)
                    PlayMusic(newState);
                break;

        }
    }
}
