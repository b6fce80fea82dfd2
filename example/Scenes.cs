// The example host's scenes: what Unity would load from the game's scene files, built in code from
// GameObjects and the game's own components. Art and sound are blank named placeholders.
using System.Collections.Generic;
using UnityEngine;

public static class Scenes
{
	/// <summary>
	/// Ten names, one for each campaign level; LevelSelection gives level i the name at index i -
	/// 1.
	/// </summary>
	public static readonly string[] levelNames = { "First Contact", "Bridgehead", "Crossroads", "Dust Storm", "Night Raid", "Iron Ridge", "Delta", "Blockade", "Last Stand", "Endgame" };

	/// <summary>
	/// Host.Start calls this before each LoadScene. Two names build the same selection screen. All
	/// ten campaign scenes build one map, told apart only by name: i.ToString("00") turns 3 into
	/// "campaign_One_level_03".
	/// </summary>
	public static void Register()
	{
		PlayerLoop.RegisterScene("menu", Menu);
		PlayerLoop.RegisterScene("campaignSelection", LevelSelection);
		PlayerLoop.RegisterScene("levelSelection", LevelSelection);
		PlayerLoop.RegisterScene("skirmish-01", () => Match(true, false));
		PlayerLoop.RegisterScene("endless-01", () => Match(false, true));
		for (int i = 1; i <= 10; i++) PlayerLoop.RegisterScene("campaign_One_level_" + i.ToString("00"), () => Match(false, false));
	}

	static void Menu()
	{
		MainCamera();
		var menu = Make("menuManager", 0, 0, 0);
		menu.AddComponent<AudioSource>();
		menu.AddComponent<menuManager>().menuTapSfx = Clip("menuTap");
		// The buttons lie one under another at z = 2, -1 and -4 (5 - 3i for i = 1, 2, 3).
		for (int i = 1; i <= 3; i++) Button("MenuButton_0" + i, 0, 0.1f, 5 - 3 * i, null, 6.8f, 2.2f);
		Overlay();
		MusicPlayer();
	}

	static void LevelSelection()
	{
		MainCamera();
		var manager = Make("EpisodeSelectionManager", 0, 0, 0);
		manager.AddComponent<AudioSource>();
		var episodes = manager.AddComponent<EpisodeSelectionManager>();
		episodes.campaignID = 1;
		// The frame starts on the place of Level_01, (-8, 2).
		episodes.selectionFrame = Look(Make("selectionFrame", -8, 0.05f, 2), "selectionFrame");
		episodes.missionName = Text("missionName", 0, 0.1f, 5.5f, null);
		episodes.missionGoldTimeText = Text("missionGoldTime", -4, 0.1f, -4.5f, null);
		episodes.missionYourTimeText = Text("missionYourTime", 4, 0.1f, -4.5f, null);
		episodes.clickOpen = Clip("clickOpen");
		episodes.clickStart = Clip("clickStart");
		episodes.clickLock = Clip("clickLock");
		for (int i = 1; i <= 10; i++)
		{
			string number = i.ToString("00");
			// Five levels a row, two rows. For level 7, (i - 1) = 6 gives x = -8 + 4 * 1 = -4 and
			// z = 2 - 4 * 1 = -2.
			var level = Make("Level_" + number, -8 + 4 * ((i - 1) % 5), 0, 2 - 4 * ((i - 1) / 5));
			var state = level.AddComponent<ButtonStateManager>();
			// 90 s for level 1, rising 30 s a level to 360 s for level 10.
			state.levelGoldTime = 60 + 30 * i;
			state.levelName = levelNames[i - 1];
			state.buttonIndex = i;
			state.buttonTextObject = Text("text", 0, 0.2f, 1.2f, level, number);
			state.buttonTapObject = Button("__button_" + number, 0, 0.1f, 0, level, 3, 3);
			// The lock lies over the tap button at y 0.3 against 0.1, with the same 3 x 3 box.
			// While its collider is enabled and active, Physics.Raycast picks the higher lock over
			// the button.
			state.lockOverlay = Button("_Lock", 0, 0.3f, 0, level, 3, 3);
			state.medalTrophy = Look(Make("medal", 1, 0.25f, -1, level), "medal");
			state.medalOnMat = new Material("medalOn");
			state.medalOffMat = new Material("medalOff");
		}
		Button("StartButton", 0, 0.1f, -6.5f, null, 5, 1.5f);
		Overlay();
		MusicPlayer();
	}

