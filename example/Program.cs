// The start: the engine's part for one level. Builds the scenes with the game's classes, loads the
// level through LoadScreenLogic, tilts the device, reports contacts and prints what the game did.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using SpawnerGate = SpawnerComponent.SpawnerGate;
using SpawnerDataEntry = SpawnerComponent.SpawnerDataEntry;
using DifficultyEntry = DifficultyModeSetup.DifficultyEntry;
using DMode = DifficultyMode.DMode;

public static class Program
{
	/// <summary>
	/// Top-level objects built but not yet active; Wake activates them in the order they were made,
	/// and the builders remove objects from this list to keep them asleep.
	/// </summary>
	static readonly List<GameObject> roots = new List<GameObject>();
	/// <summary>
	/// The objects whose boxes overlap the player's box right now, so each contact is reported once
	/// when it starts and once when it ends.
	/// </summary>
	static readonly HashSet<GameObject> inside = new HashSet<GameObject>();
	/// <summary>
	/// Set only by Lockdown, so Contacts and the progress line do nothing while the main menu and
	/// loading scenes run.
	/// </summary>
	static PlayerControl player;

	/// <summary>A scene object, inactive until set up (as a saved scene).</summary>
	static GameObject MakeObject(string name, string tag = "Untagged", float x = 0f, float y = 0f, float width = 0f, float height = 0f, GameObject parent = null)
	{
		var sceneObject = new GameObject(name) { tag = tag };
		if (parent != null)
			sceneObject.transform.parent = parent.transform;
		else
		{
			// A root starts inactive, so components added to it wake only when Wake activates it,
			// after every component and field has been set up. Children skip this and the roots
			// list, and become active with their parent.
			sceneObject.SetActive(false);
			roots.Add(sceneObject);
		}
		sceneObject.transform.position = new Vector3(x, y, 0f);
		// A collider is added only for a positive width; height is taken as given, so a width with
		// no height makes a flat box.
		if (width > 0f)
			sceneObject.AddComponent<BoxCollider>().size = new Vector3(width, height, 1f);
		return sceneObject;
	}

	static T AddComponent<T>(GameObject target, Action<T> setUp = null) where T : Component
	{
		var component = target.AddComponent<T>();
		// setUp runs before Wake, so the fields it sets are in place when the component's Awake
		// and Start run.
		setUp?.Invoke(component);
		return component;
	}

	/// <summary>Wakes the built objects in order, as a level load does.</summary>
	static void Wake()
	{
		foreach (var root in roots)
			root.SetActive(true);
		// Cleared so the next registered level's builder starts from an empty list.
		roots.Clear();
	}

	static void MainMenu()
	{
		AddComponent<ScreenManager>(MakeObject("UI Root"));
		AddComponent<SocialGamingManager>(MakeObject("SocialGamingManager"));
		var awards = MakeObject("AwardManager");
		foreach (DMode mode in Enum.GetValues(typeof(DMode)))
			foreach (AwardType award in Enum.GetValues(typeof(AwardType)))
				AddComponent<AwardDataComponent>(MakeObject(mode + " " + award, parent: awards), d => {
					// The mode's value times three, plus the AwardType value, plus one: a mode of
					// value 1 with PointoniumCollector (1) gives 1*3+1+1 = 5.
					d.awardID = (int)mode * 3 + (int)award + 1;
					d.displayName = "Lockdown " + mode + " " + award;
					d.gameCenterID = ("lockdown." + mode + "." + award).ToLower();
				});
		// Added after its children are built, although AwardManager looks its children up on every
		// call anyway.
		AddComponent<AwardManager>(awards);
		Wake();
	}

