/*
 * Handles episode-select buttons, whose names are episode indices. Lite builds past the free
 * episodes go to the buy screen, and locked episodes are ignored. Otherwise the episode is stored
 * and level select opens.
 */
using UnityEngine;


public class GameSelectManager : GenericManager<GameSelectManager>
{
	private LogProperties logP = new LogProperties("GameSelectManager", false, false, true);

    protected override void ManagerAwake()
    {
        _StartupPriority = StartupPriorities.SubManagerLvl2;
    }

    public override void Initialize()
	{
		MainMenuManager.Instance.RegisterSubManager(gameObject);
	}

	public void buttonPressed(string buttonName)
	{
	    Log.Info(logP,"buttonPressed received from " + buttonName);
	 
		int episodeId =  int.Parse(buttonName);
		
		if(ConstantsManager.isLiteVersion && episodeId >= ConstantsManager.nbEpisodeInLiteVersion)
		{
			MainMenuManager.Instance.goBuyFullGame();
		}
		else if(episodeId > 0 && DataManager.Instance.pd.myPlayerData.episode[episodeId - 1].lastFinishedLevelId < DataManager.Instance.gd.myGame.episode[episodeId - 1].level.Length -1)
		{
			// Episode 0 is always open. Episode n opens once lastFinishedLevelId of episode n-1
			// reaches that episode's last level index.
			return ;
		}
		else
		{
			DataManager.Instance.gv.currentGameId = episodeId ;
		
			MainMenuManager.Instance.goGameLevelSelect();			
		}
		
	}
}