	/// <summary>
	/// One map for every match: node 1 player ground, 2 neutral ground, 3 enemy ground, 4 neutral aerial,
	/// and in a skirmish 5 outlander ground; ground reach 1-2, 1-4, 2-3, 3-4 (and 2-5).
	/// </summary>
	static void Match(bool outlanders, bool endless)
	{
		MainCamera();
		// Anything made under this inactive holder is inactive in the hierarchy, so
		// Physics.Raycast skips it. Its objects are only handed to components as fields.
		var prefabs = Make("__prefabs", 0, 0, 0);
		prefabs.SetActive(false);
		var troop = TroopPrefab(prefabs);

		// The lowest collider, 40 by 24 around the origin. A tap anywhere on the map hits it
		// unless something higher covers that point.
		var ground = Look(Sized(Make("Ground", 0, -0.5f, 0), 40, 0.1f, 24), "ground");
		ground.tag = "Deactivator";
		ground.AddComponent<Collider>();
		ground.AddComponent<resetMaterialColor>();

		// Each list holds only where a node can send troops. Node 4 lists none, though 1 and 3
		// list it.
		var reach = new Dictionary<int, List<int>> { { 1, new List<int> { 2, 4 } }, { 2, new List<int> { 1, 3 } }, { 3, new List<int> { 2, 4 } }, { 4, new List<int>() } };
		if (outlanders)
		{
			// Both directions are added, so 2 and 5 reach each other.
			reach[2].Add(5);
			reach[5] = new List<int> { 2 };
		}
		// Node 5 always has a place, but is built only in a skirmish. Every place lies well inside
		// the ground's half-size of 20 by 12.
		var places = new Dictionary<int, Vector3> { { 1, new Vector3(-6, 0, 0) }, { 2, new Vector3(0, 0, 0) }, { 3, new Vector3(6, 0, 0) }, { 4, new Vector3(0, 0, 5) }, { 5, new Vector3(0, 0, -5) } };
		var bases = new Dictionary<int, GameObject>();
		// The player starts at 30 of 60; every other base starts at 5 of 30.
		bases[1] = Base(1, baseSide.captured, baseType.ground, places[1], 30, 60, reach, places, troop);
		bases[2] = Base(2, baseSide.neutral, baseType.ground, places[2], 5, 30, reach, places, troop);
		bases[3] = Base(3, baseSide.enemy, baseType.ground, places[3], 5, 30, reach, places, troop);
		bases[4] = Base(4, baseSide.neutral, baseType.aerial, places[4], 5, 30, reach, places, troop);
		if (outlanders) bases[5] = Base(5, baseSide.outlander, baseType.ground, places[5], 5, 30, reach, places, troop);

		Make("gameManager", 0, 0, 0).AddComponent<gameManager>().GUIClockText = Text("clock", 0, 1, 6.5f, null, "00 : 00");

		var touch = Make("globalTouchManager", 0, 0, 0);
		touch.tag = "GlobalTouchManager";
		touch.AddComponent<AudioSource>();
		// Parked at (-12, 10), away from every base, until a selection moves it.
		touch.AddComponent<globalTouchManager>().selectionCircle = Look(Make("selectionCircle", -12, 0.19f, 10), "selectionCircle");
		Make("___SceneGraph", 0, 0, 0).AddComponent<sceneGraph>();

		var enemyObject = Make("enemyMastermind", 0, 0, 0);
		var enemy = enemyObject.AddComponent<enemyMastermind>();
		enemy.troops = troop;
		var circle = Look(Make("waveCircle", 0, 0, 0, prefabs), "waveCircle");
		circle.AddComponent<waveCircleManager>();
		enemy.waveCircle = circle;
		var siren = Look(Make("sirenPlane", 0, 0, 0, prefabs), "sirenPlane");
		siren.AddComponent<AudioSource>();
		siren.AddComponent<sirenPlaneManager>().sirenSfx = Clip("siren");
		enemy.sirenPlane = siren;
		// Three waves, and each array holds three entries to match. The send flags all start
		// false.
		if (endless)
		{
			enemy.useNewWave = true;
			enemy.newWaveStartSleep = 30;
			enemy.numberOfWaves = 3;
			enemy.wavesPower = new[] { 10, 15, 20 };
			enemy.wavesSendFlag = new bool[3];
			var waves = Make("endlessManager", 0, 0, 0).AddComponent<endlessManager>();
			waves.enemyAI = enemyObject;
			waves.wave3dText = Text("waveText", 0, 1, -6.5f, null);
		}
		var outlander = Make("outlanderMastermind", 0, 0, 0).AddComponent<outlanderMastermind>();
		outlander.troops = troop;
		// This matches whether Base_5 was built.
		outlander.outlanderIsInTheScene = outlanders;

		Hud();
		Results(prefabs);

		var music = Make("bgAudioManager", 0, 0, 0);
		music.AddComponent<AudioSource>();
		music.AddComponent<bgAudioManager>().bgMusicArray = new[] { Clip("battleMusic_1", 120), Clip("battleMusic_2", 120) };
		var cloud = Look(Make("cloud", 0, 0, 0, prefabs), "cloud");
		cloud.AddComponent<CloudMover>();
		Make("FXCreator", 0, 0, 0).AddComponent<FXCreator>().cloudFX = new[] { cloud };
		Look(Make("scanLine", 0, 0.05f, 7.5f), "scanLine").AddComponent<ScanLineMover>();
		var marker = Look(Make("marker", 0, 0, 0), "marker").AddComponent<followTarget>();
		// The marker follows the player's base, node 1.
		marker.targetToFollow = bases[1];
		marker.offset = new Vector3(0, 0.3f, 1.5f);
		Overlay();
	}

