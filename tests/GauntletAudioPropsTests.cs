using System;
using System.Collections.Generic;
using System.Linq;
using Fabric;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using UnityEngine;
using Xunit;
using Item = CombinationTrigger.SequencedTriggerItem;

public class GauntletAudioPropsTests : GameTest
{
	static List<FabricCall> Calls(string name) => EventManager.Instance.Calls.FindAll(c => c.Name == name);
	static object Last(string name) => Calls(name).Last().Value;
	static List<object> Param(string p) => EventManager.Instance.Calls.Where(c => c.Parameter == p).Select(c => c.Value).ToList();
	static List<T> All<T>() => EngineHost.SceneObjects.Select(g => g.GetComponent<T>()).Where(c => c != null).ToList();
	static GameObject M(string name, params Type[] types) => Make(name, "Untagged", types);
	static T C<T>(string name) where T : Component => M(name, typeof(T)).GetComponent<T>();
	static GameObject Off(string name) { var g = new GameObject(name); g.SetActive(false); return g; }
	static void Frame(float s) => EngineHost.Frame(s);
	static void Run(float s, float step = 0.25f) => EngineHost.Run(s, step);
	static void Touch(GameObject a, GameObject b) => EngineHost.Touch(a, b);
	static Animation Anim(GameObject g, params string[] clips)
	{
		var a = g.AddComponent<Animation>(); a.playAutomatically = false;
		foreach (var n in clips) a.AddClip(new AnimationClip { length = 0.5f }, n);
		return a;
	}

	[Theory, InlineData(true), InlineData(false)]
	public void WeakPointsKillDependentsThenBoss(bool sequence)
	{
		Make("b", "worldBounds", typeof(WorldBoundary));
		var plr = Make("player", "Player", typeof(PlayerControl));
		var root = new GameObject("boss"); var core = C<GauntletCore>("core");
		var gun = M("gun", typeof(KillPlayerCollider), typeof(DotCannon));
		core.transform.parent = gun.transform.parent = root.transform;
		var arm = M("arm", typeof(KillPlayerCollider)); var wps = new[] { M("w0"), M("w1") };
		foreach (var w in wps) w.AddComponent<GauntletWeakPoint>().deathDuration = 1f;
		wps[0].GetComponent<GauntletWeakPoint>().dependentObjects = new List<GameObject> { arm };
		core.weakpoints = wps.ToList(); core.rootObjectToDestroyOnDeath = root; core.deathDuration = 2f;
		if (sequence) core.deathSequencerRootObject = Off("seq");
		Frame(0.25f); Touch(wps[0], plr);
		Assert.False(wps[0] || arm.GetComponent<KillPlayerCollider>().enabled);
		Assert.Single(Calls("common/destructoweakpoint"));
		Run(1f); Assert.False(arm); Touch(wps[1], plr);
		Assert.Equal(sequence, (bool)root);
		if (!sequence) return;
		Assert.True(core.deathSequencerRootObject.activeSelf);
		Assert.False(gun.GetComponent<KillPlayerCollider>().enabled || gun.GetComponent<DotCannon>().enabled);
		Run(1.75f); Assert.True(root); Run(0.25f); Assert.False(root);
	}

	[Fact]
	public void CannonFiresPooledBullets()
	{
		M("pool", typeof(ObjectPool));
		EngineHost.NewPrefab("dot").AddComponent<GauntletBullet>();
		var c = C<GauntletCannon>("cannon"); c.gunMount = M("mount");
		c.gunMount.transform.position = new Vector3(1, 0, 0);
		c.pooledObjectName = "dot"; c.firingSound = "shot"; c.activiationDelay = 1f; c.dotLifeInSeconds = 0.8f;
		c.dotSpeed = 2f; c.useWind = true; c.windDireciton = new Vector3(0, 1, 0); c.windSpeed = 1f;
		c.firingPattern = new[] { true, false };
		Run(1f); Assert.Equal(0, c.dotsFired); Frame(0.25f);
		var dot = EngineHost.SceneObjects.Single(g => g.name == "dot");
		Run(1f); Assert.False(dot.activeSelf);
		Assert.Equal(new Vector3(3, 1, 0), dot.transform.position);
		Run(0.5f); Assert.Equal(2, Calls("shot").Count);
		Assert.True(dot.activeSelf);
	}

