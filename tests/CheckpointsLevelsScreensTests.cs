using System;
using System.Collections.Generic;
using System.Linq;
using HutongGames.PlayMaker.Actions;
using UnityEngine;
using Xunit;
using D = DifficultyMode.DMode;
using Entry = SpawnerComponent.SpawnerDataEntry;
using Gate = SpawnerComponent.SpawnerGate;
using Seq = AnimationGatedSequencer;

// checkpoints, spawning, difficulty, level loading, screens, buttons
public class CheckpointsLevelsScreensTests : GameTest
{
	static GameObject Off(string name) { var g = Make(name); g.SetActive(false); return g; }
	static bool On(string n) => EngineHost.SceneObjects.Any(g => g.name == n && g.activeSelf);
	static void Click(GameObject go) => go.SendMessage("OnClick");
	static List<string> Heard(string msg) { var l = new List<string>(); Messenger.AddListener(msg, () => l.Add(msg)); return l; }
	static string Spawned() => string.Join(" ", EngineHost.SceneObjects.Where(g => g.name.EndsWith("(Clone)")).Select(g => g.name[..^7]));
	static void Save(string key, int count) => PlayerPrefs.SetString(key + "_checkpoints", "{\"checkpointcount\":" + count + "}");
	static void Level(string name, Action build = null) { EngineHost.RegisterLevel(name, build ?? (() => { })); Application.LoadLevel(name); }
	static int Progress(string level, D d) => CheckpointProgressData.GetData(level, d).checkpointCount;
	static string Names(IEnumerable<GameObject> gs) => string.Join(" ", gs.Select(g => g.name));
	static List<D> All() => new List<D> { D.Easy, D.Normal, D.Hard };
	static ScreenManager Screens() => Make("UIRoot").AddComponent<ScreenManager>();
	static UILabel Label() => Make("Label").AddComponent<UILabel>();
	static UIFilledSprite Bar() => Make("Bar").AddComponent<UIFilledSprite>();
	static List<GameObject> Marks(int n) => Enumerable.Range(0, n).Select(i => Make("M" + i)).ToList();

	// gates: (spawn count, checkpoint gate); gate i spawns "g"+i every second
	static SpawnerComponent Spawner(GameObject parent, params (int n, bool cp)[] gates)
	{
		var go = Off("S");
		go.transform.parent = parent.transform;
		var s = go.AddComponent<SpawnerComponent>();
		s.gateList = gates.Select((g, i) => new Gate { spawnCount = g.n, checkpointGate = g.cp, spawnList = new List<Entry> { new Entry { prefab = EngineHost.NewPrefab("g" + i) } } }).ToList();
		go.SetActive(true);
		return s;
	}

	static GameObject Monitored(params (int n, bool cp)[] gates)
	{
		var set = Off("Spawners");
		set.AddComponent<CheckpointMonitor>();
		Spawner(set, gates);
		set.SetActive(true);
		return set;
	}

	StartingPrefabSelector Layouts()
	{
		var sel = Make("Selector").AddComponent<StartingPrefabSelector>();
		(sel.startingInstance, sel.checkpointInstance, sel.checkpoint2Instance) = (Off("Start"), Off("CP"), Off("CP2"));
		return sel;
	}