	static GameObject Base(int node, baseSide side, baseType type, Vector3 place, int population, int capacity, Dictionary<int, List<int>> reach, Dictionary<int, Vector3> places, GameObject troop)
	{
		// Bases stand at the height troops move at, so that a troop flying straight at one arrives.
		var go = Look(Make("Base_" + node, place.x, 0.23f, place.z), "base");
		go.tag = "Base";
		go.AddComponent<Collider>();
		var manager = go.AddComponent<baseManager>();
		manager.baseAlliance = side;
		manager.baseAppliance = type;
		manager.nodeID = node;
		// A fresh array, so a manager does not share the scene's list.
		manager.nodesInReach = reach[node].ToArray();
		manager.baseStartingPopulation = population;
		manager.baseCapacity = capacity;
		manager.populationCounter = Text("populationCounter", 0, 0.1f, 0, go);
		manager.capacityFullFlag = Make("capacityFullFlag", 0.8f, 0.1f, 0.8f, go);
		manager.selectedUnitBubble = Look(Make("selectedUnitBubble", 0, 0.1f, 1.3f, go), "bubble");
		manager.selectedUnitCounter = Text("selectedUnitCounter", 0, 0.15f, 1.3f, go);
		manager.troops = troop;
		manager.neutralBaseMeterial = Materials("neutral");
		manager.capturedBaseMeterial = Materials("captured");
		manager.enemyBaseMeterial = Materials("enemy");
		manager.outlanderBaseMeterial = Materials("outlander");
		var paths = new List<GameObject>();
		// Only ground bases get paths. An aerial base keeps an empty array, never null.
		if (type == baseType.ground)
		{
			foreach (int to in reach[node])
			{
				// Paths are top-level objects at the origin, so their waypoints' local places are
				// world places.
				var path = Make("path_" + node + "_" + to, 0, 0, 0);
				var route = path.AddComponent<pathManager>();
				route.fromNodeID = node;
				route.toNodeID = to;
				// Waypoints at the height ground troops move at: a bend halfway, then the target.
				Vector3 a = places[node], b = places[to];
				// From 1 to 2, a = (-6, 0, 0) and b = (0, 0, 0). That puts waypoint_1 at (-2.6,
				// 0.21, 0.4) and waypoint_2 at (0, 0.21, 0). The way back from 2 to 1 bends at the
				// same point.
				route.waypoints = new[]
				{
					Make("waypoint_1", (a.x + b.x) / 2 + 0.4f, 0.21f, (a.z + b.z) / 2 + 0.4f, path).transform,
					Make("waypoint_2", b.x, 0.21f, b.z, path).transform,
				};
				paths.Add(path);
			}
		}
		manager.pathsToNodesInReach = paths.ToArray();
		return go;
	}