	[Theory, InlineData(false), InlineData(true)]
	public void SkewerWaveAimsAtPlayer(bool cascades)
	{
		EngineHost.NewPrefab(EnemySkewer.PREFAB_NAME).AddComponent<EnemySkewer>();
		EngineHost.NewPrefab(SkewerWarningSign.PREFAB_NAME).AddComponent<SkewerWarningSign>();
		Make("p", "Player"); var area = C<BoxCollider>("area");
		area.size = Vector3.zero; area.transform.position = new Vector3(-10, 0, 0);
		var border = C<BoxCollider>("border");
		border.size = new Vector3(10, 6, 1); border.transform.parent = M("frame").transform;
		var w = C<SkewerWaveGauntlet>("wave");
		w.spawnAreas = new List<BoxCollider> { area }; w.warningSpawnBorder = border;
		w.minEnemies = w.maxEnemies = 2; w.minSpeed = w.maxSpeed = 3;
		w.spawnDelayInSeconds = 0.5f; w.cascades = cascades; w.delayBetweenCascades = 0.25f;
		Run(cascades ? 0.75f : 0.25f); Assert.Equal(cascades ? 1 : 0, All<EnemySkewer>().Count);
		Run(0.5f); Assert.Equal(2, All<EnemySkewer>().Count(s => s.direction.x == 1f && s.speed == 3f));
		Assert.Equal(2, All<SkewerWarningSign>().Count(s => s.transform.position.x == -5f));
		Assert.False(w || border);
	}

	[Fact]
	public void MarkerTracerFades()
	{
		var flash = Make("cam", "MainCamera", typeof(Camera), typeof(CameraWhiteFlash)).GetComponent<CameraWhiteFlash>();
		M("pool", typeof(ObjectPool)); var pf = EngineHost.NewPrefab("Marker_Tracer");
		pf.AddComponent<tk2dSprite>(); pf.AddComponent<MarkerTracer>();
		pf.AddComponent<DestroyObjectAfterElapsedTime>().timeToLive = 1f;
		Frame(0.25f); var m = MarkerTracer.GetMarkerTracer();
		Assert.Equal(1f, flash.flashAlpha);
		Run(0.5f); Assert.Equal(0.5f, m.GetComponent<tk2dSprite>().color.a, 3);
		Run(0.5f); Assert.False(m);
	}

	[Fact]
	public void PunkMusicCountsInstances()
	{
		var a = M("a", typeof(PunkMusic)); var b = M("b", typeof(PunkMusic));
		C<PunkMusicKiller>("k").music = a.GetComponent<PunkMusic>();
		Frame(0.1f); GameObject.Destroy(b); GameObject.Destroy(a);
		Assert.Equal(new object[] { 1f, 0f }, Param("SuperballVolume"));
		M("c", typeof(PunkMusic));
		Frame(0.1f); Assert.Equal(2, Calls("music/superball_theme").Count);
	}

	[Fact]
	public void WarpMusicDipsOnHit()
	{
		M("warp", typeof(WarpMusic)); Frame(0.1f);
		Messenger.Invoke("playerhitAndLived");
		Run(0.5f); Assert.Equal(0.9f, (float)Last("music/set_pitch"), 3);
		Run(1.5f); Assert.Equal(1f, (float)Last("music/set_pitch"), 3);
	}

	[Theory, InlineData("GameHasEnded", false, true), InlineData("GameHasEnded", true, false), InlineData("LevelEndedFromPause", true, true)]
	public void BonusRoundRevertsOnEnd(string msg, bool stay, bool reverts)
	{
		var r = Off("revert");
		r.AddComponent<RevertToThemeFromBonusRound>().stayOnGameOver = stay;
		r.SetActive(true); Make("p", "Player");
		M("bonus", typeof(PlayBonusRoundMusic));
		Frame(0.1f); Assert.Single(Calls("music/brilliant_disguise"));
		Messenger.Invoke(msg);
		Assert.Equal(reverts ? new object[] { 1f, 0f } : new object[] { 1f }, Param("BrilliantDisguiseVolume"));
	}

