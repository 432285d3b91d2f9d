/*
 * Keeps the game's persistent data in one place, split into four parts. Player preferences live in
 * Unity PlayerPrefs, level definitions come from a read-only XML resource, per-player progress is
 * an XML file on disk, and session variables (current episode, current level, a random generator)
 * live only in memory. DataManager owns one instance of each helper. It loads them when it is
 * initialized and saves preferences and progress when the app pauses or quits. The level
 * definitions must be loaded before player data, because a fresh progress file is sized from them.
 */
using UnityEngine;
using System;
using System.IO;
using System.Text;
using System.Xml.Serialization;


public class DataManager : GenericManager<DataManager> 
{
	/// <summary>
	/// Writes preferences and player progress only; level definitions are never written back, and
	/// the session variables in gv are not saved.
	/// </summary>
	public void Save()
	{
		Log.Debug(logP, "Saving data");
		pp.Save();
		pd.Save();
	}
	
	/// <summary>
	/// The order matters: gd must be loaded before pd.CreateOrLoad, because creating an empty
	/// progress file reads the episode and level counts from gd.myGame.
	/// </summary>
	public void Load()
	{
		Log.Debug(logP, "Loading data");
		pp.Load();
		gd.Load();
		pd.CreateOrLoad();
	}
	
	private LogProperties logP = new LogProperties("DataManager", false, false, true);		
	
	protected override void ManagerAwake()
	{
		// Records this manager's startup priority before initialization.
		_StartupPriority = StartupPriorities.DataManager;
	}
	
	public override void Initialize()
	{
		Load();
	}
	
	/// <summary>
	/// Unity calls this with true when the app is sent to the background, so progress is written
	/// then as well as at quit.
	/// </summary>
	void OnApplicationPause(bool pause)
	{
		if(pause)
		{
			Save();
		}
	}
	
	protected override void ManagerOnApplicationQuit()
	{
		Save();
	}
	
	public PlayerPrefDataManager pp = new PlayerPrefDataManager();
	public GameDataManager gd = new GameDataManager();
	public GameVarsManager gv = new GameVarsManager();
	public PlayerDataManager pd = new PlayerDataManager();
}

/////////////////////
// DATANAGER CLASS //
/////////////////////

public class GameDataManager
{
	private LogProperties logP = new LogProperties("GameDataManager", false, false, true);	
	
	/// <summary>
	/// Deserialized level definitions; it stays null until Load has run.
	/// </summary>
	public GameDataNS.gameData myGame;
	
	public void Load()
	{
		Log.Debug(logP, "Loading data");
		myGame = XmlHelper.LoadXmlResourceFile<GameDataNS.gameData>("GameData/gameData");
		Log.Debug(logP, "GameData file loaded !");
		
		Check();
	}
	
	/// <summary>
	/// Only logs the problems it finds and never throws, so a bad level still loads. A level counts
	/// as fixed when fixedBalance is present, otherwise as random when randomBalance is present;
	/// with neither, it is reported as unknown.
	/// </summary>
	public void Check()
	{
		int nbEpisode = myGame.episode.Length;
		Log.Info(logP, "Checking gameData XML file :"+nbEpisode+" episodes loaded !");
		for(int i=0; i<nbEpisode; i++)
		{
			int nbLevels = myGame.episode[i].level.Length;
			Log.Info(logP, "EPISODE #"+i+" contains "+nbLevels+" levels :");
			
			for(int j=0; j<nbLevels; j++)
			{
				GameDataNS.level_T currentLevel = myGame.episode[i].level[j];

				if(currentLevel.fixedBalance != null)
				{
					Log.Info(logP, "LEVEL #"+j+" is FIXED (stringDesc="+currentLevel.fixedBalance.stringDesc);
					
					// pointsSpecified is XmlSerializer's flag for an optional value element, so it
					// is false when the points element was absent from the XML.
					if(!currentLevel.pointsSpecified)
					{
						Log.Error(logP, "LEVEL #"+j+" Score points NOT SPECIFIED !");
					}
				}
				else if(currentLevel.randomBalance != null)
				{
					// Accepted ranges: topo from 0 to 5, free weights from 0 to topo+1, free plus
					// fixed balloons at most topo*2, and maxMass from 0 to 9. For example, topo=3
					// allows up to 4 free weights and up to 6 balloons in all.
					if(currentLevel.randomBalance.topo < 0 || currentLevel.randomBalance.topo > 5
						|| currentLevel.randomBalance.nbFreeWeights < 0 || currentLevel.randomBalance.nbFreeWeights > currentLevel.randomBalance.topo + 1
						|| currentLevel.randomBalance.nbFreeBalloons < 0
						|| currentLevel.randomBalance.nbFixedBalloons < 0 || currentLevel.randomBalance.nbFreeBalloons + currentLevel.randomBalance.nbFixedBalloons > currentLevel.randomBalance.topo * 2
						|| currentLevel.randomBalance.maxMass < 0 || currentLevel.randomBalance.maxMass > 9)
					{
					 	Log.Error(logP, "LEVEL #"+j+" WRONG PARAMETERS !");	
					}
				}
				else
				{
					Log.Error(logP, "LEVEL #"+j+" is of UNKOWN type !");
				}
			}
		}
	}
}