	static GameObject TroopPrefab(GameObject prefabs)
	{
		var troop = Make("troop", 0, 0, 0, prefabs);
		troop.tag = "Troop";
		var mover = troop.AddComponent<troopMover>();
		mover.troopNumberIndicator = Text("troopNumber", 0, 0.3f, 0.5f, troop);
		mover.troopBody = Look(Sized(Make("troopBody", 0, 0, 0, troop), 0.6f, 1, 0.6f), "troopSheet");
		mover.rotationDummy = Make("rotationDummy", 0, 0, 0, troop);
		mover.smokeFX = Make("smokeFX", 0, 0, -0.3f, troop);
		mover.trailFX_L = Make("trailFX_L", -0.2f, 0, -0.3f, troop);
		mover.trailFX_R = Make("trailFX_R", 0.2f, 0, -0.3f, troop);
		// Made beside the troop under the prefabs holder, not inside the troop.
		mover.baseCaptureFx = Look(Make("baseCaptureFx", 0, 0, 0, prefabs), "baseCaptureFx");
		var retreat = Text("retreatText", 0, 0, 0, prefabs);
		retreat.AddComponent<globalTextMeshManager>();
		mover.retreatFX = retreat;
		// Ground first, aerial second.
		mover.troopMaterials = new[] { new Material("groundTroop"), new Material("aerialTroop") };
		var audio = troop.AddComponent<troopAudioManager>();
		audio.tauntArray = new[] { Clip("taunt_1"), Clip("taunt_2") };
		audio.defaultPlaneSfx = new[] { Clip("planeEngine") };
		audio.defaultTankSfx = new[] { Clip("tankEngine") };
		troop.AddComponent<AudioSource>();
		return troop;
	}

	static void Hud()
	{
		var hudObject = Make("HUD", 8.88f, 1, 5.14f);
		hudObject.AddComponent<AudioSource>();
		var hud = hudObject.AddComponent<hudManagaer>();
		hud.soundButton = Button("_sound", -1.5f, 0, 0, hudObject, 1, 1);
		hud.soundBtnTextures = new[] { new Texture2D("soundOn"), new Texture2D("soundOff") };
		Button("pauseBtn", 0, 0, 0, hudObject, 1, 1);
		// Local (-8.88, 2, -5.14) from the HUD at (8.88, 1, 5.14) puts the plane at world (0, 3,
		// 0). At 40 by 24 it covers the whole ground.
		hud.pausePlane = Look(Sized(Make("pausePlane", -8.88f, 2, -5.14f, hudObject), 40, 0.1f, 24), "pausePlane");
		// Shown, the holder is lifted to a local y of 4; hidden at -5, it lies below the ground.
		hud.pauseHolder = Make("pauseHolder", -8.88f, -5, -5.14f, hudObject);
		string[] buttons = { "_resume", "_replay", "_menu", "_back" };
		// Stacked at local z 3, 1.5, 0 and -1.5 inside the holder.
		for (int i = 0; i < buttons.Length; i++) Button(buttons[i], 0, 0, 3 - 1.5f * i, hud.pauseHolder, 4, 1.2f);
	}

	static void Results(GameObject prefabs)
	{
		// Its buttons sit at a world y of 3.2, above every base and the ground, so they win a tap
		// once the board is in place.
		var planeObject = Make("winPlane", 0, 3, 0);
		planeObject.AddComponent<AudioSource>();
		var plane = planeObject.AddComponent<winPlane>();
		plane.tapOpen = Clip("tapOpen");
		plane.boomFx = Clip("boom");
		plane.particleFx = Look(Make("particleFx", 0, 0, 0, prefabs), "particles");
		plane.scanLine = Look(Make("resultsScanLine", 0, 0.2f, -0.7f, planeObject), "scanLine");
		// Away from the map until it slides in to a local z of 0.
		var holder = Look(Sized(Make("holder", 0, 0, -20, planeObject), 16, 0.1f, 12), "resultsBoard");
		plane.holder = holder;
		plane.winLoseText = Text("winLoseText", 0, 0.1f, 4.5f, holder);
		plane.unitDestroyedText = Text("unitDestroyedText", -3, 0.1f, 3, holder);
		plane.unitLostText = Text("unitLostText", -3, 0.1f, 2.3f, holder);
		plane.baseConqueredText = Text("baseConqueredText", -3, 0.1f, 1.6f, holder);
		plane.baseLostText = Text("baseLostText", -3, 0.1f, 0.9f, holder);
		plane.successfullRetreatText = Text("successfullRetreatText", -3, 0.1f, 0.2f, holder);
		plane.moneyCollectedText = Text("moneyCollectedText", 3, 0.1f, 3, holder);
		plane.experienceGainedText = Text("experienceGainedText", 3, 0.1f, 2.3f, holder);
		plane.battleDuration = Text("battleDuration", 3, 0.1f, 1.6f, holder);
		plane.currentRankText = Text("currentRankText", 3, 0.1f, 0.9f, holder);
		plane.experienceIntText = Text("experienceIntText", 3, 0.1f, 0.2f, holder);
		plane.rankIcon = Look(Make("rankIcon", 6, 0.1f, 3, holder), "rankIcon");
		// Six textures, rank_0 to rank_5. winPlane indexes them by the stored rankIndex, which
		// must stay from 0 to 5.
		plane.rankTextures = new Texture2D[6];
		for (int i = 0; i < 6; i++) plane.rankTextures[i] = new Texture2D("rank_" + i);
		plane.goldBadge = Look(Sized(Make("goldBadge", 6, 0.15f, -1.5f, holder), 0.2f, 1, 0.4f), "goldBadge");
		var bar = Look(Make("xpBar", 0, 0.1f, -1.5f, holder), "xpBar").AddComponent<xpBarScaler>();
		bar.arrowObject = Look(Make("xpArrow", 0, 0.15f, -1.5f, holder), "xpArrow");
		plane.xpBar = bar.gameObject;
		plane.nextButton = Button("__nextLevel", 4, 0.2f, -4, holder, 3.75f, 1.55f);
		plane.reloadButton = Button("__reloadLevel", 0, 0.2f, -4, holder, 3.75f, 1.55f);
		Button("__backToMenu", -4, 0.2f, -4, holder, 3.75f, 1.55f);
		Button("winReply", 2, 0.2f, -5.5f, holder, 3.75f, 1.2f);
		Button("winMenu", -2, 0.2f, -5.5f, holder, 3.75f, 1.2f);
	}