	[Fact]
	public void SequenceIndexResetsThenAdvances()
	{
		M("seq", typeof(SequenceComponent), typeof(PlaySequenceIndexListener));
		Messenger<int>.Invoke("PlaySequencerIndex", 2);
		Assert.Equal(new[] { "ResetSequence", "AdvanceSequence", "AdvanceSequence" }, Calls("music/fortress_theme").Select(c => c.Action + ""));
	}

	[Fact]
	public void DelayedSoundsFireOnce()
	{
		var b = C<BossMusicSectionController>("boss"); b.delay = 1.5f; b.value = 2f;
		var o = Off("shot"); var s = o.AddComponent<SingleShotSound>();
		s.eventName = "shot"; s.delay = 0.5f; s.resetOnEnable = true;
		o.SetActive(true); var sm = C<SmasherAudio>("sm");
		sm.smashEvent = "smash"; sm.grindEvent = "grind"; Frame(0.25f);
		for (int i = 0; i < 2; i++) { sm.PlaySmash(); Run(0.5f); }
		Assert.Equal(new[] { "smash", "shot", "smash" }, Posted());
		Run(0.25f); Assert.Equal(new[] { "smash", "shot", "smash", "grind" }, Posted());
		Run(0.25f); Assert.Equal(new object[] { 2f }, Param("BossMusicSection"));
	}

	[Fact]
	public void GemSoundsCycle()
	{
		for (int i = 0; i < 3; i++) C<PointoniumBurstSFX>("burst").gemSounds = new List<string> { "g1", "g2" };
		Frame(0.1f); Assert.Equal(new[] { "g1", "g2", "g1" }, Posted());
	}

	[Fact]
	public void BeatVisualizerSwells()
	{
		var v = C<BeatVisualizer>("viz"); v.audioSource = v.gameObject.AddComponent<AudioSource>();
		v.audioSource.outputData = Enumerable.Repeat(0.5f, 1024).ToArray();
		Frame(0.1f); Assert.True(v.transform.localScale.x > 1.1f);
		v.audioSource.outputData = null;
		Run(2f, 0.05f); Assert.Equal(1f, v.transform.localScale.y, 3);
	}

	[Fact]
	public void AudioSettingsToggle()
	{
		AudioVolumeSetup.SetMusic(false); M("t", typeof(AudioSettingsToggler));
		Assert.Equal(new object[] { 0f, 1f }, new[] { Last("music/set_volume"), Last("sfx/set_volume") });
		Messenger.Invoke("togglemusic"); Messenger.Invoke("togglesfx");
		Assert.Equal(new object[] { 1f, 0f }, new[] { Last("music/set_volume"), Last("sfx/set_volume") });
	}

	[Theory, InlineData(0), InlineData(1), InlineData(2)]
	public void FabricActionsPostAfterDelay(int kind)
	{
		dynamic x = kind == 0 ? new SYVEVOFabricAudio() : kind == 1 ? new SYVEVOFabricVolume() : new SYVEVOFabricParameter();
		x.Reset(); x.eventName = "e"; x.delay = 0.5f;
		if (kind == 1) x.volume = 0.3f;
		if (kind == 2) { x.paramName = "p"; x.paramValue = 0.3f; }
		FsmStateAction a = x; a.Owner = M("fsm"); a.OnEnter();
		for (int i = 0; i < 3; i++)
		{
			Assert.Equal(i == 2, a.Finished);
			Frame(0.25f); a.OnUpdate();
		}
		var call = Calls("e").Single();
		Assert.Equal(a.Owner, call.Object);
		Assert.Equal(kind > 0 ? 0.3f : null, call.Value);
		Assert.Equal(kind == 2 ? "p" : null, call.Parameter);
	}