	[Fact]
	public void CheckpointSavesTheReloadResumesTheFinishClears()
	{
		GameObject set = null;
		Level("L1", () => { Layouts(); set = Monitored((2, false), (1, true), (5, false)); });
		var onload = new List<(CheckpointTag, int)>();
		Messenger<CheckpointTag, int>.AddListener("onload", (t, n) => onload.Add((t, n)));
		EngineHost.Run(3.5f);
		Assert.Equal(((CheckpointTag.Start, 0), true, "g0 g0 g1"), (onload.Single(), On("Start"), Spawned()));
		var cleared = Heard("Checkpointcleared");
		var (player, checkpoint) = (Make("P", "Player"), Make("C", "Untagged", typeof(Checkpoint)));
		EngineHost.Touch(Make("Rock"), checkpoint);
		EngineHost.Touch(player, checkpoint);
		EngineHost.Touch(player, checkpoint);
		Assert.Equal((1, 1, 0), (cleared.Count, Progress("L1", D.Normal), Progress("L1", D.Hard)));
		Application.LoadLevel("L1");
		EngineHost.Run(2.01f);
		Assert.Equal(((CheckpointTag.Checkpoint, 1), true, false, "g2 g2"), (onload.Last(), On("CP"), On("Start"), Spawned()));

		var award = Heard("gr_finished_award");
		var finish = Make("F", "Untagged", typeof(FinishLine));
		player = Make("P", "Player");
		EngineHost.Touch(player, finish);
		EngineHost.Touch(player, finish);
		Assert.Equal((1, true, 0), (award.Count, set.GetComponent<CheckpointMonitor>().Finished, Progress("L1", D.Normal)));
		Assert.Equal(new[] { "common/checkpoint", "common/finishline" }, Posted());
	}

	[Theory]
	[InlineData(0, true, "Start")]
	[InlineData(2, true, "CP2")]
	[InlineData(2, false, "CP")]
	[InlineData(3, true, "CP")]
	public void OnloadKeepsOneLayout(int count, bool hasCp2, string kept)
	{
		var sel = Layouts();
		if (!hasCp2) sel.checkpoint2Instance = null;
		Messenger<CheckpointTag, int>.Invoke("onload", count == 0 ? CheckpointTag.Start : CheckpointTag.Checkpoint, count);
		EngineHost.Frame(0f);
		Assert.Equal(kept, Names(EngineHost.SceneObjects.Where(g => g.activeSelf && g.name != "Selector")));
	}

	[Theory]
	[InlineData(0.5f, "g0 g1 g2 g2")]   // before the checkpoint gate: from the start
	[InlineData(1.5f, "g2 g2 g2 g3")]   // on the checkpoint gate: the next gate
	[InlineData(4.5f, "g2 g2 g2 g3")]   // 2 spawns into a later gate: back to its start
	public void SpawnerResumesAfterItsLastCheckpointGate(float clearedAt, string expected)
	{
		Level("L1", () => Monitored((1, false), (1, true), (3, false), (1, false)));
		EngineHost.Run(clearedAt);
		Messenger.Invoke("Checkpointcleared");
		Application.LoadLevel("L1");
		EngineHost.Run(4.5f);
		Assert.Equal(expected, Spawned());
	}

	[Theory]
	[InlineData(true, "a b a c c c")]  // loops; 3 spawns end the gate; the last gate repeats
	[InlineData(false, "a b b c c")]   // no loop: stays on its last entry
	public void SpawnerRunsItsGatesOnTheGameClock(bool loop, string expected)
	{
		var s = Spawner(Make("Root"), (3, false), (1, false));
		s.initialDelay = 0.5f;
		s.gateList[0].loopSpawnList = loop;
		s.gateList[0].spawnList = new[] { ("a", 1f), ("b", 2f) }.Select(e => new Entry { prefab = EngineHost.NewPrefab(e.Item1), delayTilNextPrefab = e.Item2 }).ToList();
		s.gateList[1].spawnList[0].prefab = EngineHost.NewPrefab("c");
		EngineHost.Run(1.6f);
		TimeManager.isPaused = true;
		EngineHost.Run(5f);
		Assert.Equal("a b", Spawned());
		TimeManager.isPaused = false;
		EngineHost.Run(5f);
		Assert.Equal(expected, Spawned());
	}

	[Fact]
	public void AdvanceGateActionSkipsToTheNextGate()
	{
		var s = Spawner(Make("Root"), (9, false), (9, false));
		EngineHost.Run(1.1f);
		new SYVEVOAdvanceGate { Owner = s.gameObject, spawnerObject = new(), delayForInitialSpawn = 0.25f }.OnEnter();
		EngineHost.Run(0.3f);
		Assert.Equal("g0 g1", Spawned());
	}