	static void MainCamera()
	{
		// Tagged MainCamera, the tag Camera.main looks for.
		var camera = Make("Main Camera", 0, 20, 0);
		camera.tag = "MainCamera";
		camera.AddComponent<UnityEngine.Camera>();
	}

	static void Overlay()
	{
		// It has no collider, so it never blocks a tap. nowLoading.Awake clears its alpha.
		Look(Sized(Make("nowLoading", 0, 15, 0), 40, 0.1f, 24), "nowLoading").AddComponent<nowLoading>();
	}

	static void MusicPlayer()
	{
		// The menu scenes build no other prefabs holder, so the player starts inactive. Only
		// musicPlayerAlwaysAlive holds a reference to it.
		var prefabs = Make("__prefabs", 0, 0, 0);
		prefabs.SetActive(false);
		var player = Make("musicPlayer", 0, 0, 0, prefabs);
		var source = player.AddComponent<AudioSource>();
		source.clip = Clip("menuMusic", 90);
		source.loop = true;
		player.AddComponent<musicPlayer>();
		Make("musicPlayerAlwaysAlive", 0, 0, 0).AddComponent<musicPlayerAlwaysAlive>().musicPlayerObject = player;
	}

	static GameObject Make(string name, float x, float y, float z, GameObject parent = null)
	{
		var go = new GameObject(name);
		// Parenting comes before the position, so x, y and z are set relative to the parent.
		if (parent != null) go.transform.parent = parent.transform;
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	static GameObject Sized(GameObject go, float x, float y, float z)
	{
		// Physics.Raycast reads this scale as the hit box: half of x and z each way around the
		// position.
		go.transform.localScale = new Vector3(x, y, z);
		return go;
	}

	static GameObject Look(GameObject go, string material)
	{
		// Each call makes a new material, so no two objects share one.
		go.AddComponent<Renderer>().material = new Material(material);
		return go;
	}

	static GameObject Button(string name, float x, float y, float z, GameObject parent, float width, float depth)
	{
		// The material takes the button's own name. Every button is 0.3 high and has a collider,
		// so taps can hit it.
		var go = Look(Sized(Make(name, x, y, z, parent), width, 0.3f, depth), name);
		go.AddComponent<Collider>();
		return go;
	}

	static GameObject Text(string name, float x, float y, float z, GameObject parent, string text = "")
	{
		var go = Look(Make(name, x, y, z, parent), "font");
		// All texts share the "font" material name and start empty unless given a text.
		go.AddComponent<TextMesh>().text = text;
		return go;
	}

	static AudioClip Clip(string name, float length = 1) { return new AudioClip(name, length); }

	static Material[] Materials(string side)
	{
		var materials = new Material[6];
		// Even i give Ground and odd i give Aerial, with the number i / 2 + 1. So i = 3 gives
		// "neutralAerialBase_2", and the six run Ground_1, Aerial_1, Ground_2, Aerial_2, Ground_3,
		// Aerial_3.
		for (int i = 0; i < 6; i++) materials[i] = new Material(side + (i % 2 == 0 ? "Ground" : "Aerial") + "Base_" + (i / 2 + 1));
		return materials;
	}
}
