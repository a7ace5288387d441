/*
 * Tests checkpoints, spawning, difficulty, level loading, screens and buttons. Each test builds
 * its scene in code and advances the shared EngineHost clock. Levels are registered with a build
 * action, so a later Application.LoadLevel of the same name rebuilds the scene, and a test can
 * check what PlayerPrefs carries across the reload. Spawned objects are found by the "(Clone)"
 * suffix of their names. Checkpoint progress is written with the JSON string Save stores and read
 * back through CheckpointProgressData.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using HutongGames.PlayMaker.Actions;
using UnityEngine;
using Xunit;

// checkpoints, spawning, difficulty, level loading, screens, buttons
public class CheckpointsLevelsScreensTests : GameTest
{
	/// <summary>
	/// The object is turned off at once, so components can be added and filled in before the test
	/// activates it, as Spawner and Setup do.
	/// </summary>
	static GameObject Off(string name)
	{
		var gameObject = Make(name);
		gameObject.SetActive(false);
		return gameObject;
	}

	/// <summary>
	/// True when any scene object with that name is itself active; activeSelf ignores whether its
	/// parents are.
	/// </summary>
	static bool On(string name) => EngineHost.SceneObjects.Any(g => g.name == name && g.activeSelf);
	static void Click(GameObject button) => button.SendMessage("OnClick");

	static List<string> Heard(string message)
	{
		var heard = new List<string>();
		Messenger.AddListener(message, () => heard.Add(message));
		return heard;
	}

	/// <summary>
	/// Lists the clones in scene order, with the 7-character "(Clone)" suffix cut off, so
	/// "g0(Clone)" reads "g0".
	/// </summary>
	static string Spawned() => string.Join(" ", EngineHost.SceneObjects.Where(g => g.name.EndsWith("(Clone)")).Select(g => g.name[..^7]));
	/// <summary>
	/// The key is the level name followed by the difficulty, such as "L1Hard". The progress viewers
	/// and the Progress helper are expected to read that saved count.
	/// </summary>
	static void Save(string key, int count) => PlayerPrefs.SetString(key + "_checkpoints", "{\"checkpointcount\":" + count + "}");

	static void Level(string name, Action build = null)
	{
		// Registering before loading makes every later LoadLevel of this name run build again,
		// recreating the scene.
		EngineHost.RegisterLevel(name, build ?? (() => { }));
		Application.LoadLevel(name);
	}

	static int Progress(string level, DifficultyMode.DMode mode) => CheckpointProgressData.GetData(level, mode).checkpointCount;
	static string Names(IEnumerable<GameObject> gameObjects) => string.Join(" ", gameObjects.Select(g => g.name));
	static List<DifficultyMode.DMode> AllModes() => new() { DifficultyMode.DMode.Easy, DifficultyMode.DMode.Normal, DifficultyMode.DMode.Hard };
	static ScreenManager Screens() => Make("UIRoot").AddComponent<ScreenManager>();
	static UILabel Label() => Make("Label").AddComponent<UILabel>();
	static UIFilledSprite Bar() => Make("Bar").AddComponent<UIFilledSprite>();
	/// <summary>
	/// Checkpoint markers named M0 to M(count-1); the viewers turn on one marker per cleared
	/// checkpoint, as the asserts expect.
	/// </summary>
	static List<GameObject> Marks(int count) => Enumerable.Range(0, count).Select(i => Make("M" + i)).ToList();

	// gates: (spawn count, checkpoint gate); gate i spawns "g"+i every second
	static SpawnerComponent Spawner(GameObject parent, params (int spawnCount, bool checkpointGate)[] gates)
	{
		var spawnerObject = Off("S");
		spawnerObject.transform.parent = parent.transform;
		var spawner = spawnerObject.AddComponent<SpawnerComponent>();
		// Each gate holds one entry with its own prefab "g" plus the gate's index. gateList is set
		// before the object is activated.
		spawner.gateList = gates.Select((g, i) => new SpawnerComponent.SpawnerGate { spawnCount = g.spawnCount, checkpointGate = g.checkpointGate, spawnList = new() { new() { prefab = EngineHost.NewPrefab("g" + i) } } }).ToList();
		spawnerObject.SetActive(true);
		return spawner;
	}

	/// <summary>
	/// The CheckpointMonitor sits on the spawners' parent, which is activated last, after the
	/// spawner has its gates.
	/// </summary>
	static GameObject Monitored(params (int spawnCount, bool checkpointGate)[] gates)
	{
		var spawners = Off("Spawners");
		spawners.AddComponent<CheckpointMonitor>();
		Spawner(spawners, gates);
		spawners.SetActive(true);
		return spawners;
	}

	/// <summary>
	/// Three inactive layouts; the onload tests expect the selector to leave exactly one of them
	/// active.
	/// </summary>
	StartingPrefabSelector Layouts()
	{
		var selector = Make("Selector").AddComponent<StartingPrefabSelector>();
		selector.startingInstance = Off("Start");
		selector.checkpointInstance = Off("CP");
		selector.checkpoint2Instance = Off("CP2");
		return selector;
	}

	[Fact]
	public void CheckpointSavesTheReloadResumesTheFinishClears()
	{
		GameObject spawners = null;
		Level("L1", () =>
		{
			Layouts();
			spawners = Monitored((2, false), (1, true), (5, false));
		});
		var onload = new List<(CheckpointTag, int)>();
		Messenger<CheckpointTag, int>.AddListener("onload", (t, n) => onload.Add((t, n)));
		// At one spawn per second, 3.5 s gives the two g0 of the first gate and then the
		// checkpoint gate's single g1.
		EngineHost.Run(3.5f);
		Assert.Equal((CheckpointTag.Start, 0), onload.Single());
		Assert.True(On("Start"));
		Assert.Equal("g0 g0 g1", Spawned());
		var cleared = Heard("Checkpointcleared");
		var player = Make("P", "Player");
		var checkpoint = Make("C", "Untagged", typeof(Checkpoint));
		// The non-player touch is ignored and the second player touch adds nothing. One
		// Checkpointcleared is heard, and progress 1 is saved for Normal, the difficulty used when
		// none is stored, while Hard stays 0.
		EngineHost.Touch(Make("Rock"), checkpoint);
		EngineHost.Touch(player, checkpoint);
		EngineHost.Touch(player, checkpoint);
		Assert.Single(cleared);
		Assert.Equal(1, Progress("L1", DifficultyMode.DMode.Normal));
		Assert.Equal(0, Progress("L1", DifficultyMode.DMode.Hard));
		// The reload rebuilds L1, now from the CP layout. The spawner resumes at the gate after
		// the checkpoint gate, so 2.01 s yields two g2.
		Application.LoadLevel("L1");
		EngineHost.Run(2.01f);
		Assert.Equal((CheckpointTag.Checkpoint, 1), onload.Last());
		Assert.True(On("CP"));
		Assert.False(On("Start"));
		Assert.Equal("g2 g2", Spawned());

		var award = Heard("gr_finished_award");
		var finish = Make("F", "Untagged", typeof(FinishLine));
		player = Make("P", "Player");
		// Two finish touches send the finished award once, mark the monitor finished and reset the
		// saved progress to 0.
		EngineHost.Touch(player, finish);
		EngineHost.Touch(player, finish);
		Assert.Single(award);
		Assert.True(spawners.GetComponent<CheckpointMonitor>().Finished);
		Assert.Equal(0, Progress("L1", DifficultyMode.DMode.Normal));
		Assert.Equal(new[] { "common/checkpoint", "common/finishline" }, Posted());
	}

	/// <summary>
	/// The rows show a count of 0 keeps Start. A count of 2 keeps CP2 when it exists and CP
	/// otherwise, and a count of 3 keeps CP even when CP2 exists.
	/// </summary>
	[Theory]
	[InlineData(0, true, "Start")]
	[InlineData(2, true, "CP2")]
	[InlineData(2, false, "CP")]
	[InlineData(3, true, "CP")]
	public void OnloadKeepsOneLayout(int count, bool hasCheckpoint2, string kept)
	{
		var selector = Layouts();
		if (!hasCheckpoint2)
			selector.checkpoint2Instance = null;
		Messenger<CheckpointTag, int>.Invoke("onload", count == 0 ? CheckpointTag.Start : CheckpointTag.Checkpoint, count);
		// A zero-length frame lets the selector act without moving the clock.
		EngineHost.Frame(0f);
		Assert.Equal(kept, Names(EngineHost.SceneObjects.Where(g => g.activeSelf && g.name != "Selector")));
	}

	[Theory]
	[InlineData(0.5f, "g0 g1 g2 g2")]   // before the checkpoint gate: from the start
	[InlineData(1.5f, "g2 g2 g2 g3")]   // on the checkpoint gate: the next gate
	[InlineData(4.5f, "g2 g2 g2 g3")]   // 2 spawns into a later gate: back to its start
	[InlineData(6.5f, "g3 g3 g3 g3")]   // on the last gate, a checkpoint gate: it stays there
	public void SpawnerResumesAfterItsLastCheckpointGate(float clearedAt, string expected)
	{
		Level("L1", () => Monitored((1, false), (1, true), (3, false), (1, true)));
		EngineHost.Run(clearedAt);
		// Clearing here saves the spawner's current gate. The reload then runs 4.5 s, and only the
		// new scene's clones are compared.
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
		var spawner = Spawner(Make("Root"), (3, false), (1, false));
		spawner.initialDelay = 0.5f;
		spawner.gateList[0].loopSpawnList = loop;
		spawner.gateList[0].spawnList = new[] { ("a", 1f), ("b", 2f) }.Select(e => new SpawnerComponent.SpawnerDataEntry { prefab = EngineHost.NewPrefab(e.Item1), delayTilNextPrefab = e.Item2 }).ToList();
		spawner.gateList[1].spawnList[0].prefab = EngineHost.NewPrefab("c");
		// Here a spawns at 0.5 s and b one second later, giving "a b" by 1.6 s. The paused 5 s
		// spawn nothing. Looping, a follows b's 2 s delay and ends the gate, and c then comes each
		// second. Not looping, b repeats, and its 2 s delay leaves room for only two c.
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
		var spawner = Spawner(Make("Root"), (9, false), (9, false));
		EngineHost.Run(1.1f);
		// Entered by hand on the spawner's object after one g0. The action moves it to gate 1,
		// whose first g1 is expected within 0.3 s, given the 0.25 s delayForInitialSpawn.
		new SYVEVOAdvanceGate { Owner = spawner.gameObject, spawnerObject = new(), delayForInitialSpawn = 0.25f }.OnEnter();
		EngineHost.Run(0.3f);
		Assert.Equal("g0 g1", Spawned());
	}

	[Fact]
	public void SequencerPlaysTheGatesInTurn()
	{
		var first = Make("A").AddComponent<Animation>();
		var second = Make("B").AddComponent<Animation>();
		first.playAutomatically = second.playAutomatically = false;
		foreach (var letter in "xyz")
			(letter == 'z' ? second : first).AddClip(new AnimationClip { length = 0.4f }, letter.ToString());
		var sequencer = Make("Seq").AddComponent<AnimationGatedSequencer>();
		AnimationGatedSequencer.AnimationGate Gate(Animation animation, int playCount, params string[] names) => new() { animationComponent = animation, playCount = playCount, animationList = names.Select(x => new AnimationGatedSequencer.AnimDataEntry { animation = x }).ToList() };
		sequencer.gateList = new() { Gate(first, 2, "x", "y"), Gate(second, 1, "z") };
		var seen = "";
		for (int i = 0; i < 50; i++)
		{
			EngineHost.Frame(0.1f);
			// A clip is appended whenever its normalizedTime is above zero and it is not already
			// the last letter, so the string records the order in which playing clips appear.
			foreach (var (animation, clip) in new[] { (first, "x"), (first, "y"), (second, "z") })
				if (animation[clip].normalizedTime > 0f && !seen.EndsWith(clip))
					seen += clip;
		}
		Assert.Equal("xyz", seen);
	}

	[Theory]
	[InlineData(0, 1)]   // a checkpoint gate: the next gate, from its first entry
	[InlineData(1, 0)]   // the last gate, a checkpoint gate: it stays there
	public void SequencerLoadedOnACheckpointGateStartsAfterIt(int gateIndex, int spawnIndex)
	{
		var animation = Make("A").AddComponent<Animation>();
		animation.playAutomatically = false;
		foreach (var clip in new[] { "x", "y", "z" })
			animation.AddClip(new AnimationClip { length = 0.4f }, clip);
		var sequencer = Make("Seq").AddComponent<AnimationGatedSequencer>();
		sequencer.gateList = new()
		{
			new() { animationComponent = animation, playCount = 2, checkpointGate = true, animationList = new() { new() { animation = "x" }, new() { animation = "y" } } },
			new() { animationComponent = animation, playCount = 1, checkpointGate = true, animationList = new() { new() { animation = "z" } } },
		};
		// The saved place is restored through TinyJSON before any frame runs; either row is
		// expected to have z playing within 1.1 s.
		sequencer.DeserializeFromJSON(TinyJSON.JSON.Load("{\"gateIndex\":" + gateIndex + ",\"spawnIndex\":" + spawnIndex + "}"));
		EngineHost.Run(1.1f);
		Assert.True(animation["z"].normalizedTime > 0f);
	}

	[Fact]
	public void SequencerStopsTheLastEntryOnTheAnimationThatPlayedIt()
	{
		var fan = Make("Fan").AddComponent<Animation>();
		var bell = Make("Bell").AddComponent<Animation>();
		fan.playAutomatically = bell.playAutomatically = false;
		fan.AddClip(new AnimationClip { length = 0.4f, wrapMode = WrapMode.Loop }, "spin");
		bell.AddClip(new AnimationClip { length = 1f }, "ring");
		var sequencer = Make("Seq").AddComponent<AnimationGatedSequencer>();
		sequencer.gateList = new()
		{
			new() { animationComponent = fan, playCount = 1, animationList = new() { new() { animation = "spin", stopOnAdvance = true } } },
			new() { animationComponent = bell, playCount = 1, animationList = new() { new() { animation = "ring" } } },
		};
		// At 1.5 s the looping spin still plays. By 2.5 s the sequencer has moved to the bell's
		// gate and stopped spin on fan, the animation that played it.
		EngineHost.Run(1.5f);
		Assert.True(fan.isPlaying);
		EngineHost.Run(1f);
		Assert.False(fan.isPlaying);
		Assert.True(bell.isPlaying);
	}

	// L1, player, GameController: its setup turns on the easy or normal set
	static DifficultyModeSetup Setup(int? stored)
	{
		Level("L1");
		if (stored.HasValue)
			PlayerPrefs.SetInt("L1_diff", stored.Value);
		Make("Player", "Player", typeof(PlayerControl)).GetComponent<PlayerControl>().enabled = false;
		var gameController = Off("GameController");
		gameController.tag = "GameController";
		var setup = gameController.AddComponent<DifficultyModeSetup>();
		// Index i gives mode (DMode)i, so the three entries map to 5, 3 and 1 lives; the theory
		// expects stored 0 to be Easy with 5.
		setup.entries = new[] { 5, 3, 1 }.Select((n, i) => new DifficultyModeSetup.DifficultyEntry { mode = (DifficultyMode.DMode)i, lives = n }).ToList();
		setup.easySpawners = Off("Easy");
		setup.normalSpawners = Off("Normal");
		setup.easySpawners.AddComponent<CheckpointMonitor>();
		setup.normalSpawners.AddComponent<CheckpointMonitor>();
		gameController.SetActive(true);
		return setup;
	}

	/// <summary>
	/// No stored value gives Normal with 3 lives. Stored 2 gives 1 life but keeps the Normal set,
	/// the only other set there is. A cleared checkpoint is expected to send playerdamaged twice
	/// with the lives.
	/// </summary>
	[Theory]
	[InlineData(null, "Normal", 3)]
	[InlineData(0, "Easy", 5)]
	[InlineData(2, "Normal", 1)]
	public void SetupKeepsOneSpawnerSetAndSetsLives(int? stored, string kept, int lives)
	{
		var damaged = new List<int>();
		Messenger<int>.AddListener("playerdamaged", damaged.Add);
		var setup = Setup(stored);
		EngineHost.Frame(0.1f);
		Assert.Equal(kept, Names(EngineHost.SceneObjects.Where(g => g.name == "Easy" || g.name == "Normal")));
		Assert.Equal(kept, setup.currentMonitor.name);
		Messenger.Invoke("Checkpointcleared");
		Assert.Equal(new[] { lives, lives }, damaged);
	}

	[Fact]
	public void GameOverCycleShowsThatDifficultysProgress()
	{
		Setup(1);
		Save("L1Hard", 2);
		var viewer = Off("Viewer").AddComponent<CheckpointViewer>();
		viewer.fillBar = Bar();
		viewer.checkpoints = Marks(4);
		viewer.barFillValues = new List<float> { 0.1f, 0.3f, 0.6f, 0.9f, 1f };
		viewer.playerIcon = Make("Icon");
		viewer.finishedBanner = Make("Fin");
		viewer.gameOverBanner = Make("Over");
		viewer.gameObject.SetActive(true);
		var cycle = Off("Cycle").AddComponent<GameOverCycleDifficultyButton>();
		cycle.difficulties = AllModes();
		cycle.buttonLabel = Label();
		cycle.gameObject.SetActive(true);
		var cycled = Heard("GameOverDifficultyCycled");
		// Stored Normal has no saved progress, so the bar takes barFillValues[0], 0.1. Hard's
		// saved 2 picks index 2, 0.6, shows marks M0 and M1 and the icon, and the game-over banner
		// rather than Fin.
		EngineHost.Frame(0.1f);
		Assert.Equal("Normal", cycle.buttonLabel.text);
		Assert.Equal(0.1f, viewer.fillBar.fillAmount);
		Click(cycle.gameObject);
		Assert.Equal("Hard", cycle.buttonLabel.text);
		Assert.Equal(0.6f, viewer.fillBar.fillAmount);
		// Only names starting with M, I, O or F are checked: the marks, Icon, Over and Fin.
		Assert.Equal("M0 M1 Icon Over", Names(EngineHost.SceneObjects.Where(g => g.activeSelf && "MIOF".Contains(g.name[0]))));
		Click(cycle.gameObject);
		Assert.Equal("Easy", cycle.buttonLabel.text);
		Assert.Equal(0.1f, viewer.fillBar.fillAmount);
		// Easy has no progress, so the bar returns to 0.1 and the player icon hides.
		Assert.False(viewer.playerIcon.activeSelf);
		Assert.Equal(2, cycled.Count);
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
		cycle.difficulties = AllModes();
		cycle.buttonLabel = Label();
		var viewer = cycle.gameObject.AddComponent<LevelSelectCheckpointViewer>();
		viewer.difficultyButton = cycle;
		viewer.fillBar = Bar();
		viewer.checkpoints = Marks(3);
		viewer.barFillValues = new List<float> { 0.1f, 0.5f, 0.9f };
		viewer.playerIcon = Make("Icon");
		cycle.gameObject.SetActive(true);
		// L2 has no Normal progress, giving 0.1. Hard's saved 1 gives 0.5 and stores 2 as the
		// level-select difficulty.
		EngineHost.Frame(0.1f);
		Assert.Equal("Normal", cycle.buttonLabel.text);
		Assert.Equal(0.1f, viewer.fillBar.fillAmount);
		Click(cycle.gameObject);
		Assert.Equal("Hard", cycle.buttonLabel.text);
		Assert.Equal(0.5f, viewer.fillBar.fillAmount);
		Assert.Equal(2, PlayerPrefs.GetInt("lvlSelect_difficulty"));
		// The second click wraps to Easy. Switching to L3 and announcing it makes the viewer show
		// L3's Easy count 2: 0.9 and two marks.
		Click(cycle.gameObject);
		UIState.Instance.LevelToLoad = "L3";
		Messenger.Invoke("SelectedLevel_Changed");
		Assert.Equal("Easy", cycle.buttonLabel.text);
		Assert.Equal(0.9f, viewer.fillBar.fillAmount);
		Assert.Equal("M0 M1", Names(viewer.checkpoints.Where(g => g.activeSelf)));
		// Set to the opposite of the expected value, so the assert shows the button wrote it.
		UIState.Instance.ClearLevelData = !clearsData;
		Click(Make("Start", "Untagged", startButton));
		Assert.Equal(0, PlayerPrefs.GetInt("L3_diff", -1));
		Assert.Equal(clearsData, UIState.Instance.ClearLevelData);
		// 0.55 s after the click the only screen open is UI_AssumeThePosition.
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
		// The open screen is removed at once and LoadingPrefab shown. No scene is entered within
		// 1.1 s, but by 2.4 s the loading scene and then L2 have loaded, and the door has tweened
		// to its flow entry.
		LoadScreenLogic.LoadLevel("L2");
		EngineHost.Frame(0f);
		Assert.Empty(screens.screens);
		Assert.Equal("LoadingPrefab", screens.loadScreen.name);
		EngineHost.Run(1.1f);
		Assert.Empty(loads);
		EngineHost.Run(1.3f);
		Assert.Equal(new[] { scene, "L2" }, loads);
		Assert.Equal("L2", Application.loadedLevelName);
		Assert.Equal(Vector3.one, door.localPosition);
		EngineHost.Run(2f);
		// Two seconds later the loader is gone and only the GoKit object remains.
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
		UIState.Instance.LevelToLoad = "Tut";
		// Paused first, so the last assert can tell that only the Pause buttons resume time.
		TimeManager.isPaused = true;
		var cycle = Off("Cycle").AddComponent<GameOverCycleDifficultyButton>();
		cycle.difficulties = new() { DifficultyMode.DMode.Normal, DifficultyMode.DMode.Hard };
		cycle.buttonLabel = Label();
		cycle.gameObject.SetActive(true);
		// One click moves the two-entry cycle from Normal to Hard, which buttons with a
		// nextDifficulty field are expected to store as 2 under L1_diff.
		Click(cycle.gameObject);
		var button = Make("B", "Untagged", type);
		// Found by reflection because only some button types have the field. For the rest it is
		// null and L1_diff must stay unset.
		var nextDifficulty = type.GetField("nextDifficulty");
		nextDifficulty?.SetValue(button.GetComponent(type), cycle);
		// Normal and Hard both hold one checkpoint, so the expected count shows whether the button
		// cleared the current difficulty's progress.
		Save("L1Normal", 1);
		Save("L1Hard", 1);
		Click(button);
		EngineHost.Frame(0.1f);
		Assert.Equal(target, SceneLoader.TargetLevel);
		Assert.Equal(nextDifficulty != null ? 2 : -1, PlayerPrefs.GetInt("L1_diff", -1));
		Assert.Equal(checkpointsLeft, Progress("L1", DifficultyMode.GetDifficulty()));
		Assert.Empty(screens.screens);
		Assert.Equal(type.Name.StartsWith("Pause"), !TimeManager.isPaused);
	}

	[Fact]
	public void ScreensOpenAfterDelayAndClose()
	{
		var screens = Screens();
		var screenA = EngineHost.NewPrefab("UI_A");
		screenA.AddComponent<BackButton>().owningScreen = screenA.AddComponent<GameScreen>();
		var screenB = EngineHost.NewPrefab("UI_B");
		screenB.AddComponent<GenericExitButton>().screen = screenB.AddComponent<GameScreen>();
		var exits = "";
		Messenger<GameScreen>.AddListener("exitingGameScreen", s => exits += s.name);
		var goButton = Make("Go").AddComponent<GenericGoToScreenButton>();
		goButton.targetScreenName = "UI_A";
		goButton.delay = 0.5f;
		Click(goButton.gameObject);
		// With delay 0.5 s, the screen is still absent at 0.45 s and present at 0.55 s.
		EngineHost.Run(0.45f);
		Assert.Empty(screens.screens);
		EngineHost.Run(0.1f);
		var shown = screens.screens.Single();
		// GetKeyDown reports a key set now during the next frame only, so the frame below is the
		// one in which the back button closes UI_A.
		Input.SetKey(KeyCode.Escape, true);
		EngineHost.Frame(0.1f);
		Click(screens.AddScreen("UI_B"));
		Assert.Equal("UI_AUI_B", exits);
		Assert.Empty(screens.screens);
		// The first screen's object converts to false once it has closed.
		Assert.False((bool)shown);
		foreach (var letter in "ABA")
			screens.AddScreen("UI_" + letter);
		// Pop removes the newest screen, the second UI_A.
		screens.PopScreen();
		Assert.Equal("UI_A UI_B", Names(screens.screens));
		var kept = screens.screens.ToList();
		screens.RemoveAllScreens(true);
		Assert.Empty(screens.screens);
		// The screens taken before RemoveAllScreens(true) are all expected to be inactive
		// afterwards.
		Assert.DoesNotContain(kept, s => s.activeSelf);
		Make("Url").AddComponent<GenericOpenURLButton>().url = "http://x";
		// The last object made is the URL button; its click is expected to open its url exactly
		// once.
		Click(EngineHost.SceneObjects.Last());
		Assert.Equal("http://x", Application.OpenedUrls.Single());
	}
}