	[Fact]
	public void SequencerPlaysTheGatesInTurn()
	{
		var (a, b) = (Make("A").AddComponent<Animation>(), Make("B").AddComponent<Animation>());
		a.playAutomatically = b.playAutomatically = false;
		foreach (var c in "xyz") (c == 'z' ? b : a).AddClip(new AnimationClip { length = 0.4f }, c.ToString());
		var seq = Make("Seq").AddComponent<Seq>();
		Seq.AnimationGate G(Animation m, int n, params string[] cs) => new() { animationComponent = m, playCount = n, animationList = cs.Select(c => new Seq.AnimDataEntry { animation = c }).ToList() };
		seq.gateList = new List<Seq.AnimationGate> { G(a, 2, "x", "y"), G(b, 1, "z") };
		var seen = "";
		for (int i = 0; i < 50; i++)
		{
			EngineHost.Frame(0.1f);
			foreach (var (anim, c) in new[] { (a, "x"), (a, "y"), (b, "z") })
				if (anim[c].normalizedTime > 0f && !seen.EndsWith(c)) seen += c;
		}
		Assert.Equal("xyz", seen);
	}

	// L1, player, GameController: its setup turns on the easy or normal set
	static DifficultyModeSetup Setup(int? stored)
	{
		Level("L1");
		if (stored.HasValue) PlayerPrefs.SetInt("L1_diff", stored.Value);
		Make("Player", "Player", typeof(PlayerControl)).GetComponent<PlayerControl>().enabled = false;
		var gc = Off("GameController");
		gc.tag = "GameController";
		var setup = gc.AddComponent<DifficultyModeSetup>();
		setup.entries = new[] { 5, 3, 1 }.Select((n, i) => new DifficultyModeSetup.DifficultyEntry { mode = (D)i, lives = n }).ToList();
		(setup.easySpawners, setup.normalSpawners) = (Off("Easy"), Off("Normal"));
		setup.easySpawners.AddComponent<CheckpointMonitor>();
		setup.normalSpawners.AddComponent<CheckpointMonitor>();
		gc.SetActive(true);
		return setup;
	}

	[Theory]
	[InlineData(null, "Normal", 3)]
	[InlineData(0, "Easy", 5)]
	[InlineData(2, "Normal", 1)]
	public void SetupKeepsOneSpawnerSetAndSetsLives(int? stored, string kept, int lives)
	{
		var hp = new List<int>();
		Messenger<int>.AddListener("playerdamaged", hp.Add);
		var setup = Setup(stored);
		EngineHost.Frame(0.1f);
		Assert.Equal((kept, kept), (Names(EngineHost.SceneObjects.Where(g => g.name == "Easy" || g.name == "Normal")), setup.currentMonitor.name));
		Messenger.Invoke("Checkpointcleared");
		Assert.Equal(new[] { lives, lives }, hp);
	}

	[Fact]
	public void GameOverCycleShowsThatDifficultysProgress()
	{
		Setup(1);
		Save("L1Hard", 2);
		var v = Off("Viewer").AddComponent<CheckpointViewer>();
		(v.fillBar, v.checkpoints, v.barFillValues) = (Bar(), Marks(4), new List<float> { 0.1f, 0.3f, 0.6f, 0.9f, 1f });
		(v.playerIcon, v.finishedBanner, v.gameOverBanner) = (Make("Icon"), Make("Fin"), Make("Over"));
		v.gameObject.SetActive(true);
		var cycle = Off("Cycle").AddComponent<GameOverCycleDifficultyButton>();
		(cycle.difficulties, cycle.buttonLabel) = (All(), Label());
		cycle.gameObject.SetActive(true);
		var cycled = Heard("GameOverDifficultyCycled");
		EngineHost.Frame(0.1f);
		Assert.Equal(("Normal", 0.1f), (cycle.buttonLabel.text, v.fillBar.fillAmount));
		Click(cycle.gameObject);
		Assert.Equal(("Hard", 0.6f, "M0 M1 Icon Over"), (cycle.buttonLabel.text, v.fillBar.fillAmount, Names(EngineHost.SceneObjects.Where(g => g.activeSelf && "MIOF".Contains(g.name[0])))));
		Click(cycle.gameObject);
		Assert.Equal(("Easy", 0.1f, false, 2), (cycle.buttonLabel.text, v.fillBar.fillAmount, v.playerIcon.activeSelf, cycled.Count));
	}

