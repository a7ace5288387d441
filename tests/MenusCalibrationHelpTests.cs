/*
 * Builds small scene graphs with `Make` and `Child`, drives them with Unity messages (`OnClick`,
 * `TransitionIn`, `OnActivate`) or `Messenger` events, then steps time with `EngineHost.Frame` and
 * `EngineHost.Run` and checks `activeSelf`, tints, scales, `PlayerPrefs` and
 * `UIState.Instance.LevelToLoad`. `LevelItem` and `Jewel` build the level-select and main-menu
 * fixtures that several tests share, and `CalibrationScreen` with `CalibrationPlayer` does the
 * same for the tilt tests. Some tests set `Time.timeScale` to 0, so the behaviour they assert must
 * run on real time rather than scaled game time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Main menu and level select, level buttons, calibration and sensitivity, help.</summary>
public class MenusCalibrationHelpTests : GameTest
{
	/// <summary>
	/// Passed in as the dimmer's `dimTint` and `undimTint`, so the jewel tests can compare sprite
	/// colours for exact equality.
	/// </summary>
	static readonly Color Dim = new Color(0.3f, 0.3f, 0.3f, 1f);
	static readonly Color Lit = new Color(1f, 0.9f, 0.2f, 1f);
	/// <summary>
	/// `PlayerPrefs` key that the sensitivity components read and write; the tests set and check it
	/// directly.
	/// </summary>
	const string TiltSensitivity = "tiltSensitivity";

	static GameObject Child(string name, GameObject parent, params Type[] components)
	{
		// The components are added by `Make` before reparenting, so anything they do on creation
		// sees no parent yet.
		var child = Make(name, "Untagged", components);
		child.transform.parent = parent.transform;
		return child;
	}

	/// <summary>A level item; its art (first child) is small until centred.</summary>
	static GameObject LevelItem(string level, Component scroll)
	{
		var item = Child(level, scroll.gameObject, typeof(LevelSelectTag));
		item.GetComponent<LevelSelectTag>().levelName = level;
		// The art is the item's first child, which is what `GetChild(0)` reads in the scaling
		// test; 0.85 is the uncentred size that test expects an item to return to.
		Child(level + "Art", item).transform.localScale = Vector3.one * 0.85f;
		return item;
	}

	/// <summary>A menu item with its jewel as a child.</summary>
	static JewelDimmer Jewel(string item, UICenterOnChild menu, bool dimmed, params Type[] itemComponents)
	{
		// Nests menu → item → jewel; `itemComponents` go on the item, so a level-button type ends
		// up on the object that receives `OnClick` in the dimmed-jewel test.
		var jewel = Child(item + "Jewel", Child(item, menu.gameObject, itemComponents), typeof(JewelDimmer), typeof(JewelFocuser));
		var dimmer = jewel.GetComponent<JewelDimmer>();
		dimmer.targetItem = jewel.transform.parent.gameObject;
		dimmer.startDimmed = dimmed;
		dimmer.dimTint = Dim;
		dimmer.undimTint = Lit;
		// Gives the jewel the menu to centre its `targetItem` in when it is tapped.
		jewel.GetComponent<JewelFocuser>().childManager = menu;
		return dimmer;
	}

	static Color Tint(Component jewel) => jewel.GetComponent<UISprite>().color;

	/// <summary>
	/// Ten awards exist and nine are needed, so the label counts 9 minus `unlocked`: 0 gives "9
	/// more", 8 gives the singular "1 more achievement", and 9 clears the label and unlocks the
	/// boss.
	/// </summary>
	[Theory]
	[InlineData(0, "Earn 9 more achievements.", true)]
	[InlineData(8, "Earn 1 more achievement.", true)]
	[InlineData(9, "", false)]
	public void LevelSelect_CentredLevelIsPicked_BossLockedUntilNineAwards(int unlocked, string label, bool locked)
	{
		var awards = Make("Awards", "Untagged", typeof(AwardManager));
		for (int i = 0; i < 10; i++)
		{
			Child("Award" + i, awards, typeof(AwardDataComponent)).GetComponent<AwardDataComponent>().awardID = i;
			// Only the first `unlocked` IDs are marked earned, one `PlayerPrefs` flag per award.
			if (i < unlocked)
				PlayerPrefs.SetInt("award" + i, 1);
		}
		// Lockdown is added first, so it is the level picked before any centring happens.
		var scroll = Make("Levels").AddComponent<UICenterOnChild>();
		var lockdown = LevelItem("Lockdown", scroll);
		var boss = LevelItem("DotBotFortress", scroll);
		var play = Make("Play");
		var padlock = Make("Lock");
		var bossOnly = Make("Boss");
		var select = Make("LevelSelect").AddComponent<LevelSelectListener>();
		select.center = scroll;
		select.unlockedTargets = new() { play };
		select.lockedTargets = new() { padlock };
		select.permaLocked = new() { bossOnly };
		select.unlockLabel = Make("Label").AddComponent<UILabel>();
		var arrow = Make("BossArrow").AddComponent<CenterLevelSelectOnClick>();
		arrow.centerComponent = scroll;
		arrow.target = boss.transform;
		var seen = new List<string>();
		// Records `LevelToLoad` at each change event, so the test can check both the order and the
		// number of notifications.
		Messenger.AddListener("SelectedLevel_Changed", () => seen.Add(UIState.Instance.LevelToLoad));

		EngineHost.Frame(0.1f);
		// The first pick adds nothing to `seen`; the later assertions show the initial selection
		// raises no change event.
		Assert.Equal("Lockdown", UIState.Instance.LevelToLoad);
		// The boss-only object follows the award count even while Lockdown is centred.
		Assert.Equal(!locked, bossOnly.activeSelf);
		// The arrow's click centres the boss item and raises exactly one change event.
		arrow.gameObject.SendMessage("OnClick");
		EngineHost.Frame(0.1f);
		Assert.Equal(new[] { "DotBotFortress" }, seen);
		Assert.Equal(label, select.unlockLabel.text);
		Assert.Equal(locked, padlock.activeSelf);
		Assert.Equal(!locked, play.activeSelf);
		// Lockdown shows as unlocked for every award count, so the padlock hides and play shows
		// again.
		scroll.CenterTo(lockdown.transform);
		EngineHost.Frame(0.1f);
		Assert.Equal(new[] { "DotBotFortress", "Lockdown" }, seen);
		Assert.False(padlock.activeSelf);
		Assert.True(play.activeSelf);
	}

	[Fact]
	public void CentredChange_ShrinksOldItemGrowsNewAndLightsItsPageDot()
	{
		var scroll = Make("Levels").AddComponent<UICenterOnChild>();
		scroll.gameObject.AddComponent<CenterScalingListener>().center = scroll;
		var itemA = LevelItem("A", scroll);
		var itemB = LevelItem("B", scroll);
		var dot = Make("DotB", "Untagged", typeof(UISprite), typeof(PageSelector)).GetComponent<PageSelector>();
		dot.centerManager = scroll;
		dot.targetPage = itemB;
		// Lets the components start before any centring.
		EngineHost.Frame(0.1f);
		scroll.CenterTo(itemA.transform);
		EngineHost.Run(0.5f);
		// While another item is centred, the page dot's alpha is 0.
		Assert.Equal(0f, dot.GetComponent<UISprite>().color.a);
		scroll.CenterTo(itemB.transform);
		EngineHost.Run(0.5f);
		// After half a second the old item's art is back at 0.85 and the new one's at full size.
		Assert.Equal(0.85f, itemA.transform.GetChild(0).localScale.x, 3);
		Assert.Equal(1f, itemB.transform.GetChild(0).localScale.x, 3);
		Assert.Equal(Color.white, dot.GetComponent<UISprite>().color);
	}

	[Fact]
	public void Jewels_LightForTheActiveItem_TappingADimOneCentresItsItem()
	{
		var menu = Make("Menu").AddComponent<UICenterOnChild>();
		var classic = Jewel("Classic", menu, false);
		var codeRed = Jewel("CodeRed", menu, true);
		// Checked with no frame in between: the change event re-tints the jewels at once.
		Messenger<GameObject>.Invoke("OnMainMenuChanged", classic.targetItem);
		Assert.Equal(Lit, Tint(classic));
		EngineHost.Frame(0.1f);
		// `codeRed`'s `startDimmed` is only seen in its tint after a frame has run.
		Assert.Equal(Dim, Tint(codeRed));
		Messenger<GameObject>.Invoke("OnMainMenuChanged", codeRed.targetItem);
		Assert.Equal(Dim, Tint(classic));
		Assert.Equal(Lit, Tint(codeRed));
		// `codeRed` is lit here, and tapping a lit jewel leaves the menu uncentred; only the dim
		// `classic` jewel centres its item.
		codeRed.gameObject.SendMessage("OnClick");
		Assert.Null(menu.centeredObject);
		classic.gameObject.SendMessage("OnClick");
		Assert.Same(classic.targetItem, menu.centeredObject);
	}

	[Fact]
	public void MenuChange_FadesThatModesBackgroundInAndTheOthersOut()
	{
		GameObject Linked(GameType mode)
		{
			var linker = Make(mode + "Item").AddComponent<BGToMenuLinker>();
			// The linker's own object stands in as the menu item, so invoking the event with it
			// selects that mode.
			linker.targetItem = linker.gameObject;
			linker.gameMode = mode;
			linker.SetupEvents();
			return linker.gameObject;
		}
		var lockdownItem = Linked(GameType.Lockdown);
		var minesItem = Linked(GameType.PointoniumMines);
		var lockdownBG = Make("LockdownBG", "Untagged", typeof(BGFadeListener));
		var minesBG = Make("MinesBG", "Untagged", typeof(BGFadeListener));
		var art = Child("Art", lockdownBG, typeof(tk2dSprite)).GetComponent<tk2dSprite>();
		art.color = Lit;
		Make("BGs").AddComponent<BGFader>().entries = new[]
		{
			new BGFader.BGEntry { listenerType = GameType.Lockdown, targetObjectToFade = lockdownBG },
			new BGFader.BGEntry { listenerType = GameType.PointoniumMines, targetObjectToFade = minesBG },
		};
		// After 0.6 s the unselected mode's background is deactivated and its art faded to alpha 0
		// with RGB kept.
		Messenger<GameObject>.Invoke("OnMainMenuChanged", minesItem);
		EngineHost.Run(0.6f);
		Assert.False(lockdownBG.activeSelf);
		Assert.True(minesBG.activeSelf);
		Assert.Equal(new Color(1f, 0.9f, 0.2f, 0f), art.color);
		Messenger<GameObject>.Invoke("OnMainMenuChanged", lockdownItem);
		EngineHost.Run(0.6f);
		Assert.True(lockdownBG.activeSelf);
		Assert.False(minesBG.activeSelf);
		Assert.Equal(Lit, art.color);
		// Switching back after only 0.2 s interrupts the fade-out; the end state must still be
		// active with full alpha, not a half-faded art.
		Messenger<GameObject>.Invoke("OnMainMenuChanged", minesItem);
		EngineHost.Run(0.2f);
		Messenger<GameObject>.Invoke("OnMainMenuChanged", lockdownItem);
		EngineHost.Run(0.6f);
		Assert.True(lockdownBG.activeSelf);
		Assert.Equal(Lit, art.color);
	}

	[Fact]
	public void MenuTransitionIn_HidesItsButtonAndTogglesTheLevelSelectAgain()
	{
		var levelSelect = Make("LevelSelect");
		var button = Make("Button");
		var toggler = Make("Toggler").AddComponent<GameObjectToggler>();
		toggler.objectsToEnable = new[] { levelSelect };
		levelSelect.SetActive(false);
		var fix = Make("MainMenu").AddComponent<MainMenuUIFix>();
		fix.lvlSelectToggler = toggler.gameObject;
		fix.button = button;
		// Both effects are asserted without a frame, so they happen within the `TransitionIn`
		// handling.
		fix.gameObject.SendMessage("TransitionIn");
		Assert.False(button.activeSelf);
		Assert.True(levelSelect.activeSelf);
	}

	[Fact]
	public void HighlightToggle_PopsTheSawInAndOutWhilePaused()
	{
		// Paused game time, so the saw's scale tween must advance on real time.
		Time.timeScale = 0f;
		var saw = Make("Saw");
		var onLabel = Make("OnLabel");
		var toggle = Make("Toggle").AddComponent<HightlightObjectToggle>();
		toggle.buzzSaw = saw;
		toggle.onLabel = onLabel;
		// An off message before any on message leaves the saw at scale 1 and the label active.
		toggle.gameObject.SendMessage("OnActivate", false);
		Assert.Equal(Vector3.one, saw.transform.localScale);
		Assert.True(onLabel.activeSelf);
		toggle.gameObject.SendMessage("OnActivate", true);
		EngineHost.Run(0.5f);
		Assert.Equal(1f, saw.transform.localScale.x, 3);
		toggle.gameObject.SendMessage("OnActivate", false);
		EngineHost.Run(0.5f);
		// Switching off shrinks the saw to 0.01 and hides the on-label.
		Assert.Equal(0.01f, saw.transform.localScale.x, 3);
		Assert.False(onLabel.activeSelf);
	}

	[Fact]
	public void PanelClipping_IsRestoredOnEachEnable()
	{
		var panel = Make("Panel").AddComponent<UIPanel>();
		panel.clipRange = new Vector4(0f, 0f, 300f, 200f);
		// The clip range is captured when the component is added (300×200); zeroing it afterwards
		// tests that each re-enable restores the captured value.
		panel.gameObject.AddComponent<HoldUIPanelClipping>();
		panel.clipRange = default;
		panel.gameObject.SetActive(false);
		panel.gameObject.SetActive(true);
		Assert.Equal(new Vector4(0f, 0f, 300f, 200f), panel.clipRange);
	}

	/// <summary>
	/// Classic ignores the old-school flag until the tutorial is done (Lockdown otherwise); Code
	/// Red picks its variant by the flag alone; Brimstone needs a purchase count above 0, or
	/// nothing loads and no screen opens.
	/// </summary>
	[Theory]
	[InlineData(typeof(ClassicButton), false, true, 0, "Lockdown")]
	[InlineData(typeof(ClassicButton), true, true, 0, "Classic_oldschool")]
	[InlineData(typeof(CodeRedButton), false, false, 0, "CodeRed")]
	[InlineData(typeof(CodeRedButton), false, true, 0, "CodeRed_oldschool")]
	[InlineData(typeof(BrimstonePinballButton), false, false, 0, null)]
	[InlineData(typeof(BrimstonePinballButton), false, false, 1, "BrimstonePinball")]
	public void LevelButton_SetsTheLevelAndOpensThePositionScreen(Type button, bool tutorialDone, bool oldSchool, int bought, string level)
	{
		var manager = Make("UIRoot").AddComponent<ScreenManager>();
		PlayerPrefs.SetInt("tutcomplete", tutorialDone ? 1 : 0);
		// Both modes' old-school prefs get the same value, so one parameter covers either button.
		PlayerPrefs.SetInt(Preferences.CLASSIC_OLDSCHOOL, oldSchool ? 1 : 0);
		PlayerPrefs.SetInt(Preferences.CODERED_OLDSCHOOL, oldSchool ? 1 : 0);
		if (bought > 0)
			Unibiller.SetPurchaseCountForTest(DLCConstants.DLC_BRIMSTONE, bought);
		Make("Button", "Untagged", button).SendMessage("OnClick");
		EngineHost.Run(0.6f);
		Assert.Equal(level ?? "", UIState.Instance.LevelToLoad);
		// A successful click pushes exactly one screen, `UI_AssumeThePosition`, within 0.6 s.
		Assert.Equal(level == null ? new string[0] : new[] { "UI_AssumeThePosition" }, manager.screens.Select(s => s.name));
	}

	[Theory]
	[InlineData(typeof(ClassicButton))]
	[InlineData(typeof(CodeRedButton))]
	[InlineData(typeof(BrimstonePinballButton))]
	public void LevelButton_WithADimmedJewelIgnoresTheClick(Type button)
	{
		var manager = Make("UIRoot").AddComponent<ScreenManager>();
		// The purchase is made, so a Brimstone click would succeed if the jewel were not dimmed.
		Unibiller.SetPurchaseCountForTest(DLCConstants.DLC_BRIMSTONE, 1);
		var jewel = Jewel("Mode", Make("Menu").AddComponent<UICenterOnChild>(), true, button);
		EngineHost.Frame(0.1f);
		jewel.targetItem.SendMessage("OnClick");
		EngineHost.Run(0.6f);
		Assert.Equal("", UIState.Instance.LevelToLoad);
		Assert.Empty(manager.screens);
		// Lighting the jewel through the menu event makes the same click open a screen.
		Messenger<GameObject>.Invoke("OnMainMenuChanged", jewel.targetItem);
		jewel.targetItem.SendMessage("OnClick");
		EngineHost.Run(0.6f);
		Assert.Single(manager.screens);
	}

	static CalibrationScreenLogic CalibrationScreen()
	{
		// The calibration bounds are found by the `worldBoundsCalibration` tag; width 1000 keeps
		// the craft inside them during the test.
		Make("Bounds", "worldBoundsCalibration", typeof(WorldBoundary)).GetComponent<WorldBoundary>().width = 1000f;
		// Registered as a prefab so `Resources.Load` by name returns an object carrying the
		// calibration control.
		EngineHost.NewPrefab("CalibrationPlayer").AddComponent<PlayerControlForCalibration>();
		var logic = Make("UI_Calibration", "Untagged", typeof(GameScreen), typeof(CalibrationScreenLogic)).GetComponent<CalibrationScreenLogic>();
		logic.playerPrefab = Resources.Load("CalibrationPlayer") as GameObject;
		logic.calibrationCameraPrefab = EngineHost.NewPrefab("CalibrationCamera");
		return logic;
	}

	/// <summary>
	/// `Single` throws on zero or several matches, so each use also checks that exactly one
	/// calibration player was spawned.
	/// </summary>
	static GameObject CalibrationPlayer() => EngineHost.SceneObjects.Single(g => g.GetComponent<PlayerControlForCalibration>() != null);

	[Fact]
	public void Calibration_WaitsARealSecond_MovesWhilePaused_SetMakesTheTiltNeutral()
	{
		var logic = CalibrationScreen();
		Time.timeScale = 0f;
		Input.acceleration = new Vector3(0.3f, -0.6f, -0.7f);
		// The first frame sets the position preference to "custom" and instantiates the camera
		// prefab.
		EngineHost.Frame(0.1f);
		Assert.Equal("custom", PlayerPrefs.GetString("positionPreference"));
		Assert.Contains(EngineHost.SceneObjects, g => g.name == "CalibrationCamera(Clone)");
		var player = CalibrationPlayer();
		var start = player.transform.position;
		// With game time stopped, the craft still holds still for roughly the first real second
		// (0.1 + 0.8 s) and moves once 1.4 s have passed.
		EngineHost.Run(0.8f);
		Assert.Equal(start, player.transform.position);
		EngineHost.Run(0.5f);
		Assert.True((start - player.transform.position).magnitude > 0.5f);

		var set = Make("Set");
		set.AddComponent<CalibrationSetButton>().logic = logic;
		set.SendMessage("OnClick");
		// From acceleration (0.3, −0.6, −0.7) the stored axis is (−0.6, −0.3, 0.7): x takes a.y, y
		// takes −a.x and z takes −a.z.
		Assert.Equal(new Vector3(-0.6f, -0.3f, 0.7f), PlayerControlForCalibration.GetCalibrationAxis());
		// Set snaps the craft back to its start, and with the current tilt now neutral it stays
		// within 1e-3 there.
		Assert.Equal(start, player.transform.position);
		EngineHost.Run(0.5f);
		Assert.True((start - player.transform.position).magnitude < 1e-3f);

		// An exit event for another screen leaves the player alone; only this screen's own exit
		// deactivates it.
		Messenger<GameScreen>.Invoke("exitingGameScreen", Make("UI_Other").AddComponent<GameScreen>());
		Assert.True(player.activeSelf);
		Messenger<GameScreen>.Invoke("exitingGameScreen", logic.GetComponent<GameScreen>());
		Assert.False(player.activeSelf);
	}

	[Fact]
	public void StoredSensitivity_ScalesHowFarATiltMovesTheCraft()
	{
		CalibrationScreen();
		Input.acceleration = new Vector3(0.1f, -0.5f, -0.8f);
		PlayerPrefs.SetFloat(TiltSensitivity, 0f);
		// 1.2 s passes the one-second wait before the craft starts moving.
		EngineHost.Run(1.2f);
		var player = CalibrationPlayer().transform;
		var before = player.position;
		EngineHost.Run(0.5f);
		var slow = player.position - before;
		// Changed mid-run, so the sensitivity is read again while moving; at 1 the same tilt
		// covers twice the distance it covers at 0.
		PlayerPrefs.SetFloat(TiltSensitivity, 1f);
		before = player.position;
		EngineHost.Run(0.5f);
		Assert.True(slow.magnitude > 0.1f);
		Assert.Equal(2f * slow.magnitude, (player.position - before).magnitude, 3);
	}

	[Fact]
	public void SensitivityScreen_ShowsStoredValue_DefaultMovesIt_SetStoresAndCloses()
	{
		var manager = Make("UIRoot").AddComponent<ScreenManager>();
		var screen = manager.AddScreen("UI_Sensitivity");
		PlayerPrefs.SetFloat(TiltSensitivity, 0.2f);
		var slider = Child("Slider", screen, typeof(UISlider), typeof(SensitivitySetter)).GetComponent<UISlider>();
		var defaultButton = Child("Default", screen);
		var set = Child("Set", screen);
		defaultButton.AddComponent<UseDefaultSensitivityButton>().slider = slider;
		set.AddComponent<SetSensitivityButton>().slider = slider;
		// After a frame the slider shows the stored 0.2.
		EngineHost.Frame(0.1f);
		Assert.Equal(0.2f, slider.sliderValue);
		defaultButton.SendMessage("OnClick");
		// Default moves only the slider to 0.5; the stored value changes only when Set is clicked,
		// which also closes the screen.
		Assert.Equal(0.5f, slider.sliderValue);
		Assert.Equal(0.2f, PlayerPrefs.GetFloat(TiltSensitivity));
		set.SendMessage("OnClick");
		EngineHost.Frame(0.1f);
		Assert.Equal(0.5f, PlayerPrefs.GetFloat(TiltSensitivity));
		Assert.Empty(manager.screens);
	}

	[Fact]
	public void SensitivityToggle_CyclesSlowNormalHyperAndLabelsIt()
	{
		// A stored 0.6 is labelled "Normal".
		PlayerPrefs.SetFloat(TiltSensitivity, 0.6f);
		var toggle = Make("Toggle").AddComponent<CalibrationToggleButton>();
		toggle.buttonLabel = Make("Label").AddComponent<UILabel>();
		EngineHost.Frame(0.1f);
		var seen = new List<string> { toggle.buttonLabel.text };
		for (int i = 0; i < 3; i++)
		{
			toggle.gameObject.SendMessage("OnClick");
			seen.Add(toggle.buttonLabel.text + " " + PlayerPrefs.GetFloat(TiltSensitivity));
		}
		// Each click advances Normal → Hyper (1) → Slow (0) → Normal (0.5), writing the new value
		// before the label is read.
		Assert.Equal(new[] { "Normal", "Hyper 1", "Slow 0", "Normal 0.5" }, seen);
	}

	[Fact]
	public void Help_ShowsPanelZeroThenTheClickedPanel()
	{
		var panels = new List<GameObject> { Make("Panel0"), Make("Panel1"), Make("Panel2") };
		Make("Help").AddComponent<HelpPanelsHandler>().panels = panels;
		EngineHost.Frame(0.1f);
		// After the first frame only panel 0 is shown.
		Assert.Equal(new[] { true, false, false }, panels.Select(p => p.activeSelf));
		var button = Make("Show2");
		button.AddComponent<HelpShowPanelButton>().panelIndex = 2;
		// Showing panel 2 hides every other panel, panel 0 included.
		button.SendMessage("OnClick");
		Assert.Equal(new[] { false, false, true }, panels.Select(p => p.activeSelf));
	}

	[Fact]
	public void HelpIntro_CentresItsPageAfterTheDelayInRealTime_Once()
	{
		// The intro delay must elapse in real time while game time is stopped.
		Time.timeScale = 0f;
		var view = Make("HelpView").AddComponent<UICenterOnChild>();
		var page0 = Child("Page0", view.gameObject);
		var page1 = Child("Page1", view.gameObject);
		view.gameObject.AddComponent<HelpMenuIntro>().targetPage = page1;
		EngineHost.Run(0.3f);
		// Not yet centred at 0.3 s, centred on `page1` by 0.5 s.
		Assert.Null(view.centeredObject);
		EngineHost.Run(0.2f);
		Assert.Same(page1, view.centeredObject);
		// A later manual centre is not overridden during the next second, so the intro fires once.
		view.CenterTo(page0.transform);
		EngineHost.Run(1f);
		Assert.Same(page0, view.centeredObject);
	}
}