	static void Lockdown()
	{
		AddComponent<ScreenManager>(MakeObject("UI Root"));
		var playerObject = MakeObject("Player", "Player", -18f, 0f, 2f, 2f);
		AddComponent<Animation>(playerObject).AddClip(new AnimationClip { length = 0.5f }, "damage");
		var target = EngineHost.NewPrefab("EndGameTarget");
		target.AddComponent<RevivalTarget>();
		player = AddComponent<PlayerControl>(playerObject, c => {
			c.playeDeathPrefab = EngineHost.NewPrefab("PlayerDeath");
			c.smokePrefab = EngineHost.NewPrefab("Smoke");
			c.tiltTargetReticlePrefab = EngineHost.NewPrefab("TiltReticle");
			c.endGameTargetPrefab = target;
			c.crashHitEventName = "common/player/crash_hit";
		});
		AddComponent<WorldBoundary>(MakeObject("WorldBounds", "worldBounds"), b => {
			b.width = 40f;
			b.height = 12f;
		});
		var camera = MakeObject("Main Camera", "MainCamera");
		AddComponent<Camera>(camera);
		AddComponent<CameraWhiteFlash>(camera);
		AddComponent<CameraShakeEffects>(camera);

		// The spawner sets: DifficultyModeSetup wakes the one for the difficulty. The normal set's
		// spawner drops a dot in the top right corner every two seconds.
		var easy = MakeObject("EasySpawners");
		AddComponent<CheckpointMonitor>(easy);
		var normal = MakeObject("NormalSpawners");
		// Without these removals Wake would activate both spawner sets; left inactive, only the
		// set the difficulty picks runs.
		roots.Remove(easy);
		roots.Remove(normal);
		var dot = EngineHost.NewPrefab("Dot");
		dot.transform.position = new Vector3(19f, 5f, 0f);
		dot.AddComponent<BoxCollider>().size = new Vector3(2f, 2f, 1f);
		dot.AddComponent<KillPlayerCollider>();
		// Each dot lasts 1.5 seconds of game time, so with one dot every two seconds at most one
		// dot exists at a time.
		dot.AddComponent<DestroyObjectAfterElapsedTime>().timeToLive = 1.5f;
		AddComponent<SpawnerComponent>(MakeObject("CornerSpawner", parent: normal), s => s.gateList = new List<SpawnerGate> {
			new SpawnerGate { loopSpawnList = true, spawnCount = 1000, spawnList = new List<SpawnerDataEntry> { new SpawnerDataEntry { prefab = dot, delayTilNextPrefab = 2f } } } });
		AddComponent<CheckpointMonitor>(normal);

		var gameController = MakeObject("GameController", "GameController");
		AddComponent<GameFlowControl>(gameController, f => f.gameType = GameType.Lockdown);
		AddComponent<DifficultyModeSetup>(gameController, d => {
			d.easySpawners = easy;
			d.normalSpawners = normal;
			// Lives per difficulty: 3 on Easy, 2 on Normal, 1 on Hard.
			d.entries = new List<DifficultyEntry> { new DifficultyEntry { mode = DMode.Easy, lives = 3 }, new DifficultyEntry { mode = DMode.Normal, lives = 2 },
				new DifficultyEntry { mode = DMode.Hard, lives = 1 } };
		});
		var keeper = MakeObject("ScoreKeeper", "scoreKeeper");
		AddComponent<ScoreData>(keeper);
		AddComponent<LeaderboardModel>(keeper, l => l.gameTypeLeaderboard = GameType.Lockdown);
		var listeners = MakeObject("AwardListeners");
		// The award IDs match the AwardManager's children: 1-3 easy, 4-6 normal, 7-9 hard.
		Func<int, GauntletAwardListener.GauntletAwardSet> awardSet = i => new GauntletAwardListener.GauntletAwardSet { finishedID = i, pointoniumID = i + 1, firstTryID = i + 2 };
		AddComponent<GauntletAwardListener>(listeners, a => {
			a.easy = awardSet(1);
			a.normal = awardSet(4);
			a.hard = awardSet(7);
		});
		AddComponent<FirstTryListener>(listeners);

		// With y at 0 the pickup lies on the player's starting row, six units ahead of the player
		// at x=-18.
		var pickup = MakeObject("Pointonium", x: -12f, width: 1f, height: 1f);
		AddComponent<GauntletPointonium>(pickup, g => {
			g.targetObject = pickup;
			g.value = GauntletPointonium.PointoniumValue.XtraLarge;
			g.explosionPrefab = EngineHost.NewPrefab("PointoniumBurst");
		});
		AddComponent<KillPlayerCollider>(MakeObject("Hazard", x: -6f, y: -5f, width: 2f, height: 2f));
		// As tall as the WorldBoundary's height of 12, so passing x=-2 at any height meets it.
		AddComponent<Checkpoint>(MakeObject("Checkpoint", x: -2f, width: 0.5f, height: 12f));
		AddComponent<FinishLine>(MakeObject("FinishLine", x: 10f, width: 0.5f, height: 4f));
		Wake();
	}

	/// <summary>The physics: trigger enter and exit when the player's box meets another collider.</summary>
	static void Contacts()
	{
		// The Unity bool test is also false for a destroyed player, not only for null.
		if (!player || !player.gameObject.activeInHierarchy)
			return;
		var playerBounds = player.GetComponent<Collider>().bounds;
		foreach (var sceneObject in EngineHost.SceneObjects)
		{
			var collider = sceneObject.GetComponent<Collider>();
			if (sceneObject == player.gameObject || collider == null || !sceneObject.activeInHierarchy)
				continue;
			var bounds = collider.bounds;
			// Two boxes touch when the distance between their centres, doubled, is at most the sum
			// of their sizes on both x and y; z is ignored. The player at x=-18 (size 2) and the
			// pickup at x=-12 (size 1) give 12 > 3, so no touch yet.
			bool touching = Math.Abs(bounds.center.x - playerBounds.center.x) * 2f <= bounds.size.x + playerBounds.size.x && Math.Abs(bounds.center.y - playerBounds.center.y) * 2f <= bounds.size.y + playerBounds.size.y;
			// Add returns false for an object already inside, so a lasting overlap does not repeat
			// the touch; Remove likewise sends one untouch when the overlap ends.
			if (touching && inside.Add(sceneObject))
			{
				Console.WriteLine($"  touch {sceneObject.name} at t={Time.time:0.00}");
				EngineHost.Touch(player.gameObject, sceneObject);
			}
			else if (!touching && inside.Remove(sceneObject))
				EngineHost.Untouch(player.gameObject, sceneObject);
		}
	}