	[Theory]
	[InlineData(typeof(LevelStartButton), false)]
	[InlineData(typeof(LevelSelectRestartButton), true)]
	public void LevelSelectCycleShowsProgressAndStarts(Type startButton, bool clearsData)
	{
		var screens = Screens();
		UIState.Instance.LevelToLoad = "L2";
		Save("L2Hard", 1);
		Save("L3Easy", 2);
		var cycle = Off("Cycle").AddComponent<LevelSelectCycleDifficultyButton>();
		(cycle.difficulties, cycle.buttonLabel) = (All(), Label());
		var v = cycle.gameObject.AddComponent<LevelSelectCheckpointViewer>();
		(v.difficultyButton, v.fillBar, v.checkpoints, v.barFillValues, v.playerIcon) = (cycle, Bar(), Marks(3), new List<float> { 0.1f, 0.5f, 0.9f }, Make("Icon"));
		cycle.gameObject.SetActive(true);
		EngineHost.Frame(0.1f);
		Assert.Equal(("Normal", 0.1f), (cycle.buttonLabel.text, v.fillBar.fillAmount));
		Click(cycle.gameObject);
		Assert.Equal(("Hard", 0.5f, 2), (cycle.buttonLabel.text, v.fillBar.fillAmount, PlayerPrefs.GetInt("lvlSelect_difficulty")));
		Click(cycle.gameObject);
		UIState.Instance.LevelToLoad = "L3";
		Messenger.Invoke("SelectedLevel_Changed");
		Assert.Equal(("Easy", 0.9f, "M0 M1"), (cycle.buttonLabel.text, v.fillBar.fillAmount, Names(v.checkpoints.Where(m => m.activeSelf))));
		UIState.Instance.ClearLevelData = !clearsData;
		Click(Make("Start", "Untagged", startButton));
		Assert.Equal((0, clearsData), (PlayerPrefs.GetInt("L3_diff", -1), UIState.Instance.ClearLevelData));
		EngineHost.Run(0.55f);
		Assert.Equal("UI_AssumeThePosition", screens.screens.Single().name);
	}

	[Theory]
	[InlineData(false, "EmptyLoadingScene")]
	[InlineData(true, "EmptyLoadingScene-hd")]
	public void LoadLevelGoesThroughTheLoadingScene(bool iPad, string scene)
	{
		DeviceInfo.IsOniPad = iPad;
		var loads = new List<string>();
		Transform door = null;
		EngineHost.RegisterLevel(scene, () =>
		{
			loads.Add(scene);
			door = Make("Loader", "Untagged", typeof(SceneLoader), typeof(GoKitTweenFlowComponent)).transform;
			door.GetComponent<GoKitTweenFlowComponent>().flow.Add(new GoKitTweenFlowComponent.FlowEntry { localPosition = Vector3.one });
		});
		EngineHost.RegisterLevel("L2", () => loads.Add("L2"));
		var screens = Screens();
		screens.AddScreen("UI_GameOver");
		LoadScreenLogic.LoadLevel("L2");
		EngineHost.Frame(0f);
		Assert.Equal((0, "LoadingPrefab"), (screens.screens.Count, screens.loadScreen.name));
		EngineHost.Run(1.1f);
		Assert.Empty(loads);
		EngineHost.Run(1.3f);
		Assert.Equal(new[] { scene, "L2" }, loads);
		Assert.Equal(("L2", Vector3.one), (Application.loadedLevelName, door.localPosition));
		EngineHost.Run(2f);
		Assert.Equal("GoKit", Names(EngineHost.SceneObjects));
	}