	[Fact]
	public void FadeOutAndWait()
	{
		var f = new SYVEVOFabricFadeOutVolume(); f.Reset(); f.eventName = "e"; f.fadeTime = 1f;
		var w = new SYVEVOWait(); w.Reset(); w.timeToWait = 0.5f;
		Frame(0.2f); f.OnEnter(); w.OnEnter();
		TimeManager.isPaused = true; Frame(1f); w.OnUpdate();
		TimeManager.isPaused = false;
		foreach (var dt in new[] { 0.2f, 0.3f, 0.3f, 0.3f })
		{
			Assert.False(f.Finished);
			Frame(dt); f.OnUpdate(); w.OnUpdate();
			Assert.Equal(dt != 0.2f, w.Finished);
		}
		var v = Calls("e").Select(c => (float)c.Value).ToList();
		Assert.True(f.Finished && v[0] < 1f && v.Last() == 0f);
	}

	[Fact]
	public void CombinationOpensInOrder()
	{
		var plr = Make("p", "Player"); var ct = C<CombinationTrigger>("lock");
		ct.animationComponent = Anim(M("door"), "open");
		ct.completionAnimation = ct.animationComponent.GetClip("open");
		ct.items = new List<Item>();
		var t = new GameObject[3];
		for (int i = 0; i < 3; i++)
		{
			var a = Anim(t[i] = M("t" + i, typeof(CombinationTriggerCollider)), "ok", "no");
			ct.items.Add(new Item { trigger = t[i], animationComponent = a, successAnim = a.GetClip("ok"), failureAnim = a.GetClip("no") });
		}
		Frame(0.1f);
		foreach (var i in new[] { 0, 1, 0 }) { Touch(t[i], plr); Frame(0.1f); }
		Assert.True(t[1].GetComponent<Animation>()["ok"].normalizedTime > 0f);
		Assert.True(t[2].GetComponent<Animation>()["no"].normalizedTime > 0f);
		foreach (var i in new[] { 2, 0, 1 }) Touch(t[i], plr);
		Assert.False(ct.animationComponent.isPlaying);
		Touch(t[2], plr);
		Assert.True(ct.animationComponent.isPlaying && !ct.enabled);
	}

	[Fact]
	public void LeverOpensThenCloses()
	{
		var lv = C<LeverAnimationTrigger>("lever");
		lv.animationComponent = Anim(lv.gameObject, "pull"); lv.animationClipName = "pull";
		var plr = Make("p", "Player"); Frame(0.1f);
		Touch(lv.gameObject, plr);
		Run(3f, 0.05f); Assert.Equal(new[] { "mines/crankup", "boss/switch_hit", "mines/crankup", "lockdown/smasherthud" }, Posted());
		EngineHost.Untouch(lv.gameObject, plr);
		Run(3f, 0.05f); Assert.Equal(new[] { "mines/crankdown", "boss/switch_hit_up", "mines/crankdown", "lockdown/smasherthud" }, Posted().Skip(5));
	}

	[Fact]
	public void DotKingChamberEnabled()
	{
		C<DotKingChamberEnabler>("enabler").chamber = Off("chamber");
		M("trigger", typeof(DotKingChamberTrigger));
		Frame(0.1f); Assert.Equal(new[] { "chamber" }, EngineHost.SceneObjects.Where(g => g.activeSelf).Select(g => g.name));
	}

	[Fact]
	public void HungryDotSucked()
	{
		var dot = C<HungryDotSuck>("dot"); dot.suckCurve = new AnimationCurve(new Keyframe(0, 1, 0, -1), new Keyframe(1, 0, -1, 0));
		dot.transform.parent = M("mouth").transform;
		dot.transform.localPosition = new Vector3(2, 0, 0); Frame(0.1f);
		dot.StartSuck();
		Run(0.45f, 0.05f); Assert.InRange(dot.transform.localPosition.x, 0.5f, 1.5f);
		Run(1f); Assert.Equal(0f, dot.transform.localPosition.magnitude, 3);
	}