public class GameVarsManager
{
	public int currentGameId;
	public int currentGameLevelId;
	
	public System.Random randGenerator = new System.Random();
}

/// <summary>
/// Per-player progress, stored as XML at ConstantsManager.playerDataFilePath.
/// </summary>
public class PlayerDataManager
{
	private LogProperties logP = new LogProperties("PlayerDataManager", true, true, true);
	
	public PlayerDataNS.playerData myPlayerData;
	
	public void CreateOrLoad()
	{
		Log.Debug(logP, "CreateOrLoad !");
		if(File.Exists(ConstantsManager.playerDataFilePath))
		{
			Log.Debug(logP, "PlayerData file ("+ConstantsManager.playerDataFilePath+") exists, loading it !");
			Load(ConstantsManager.playerDataFilePath);
		}
		else
		{
			Log.Debug(logP, "PlayerData file ("+ConstantsManager.playerDataFilePath+") not existing, creating it !");
			CreateEmptyPlayerDataFile();
		}
	}
	
	/// <summary>
	/// Builds a progress tree that mirrors the shape of the game data: one entry per episode and
	/// one per level. It then saves it at once, so the next launch finds the file and loads it.
	/// </summary>
	public void CreateEmptyPlayerDataFile()
	{
		Log.Debug(logP, "CreateEmptyPlayerDataFile !");
		
		// Create the object
		myPlayerData = new PlayerDataNS.playerData();
		
		// Fill it (empty)
		myPlayerData.score = 0;
		myPlayerData.version = ConstantsManager.gameVersion;
		myPlayerData.episode = new PlayerDataNS.episode_T[GenericManager<DataManager>.Instance.gd.myGame.episode.Length];
		
		for(int i=0; i<myPlayerData.episode.Length; i++)
		{
			myPlayerData.episode[i] = new PlayerDataNS.episode_T();
			// -1 means no level is finished yet. The level buttons unlock every index up to
			// lastFinishedLevelId+1, so only level 0 starts unlocked.
			myPlayerData.episode[i].lastFinishedLevelId = -1;
			
			myPlayerData.episode[i].level = new PlayerDataNS.level_T[GenericManager<DataManager>.Instance.gd.myGame.episode[i].level.Length];
			for(int j=0; j<myPlayerData.episode[i].level.Length; j++)
			{
				
				myPlayerData.episode[i].level[j] = new PlayerDataNS.level_T();
				myPlayerData.episode[i].level[j].nbTimeFinished = 0;
			}
		}
		
		// Save it
		Save();
	}
	
	public void Load(string filePath)
	{	
		Log.Debug(logP, "Load !");
		myPlayerData = XmlHelper.LoadXmlFile<PlayerDataNS.playerData>(filePath);
	}
	
	public void Save()
	{
		Log.Debug(logP, "Save !");
		XmlHelper.SaveXmlFile<PlayerDataNS.playerData>(ConstantsManager.playerDataFilePath, myPlayerData);
	}	
}

public class PlayerPrefDataManager
{
    private LogProperties logP = new LogProperties("PlayerPrefDataManager", false, false, true);
	
	public int showPleaseRate;
	public int gameStartCount;
	public string gameVersion;
	public int isMusicMuted;

	/// <summary>
	/// Missing keys fall back to defaults: showPleaseRate 1, gameStartCount 0, gameVersion "-",
	/// isMusicMuted 0.
	/// </summary>
	public void Load()
	{
		Log.Debug(logP, "Loading data from file");
		showPleaseRate = PlayerPrefs.GetInt("showPleaseRate", 1);
		gameStartCount = PlayerPrefs.GetInt("gameStartCount", 0);
		gameVersion = PlayerPrefs.GetString("gameVersion", "-");
		isMusicMuted = PlayerPrefs.GetInt("isMusicMuted", 0);
		
		// This also fires on a first run, because the default "-" differs from any other current
		// version string.
		if(gameVersion != ConstantsManager.gameVersion)
		{
			NewGameVersion();
		}
	}
	
	public void Save()
	{
		Log.Debug(logP, "Saving data to file");
		PlayerPrefs.SetInt("showPleaseRate", showPleaseRate);
		PlayerPrefs.SetInt("gameStartCount", gameStartCount);
		// The current version is written here, not the loaded field, so the next Load matches and
		// does not reset the counters again.
		PlayerPrefs.SetString("gameVersion", ConstantsManager.gameVersion);
		PlayerPrefs.SetInt("isMusicMuted", isMusicMuted);
		PlayerPrefs.Save();
	}
	
	/// <summary>
	/// After a version change, resets the rate prompt and the start counter and persists them right
	/// away.
	/// </summary>
	private void NewGameVersion()
	{
		showPleaseRate = 1;
		gameStartCount = 0;
		Save();
	}
}
