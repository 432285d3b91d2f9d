/*
 * Builds each scene of the game in code. Register gives the engine one builder per scene name.
 * When Application.LoadLevel takes effect, the engine destroys the objects not kept and runs the
 * builder with wake-up held back, so Awake and OnEnable reach the new components only after every
 * field set here is in place. Each builder starts with a camera, then adds the managers, buttons,
 * shapes and templates the game's scripts are handed. The helpers at the bottom build on one
 * another: Obj places an object, Shape and Text give it a material or a TextMesh, Collider tags
 * and sizes its box, and Button joins a box, a ButtonEventHandler and a Label.
 */
using UnityEngine;

/// <summary>
/// The game's scenes, built in code with what their scripts look up. Clips and materials are
/// blank placeholders with names.
/// </summary>
public static class Scenes
{
	public static void Register()
	{
		// A name passed to LoadLevel that is not registered here logs an error after the old scene
		// is already gone, leaving nothing on screen.
		Engine.RegisterScene("Splash", Splash);
		Engine.RegisterScene("MainMenu", MainMenu);
		Engine.RegisterScene("GameSelect", GameSelect);
		Engine.RegisterScene("GameLevelSelect", GameLevelSelect);
		Engine.RegisterScene("GameLevel", GameLevel);
		Engine.RegisterScene("Credits", Credits);
		Engine.RegisterScene("BuyFullGame", BuyFullGame);
	}

	static void Splash()
	{
		Camera();
		Obj("StartupManager", 0, 0).AddComponent<StartupManager>();
		Obj("DataManager", 0, 0).AddComponent<DataManager>();
		Obj("TimerManager", 0, 0).AddComponent<TimerManager>();
		MainManager main = Obj("MainManager", 0, 0).AddComponent<MainManager>();
		main.curState = MainManager.ManagerState.inSplashScreen;
		main.splashScreenDurationSeconds = 1;
	}

	static void MainMenu()
	{
		Camera();
		// Manager names its object after the type, so this object is called MainMenuManager. That
		// is the same string the buttons below get as their manager name.
		MainMenuManager menu = Manager<MainMenuManager>();
		menu.curState = MainMenuManager.ManagerState.inMainMenu;
		// Clips carry only a name and a length; Program's Screen prints the name while a live
		// AudioSource is playing it.
		menu.menuMusic = new AudioClip { name = "menuMusic", length = 60 };
		menu.gameMusic = new AudioClip { name = "gameMusic", length = 60 };
		Button("Play", "MainMenuManager", 0, 3);
		Button("Help", "MainMenuManager", 0, 0);
		Button("BuyFullGame", "MainMenuManager", 0, -3).AddComponent<activateOnLite>();
		GameObject mute = Button("MusicMute", "MainMenuManager", 0, 0);
		MuteButtonHandler muteHandler = mute.AddComponent<MuteButtonHandler>();
		muteHandler.mutedMaterial = Mat("muted");
		muteHandler.unMutedMaterial = Mat("unmuted");
		Shape("Shape", "unmuted", 0, 0, mute.transform);
		mute.AddComponent<positionToViewportCoord>().viewportCoordinates = new Vector2(0.9f, 0.1f);
		GameObject title = Shape("Title", "title", 0, 7, null);
		title.AddComponent<TextMesh>().text = "BALANCE";
		title.AddComponent<setTextColor>().myColors = new[] { Color.white, Color.yellow, Color.red };
		Text("Version", "", -12, -9).AddComponent<setTextToGameVersion>();
		Shape("SwingingBalance", "balance", -10, -5, null).AddComponent<LeftRightBalance>();
		GameObject clouds = Shape("Clouds", "clouds", 10, 6, null);
		clouds.AddComponent<ParticleEmitter>();
		clouds.AddComponent<simulateParticleEmitter>();
	}

	static void GameSelect()
	{
		Camera();
		Manager<GameSelectManager>();
		// The two episode buttons are children of this strip, so moving the strip carries them
		// along. With the strip at x 0 they sit at world x -5 and 5, which Program's Pixel puts at
		// 320 and 640 px. The strip's 20×6 box sits on layer 9.
		GameObject strip = Obj("Episodes", 0, 0);
		Collider(strip, 20, 6, "dragableObject", false);
		SlidingButtonsEventHandler sliding = strip.AddComponent<SlidingButtonsEventHandler>();
		sliding.xMinPosition = -5;
		sliding.xMaxPosition = 5;
		for(int i = 0; i < 2; i++)
		{
			GameObject episode = Button(i.ToString(), "GameSelectManager", -5 + 10 * i, 0, strip.transform);
			EpisodeButtonHandler handler = episode.AddComponent<EpisodeButtonHandler>();
			handler.lockedMaterial = Mat("locked");
			handler.paidMaterial = Mat("paid");
			Shape("Plane", "episode" + i, 0, 1, episode.transform);
			Text("progressText", "", 0, -1, episode.transform);
		}
		Text("Score", "", 0, -7).AddComponent<scoreTextHandler>();
		Button("Back", "MainMenuManager", -12, 8);
	}

