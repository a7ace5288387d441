/*
 * Checks gauntlet bosses, hazards, music, sound triggers and scene props by building small scenes,
 * stepping frames on the simulated engine, and inspecting the Fabric calls and the scene objects
 * left behind. Each call record carries an event name, an optional parameter name, a value, an
 * action and the posting object. The shared helpers filter these records by name or by parameter.
 * PlayMaker actions are driven directly with OnEnter and OnUpdate between frames. Run advances
 * time in steps of 0.25 s unless a test passes a finer step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Fabric;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using UnityEngine;
using Xunit;

public class GauntletAudioPropsTests : GameTest
{
	/// <summary>
	/// Filters the posted Fabric calls by exact event name, in the order they were posted.
	/// LastValue reads the newest of these and fails if none was posted.
	/// </summary>
	static List<FabricCall> Calls(string name) => EventManager.Instance.Calls.FindAll(c => c.Name == name);
	static object LastValue(string name) => Calls(name).Last().Value;
	static List<object> ParameterValues(string parameter) => EventManager.Instance.Calls.Where(c => c.Parameter == parameter).Select(c => c.Value).ToList();
	/// <summary>
	/// Lists every scene object that carries a component of type T, so the tests can count spawned
	/// skewers, signs and similar objects.
	/// </summary>
	static List<T> SceneComponents<T>() => EngineHost.SceneObjects.Select(g => g.GetComponent<T>()).Where(c => c != null).ToList();
	static GameObject MakeObject(string name, params Type[] components) => Make(name, "Untagged", components);
	static T MakeComponent<T>(string name) where T : Component => MakeObject(name, typeof(T)).GetComponent<T>();
	/// <summary>
	/// The object is created inactive, so components added to it can be set up before any
	/// activation work runs. It can also serve as a root that the tested code is expected to switch
	/// on.
	/// </summary>
	static GameObject MakeInactive(string name)
	{
		var inactive = new GameObject(name);
		inactive.SetActive(false);
		return inactive;
	}
	static void Frame(float seconds) => EngineHost.Frame(seconds);
	static void Run(float seconds, float step = 0.25f) => EngineHost.Run(seconds, step);
	static void Touch(GameObject first, GameObject second) => EngineHost.Touch(first, second);
	static Animation AddAnimation(GameObject owner, params string[] clips)
	{
		var animation = owner.AddComponent<Animation>();
		// Autoplay is off and every clip lasts 0.5 s, so isPlaying and normalizedTime change only
		// when the tested code plays a clip.
		animation.playAutomatically = false;
		foreach (var clip in clips)
			animation.AddClip(new AnimationClip { length = 0.5f }, clip);
		return animation;
	}

	/// <summary>Counts the weak point sounds posted when its object is destroyed.</summary>
	class DestroyProbe : MonoBehaviour
	{
		public int weakPointSounds;

		void OnDestroy()
		{
			weakPointSounds = Calls("common/destructoweakpoint").Count;
		}
	}

	/// <summary>
	/// Touching the first weak point disables it, disables its dependent arm's collider, and posts
	/// one weak point sound. After a second the arm is destroyed. Touching the second weak point
	/// kills the boss. Without a death sequencer the root is destroyed at once, after both sounds
	/// have been posted. With a sequencer, the sequencer object activates and the gun's collider
	/// and cannon switch off. The root then lasts through 1.75 s and is destroyed by 2 s, matching
	/// the core's deathDuration.
	/// </summary>
	[Theory, InlineData(true), InlineData(false)]
	public void WeakPointsKillDependentsThenBoss(bool sequence)
	{
		Make("b", "worldBounds", typeof(WorldBoundary));
		var player = Make("player", "Player", typeof(PlayerControl));
		var root = new GameObject("boss");
		var probe = root.AddComponent<DestroyProbe>();
		var core = MakeComponent<GauntletCore>("core");
		var gun = MakeObject("gun", typeof(KillPlayerCollider), typeof(GauntletCannon));
		core.transform.parent = gun.transform.parent = root.transform;
		var arm = MakeObject("arm", typeof(KillPlayerCollider));
		var weakPoints = new[] { MakeObject("w0"), MakeObject("w1") };
		foreach (var weakPoint in weakPoints)
			weakPoint.AddComponent<GauntletWeakPoint>().deathDuration = 1f;
		weakPoints[0].GetComponent<GauntletWeakPoint>().dependentObjects = new List<GameObject> { arm };
		core.weakpoints = weakPoints.ToList();
		core.rootObjectToDestroyOnDeath = root;
		core.deathDuration = 2f;
		if (sequence)
			core.deathSequencerRootObject = MakeInactive("seq");
		Frame(0.25f);
		Touch(weakPoints[0], player);
		Assert.False(weakPoints[0] || arm.GetComponent<KillPlayerCollider>().enabled);
		Assert.Single(Calls("common/destructoweakpoint"));
		Run(1f);
		Assert.False(arm);
		Touch(weakPoints[1], player);
		Assert.Equal(sequence, (bool)root);
		if (!sequence)
		{
			Assert.Equal(2, probe.weakPointSounds);
			return;
		}
		Assert.True(core.deathSequencerRootObject.activeSelf);
		Assert.False(gun.GetComponent<KillPlayerCollider>().enabled || gun.GetComponent<GauntletCannon>().enabled);
		Run(1.75f);
		Assert.True(root);
		Run(0.25f);
		Assert.False(root);
	}

	/// <summary>
	/// Two paused seconds and the 1 s activation delay pass without a shot. The next frame fires
	/// one pooled dot from the mount at x 1. A second later the dot is back in the pool, inactive,
	/// at (3, 1, 0): x has moved 2 at dot speed and y 1 from the upward wind. By the next shot in
	/// the pattern, two "shot" events have been posted and the same dot object is active again.
	/// </summary>
	[Fact]
	public void CannonFiresPooledBullets()
	{
		MakeObject("pool", typeof(ObjectPool));
		EngineHost.NewPrefab("dot").AddComponent<GauntletBullet>();
		var cannon = MakeComponent<GauntletCannon>("cannon");
		cannon.gunMount = MakeObject("mount");
		cannon.gunMount.transform.position = new Vector3(1, 0, 0);
		cannon.pooledObjectName = "dot";
		cannon.firingSound = "shot";
		cannon.activiationDelay = 1f;
		cannon.dotLifeInSeconds = 0.8f;
		cannon.dotSpeed = 2f;
		cannon.useWind = true;
		cannon.windDireciton = new Vector3(0, 1, 0);
		cannon.windSpeed = 1f;
		cannon.firingPattern = new[] { true, false };
		TimeManager.isPaused = true;
		Run(2f);
		TimeManager.isPaused = false;
		Run(1f);
		Assert.Equal(0, cannon.dotsFired);
		Frame(0.25f);
		var dot = EngineHost.SceneObjects.Single(g => g.name == "dot");
		Run(1f);
		Assert.False(dot.activeSelf);
		Assert.Equal(new Vector3(3, 1, 0), dot.transform.position);
		Run(0.5f);
		Assert.Equal(2, Calls("shot").Count);
		Assert.True(dot.activeSelf);
	}

	/// <summary>
	/// The spawn area is a point at x -10, and the warning border is 10 wide at the origin. Both
	/// skewers therefore head right at speed 3 toward the player at the origin, and both warning
	/// signs sit at the border's left edge, x -5. With cascades, one skewer exists at 0.75 s.
	/// Without them, none exists at 0.25 s. The wave and the border are destroyed after spawning.
	/// </summary>
	[Theory, InlineData(false), InlineData(true)]
	public void SkewerWaveAimsAtPlayer(bool cascades)
	{
		EngineHost.NewPrefab(EnemySkewer.PREFAB_NAME).AddComponent<EnemySkewer>();
		EngineHost.NewPrefab(SkewerWarningSign.PREFAB_NAME).AddComponent<SkewerWarningSign>();
		Make("p", "Player");
		var area = MakeComponent<BoxCollider>("area");
		area.size = Vector3.zero;
		area.transform.position = new Vector3(-10, 0, 0);
		var border = MakeComponent<BoxCollider>("border");
		border.size = new Vector3(10, 6, 1);
		border.transform.parent = MakeObject("frame").transform;
		var wave = MakeComponent<SkewerWaveGauntlet>("wave");
		wave.spawnAreas = new List<BoxCollider> { area };
		wave.warningSpawnBorder = border;
		wave.minEnemies = wave.maxEnemies = 2;
		wave.minSpeed = wave.maxSpeed = 3;
		wave.spawnDelayInSeconds = 0.5f;
		wave.cascades = cascades;
		wave.delayBetweenCascades = 0.25f;
		Run(cascades ? 0.75f : 0.25f);
		Assert.Equal(cascades ? 1 : 0, SceneComponents<EnemySkewer>().Count);
		Run(0.5f);
		Assert.Equal(2, SceneComponents<EnemySkewer>().Count(s => s.direction.x == 1f && s.speed == 3f));
		Assert.Equal(2, SceneComponents<SkewerWarningSign>().Count(s => s.transform.position.x == -5f));
		Assert.False(wave || border);
	}

	/// <summary>
	/// Getting a tracer flashes the camera fully. Half a second into its 1 s lifetime the sprite's
	/// alpha is 0.5. Returning it to the pool and asking again gives back the same object at full
	/// alpha, and after another second it has been destroyed.
	/// </summary>
	[Fact]
	public void MarkerTracerFades()
	{
		var flash = Make("cam", "MainCamera", typeof(Camera), typeof(CameraWhiteFlash)).GetComponent<CameraWhiteFlash>();
		MakeObject("pool", typeof(ObjectPool));
		var prefab = EngineHost.NewPrefab("Marker_Tracer");
		prefab.AddComponent<tk2dSprite>();
		prefab.AddComponent<MarkerTracer>();
		prefab.AddComponent<DestroyObjectAfterElapsedTime>().timeToLive = 1f;
		Frame(0.25f);
		var marker = MarkerTracer.GetMarkerTracer();
		Assert.Equal(1f, flash.flashAlpha);
		Run(0.5f);
		Assert.Equal(0.5f, marker.GetComponent<tk2dSprite>().color.a, 3);
		ObjectPool.instance.PoolObject(marker);
		Assert.Same(marker, MarkerTracer.GetMarkerTracer());
		Assert.Equal(1f, marker.GetComponent<tk2dSprite>().color.a);
		Run(1f);
		Assert.False(marker);
	}

	/// <summary>
	/// With two music objects alive, destroying both posts the volume 1 and then 0. A new instance
	/// then starts the theme again, for two theme posts in all.
	/// </summary>
	[Fact]
	public void PunkMusicCountsInstances()
	{
		var first = MakeObject("a", typeof(PunkMusic));
		var second = MakeObject("b", typeof(PunkMusic));
		MakeComponent<PunkMusicKiller>("k").music = first.GetComponent<PunkMusic>();
		Frame(0.1f);
		GameObject.Destroy(second);
		GameObject.Destroy(first);
		Assert.Equal(new object[] { 1f, 0f }, ParameterValues("SuperballVolume"));
		MakeObject("c", typeof(PunkMusic));
		Frame(0.1f);
		Assert.Equal(2, Calls("music/superball_theme").Count);
	}

	/// <summary>
	/// A hit that the player survives dips the music pitch to 0.9 by 0.5 s, and it is back at 1 two
	/// seconds after the hit.
	/// </summary>
	[Fact]
	public void WarpMusicDipsOnHit()
	{
		MakeObject("warp", typeof(WarpMusic));
		Frame(0.1f);
		Messenger.Invoke("playerhitAndLived");
		Run(0.5f);
		Assert.Equal(0.9f, (float)LastValue("music/set_pitch"), 3);
		Run(1.5f);
		Assert.Equal(1f, (float)LastValue("music/set_pitch"), 3);
	}

	/// <summary>
	/// On "GameHasEnded", the bonus music reverts (volume 1 then 0) only when stayOnGameOver is
	/// off. "LevelEndedFromPause" reverts it even when stayOnGameOver is on.
	/// </summary>
	[Theory, InlineData("GameHasEnded", false, true), InlineData("GameHasEnded", true, false), InlineData("LevelEndedFromPause", true, true)]
	public void BonusRoundRevertsOnEnd(string message, bool stay, bool reverts)
	{
		var revert = MakeInactive("revert");
		revert.AddComponent<RevertToThemeFromBonusRound>().stayOnGameOver = stay;
		revert.SetActive(true);
		Make("p", "Player");
		MakeObject("bonus", typeof(PlayBonusRoundMusic));
		Frame(0.1f);
		Assert.Single(Calls("music/brilliant_disguise"));
		Messenger.Invoke(message);
		Assert.Equal(reverts ? new object[] { 1f, 0f } : new object[] { 1f }, ParameterValues("BrilliantDisguiseVolume"));
	}

	[Fact]
	public void SequenceIndexResetsThenAdvances()
	{
		// The object is never activated by a frame. The index message alone drives it, and index 2
		// produces one reset and then two advances on the fortress theme.
		MakeObject("seq", typeof(SequenceComponent), typeof(PlaySequenceIndexListener));
		Messenger<int>.Invoke("PlaySequencerIndex", 2);
		Assert.Equal(new[] { "ResetSequence", "AdvanceSequence", "AdvanceSequence" }, Calls("music/fortress_theme").Select(c => c.Action + ""));
	}

	/// <summary>
	/// The smash at time 0 comes first. The single-shot sound follows at its 0.5 s delay, before
	/// the second smash. The grind comes 0.25 s later. By the end the boss music section has been
	/// set once, to 2, after its 1.5 s delay.
	/// </summary>
	[Fact]
	public void DelayedSoundsFireOnce()
	{
		var boss = MakeComponent<BossMusicSectionController>("boss");
		boss.delay = 1.5f;
		boss.value = 2f;
		var shot = MakeInactive("shot");
		var singleShot = shot.AddComponent<SingleShotSound>();
		singleShot.eventName = "shot";
		singleShot.delay = 0.5f;
		singleShot.resetOnEnable = true;
		shot.SetActive(true);
		var smasher = MakeComponent<SmasherAudio>("sm");
		smasher.smashEvent = "smash";
		smasher.grindEvent = "grind";
		Frame(0.25f);
		for (int i = 0; i < 2; i++)
		{
			smasher.PlaySmash();
			Run(0.5f);
		}
		Assert.Equal(new[] { "smash", "shot", "smash" }, Posted());
		Run(0.25f);
		Assert.Equal(new[] { "smash", "shot", "smash", "grind" }, Posted());
		Run(0.25f);
		Assert.Equal(new object[] { 2f }, ParameterValues("BossMusicSection"));
	}

	/// <summary>
	/// Three separate bursts post g1, g2, g1. The position in the cycle therefore carries over from
	/// one instance to the next rather than starting again for each.
	/// </summary>
	[Fact]
	public void GemSoundsCycle()
	{
		for (int i = 0; i < 3; i++)
			MakeComponent<PointoniumBurstSFX>("burst").gemSounds = new List<string> { "g1", "g2" };
		Frame(0.1f);
		Assert.Equal(new[] { "g1", "g2", "g1" }, Posted());
	}

	[Fact]
	public void BeatVisualizerSwells()
	{
		var visualizer = MakeComponent<BeatVisualizer>("viz");
		visualizer.audioSource = visualizer.gameObject.AddComponent<AudioSource>();
		// A steady output of 0.5 swells the scale past 1.1 in one frame. With the output set to
		// null, two seconds in 0.05 s steps bring the scale back to 1.
		visualizer.audioSource.outputData = Enumerable.Repeat(0.5f, 1024).ToArray();
		Frame(0.1f);
		Assert.True(visualizer.transform.localScale.x > 1.1f);
		visualizer.audioSource.outputData = null;
		Run(2f, 0.05f);
		Assert.Equal(1f, visualizer.transform.localScale.y, 3);
	}

	[Fact]
	public void AudioSettingsToggle()
	{
		// Music is switched off before the toggler exists, so it starts with music volume 0 and
		// sfx volume 1. Each toggle message then flips its channel.
		AudioVolumeSetup.SetMusic(false);
		MakeObject("t", typeof(AudioSettingsToggler));
		Assert.Equal(0f, LastValue("music/set_volume"));
		Assert.Equal(1f, LastValue("sfx/set_volume"));
		Messenger.Invoke("togglemusic");
		Messenger.Invoke("togglesfx");
		Assert.Equal(1f, LastValue("music/set_volume"));
		Assert.Equal(0f, LastValue("sfx/set_volume"));
	}

	/// <summary>
	/// Covers the plain post, the volume post and the parameter post. Each has a 0.5 s delay, so
	/// the action is unfinished after the first 0.25 s frame and finished after the second. The one
	/// call it posts carries the owner object. Only the volume and parameter kinds carry the value
	/// 0.3, and only the parameter kind names "p".
	/// </summary>
	[Theory, InlineData(0), InlineData(1), InlineData(2)]
	public void FabricActionsPostAfterDelay(int kind)
	{
		FsmStateAction action;
		if (kind == 0)
		{
			var audio = new SYVEVOFabricAudio();
			audio.Reset();
			audio.eventName = "e";
			audio.delay = 0.5f;
			action = audio;
		}
		else if (kind == 1)
		{
			var volume = new SYVEVOFabricVolume();
			volume.Reset();
			volume.eventName = "e";
			volume.delay = 0.5f;
			volume.volume = 0.3f;
			action = volume;
		}
		else
		{
			var parameter = new SYVEVOFabricParameter();
			parameter.Reset();
			parameter.eventName = "e";
			parameter.delay = 0.5f;
			parameter.paramName = "p";
			parameter.paramValue = 0.3f;
			action = parameter;
		}
		action.Owner = MakeObject("fsm");
		action.OnEnter();
		for (int i = 0; i < 3; i++)
		{
			Assert.Equal(i == 2, action.Finished);
			Frame(0.25f);
			action.OnUpdate();
		}
		var call = Calls("e").Single();
		Assert.Equal(action.Owner, call.Object);
		Assert.Equal(kind > 0 ? 0.3f : null, call.Value);
		Assert.Equal(kind == 2 ? "p" : null, call.Parameter);
	}

	[Fact]
	public void FadeOutAndWait()
	{
		var fade = new SYVEVOFabricFadeOutVolume();
		fade.Reset();
		fade.eventName = "e";
		fade.fadeTime = 1f;
		var wait = new SYVEVOWait();
		wait.Reset();
		wait.timeToWait = 0.5f;
		// This frame gives the actions a non-zero deltaTime before they start. The paused 1 s
		// frame then shows that the wait does not count paused time.
		Frame(0.2f);
		fade.OnEnter();
		wait.OnEnter();
		TimeManager.isPaused = true;
		Frame(1f);
		wait.OnUpdate();
		TimeManager.isPaused = false;
		// The wait of 0.5 s is still running after the first 0.2 s frame and finished from the 0.3
		// s frame onward. The 1 s fade stays unfinished before each of these frames, finishes only
		// after the last one (1.1 s in total), and ends at volume 0 after starting below 1.
		foreach (var deltaTime in new[] { 0.2f, 0.3f, 0.3f, 0.3f })
		{
			Assert.False(fade.Finished);
			Frame(deltaTime);
			fade.OnUpdate();
			wait.OnUpdate();
			Assert.Equal(deltaTime != 0.2f, wait.Finished);
		}
		var volumes = Calls("e").Select(c => (float)c.Value).ToList();
		Assert.True(fade.Finished && volumes[0] < 1f && volumes.Last() == 0f);
	}

	[Fact]
	public void FadeOutReachesZeroFromStartingVolume()
	{
		var fade = new SYVEVOFabricFadeOutVolume();
		fade.Reset();
		fade.eventName = "e";
		fade.startingVolume = 0.8f;
		fade.fadeTime = 1f;
		// Sixteen steps of 1/16 s add up to exactly the 1 s fade time. The fade must stay
		// unfinished before every step and be finished after the last. Its posted volumes start
		// from 0.8, never rise, never go below 0, and end at 0.
		Frame(1f / 16);
		fade.OnEnter();
		for (int i = 0; i < 16; i++)
		{
			Assert.False(fade.Finished);
			Frame(1f / 16);
			fade.OnUpdate();
		}
		Assert.True(fade.Finished);
		var volumes = Calls("e").Select(c => (float)c.Value).ToList();
		Assert.All(volumes, volume => Assert.True(volume >= 0f));
		Assert.Equal(volumes.OrderByDescending(volume => volume), volumes);
		Assert.Equal(0f, volumes.Last());
	}

	/// <summary>
	/// The correct order is triggers 0, 1, 2. Touching 0, 1 and then 0 again plays the success clip
	/// on trigger 1 and the failure clip on trigger 2. The order 2, 0, 1 leaves the door shut, and
	/// the following 2 completes 0, 1, 2, which plays the door clip and disables the lock. The
	/// other lock's trigger is never touched, so its clip does not play.
	/// </summary>
	[Fact]
	public void CombinationOpensInOrder()
	{
		var player = Make("p", "Player");
		var combination = MakeComponent<CombinationTrigger>("lock");
		combination.animationComponent = AddAnimation(MakeObject("door"), "open");
		combination.completionAnimation = combination.animationComponent.GetClip("open");
		combination.items = new List<CombinationTrigger.SequencedTriggerItem>();
		var triggers = new GameObject[3];
		for (int i = 0; i < 3; i++)
		{
			triggers[i] = MakeObject("t" + i, typeof(CombinationTriggerCollider));
			var animation = AddAnimation(triggers[i], "ok", "no");
			combination.items.Add(new CombinationTrigger.SequencedTriggerItem { trigger = triggers[i], animationComponent = animation, successAnim = animation.GetClip("ok"), failureAnim = animation.GetClip("no") });
		}
		var otherCombination = MakeComponent<CombinationTrigger>("otherLock");
		var otherTrigger = MakeObject("o0", typeof(CombinationTriggerCollider));
		var otherAnimation = AddAnimation(otherTrigger, "ok", "no");
		otherCombination.items = new List<CombinationTrigger.SequencedTriggerItem> { new CombinationTrigger.SequencedTriggerItem { trigger = otherTrigger, animationComponent = otherAnimation, failureAnim = otherAnimation.GetClip("no") } };
		Frame(0.1f);
		foreach (var i in new[] { 0, 1, 0 })
		{
			Touch(triggers[i], player);
			Frame(0.1f);
		}
		Assert.True(triggers[1].GetComponent<Animation>()["ok"].normalizedTime > 0f);
		Assert.True(triggers[2].GetComponent<Animation>()["no"].normalizedTime > 0f);
		foreach (var i in new[] { 2, 0, 1 })
			Touch(triggers[i], player);
		Assert.False(combination.animationComponent.isPlaying);
		Touch(triggers[2], player);
		Assert.True(combination.animationComponent.isPlaying && !combination.enabled);
		Assert.False(otherAnimation.isPlaying);
	}

	[Fact]
	public void LeverOpensThenCloses()
	{
		var lever = MakeComponent<LeverAnimationTrigger>("lever");
		lever.animationComponent = AddAnimation(lever.gameObject, "pull");
		lever.animationClipName = "pull";
		var player = Make("p", "Player");
		var crate = MakeObject("crate");
		Frame(0.1f);
		// Touching the lever with the player posts the four opening sounds. Ending contact with
		// the crate changes nothing. Ending contact with the player posts the four closing sounds,
		// which are compared after skipping the first five posted events.
		Touch(lever.gameObject, player);
		Run(0.5f, 0.05f);
		EngineHost.Untouch(lever.gameObject, crate);
		Run(2.5f, 0.05f);
		Assert.Equal(new[] { "mines/crankup", "boss/switch_hit", "mines/crankup", "lockdown/smasherthud" }, Posted());
		EngineHost.Untouch(lever.gameObject, player);
		Run(3f, 0.05f);
		Assert.Equal(new[] { "mines/crankdown", "boss/switch_hit_up", "mines/crankdown", "lockdown/smasherthud" }, Posted().Skip(5));
	}

	[Fact]
	public void DotKingChamberEnabled()
	{
		// After one frame the chamber is the only active scene object. The enabler and the trigger
		// object are themselves inactive or removed by then.
		MakeComponent<DotKingChamberEnabler>("enabler").chamber = MakeInactive("chamber");
		MakeObject("trigger", typeof(DotKingChamberTrigger));
		Frame(0.1f);
		Assert.Equal(new[] { "chamber" }, EngineHost.SceneObjects.Where(g => g.activeSelf).Select(g => g.name));
	}

	[Fact]
	public void HungryDotSucked()
	{
		var dot = MakeComponent<HungryDotSuck>("dot");
		// The suck curve falls from 1 to 0. A dot two units from its parent is therefore between
		// 0.5 and 1.5 away after 0.45 s, and at the parent's origin after another second.
		dot.suckCurve = new AnimationCurve(new Keyframe(0, 1, 0, -1), new Keyframe(1, 0, -1, 0));
		dot.transform.parent = MakeObject("mouth").transform;
		dot.transform.localPosition = new Vector3(2, 0, 0);
		Frame(0.1f);
		dot.StartSuck();
		Run(0.45f, 0.05f);
		Assert.InRange(dot.transform.localPosition.x, 0.5f, 1.5f);
		Run(1f);
		Assert.Equal(0f, dot.transform.localPosition.magnitude, 3);
	}

	[Fact]
	public void ColorDimsWithDistance()
	{
		var target = MakeObject("target");
		// At this distance the child label's red channel is 0.75. Once the target is 300 units
		// away it drops to 0.5.
		target.transform.position = new Vector3(30, 40, 9);
		var tweener = MakeComponent<DistanceTweener>("parent");
		tweener.referenceObject = target;
		var widget = MakeObject("label", typeof(ColorByDistanceTweener)).GetComponent<UIWidget>();
		widget.transform.parent = tweener.transform;
		Frame(0.1f);
		Assert.Equal(0.75f, widget.color.r, 3);
		target.transform.position = new Vector3(300, 0, 0);
		Frame(0.1f);
		Assert.Equal(0.5f, widget.color.r, 3);
	}

	[Fact]
	public void SpriteFades()
	{
		// The sprite's alpha falls to 0.5 after one second and to 0 after two. Turning the object
		// off and on again restores full alpha.
		var sprite = MakeObject("sprite", typeof(Fade2DSprite)).GetComponent<tk2dSprite>();
		Run(1f);
		Assert.Equal(0.5f, sprite.color.a, 3);
		Run(1f);
		Assert.Equal(0f, sprite.color.a);
		sprite.gameObject.SetActive(false);
		sprite.gameObject.SetActive(true);
		Assert.Equal(1f, sprite.color.a);
	}

	[Fact]
	public void PropsPlaceTransforms()
	{
		var player = Make("p", "Player").transform;
		// With the player at x +5, the flipper keeps scale x 1. With the player at x -5 it flips
		// to -1. The snap follower starts on the player. The intro, with deltaTime 0.5, puts the
		// craft halfway along its 0 → 1 path. The pinned object keeps its world position and
		// identity rotation while its parent moves and turns 90°.
		player.position = new Vector3(5, 0, 0);
		var flip = MakeObject("flip", typeof(FlipTowardsPlayer)).transform;
		var parent = MakeObject("parent").transform;
		var pinned = MakeObject("pinned", typeof(FreezePosition), typeof(FreezeRotation)).transform;
		pinned.parent = parent;
		pinned.position = new Vector3(1, 2, 0);
		var snap = MakeInactive("snap");
		var snapFollow = snap.AddComponent<SnapFollowComponent>();
		snapFollow.followPlayer = snapFollow.startOnTarget = true;
		snap.SetActive(true);
		var playerIntro = MakeComponent<PlayerIntro>("intro");
		playerIntro.playerIntroObject = MakeObject("craft");
		playerIntro.playerPath = MakeComponent<iTweenPath>("path");
		playerIntro.playerPath.nodes = new List<Vector3> { Vector3.zero, new Vector3(1, 0, 0) };
		playerIntro.deltaTime = 0.5f;
		Assert.Equal(player.position, snap.transform.position);
		Frame(0.1f);
		Assert.Equal(1f, flip.localScale.x);
		player.position = -player.position;
		Assert.Equal(0.5f, playerIntro.playerIntroObject.transform.position.x);
		parent.position = new Vector3(5, 5, 0);
		parent.rotation = Quaternion.AngleAxis(90, new Vector3(0, 0, 1));
		Frame(0.1f);
		Assert.Equal(-1f, flip.localScale.x);
		Assert.Equal(0f, (pinned.position - new Vector3(1, 2, 0)).magnitude, 4);
		Assert.Equal(Quaternion.identity, pinned.rotation);
	}

	[Fact]
	public void RandomLooperReplays()
	{
		var looper = MakeObject("looper");
		var animation = AddAnimation(looper, "idle");
		var randomLooper = looper.AddComponent<RandomAnimationLooper>();
		// With both trigger times at 1 s, the idle clip is playing at 1 s. Its 0.5 s length has
		// ended by 2 s, and it plays again in the next frame.
		randomLooper.minTriggerTime = randomLooper.maxTriggerTime = 1f;
		Run(1f);
		Assert.True(animation.isPlaying);
		Run(1f);
		Assert.False(animation.isPlaying);
		Frame(0.25f);
		Assert.True(animation.isPlaying);
	}

	[Fact]
	public void CinematicFilterCancelled()
	{
		var camera = Make("cam", "MainCamera", typeof(Camera), typeof(Bloom), typeof(ColorCorrectionCurves));
		camera.SetActive(false);
		var cinematicFilter = camera.AddComponent<CinematicFilter>();
		cinematicFilter.bloom = camera.GetComponent<Bloom>();
		cinematicFilter.curves = camera.GetComponent<ColorCorrectionCurves>();
		cinematicFilter.letterBoxPrefab = EngineHost.NewPrefab("box");
		cinematicFilter.bloom.enabled = cinematicFilter.curves.enabled = false;
		// Activating the camera turns on bloom and curves and adds one letterbox object, giving
		// two scene objects. The cancel object then disables the filter and both effects and
		// removes the letterbox, leaving only the camera and the cancel object.
		camera.SetActive(true);
		Assert.Equal(2, EngineHost.SceneObjects.Count);
		Assert.True(cinematicFilter.bloom.enabled && cinematicFilter.curves.enabled);
		MakeObject("cancel", typeof(CinematicFilterCancel));
		Frame(0.1f);
		Assert.False(cinematicFilter.enabled || cinematicFilter.bloom.enabled || cinematicFilter.curves.enabled);
		Assert.Equal(new[] { "cam", "cancel" }, EngineHost.SceneObjects.Select(g => g.name));
	}
}
