/*
 * Controls a running level and the moves out of it. It builds the level's balance tree from either
 * a fixed string description or random parameters, computes the level score, and records wins in
 * player data. It also routes Replay and Next presses. Each scene change first destroys this
 * manager's registered sub-manager and then asks MainMenuManager to switch state.
 */
using UnityEngine;




public class GameManager : GenericManager<GameManager>
{
	private LogProperties logP = new LogProperties("GameManager", false, false, true);

    
    protected override void ManagerAwake()
    {
        _StartupPriority = StartupPriorities.SubManagerLvl2;
    }

    public override void Initialize()
    {
        MainMenuManager.Instance.RegisterSubManager(gameObject);
    }
    
    public BalanceTreeNode GetLevelBalanceTree()
    {
        GameDataNS.level_T currentLevelData = DataManager.Instance.gd.myGame.episode[DataManager.Instance.gv.currentGameId].level[DataManager.Instance.gv.currentGameLevelId] ;
   
        // A fixed layout is used when both are present, and null is returned when the level has
        // neither.
        if(currentLevelData.fixedBalance != null)
        {
            return BalanceTreeNode.FromStringRecurse(currentLevelData.fixedBalance.stringDesc);
        }
        else if(currentLevelData.randomBalance != null)
        {
                  // A seed is drawn from the shared random generator on every call, so each load
                  // of a random level builds its tree from a new seed.
                  return BalanceTreeNode.BuildRandomBalanceTree(  currentLevelData.randomBalance.topo,
                                                                currentLevelData.randomBalance.nbFreeWeights, 
                                                                currentLevelData.randomBalance.nbFreeBalloons, 
                                                               currentLevelData.randomBalance.nbFixedBalloons,
                                                               currentLevelData.randomBalance.maxMass,
                                                               DataManager.Instance.gv.randGenerator.Next(999999999));
        }
        
        return null;
    }

    public void LevelWon()
    {
        Log.Info(logP, "LevelWon() !");
        
        // The score is added on every win, including replays, while nbTimeFinished counts the
        // wins.
        DataManager.Instance.pd.myPlayerData.score += GetCurrentLevelScore();
        DataManager.Instance.pd.myPlayerData.episode[DataManager.Instance.gv.currentGameId].level[DataManager.Instance.gv.currentGameLevelId].nbTimeFinished ++;

		// lastFinishedLevelId only grows, so winning an earlier level again keeps later levels
		// open.
		if(DataManager.Instance.gv.currentGameLevelId > DataManager.Instance.pd.myPlayerData.episode[DataManager.Instance.gv.currentGameId].lastFinishedLevelId)
			DataManager.Instance.pd.myPlayerData.episode[DataManager.Instance.gv.currentGameId].lastFinishedLevelId = DataManager.Instance.gv.currentGameLevelId ;
    }
	
	/// <summary>
	/// Recursive factorial in float with its base case at 0. For example, factorial(3) = 3 * 2 * 1
	/// * 1 = 6.
	/// </summary>
	private float factorial(float n)
	{
		if(n == 0)
			return 1;
	
		return n * factorial(n - 1);
	}
	
	public int GetCurrentLevelScore()
	{
		 return GetLevelScore(DataManager.Instance.gv.currentGameId, DataManager.Instance.gv.currentGameLevelId);
	}
	
	/// <summary>
	/// For random levels, the score is the mass count times the sum of free-weight orderings and
	/// ordered placements of the free balloons among topo*2 minus the fixed balloon slots. Fixed
	/// levels take their points field.
	/// </summary>
	public int GetLevelScore(float episodeId, float levelId)
	{
		float score = 0 ;
		float nbMasses = 0 ;
		float permutatFreeWeights = 0;
		float combinatFreeBalloons = 0;
		
		GameDataNS.level_T currentLevelData = DataManager.Instance.gd.myGame.episode[(int)episodeId].level[(int)levelId] ;
        if(currentLevelData.fixedBalance != null)
        {
           Log.Error(logP, "GetLevelScore : Score not managed for fixed levels !");
			 score = currentLevelData.points ;
        }
        else if(currentLevelData.randomBalance != null)
        {
			nbMasses = currentLevelData.randomBalance.topo + currentLevelData.randomBalance.nbFreeBalloons + currentLevelData.randomBalance.nbFixedBalloons;
			 
			if(currentLevelData.randomBalance.nbFreeWeights >= 1)
				permutatFreeWeights = this.factorial(currentLevelData.randomBalance.nbFreeWeights);
			else
				permutatFreeWeights = 0 ;
			if(currentLevelData.randomBalance.nbFreeBalloons >= 1)
				combinatFreeBalloons = this.factorial(currentLevelData.randomBalance.topo*2 - currentLevelData.randomBalance.nbFixedBalloons) / this.factorial(currentLevelData.randomBalance.topo*2 - currentLevelData.randomBalance.nbFixedBalloons- currentLevelData.randomBalance.nbFreeBalloons);
			else
				combinatFreeBalloons = 0 ;
			// Example: topo 3, 2 free weights, 2 free balloons and 1 fixed balloon give nbMasses
			// 6, orderings 2! = 2, and placements 5!/3! = 20. The score is 6 * 22 = 132.
			score = nbMasses * (permutatFreeWeights + combinatFreeBalloons);
        }
        else
        {
            Log.Error(logP, "GetLevelScore : Unknown level type !");     
        }
		 
		 return (int)score;
	}

    public void ReloadLevel()
    {
        
        // Each analytics failure is only logged, and the reload still happens.
        try
        {
            Playtomic.Log.CustomMetric("L_LevelReloadedTotal", "Levels");
            Playtomic.Log.LevelCounterMetric("LevelReloadedInEpisode" + (DataManager.Instance.gv.currentGameId+1), DataManager.Instance.gv.currentGameLevelId+1 );
        }
        catch (System.Exception ex)
        {
            Log.Error(logP, "PLAYTOMIC EXCEPTION CATCHED !");
        }

        LoadLevel();
    }

    public void LoadLevel()
    {
        // Destroys whatever registered with this manager before the main menu manager loads the
        // game scene again.
        DestroySubManager();
        MainMenuManager.Instance.goGame();
    }
    
    public void GoGameSelect()
    {
        DestroySubManager();
        MainMenuManager.Instance.goGameSelect();
    }

    public void GoBuyFullGame()
    {
        DestroySubManager();
        MainMenuManager.Instance.goBuyFullGame();
    }

    public void GoNextLevel()
    {
        Log.Info(logP, "GoNextLevel() !");
        
        // Stays in the episode while a later level exists. At the last level, lite builds at or
        // past the free episode count go to the buy screen, and everything else goes back to
        // episode select.
        if (DataManager.Instance.gv.currentGameLevelId < DataManager.Instance.gd.myGame.episode[DataManager.Instance.gv.currentGameId].level.Length - 1)
        {
            DataManager.Instance.gv.currentGameLevelId++;

            LoadLevel();
        }
        else if(ConstantsManager.isLiteVersion && DataManager.Instance.gv.currentGameId >= ConstantsManager.nbEpisodeInLiteVersion -1 )
        {
            GoBuyFullGame();
        }
        else 
        {
            GoGameSelect();
        }
    }

    public void buttonPressed(string buttonName)
    {
        Log.Info(logP, "buttonPressed received from " + buttonName);
		    if (buttonName == "Replay")
        {
            ReloadLevel();
        }
		    else if (buttonName == "Next")
        {
            GoNextLevel();
        }
    }
}