	static void GameLevelSelect()
	{
		Camera();
		// This button is a template, not a scene object. MarkPrefab runs after Star, Lock and
		// Shape are added, because it marks only the children present at that moment. Its
		// components never get Awake, because the engine wakes only live objects.
		GameObject prefab = Button("LevelButton", "GameLevelSelectManager", 0, 0);
		prefab.AddComponent<GameLevelButtonHandler>().episodeMaterials = EpisodeMaterials();
		Shape("Star", "star", 0, 1, prefab.transform);
		Shape("Lock", "lock", 0, -1, prefab.transform);
		Shape("Shape", "", 0, 0, prefab.transform);
		Engine.MarkPrefab(prefab);
		ButtonPanelManager panel = Obj("ButtonPanel", 0, 0).AddComponent<ButtonPanelManager>();
		panel.panelSize = new Vector2(20, 10);
		panel.buttonSize = new Vector2(2, 2);
		panel.buttonPrefab = prefab.transform;
		GameLevelSelectManager manager = Manager<GameLevelSelectManager>();
		manager.buttonPanel = panel;
		manager.buttonPrefab = prefab.transform;
		Background();
		Button("Back", "MainMenuManager", -12, 8);
	}

	static void GameLevel()
	{
		Camera();
		NodeFactory factory = Obj("NodeFactory", 0, 0).AddComponent<NodeFactory>();
		// The arms sit 4, 2 and 1 units either side of the centre, so the three balance templates
		// differ only in width.
		factory.balancePrefabs = new[] { BalancePrefab(0, 4), BalancePrefab(1, 2), BalancePrefab(2, 1) };
		factory.weightPrefab = LeafPrefab("Weight", true);
		factory.balloonPrefab = LeafPrefab("Balloon", false);
		GameObject target = Shape("LeafTarget", "target", 0, 0, null);
		target.AddComponent<LeafTargetManager>();
		Engine.MarkPrefab(target);
		factory.leafTarget = target.transform;

		Manager<GameManager>();
		LevelManager level = Obj("LevelManager", 0, 0).AddComponent<LevelManager>();
		level.balanceManager = Obj("BalanceManager", 0, 5).AddComponent<BalanceManager>();
		level.storeManager = Obj("StoreManager", 0, -8).AddComponent<StoreManager>();
		level.inGameBackButton = Button("InGameBackButton", "MainMenuManager", -12, 8).transform;
		level.levelWonAudioClip = new AudioClip { name = "won", length = 2 };
		// At y 30 the panel lies beyond the view, which spans y -10 to 10. Screen therefore omits
		// it and its children, and Target cannot reach them.
		GameObject won = Shape("WonPanel", "panel", 0, 30, null);
		won.AddComponent<GamePanelHandler>();
		Text("Score", "", 0, 3, won.transform);
		Button("Replay", "GameManager", -4, -2, won.transform);
		Button("Next", "GameManager", 4, -2, won.transform);
		level.wonPanel = won.transform;
		Text("LevelText", "", 11, 9).AddComponent<LevelTextHandler>();
		Background();
		Shape("FingerMarker", "marker", 0, 0, null).AddComponent<MoveToFinger>();
	}

	static void Credits()
	{
		Camera();
		GameObject line = Text("CreditLine", "", 0, 0);
		line.AddComponent<scrollLineHandler>();
		Engine.MarkPrefab(line);
		scrollTextManager scroll = Obj("Credits", 0, 0).AddComponent<scrollTextManager>();
		// Start and stop points sit at y -10 and 10, the bottom and top edges of the camera's
		// view.
		scroll.StartPos = Obj("StartPos", 0, -10).transform;
		scroll.StopPos = Obj("StopPos", 0, 10).transform;
		scroll.prefabLine = line;
		scroll.fileName = "credits";
		scroll.lineSpeed = 4;
		Button("Back", "MainMenuManager", -12, 8);
	}

	static void BuyFullGame()
	{
		Camera();
		Button("Buy", "MainMenuManager", -5, -2);
		Button("NotBuy", "MainMenuManager", 5, -2);
	}

