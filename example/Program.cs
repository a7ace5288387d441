// The start: the engine's part for one level. Builds the scenes with the game's classes, loads the
// level through LoadScreenLogic, tilts the device, reports contacts and prints what the game did.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Gate = SpawnerComponent.SpawnerGate;
using Spawn = SpawnerComponent.SpawnerDataEntry;
using Entry = DifficultyModeSetup.DifficultyEntry;
using Mode = DifficultyMode.DMode;

public static class Program
{
	static readonly List<GameObject> roots = new List<GameObject>();
	static readonly HashSet<GameObject> inside = new HashSet<GameObject>();
	static PlayerControl player;

	/// <summary>A scene object, inactive until set up (as a saved scene).</summary>
	static GameObject New(string name, string tag = "Untagged", float x = 0f, float y = 0f, float w = 0f, float h = 0f, GameObject parent = null)
	{
		var g = new GameObject(name) { tag = tag };
		if (parent != null) g.transform.parent = parent.transform;
		else { g.SetActive(false); roots.Add(g); }
		g.transform.position = new Vector3(x, y, 0f);
		if (w > 0f) g.AddComponent<BoxCollider>().size = new Vector3(w, h, 1f);
		return g;
	}

	static T Add<T>(GameObject g, Action<T> set = null) where T : Component
	{
		var c = g.AddComponent<T>();
		set?.Invoke(c);
		return c;
	}

	/// <summary>Wakes the built objects in order, as a level load does.</summary>
	static void Wake()
	{
		foreach (var g in roots) g.SetActive(true);
		roots.Clear();
	}

	static void MainMenu()
	{
		Add<ScreenManager>(New("UI Root"));
		Add<SocialGamingManager>(New("SocialGamingManager"));
		var awards = New("AwardManager");
		foreach (Mode m in Enum.GetValues(typeof(Mode)))
			foreach (AwardType a in Enum.GetValues(typeof(AwardType)))
				Add<AwardDataComponent>(New(m + " " + a, parent: awards), d => {
					d.awardID = (int)m * 3 + (int)a + 1; d.displayName = "Lockdown " + m + " " + a; d.gameCenterID = ("lockdown." + m + "." + a).ToLower(); });
		Add<AwardManager>(awards);
		Wake();
	}

	static void Lockdown()
	{
		Add<ScreenManager>(New("UI Root"));
		var p = New("Player", "Player", -18f, 0f, 2f, 2f);
		Add<Animation>(p).AddClip(new AnimationClip { length = 0.5f }, "damage");
		var target = EngineHost.NewPrefab("EndGameTarget");
		target.AddComponent<RevivalTarget>();
		player = Add<PlayerControl>(p, c => {
			c.playeDeathPrefab = EngineHost.NewPrefab("PlayerDeath"); c.smokePrefab = EngineHost.NewPrefab("Smoke");
			c.tiltTargetReticlePrefab = EngineHost.NewPrefab("TiltReticle"); c.endGameTargetPrefab = target; c.crashHitEventName = "common/player/crash_hit"; });
		Add<WorldBoundary>(New("WorldBounds", "worldBounds"), b => { b.width = 40f; b.height = 12f; });
		var cam = New("Main Camera", "MainCamera");
		Add<Camera>(cam); Add<CameraWhiteFlash>(cam); Add<CameraShakeEffects>(cam);

		// The spawner sets: DifficultyModeSetup wakes the one for the difficulty. The normal set's
		// spawner drops a dot in the top right corner every two seconds.
		var easy = New("EasySpawners"); Add<CheckpointMonitor>(easy);
		var normal = New("NormalSpawners");
		roots.Remove(easy); roots.Remove(normal);
		var dot = EngineHost.NewPrefab("Dot");
		dot.transform.position = new Vector3(19f, 5f, 0f);
		dot.AddComponent<BoxCollider>().size = new Vector3(2f, 2f, 1f);
		dot.AddComponent<KillPlayerCollider>();
		dot.AddComponent<DestroyObjectAfterElapsedTime>().timeToLive = 1.5f;
		Add<SpawnerComponent>(New("CornerSpawner", parent: normal), s => s.gateList = new List<Gate> {
			new Gate { loopSpawnList = true, spawnCount = 1000, spawnList = new List<Spawn> { new Spawn { prefab = dot, delayTilNextPrefab = 2f } } } });
		Add<CheckpointMonitor>(normal);

		var gc = New("GameController", "GameController");
		Add<GameFlowControl>(gc, f => f.gameType = GameType.Lockdown);
		Add<DifficultyModeSetup>(gc, d => {
			d.easySpawners = easy; d.normalSpawners = normal;
			d.entries = new List<Entry> { new Entry { mode = Mode.Easy, lives = 3 }, new Entry { mode = Mode.Normal, lives = 2 }, new Entry { mode = Mode.Hard, lives = 1 } };
		});
		var keeper = New("ScoreKeeper", "scoreKeeper");
		Add<ScoreData>(keeper);
		Add<LeaderboardModel>(keeper, l => l.gameTypeLeaderboard = GameType.Lockdown);
		var listeners = New("AwardListeners");
		// The award IDs match the AwardManager's children: 1-3 easy, 4-6 normal, 7-9 hard.
		Func<int, GauntletAwardListener.GauntletAwardSet> set = i => new GauntletAwardListener.GauntletAwardSet { finishedID = i, pointoniumID = i + 1, firstTryID = i + 2 };
		Add<GauntletAwardListener>(listeners, a => { a.easy = set(1); a.normal = set(4); a.hard = set(7); });
		Add<FirstTryListener>(listeners);

		var pickup = New("Pointonium", x: -12f, w: 1f, h: 1f);
		Add<GauntletPointonium>(pickup, g => { g.targetObject = pickup; g.value = GauntletPointonium.PointoniumValue.XtraLarge; g.explosionPrefab = EngineHost.NewPrefab("PointoniumBurst"); });
		Add<KillPlayerCollider>(New("Hazard", x: -6f, y: -5f, w: 2f, h: 2f));
		Add<Checkpoint>(New("Checkpoint", x: -2f, w: 0.5f, h: 12f));
		Add<FinishLine>(New("FinishLine", x: 10f, w: 0.5f, h: 4f));
		Wake();
	}