	[Theory]
	[InlineData(typeof(GameOverRetryButton), "L1", 1)]
	[InlineData(typeof(GameOverRestartButton), "L1", 0)]
	[InlineData(typeof(PauseRestartGauntlet), "L1", 0)]
	[InlineData(typeof(PauseRestartCheckpointGauntlet), "L1", 1)]
	[InlineData(typeof(GameOverMainButton), "MainMenu", 1)]
	[InlineData(typeof(SkipBrimstoneTutButton), "Tut", 1)]
	public void ButtonsLeaveThroughLoading(Type type, string target, int checkpointsLeft)
	{
		Level("L1");
		var screens = Screens();
		screens.AddScreen("UI_Pause");
		(UIState.Instance.LevelToLoad, TimeManager.isPaused) = ("Tut", true);
		var cycle = Off("Cycle").AddComponent<GameOverCycleDifficultyButton>();
		(cycle.difficulties, cycle.buttonLabel) = (new List<D> { D.Normal, D.Hard }, Label());
		cycle.gameObject.SetActive(true);
		Click(cycle.gameObject);
		var button = Make("B", "Untagged", type);
		var next = type.GetField("nextDifficulty");
		next?.SetValue(button.GetComponent(type), cycle);
		Save("L1Normal", 1);
		Save("L1Hard", 1);
		Click(button);
		EngineHost.Frame(0.1f);
		Assert.Equal((target, next != null ? 2 : -1, checkpointsLeft, 0), (SceneLoader.TargetLevel, PlayerPrefs.GetInt("L1_diff", -1), Progress("L1", DifficultyMode.GetDifficulty()), screens.screens.Count));
		Assert.Equal(type.Name.StartsWith("Pause"), !TimeManager.isPaused);
	}

	[Fact]
	public void ScreensOpenAfterDelayAndClose()
	{
		var screens = Screens();
		var a = EngineHost.NewPrefab("UI_A");
		a.AddComponent<BackButton>().owningScreen = a.AddComponent<GameScreen>();
		var b = EngineHost.NewPrefab("UI_B");
		b.AddComponent<GenericExitButton>().screen = b.AddComponent<GameScreen>();
		var exits = "";
		Messenger<GameScreen>.AddListener("exitingGameScreen", s => exits += s.name);
		var go = Make("Go").AddComponent<GenericGoToScreenButton>();
		(go.targetScreenName, go.delay) = ("UI_A", 0.5f);
		Click(go.gameObject);
		EngineHost.Run(0.45f);
		Assert.Empty(screens.screens);
		EngineHost.Run(0.1f);
		var shown = screens.screens.Single();
		Input.SetKey(KeyCode.Escape, true);
		EngineHost.Frame(0.1f);
		Click(screens.AddScreen("UI_B"));
		Assert.Equal(("UI_AUI_B", 0, false), (exits, screens.screens.Count, (bool)shown));
		foreach (var n in "ABA") screens.AddScreen("UI_" + n);
		screens.PopScreen();
		Assert.Equal("UI_A UI_B", Names(screens.screens));
		var kept = screens.screens.ToList();
		screens.RemoveAllScreens(true);
		Assert.Equal((0, false), (screens.screens.Count, kept.Any(s => s.activeSelf)));
		Make("Url").AddComponent<GenericOpenURLButton>().url = "http://x";
		Click(EngineHost.SceneObjects.Last());
		Assert.Equal("http://x", Application.OpenedUrls.Single());
	}
}