	/// <summary>Balance prefab: centre with ok/ko indicators and line, arms at ∓armX with hooks.</summary>
	static Transform BalancePrefab(int i, float armX)
	{
		GameObject balance = Shape("Balance" + i, "balance", 0, 0, null);
		CenterNodeManager center = balance.AddComponent<CenterNodeManager>();
		center.balanceOkGo = Shape("BalanceOk", "ok", 0, 1, balance.transform);
		center.balanceKoGo = Shape("BalanceKo", "ko", 0, 1, balance.transform);
		AttachToNode attach = balance.AddComponent<AttachToNode>();
		attach.followNode = true;
		attach.myLineRenderer = Obj("Line", 0, 0, balance.transform).AddComponent<LineRenderer>();
		balance.AddComponent<Rigidbody>().isKinematic = true;
		foreach(string arm in new[] { "LeftNode", "RightNode" })
		{
			GameObject node = Obj(arm, arm == "LeftNode" ? -armX : armX, 0, balance.transform);
			node.AddComponent<ArmNodeManager>();
			// Each arm's 1.5×8 box is a trigger on layer 0. Program's Screen does not list it,
			// while the engine's trigger check pairs it with any overlapping collider that has a
			// Rigidbody, such as a leaf.
			Collider(node, 1.5f, 8, "Untagged", true);
			Obj("DownHook", 0, -1, node.transform).AddComponent<Rigidbody>().isKinematic = true;
			Obj("UpHook", 0, 1, node.transform).AddComponent<Rigidbody>().isKinematic = true;
		}
		// Marked last, so the arms, hooks and line are marked with it.
		Engine.MarkPrefab(balance);
		return balance.transform;
	}

	static Transform LeafPrefab(string name, bool isWeight)
	{
		// The material takes the lower-cased name, weight or balloon.
		GameObject leaf = Shape(name, name.ToLower(), 0, 0, null);
		leaf.AddComponent<LeafManager>().isWeight = isWeight;
		leaf.AddComponent<Rigidbody>().isKinematic = true;
		Collider(leaf, 1.5f, 1.5f, "dragableObject", false);
		// A weight's hook sits 0.75 above its centre, a balloon's 0.75 below.
		Obj("Hook", 0, isWeight ? 0.75f : -0.75f, leaf.transform);
		GameObject line = Obj("Line", 0, 0, leaf.transform);
		line.AddComponent<LineRenderer>();
		// Copies take activeSelf from the template, so each clone's line starts inactive too.
		line.active = false;
		Text("MassLabel", "", 0, 0, leaf.transform);
		Engine.MarkPrefab(leaf);
		return leaf.transform;
	}

	static Material[] EpisodeMaterials()
	{
		return new[] { Mat("episode0"), Mat("episode1") };
	}

	static void Background()
	{
		GameObject background = Shape("Background", "", 0, 0, null);
		background.transform.position = new Vector3(0, 0, 10);
		background.AddComponent<ApplyEpisodeTexture>().episodeMaterials = EpisodeMaterials();
	}

	static void Camera()
	{
		// Camera.main looks for the MainCamera tag. At z -10 with the default orthographic size
		// 10, the view spans 30 by 20 units: x from -15 to 15 and y from -10 to 10.
		GameObject camera = Obj("Main Camera", 0, 0);
		camera.transform.position = new Vector3(0, 0, -10);
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		camera.AddComponent<TouchController>();
	}

	/// <summary>A manager object, with the MenuProperties its buttons read.</summary>
	static T Manager<T>() where T : Component
	{
		GameObject go = Obj(typeof(T).Name, 0, 0);
		// Added before T, so MenuProperties gets its Awake first when the engine wakes the scene.
		go.AddComponent<MenuProperties>();
		return go.AddComponent<T>();
	}

	/// <summary>A tapable button telling myManagerName, with its "Label".</summary>
	static GameObject Button(string name, string managerName, float x, float y, Transform parent = null)
	{
		GameObject button = Obj(name, x, y, parent);
		// A 3×1.5 non-trigger box tagged tapableObject; the Label child shows the button's own
		// name.
		Collider(button, 3, 1.5f, "tapableObject", false);
		button.AddComponent<ButtonEventHandler>().myManagerName = managerName;
		Text("Label", name, 0, 0, button.transform);
		return button;
	}

	static void Collider(GameObject go, float width, float height, string tag, bool isTrigger)
	{
		go.tag = tag;
		// Layer 9 is for solid boxes and layer 0 for triggers, and the tag set here replaces any
		// earlier one.
		go.layer = isTrigger ? 0 : 9;
		Collider c = go.AddComponent<Collider>();
		c.size = new Vector3(width, height, 1);
		c.isTrigger = isTrigger;
	}

	static GameObject Shape(string name, string material, float x, float y, Transform parent)
	{
		GameObject go = Obj(name, x, y, parent);
		go.AddComponent<MeshRenderer>().material = Mat(material);
		return go;
	}

	static GameObject Text(string name, string text, float x, float y, Transform parent = null)
	{
		GameObject go = Obj(name, x, y, parent);
		go.AddComponent<TextMesh>().text = text;
		return go;
	}

	static Material Mat(string name)
	{
		return new Material { name = name };
	}

	static GameObject Obj(string name, float x, float y, Transform parent = null)
	{
		GameObject go = new GameObject(name);
		// Setting the parent keeps the world position, so the local position must come after it. A
		// Label at 0,0 under Play at 0,3 thus ends at world 0,3.
		go.transform.parent = parent;
		go.transform.localPosition = new Vector3(x, y, 0);
		return go;
	}
}