	/// <summary>The physics: trigger enter and exit when the player's box meets another collider.</summary>
	static void Contacts()
	{
		if (!player || !player.gameObject.activeInHierarchy) return;
		var pb = player.GetComponent<Collider>().bounds;
		foreach (var g in EngineHost.SceneObjects)
		{
			var c = g.GetComponent<Collider>();
			if (g == player.gameObject || c == null || !g.activeInHierarchy) continue;
			var b = c.bounds;
			bool touching = Math.Abs(b.center.x - pb.center.x) * 2f <= b.size.x + pb.size.x && Math.Abs(b.center.y - pb.center.y) * 2f <= b.size.y + pb.size.y;
			if (touching && inside.Add(g)) { Console.WriteLine($"  touch {g.name} at t={Time.time:0.00}"); EngineHost.Touch(player.gameObject, g); }
			else if (!touching && inside.Remove(g)) EngineHost.Untouch(player.gameObject, g);
		}
	}

	public static void Main(string[] args)
	{
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		float tx = args.Length > 1 ? float.Parse(args[0], CultureInfo.InvariantCulture) : 0.2f;
		float ty = args.Length > 1 ? float.Parse(args[1], CultureInfo.InvariantCulture) : -0.55f;
		// A device under gravity: the reading is one unit long.
		var tilt = new Vector3(tx, ty, -Mathf.Sqrt(Mathf.Max(0f, 1f - tx * tx - ty * ty)));
		UnityEngine.Random.seed = 7;
		EngineHost.RegisterLevel("MainMenu", MainMenu);
		EngineHost.RegisterLevel("EmptyLoadingScene", () => { Add<SceneLoader>(New("SceneLoader"), s => s.animDelay = 0.2f); Wake(); });
		EngineHost.RegisterLevel("Lockdown", Lockdown);

		Application.LoadLevel("MainMenu");
		EngineHost.Frame(1f / 30f);
		Console.WriteLine($"Signed in: {SocialGamingManager.IsSignedin} as {SocialGamingManager.LocalPlayerName}; tilt ({tilt.x:0.00}, {tilt.y:0.00}, {tilt.z:0.00})");
		LoadScreenLogic.LoadLevel("Lockdown");
		Input.acceleration = tilt;

		var screens = new List<string>();
		var seen = new HashSet<GameObject>();
		float start = 99f;
		string level = Application.loadedLevelName;
		for (int frame = 1; Time.time < start + 15f; frame++)
		{
			EngineHost.Frame(1f / 30f);
			if (level != Application.loadedLevelName)
			{
				level = Application.loadedLevelName;
				Console.WriteLine($"Level {level} loaded at t={Time.time:0.00}");
				if (level == "Lockdown") start = Time.time;
			}
			Contacts();
			var sm = ScreenManager.instance;
			if (sm != null)
				foreach (var s in sm.screens.Append(sm.loadScreen))
					if (s != null && seen.Add(s)) screens.Add(s.name);
			if (player && player.gameObject.activeSelf && frame % 60 == 0)
				Console.WriteLine($"t={Time.time,5:0.00} pos=({player.transform.position.x,6:0.00},{player.transform.position.y,6:0.00}) {player.playerState,-10} lives={player.totalLives}");
			if (screens.Contains("UI_GameOver")) break;
		}

		var score = GameObject.FindGameObjectWithTag("scoreKeeper").GetComponent<ScoreData>();
		var monitor = GameObject.FindGameObjectWithTag("GameController").GetComponent<DifficultyModeSetup>().currentMonitor;
		Console.WriteLine($"Score {score.score} (best {score.highscore}), lives {player.totalLives}");
		Console.WriteLine($"Checkpoints cleared {monitor.CheckpointCount}, finished {monitor.Finished}");
		Console.WriteLine("Audio events: " + string.Join(", ", Fabric.EventManager.Instance.Calls));
		Console.WriteLine("Leaderboard: " + string.Join(", ", GameCenterBinding.Scores.Select(s => $"{s.category} {s.alias} {s.value}").DefaultIfEmpty("nothing submitted")));
		Console.WriteLine("Awards unlocked: " + string.Join(", ", AwardManager.instance.GetAwardsUnlockedThisSession().Select(id => AwardManager.instance.GetAwardDataForID(id).displayName).DefaultIfEmpty("none")));
		Console.WriteLine("Achievements reported: " + string.Join(", ", GameCenterBinding.Achievements.Select(a => $"{a.Key} {a.Value}%").DefaultIfEmpty("none")));
		Console.WriteLine("Screens opened: " + string.Join(", ", screens));
	}
}