	[Fact]
	public void ColorDimsWithDistance()
	{
		var target = M("target"); target.transform.position = new Vector3(30, 40, 9);
		var tweener = C<DistanceTweener>("parent"); tweener.referenceObject = target;
		var w = M("label", typeof(ColorByDistanceTweener)).GetComponent<UIWidget>();
		w.transform.parent = tweener.transform; Frame(0.1f); Assert.Equal(0.75f, w.color.r, 3);
		target.transform.position = new Vector3(300, 0, 0);
		Frame(0.1f); Assert.Equal(0.5f, w.color.r, 3);
	}

	[Fact]
	public void SpriteFades()
	{
		var s = M("sprite", typeof(Fade2DSprite)).GetComponent<tk2dSprite>();
		Run(1f); Assert.Equal(0.5f, s.color.a, 3);
		Run(1f); Assert.Equal(0f, s.color.a);
		s.gameObject.SetActive(false); s.gameObject.SetActive(true);
		Assert.Equal(1f, s.color.a);
	}

	[Fact]
	public void PropsPlaceTransforms()
	{
		var plr = Make("p", "Player").transform; plr.position = new Vector3(5, 0, 0);
		var flip = M("flip", typeof(FlipTowardsPlayer)).transform;
		var parent = M("parent").transform;
		var pinned = M("pinned", typeof(FreezePosition), typeof(FreezeRotation)).transform;
		pinned.parent = parent; pinned.position = new Vector3(1, 2, 0);
		var snap = Off("snap"); var sf = snap.AddComponent<SnapFollowComponent>();
		sf.followPlayer = sf.startOnTarget = true; snap.SetActive(true);
		var pi = C<PlayerIntro>("intro"); pi.playerIntroObject = M("craft");
		pi.playerPath = C<iTweenPath>("path"); pi.playerPath.nodes = new List<Vector3> { Vector3.zero, new Vector3(1, 0, 0) };
		pi.deltaTime = 0.5f;
		Assert.Equal(plr.position, snap.transform.position);
		Frame(0.1f); Assert.Equal(1f, flip.localScale.x); plr.position = -plr.position;
		Assert.Equal(0.5f, pi.playerIntroObject.transform.position.x);
		parent.position = new Vector3(5, 5, 0); parent.rotation = Quaternion.AngleAxis(90, new Vector3(0, 0, 1));
		Frame(0.1f); Assert.Equal(-1f, flip.localScale.x);
		Assert.Equal(0f, (pinned.position - new Vector3(1, 2, 0)).magnitude, 4);
		Assert.Equal(Quaternion.identity, pinned.rotation);
	}

	[Fact]
	public void RandomLooperReplays()
	{
		var o = M("looper"); var an = Anim(o, "idle");
		var r = o.AddComponent<RandomAnimationLooper>(); r.minTriggerTime = r.maxTriggerTime = 1f;
		Run(1f); Assert.True(an.isPlaying); Run(1f); Assert.False(an.isPlaying);
		Frame(0.25f); Assert.True(an.isPlaying);
	}

	[Fact]
	public void CinematicFilterCancelled()
	{
		var cam = Make("cam", "MainCamera", typeof(Camera), typeof(Bloom), typeof(ColorCorrectionCurves));
		cam.SetActive(false); var cf = cam.AddComponent<CinematicFilter>();
		cf.bloom = cam.GetComponent<Bloom>(); cf.curves = cam.GetComponent<ColorCorrectionCurves>();
		cf.letterBoxPrefab = EngineHost.NewPrefab("box"); cf.bloom.enabled = cf.curves.enabled = false;
		cam.SetActive(true); Assert.Equal(2, EngineHost.SceneObjects.Count);
		Assert.True(cf.bloom.enabled && cf.curves.enabled);
		M("cancel", typeof(CinematicFilterCancel));
		Frame(0.1f); Assert.False(cf.enabled || cf.bloom.enabled || cf.curves.enabled);
		Assert.Equal(new[] { "cam", "cancel" }, EngineHost.SceneObjects.Select(g => g.name));
	}
}