	public static void Main(string[] args)
	{
		// Makes the printed numbers use a dot as the decimal separator whatever the machine's
		// settings.
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		// Both tilt arguments are needed; with only one, both defaults are used.
		float tiltX = args.Length > 1 ? float.Parse(args[0], CultureInfo.InvariantCulture) : 0.2f;
		float tiltY = args.Length > 1 ? float.Parse(args[1], CultureInfo.InvariantCulture) : -0.55f;
		// A device under gravity: the reading is one unit long.
		var tilt = new Vector3(tiltX, tiltY, -Mathf.Sqrt(Mathf.Max(0f, 1f - tiltX * tiltX - tiltY * tiltY)));
		// A fixed seed makes the engine's random draws, such as shakes and shuffles, repeat from
		// run to run.
		UnityEngine.Random.seed = 7;
		EngineHost.RegisterLevel("MainMenu", MainMenu);
		EngineHost.RegisterLevel("EmptyLoadingScene", () => {
			AddComponent<SceneLoader>(MakeObject("SceneLoader"), s => s.animDelay = 0.2f);
			Wake();
		});
		EngineHost.RegisterLevel("Lockdown", Lockdown);

		Application.LoadLevel("MainMenu");
		// One frame lets the main menu's objects start before the sign-in state is printed.
		EngineHost.Frame(1f / 30f);
		Console.WriteLine($"Signed in: {SocialGamingManager.IsSignedin} as {SocialGamingManager.LocalPlayerName}; tilt ({tilt.x:0.00}, {tilt.y:0.00}, {tilt.z:0.00})");
		LoadScreenLogic.LoadLevel("Lockdown");
		Input.acceleration = tilt;

		var screens = new List<string>();
		var seen = new HashSet<GameObject>();
		// Until Lockdown loads, the loop ends at t = 114; once it loads, start moves to that time,
		// so play lasts 15 seconds (450 frames of 1/30 s).
		float start = 99f;
		string level = Application.loadedLevelName;
		for (int frame = 1; Time.time < start + 15f; frame++)
		{
			EngineHost.Frame(1f / 30f);
			if (level != Application.loadedLevelName)
			{
				level = Application.loadedLevelName;
				Console.WriteLine($"Level {level} loaded at t={Time.time:0.00}");
				if (level == "Lockdown")
					start = Time.time;
			}
			Contacts();
			var screenManager = ScreenManager.instance;
			if (screenManager != null)
				foreach (var screen in screenManager.screens.Append(screenManager.loadScreen))
					if (screen != null && seen.Add(screen))
						screens.Add(screen.name);
			// Every 60 frames, which is every two seconds of frame time.
			if (player && player.gameObject.activeSelf && frame % 60 == 0)
				Console.WriteLine($"t={Time.time,5:0.00} pos=({player.transform.position.x,6:0.00},{player.transform.position.y,6:0.00}) {player.playerState,-10} lives={player.totalLives}");
			// Stops as soon as the game-over screen has opened rather than waiting out the 15
			// seconds.
			if (screens.Contains("UI_GameOver"))
				break;
		}

		// These lookups expect the Lockdown scene to be loaded, as they need its tagged objects.
		var score = GameObject.FindGameObjectWithTag("scoreKeeper").GetComponent<ScoreData>();
		var monitor = GameObject.FindGameObjectWithTag("GameController").GetComponent<DifficultyModeSetup>().currentMonitor;
		Console.WriteLine($"Score {score.score} (best {score.highscore}), lives {player.totalLives}");
		Console.WriteLine($"Checkpoints cleared {monitor.CheckpointCount}, finished {monitor.Finished}");
		Console.WriteLine("Audio events: " + string.Join(", ", Fabric.EventManager.Instance.Calls));
		Console.WriteLine("Leaderboard: " + string.Join(", ", GameCenterBinding.Scores.Select(s => $"{s.category} {s.alias} {s.value}").DefaultIfEmpty("nothing submitted")));
		// Only the awards unlocked this session whose medal has not been marked as viewed.
		Console.WriteLine("Awards unlocked: " + string.Join(", ", AwardManager.instance.GetAwardsUnlockedThisSession().Select(id => AwardManager.instance.GetAwardDataForID(id).displayName).DefaultIfEmpty("none")));
		Console.WriteLine("Achievements reported: " + string.Join(", ", GameCenterBinding.Achievements.Select(a => $"{a.Key} {a.Value}%").DefaultIfEmpty("none")));
		Console.WriteLine("Screens opened: " + string.Join(", ", screens));
	}
}
