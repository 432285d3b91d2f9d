/*
 * Plays the game's jobs end to end: splash, menus, episodes, levels, the buy screen, saving and
 * restarting. Do sends commands such as "tap", "drag x,y x,y", "wait", "key escape" and "pause"
 * through Program. Assertions read the returned screen text, where each line shows an object with
 * its screen position and its text or material. Some tests write DataManager fields directly to
 * skip progress. Others register one-off scenes to exercise StartupManager, TimerManager and
 * singleton managers. Saved state lives in Folder, as playerData.xml and prefs.txt, and lasts
 * across a restart within one test.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Jobs J1–J10, played through the example's scenes and the finger.</summary>
public class JobTests : GameTest
{
	[Fact]
	public void StartLoadsTheDataThenOpensTheMenuAfterTheSplash()
	{
		Program.Start(Folder);
		// Half a second in, the data is already loaded and saved, and Splash is still showing. By
		// 1.1 seconds the menu has opened, which is why StartGame runs 1.5.
		Engine.Run(0.5f);
		Assert.Equal("Splash", Application.loadedLevelName);
		Assert.True(File.Exists(Path.Combine(Folder, "playerData.xml")));
		Assert.Equal(5, DataManager.Instance.gd.myGame.episode[0].level.Length);
		Engine.Run(0.6f);
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}

	[Fact]
	public void MainMenuMutesMusicOpensTheStoreAndPlays()
	{
		StartGame();
		string screen = Do("tap MusicMute");
		// While muted, the mute shape shows its muted material and the menu music is absent from
		// the screen.
		Assert.Contains("Shape (864,64) [muted]", screen);
		Assert.DoesNotContain("sound menuMusic", screen);
		screen = Do("tap MusicMute");
		Assert.Contains("Shape (864,64) [unmuted]", screen);
		Assert.Contains("sound menuMusic", screen);
		Assert.Contains("Version (96,32) \"v 1.0\"", screen);
		Do("tap BuyFullGame");
		// Opening the store leaves an OpenURL line on the captured console.
		Assert.Contains("OpenURL market://details?id=com.ralririo.balanceme", log.ToString());
		Assert.Contains("== GameSelect ==", Do("tap Play"));
		Assert.Contains("== MainMenu ==", Do("key escape"));
	}

	[Fact]
	public void CreditsRiseLineByLineAndBackReturnsToTheMenu()
	{
		StartGame();
		Assert.Contains("== Credits ==", Do("tap Help"));
		// The first credits line is found through its TextMesh, so its height can be compared
		// after a second of scrolling.
		Transform first = Engine.Objects.First(go => go.GetComponent<TextMesh>() != null && go.GetComponent<TextMesh>().text == "CREDITS").transform;
		float y = first.position.y;
		Assert.Contains("\"Game design\\nand puzzles\"", Do("wait 1"));
		Assert.True(first.position.y > y);
		Assert.Contains("== MainMenu ==", Do("tap Back"));
	}

	[Fact]
	public void EpisodeSelectShowsProgressSlidesAndSendsThePaidEpisodeToTheBuyScreen()
	{
		StartGame();
		string screen = Do("tap Play");
		// With fresh data, episode 0's progress reads 0-5, and the total score is 0.
		Assert.Contains("progressText (320,288) \"0-5\"", screen);
		Assert.Contains("Plane (640,352) [paid]", screen);
		Assert.Contains("Score (480,96) \"0\"", screen);
		Assert.Contains("Episodes (640,320)", Do("drag Episodes 900,320"));
		Assert.Contains("== MainMenu ==", Do("tap Back"));
		// Episode 1 is the paid one, so tapping it opens the buy screen.
		Assert.Contains("== BuyFullGame ==", Do("tap Play", "tap 1"));
	}

	[Fact]
	public void LevelSelectLocksLevelsAboveTheNextOne()
	{
		StartGame();
		string screen = Do("tap Play", "tap 0");
		Assert.Contains("Label (213,288) \"1\"", screen);
		// Level 2 shows a lock and no number label. The next assert confirms that tapping it stays
		// on the level select.
		Assert.Contains("Lock (331,256) [lock]", screen);
		Assert.DoesNotContain("\"2\"", screen);
		Assert.Contains("Background (480,320) [episode0]", screen);
		Assert.Contains("== GameLevelSelect ==", Do("tap 2"));
		Assert.Contains("== GameSelect ==", Do("tap Back"));
		Assert.Contains("== GameLevel ==", Do("tap 0", "tap 1"));
	}

	[Fact]
	public void DraggingTheFreeWeightOntoItsArmWinsLevelOne()
	{
		StartGame();
		string screen = Do("tap Play", "tap 0", "tap 1", "wait 1");
		Assert.Contains("LevelText (832,608) \"Ep 1 : 1-5\"", screen);
		Assert.Contains("MassLabel (480,64) \"2\"", screen);
		Assert.Contains("BalanceKo", screen);
		// The free weight starts in the tray at (480,64). Dropping it at (608,352), on the right
		// arm, balances the scale.
		screen = Do("drag 480,64 608,352");
		Assert.Contains("BalanceOk", screen);
		Assert.Contains("sound won", screen);
		Assert.Contains("Score (480,416) \"x 1\"", Do("wait 1"));
		Assert.Equal(1, DataManager.Instance.pd.myPlayerData.score);
		// After the win, the weight's label sits at (608,496) and can be dragged back to the tray.
		Assert.Contains("MassLabel (608,496) \"2\"", Do("drag 608,496 480,64"));
		screen = Do("key escape");
		// Back on the level select, level 1 has a star and level 2 is unlocked.
		Assert.Contains("Star (213,320) [star]", screen);
		Assert.Contains("Label (331,288) \"2\"", screen);
	}

	[Fact]
	public void APieceShowsTargetsOnlyWhereItFitsAndARefusedDropGoesBackToTheTray()
	{
		StartGame();
		Do("tap Play", "tap 0", "tap 1", "wait 1");
		// The finger is moved by hand with a single step, so the targets can be read mid-drag. The
		// only LeafTarget is at x 4, which is screen x 608.
		FingerGestures.FingerDown(new Vector2(480, 64));
		FingerGestures.FingerMove(new Vector2(480, 200));
		Engine.Step();
		Assert.Equal(new[] { 4f }, Engine.Objects.Where(go => go.name == "LeafTarget(Clone)").Select(go => go.transform.position.x));
		FingerGestures.FingerUp(new Vector2(480, 200));
		// A drop at (352,352) is refused, so the weight returns to the tray and the balance stays
		// Ko.
		string screen = Do("drag 480,64 352,352");
		Assert.Contains("MassLabel (480,64) \"2\"", screen);
		Assert.Contains("BalanceKo", screen);
	}

	[Fact]
	public void ReplayReloadsTheLevelAndNextOpensTheFollowingOne()
	{
		StartGame();
		WinLevel1();
		string screen = Do("tap Replay", "wait 1");
		Assert.Contains("\"Ep 1 : 1-5\"", screen);
		Assert.Contains("MassLabel (480,64) \"2\"", screen);
		Assert.Contains("\"Ep 1 : 2-5\"", Do("drag 480,64 608,352", "wait 1", "tap Next"));
	}

	[Fact]
	public void AWeightDroppedOnASmallScalesArmWinsLevelFour()
	{
		StartGame();
		Do("tap Play");
		// Set after reaching GameSelect and before the episode opens, so the level select unlocks
		// level 4.
		DataManager.Instance.pd.myPlayerData.episode[0].lastFinishedLevelId = 2;
		string screen = Do("tap 0", "tap 4", "wait 1");
		Assert.Contains("\"Ep 1 : 4-5\"", screen);
		Assert.Contains("BalanceKo (608,416)", screen);
		screen = Do("drag 480,64 672,384", "wait 1");
		Assert.Contains("BalanceOk (608,416)", screen);
		Assert.Contains("Score (480,416) \"x 5\"", screen);
	}

	[Fact]
	public void NextOnTheLastLevelOfTheLiteEpisodeLeadsToTheBuyScreen()
	{
		StartGame();
		Do("tap Play", "tap 0", "tap 1");
		// The current id is set to 4, the lite episode's last level, so GoNextLevel loads
		// BuyFullGame after one step.
		DataManager.Instance.gv.currentGameLevelId = 4;
		GameManager.Instance.GoNextLevel();
		Engine.Step();
		Assert.Equal("BuyFullGame", Application.loadedLevelName);
	}

	[Fact]
	public void BuyScreenOpensTheStoreOrReturnsToEpisodes()
	{
		StartGame();
		Assert.Contains("== GameSelect ==", Do("tap Play", "tap 1", "tap NotBuy"));
		// After NotBuy returns to GameSelect, "tap 1" reopens the buy screen, and Buy goes to the
		// menu as well as opening the store.
		Assert.Contains("== MainMenu ==", Do("tap 1", "tap Buy"));
		Assert.Contains("OpenURL market://details?id=com.ralririo.balanceme", log.ToString());
	}

	[Fact]
	public void PauseAndQuitKeepScoreStarsAndMuteForTheNextStart()
	{
		StartGame();
		WinLevel1();
		Do("pause");
		// Pausing saves the player data, here with the score of 1.
		Assert.Contains("<score>1</score>", File.ReadAllText(Path.Combine(Folder, "playerData.xml")));
		// Three escapes go from the level back through the level select and episodes to the menu,
		// where the music is muted.
		Do("key escape", "key escape", "key escape", "tap MusicMute");
		Engine.Quit();
		// Folder is deleted only in the test's constructor, so the restart reads the score, star
		// and mute saved above.
		Engine.Reset();
		StartGame();
		Assert.Contains("Shape (864,64) [muted]", Program.Screen());
		Assert.Contains("Score (480,96) \"1\"", Do("tap Play"));
		Assert.Contains("Star (213,320) [star]", Do("tap 0"));
	}

	[Fact]
	public void ANewGameVersionResetsTheRatePromptAndStartCount()
	{
		// The constructor deleted Folder, so it has to exist before prefs.txt is written.
		Directory.CreateDirectory(Folder);
		File.WriteAllLines(Path.Combine(Folder, "prefs.txt"), new[] { "showPleaseRate=0", "gameStartCount=7", "gameVersion=1.0" });
		StartGame();
		Assert.Equal(0, DataManager.Instance.pp.showPleaseRate);
		Engine.Reset();
		File.WriteAllLines(Path.Combine(Folder, "prefs.txt"), new[] { "showPleaseRate=0", "gameStartCount=7", "gameVersion=0.9" });
		StartGame();
		// A stored version older than 1.0 brings back the rate prompt, zeroes the start count and
		// saves the current version. The same version left them as they were.
		Assert.Equal(1, DataManager.Instance.pp.showPleaseRate);
		Assert.Equal(0, DataManager.Instance.pp.gameStartCount);
		Assert.Contains("gameVersion=1.0", File.ReadAllText(Path.Combine(Folder, "prefs.txt")));
	}

	[Fact]
	public void AnalyticsEventsAreQueuedAndWrittenOutOnPause()
	{
		StartGame();
		Do("tap Play", "pause");
		string sent = log.ToString();
		Assert.Contains("Playtomic: play", sent);
		Assert.Contains("Playtomic: metric Screens/S_EpisodeSelect", sent);
		Do("pause");
		// Counting the pieces split on "Playtomic: play" shows the second pause wrote no more play
		// events, so the first pause emptied the queue.
		Assert.Equal(sent.Split("Playtomic: play").Length, log.ToString().Split("Playtomic: play").Length);
	}

	[Fact]
	public void StartupInitializesByPriority()
	{
		Recorder.calls.Clear();
		Engine.RegisterScene("Order", () =>
		{
			new GameObject("StartupManager").AddComponent<StartupManager>();
			// Recorders are created out of order and named after their priority. Their Initialize
			// calls must come out in priority order.
			foreach(StartupPriorities p in new[] { StartupPriorities.Default, StartupPriorities.SubManagerLvl3, StartupPriorities.DataManager, StartupPriorities.SubManagerLvl1 })
				new GameObject(p.ToString()).AddComponent<Recorder>()._StartupPriority = p;
		});
		Application.LoadLevel("Order");
		Engine.Run(0.1f);
		Assert.Equal(new[] { "DataManager", "SubManagerLvl1", "SubManagerLvl3", "Default" }, Recorder.calls);
	}

	[Fact]
	public void ACancelledTimerDoesNotFire()
	{
		Recorder.calls.Clear();
		Engine.RegisterScene("Timers", () =>
		{
			new GameObject("TimerManager").AddComponent<TimerManager>();
			new GameObject("A").AddComponent<Recorder>();
			new GameObject("B").AddComponent<Recorder>();
		});
		Application.LoadLevel("Timers");
		// One step lets the scene start, so TimerManager.Instance exists before timers are
		// registered.
		Engine.Step();
		TimerManager.Instance.RegisterTimer(GameObject.Find("A"), "Ring", 0.5f);
		TimerManager.Instance.RegisterTimer(GameObject.Find("B"), "Ring", 0.5f);
		TimerManager.Instance.CancelTimer(GameObject.Find("A"), "Ring");
		Engine.Run(1);
		// Only entries ending in "rang" are checked, because each Recorder's Initialize also
		// records its name.
		Assert.Equal(new[] { "B rang" }, Recorder.calls.Where(c => c.EndsWith("rang")));
	}

	[Fact]
	public void AReloadedSceneDestroysItsDuplicateManagerAndTheFirstKeepsWorking()
	{
		StartGame();
		MainMenuManager menu = MainMenuManager.Instance;
		Assert.Contains("== MainMenu ==", Do("tap Help", "tap Back"));
		// Help and Back reload MainMenu. The first manager stays the Instance, and only one
		// MainMenuManager object is left, so the duplicate was destroyed.
		Assert.Same(menu, MainMenuManager.Instance);
		Assert.Single(Engine.Objects, go => go.name == "MainMenuManager");
		Assert.Contains("== GameSelect ==", Do("tap Play"));
	}
}
