/*
 * Moves the player across a bounded 2D plane from device tilt, or from the mouse in the Windows
 * editor, adds outside forces that arrive as Messenger events, and runs the hit, crash, revive and
 * death flow. Each frame, Update either steers a living player and clamps it inside the
 * WorldBoundary, or, while Crashing, spins and bounces it until a timer runs out. CrashAndBurn
 * spends a life, and at zero lives RanOutOfLives switches to Crashing and may spawn a revival
 * target. When the crash timer ends, the player is either revived or passed to KillPlayer, which
 * deactivates the object and ends the game through GameFlowControl.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using Fabric;

public class PlayerControl : MonoBehaviour 
{
	public bool waitingOnCountDown = false;
	public GameObject playeDeathPrefab;
	public GameObject smokePrefab;
	public GameObject tiltTargetReticlePrefab;
	public GameObject endGameTargetPrefab;
	public int totalLives;
	public float playerSpeed = 40f;
	public float crashSpeed = 10f;
	public float playerRadius = 1f;
	/// <summary>
	/// Compared in InTiltDeadZone against the squared step length times 1000, not against the step
	/// length itself.
	/// </summary>
	public float tiltDeadZone = 0.05f;
	public float gravityWellRadius = 0.4f;
	public float sonarPingTriggerTime = 2f;
	public float coastingFriction = 0.98f;
	public float gravityPullStrength = 5f;
	public bool godMode = false;

	public float invincibleTime = 2f;
	/// <summary>
	/// Length of the crash window before any revive; GetCrashTime divides it by the revive count.
	/// </summary>
	public float crashTime = 1f;
	/// <summary>
	/// Fraction of the steering vector added to the crash heading each frame; the heading is then
	/// renormalized, so this bends the direction without changing the speed.
	/// </summary>
	public float crashSteeringControl = 0.2f;
	/// <summary>
	/// Together with a zero BOSS_COUNT, this selects the steerable revival crash in RanOutOfLives
	/// and in Update.
	/// </summary>
	public bool revivalEnabled = true;

	/// <summary>
	/// Sound event posted each time BounceMovement hits a wall during a crash.
	/// </summary>
	public string crashHitEventName = string.Empty;

	public bool Crouched { get { return crouched; } }

	[HideInInspector]
	public bool isInDeadZone;

	[HideInInspector]
	public PlayerState playerState;

	[HideInInspector]
	public float currentDesiredRotation;

	[HideInInspector]
	public float crashTimeLeft;

	private float invincibleTimeLeft;

	private float crashingRotation;

	private int _revives = 0;

	[HideInInspector]
	public Vector3 lastHeading;

	private WorldBoundary boundary;

	private GameObject smoke;

	/// <summary>
	/// BuildCalibration sets these to world X and Y; the rotated tilt vector is projected onto
	/// them.
	/// </summary>
	private Vector3 _planeAxisX;
	private Vector3 _planeAxisY;
	private Quaternion _axis;

	private Vector3 _lastPosition;

	private bool crouched = false;

	private float currentCrashSpeed;

	/// <summary>
	/// Target spawned by the revival branch of RanOutOfLives and checked when the crash timer runs
	/// out.
	/// </summary>
	private RevivalTarget _endGameTarget;

	/// <summary>
	/// Outside forces with no duplicates, summed by ApplyForces during each alive frame.
	/// </summary>
	private List<IForceOnPlayer> _forces;
	private Transform _trans;

	private float _invincTime;
	private Animation _dmgAnimation;

	/// <summary>
	/// Unity runs Awake before OnEnable, so the list exists before the subscriptions below can
	/// deliver AddForce.
	/// </summary>
	void Awake()
	{
		_trans = gameObject.transform;
		_forces = new List<IForceOnPlayer>();
	}

	void Start()
	{
		_dmgAnimation = GetComponent<Animation>();
		_revives = 0;
		crouched = false;
		playerState = PlayerState.Active;
		boundary = GameObject.FindGameObjectWithTag("worldBounds").GetComponent<WorldBoundary>();
		BuildCalibration();

	}

	/// <summary>
	/// Paired with OnDisable. Because KillPlayer and CompleteLevel deactivate the object, both of
	/// them drop these listeners.
	/// </summary>
	void OnEnable()
	{
		Messenger.AddListener("recalibrate", BuildCalibration);
		Messenger<IForceOnPlayer>.AddListener("addOutsideForce", AddForce);
		Messenger<IForceOnPlayer>.AddListener("removeOutsideForce", RemoveForce);
		Messenger.AddListener(CheckpointMonitor.MSG_FINISH_LINE_CLEARED, CompleteLevel);
	}
	
	void OnDisable()
	{
		Messenger.RemoveListener("recalibrate", BuildCalibration);
		Messenger<IForceOnPlayer>.RemoveListener("addOutsideForce", AddForce);
		Messenger<IForceOnPlayer>.RemoveListener("removeOutsideForce", RemoveForce);
		Messenger.RemoveListener(CheckpointMonitor.MSG_FINISH_LINE_CLEARED, CompleteLevel);
	}

	void AddForce(IForceOnPlayer force)
	{
		if (_forces.Contains(force))
		{
			return;
		}

		_forces.Add(force);
	}

	void RemoveForce(IForceOnPlayer force)
	{
		// Removing a force that is not in the list returns false and leaves the list unchanged.
		_forces.Remove(force);
	}

	void OnDestroy()
	{
		Messenger.Invoke("RemovedPlayer");
	}

	/// <summary>
	/// Treats the negated calibration vector as a pure quaternion and multiplies it by (0,0,-1,0).
	/// For the "regular" vector (-0.63, 0, 0.92), the Hamilton product gives x 0, y 0.63, z 0, w
	/// -0.92. This is not unit length, so it scales the tilt as well as rotating it.
	/// </summary>
	public void BuildCalibration() 
	{
		var cal = GetCalibrationAxis();
		Quaternion rawAxis = new Quaternion(-cal.x, -cal.y, -cal.z, 0f);
		var axis = rawAxis * new Quaternion(0,0,-1,0);
		
		var planeXAxis = new Vector3(1f, 0f, 0f);
		var planeYAxis = new Vector3(0f, 1f, 0f);
		
		this._axis = axis;
		this._planeAxisX = planeXAxis;
		this._planeAxisY = planeYAxis;
	}

	void OnDrawGizmos()
	{
		Gizmos.DrawWireSphere(gameObject.transform.position, playerRadius);
		// The colour is set after the first sphere is drawn, so only the gravity well sphere is
		// cyan.
		Gizmos.color = Color.cyan;
		Gizmos.DrawWireSphere(gameObject.transform.position, gravityWellRadius);

	}
	
	/// <summary>
	/// Nothing moves during the countdown or while TimeManager is paused. The revival condition is
	/// read again every frame, so crash handling follows the current BOSS_COUNT rather than its
	/// value at the moment of the crash.
	/// </summary>
	void Update() 
	{
		if (waitingOnCountDown)
			return;

		if (TimeManager.isPaused)
			return;

		if (IsAlive())
		{
			if (playerState == PlayerState.Invincible)
			{
				invincibleTimeLeft -= TimeManager.deltaTime;
				if (invincibleTimeLeft < 0)
				{
					playerState = PlayerState.Active;
				}
			}

			UpdateTiltMovement();

			CapMovement();
		} else if (playerState == PlayerState.Crashing) {
			if (revivalEnabled && BossSpawnHandler.BOSS_COUNT == 0) {
				UpdateCrashingMovement();
				BounceMovement();
			} else {
				// This branch counts down with Unity's own Time.deltaTime rather than
				// TimeManager's, and then kills the player.
				crashTimeLeft -= UnityEngine.Time.deltaTime;
				if (crashTimeLeft <= 0){
					KillPlayer();
				}
			}
		}
		UpdateControls();

	}

	public bool IsAlive()
	{
		// Crashing counts as not alive, so tilt movement, clamping and MakeInvincible all stop
		// during a crash.
		return playerState == PlayerState.Active || playerState == PlayerState.Invincible;
	}

	public bool IsKillable()
	{
		// An Invincible player is alive but not killable.
		return playerState == PlayerState.Active;
	}

	void UpdateControls()
	{
		if (Input.touchCount >= 1)
		{
			// Any touch at all counts as crouching.
			crouched = true;
		}
		else
		{
			crouched = false;
		}
	}

	/// <summary>
	/// Clamps the centre so the circle of playerRadius stays inside the boundary. With Left -10 and
	/// radius 1, an x of -10.5 becomes -9. If the boundary is narrower than two radii, the Right
	/// check runs second and wins, and likewise Bottom wins over Top.
	/// </summary>
	void CapMovement()
	{
		Vector3 newPosition = gameObject.transform.position;
		if (newPosition.x - playerRadius < boundary.Left)
		{
			newPosition.x = boundary.Left + playerRadius;
		}
		if (newPosition.x + playerRadius > boundary.Right)
		{
			newPosition.x = boundary.Right - playerRadius;
		}
		if (newPosition.y + playerRadius > boundary.Top)
		{
			newPosition.y = boundary.Top - playerRadius;
		}
		if (newPosition.y - playerRadius < boundary.Bottom)
		{
			newPosition.y = boundary.Bottom + playerRadius;
		}

		gameObject.transform.position = newPosition;
	}

	/// <summary>
	/// Reflects the crashing player off the walls. Each edge the circle crosses clamps the position
	/// back inside and flips that component of the heading while keeping the speed. The position
	/// and sound are written only when some edge was hit.
	/// </summary>
	void BounceMovement()
	{
		Vector3 newPosition = gameObject.transform.position;
		float radiusOffset = playerRadius;
		Vector3 flip = Vector3.one;
		bool flippy = false;
		if (newPosition.x - radiusOffset < boundary.Left)
		{
			flippy = true;
			flip.x = -1;
			newPosition.x = boundary.Left + radiusOffset;
		}
		if (newPosition.x + radiusOffset > boundary.Right)
		{
			flippy = true;
			flip.x = -1;
			newPosition.x = boundary.Right - radiusOffset;
		}
		if (newPosition.y + radiusOffset > boundary.Top)
		{
			flippy = true;
			flip.y = -1;
			newPosition.y = boundary.Top - radiusOffset;
		}
		if (newPosition.y - radiusOffset < boundary.Bottom)
		{
			flippy = true;
			flip.y = -1;
			newPosition.y = boundary.Bottom + radiusOffset;
		}
		if (flippy)
		{
			float magCache = lastHeading.magnitude;
			lastHeading.x *= flip.x;
			lastHeading.y *= flip.y;
			lastHeading.z = 0f;
			lastHeading.Normalize();
			// A heading too short to normalize becomes a random in-plane direction, still scaled
			// to the old magnitude.
			if (lastHeading.sqrMagnitude <= 1.1754944e-38f)
			{
				lastHeading = Random.onUnitSphere;
				lastHeading.z = 0;
				lastHeading.Normalize();
			}
			lastHeading *= magCache;
			gameObject.transform.position = newPosition;
			EventManager.Instance.PostEvent(crashHitEventName, EventAction.PlaySound, gameObject);
		}	
	}

	/// <summary>
	/// Swaps and negates the accelerometer axes, rotates the reading by _axis, removes the part
	/// along the plane normal and reads X and Y from the plane axes. The result is turned 90
	/// degrees, mapping (x, y) to (-y, x), and then each axis is scaled by the tilt sensitivity.
	/// </summary>
	void UpdateTiltMovement()
	{
		Vector3 acceleration = Input.acceleration;
		acceleration.x = -Input.acceleration.y;
		acceleration.y = Input.acceleration.x;
		Quaternion accel = new Quaternion(acceleration.x, acceleration.y, acceleration.z, 0f);
		Quaternion rotatedVector = accel * this._axis;

		Vector3 planePoint = new Vector3(rotatedVector.x, rotatedVector.y, rotatedVector.z);

		Vector3 planeNormal = new Vector3(0f, 0f, -1f);
		
		var tangent = planePoint - planeNormal * Vector3.Dot(planePoint, planeNormal);
		planePoint.x = Vector3.Dot(_planeAxisX, tangent);
		planePoint.y = Vector3.Dot(_planeAxisY, tangent);
		planePoint.z = 0f;

		Vector3 dir = new Vector3(0f, 0f, 0f);
		dir.x = -planePoint.y;
		dir.y = planePoint.x;
		dir.z = 0f;

		float xScale = 1f;
		float yScale = 1f;
		float adjust = TiltSensitivitySetting.GetTiltSetting();
		xScale += TiltSensitivitySetting.xAdjust*adjust;
		yScale += TiltSensitivitySetting.yAdjust*adjust;
		dir.x *= xScale;
		dir.y *= yScale;
		
		// The step for this frame; only half of it is applied below.
		planePoint = dir * playerSpeed * TimeManager.deltaTime;
			
		// In the Windows editor the mouse replaces tilt. The direction is the unit vector toward
		// the cursor, so the speed is always full.
		if (Application.platform == RuntimePlatform.WindowsEditor)
		{
			Vector3 worldMousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			planePoint = worldMousePos - gameObject.transform.position;
			planePoint.Normalize();
			dir = planePoint;
			planePoint *= playerSpeed * TimeManager.deltaTime;
		}
		
		// Stored without frame time, so the crash code can use it as a velocity.
		lastHeading = dir * playerSpeed;
		lastHeading.z = 0f;

		Vector3 nextPos = gameObject.transform.position;
		nextPos += planePoint * 0.5f;
		
		nextPos.z = 0;

		
		Vector3 prevPosition = gameObject.transform.position;
		gameObject.transform.position = nextPos;
		Vector3 diff = nextPos - prevPosition;

		// The rotation follows the tilt step alone, before outside forces are added.
		AdjustRotation(diff);

		// Forces are sampled at the position after this frame's tilt step, which is already written
		// to the transform above.
		nextPos += ApplyForces() * TimeManager.deltaTime * 0.5f;
		nextPos.z = 0;
		_trans.position = nextPos;
	}

	private Vector3 ApplyForces()
	{
		// An empty force list yields a zero vector, leaving the position unchanged.
		var force = Vector3.zero;

		var pos = _trans.position;

		foreach (var f in _forces)
		{
			force += f.GetForce(pos);
		}

		return force;
	}
	
	/// <summary>
	/// Outside the dead zone, records the step's angle from atan2 and turns 20% of the way toward
	/// it on each call. Inside the dead zone, the rotation is left as it is.
	/// </summary>
	void AdjustRotation(Vector3 diff)
	{
		if (!InTiltDeadZone(diff, tiltDeadZone))
		{
			isInDeadZone = false;
			currentDesiredRotation = Mathf.Atan2(diff.y, diff.x) * Mathf.Rad2Deg;
			
			Quaternion desired = Quaternion.AngleAxis(currentDesiredRotation, Vector3.forward);
			gameObject.transform.localRotation = Quaternion.Slerp(gameObject.transform.localRotation, desired, 0.2f);
		}
		else
		{
			isInDeadZone = true;
		}
	}

	/// <summary>
	/// Adds a fraction of the steering vector to the heading, renormalizes it to the previous
	/// frame's crash speed and moves half a step. The speed falls linearly to zero over the window:
	/// with crashTime 1, no revives and crashSpeed 10, 0.25 s left gives t 0.75 and a speed of 2.5,
	/// used from the next frame. The player spins at 360 degrees per second.
	/// </summary>
	void UpdateCrashingMovement()
	{
		Vector3 accelDir = GetSteeringVector();
		float magCache = currentCrashSpeed;
		
		lastHeading += accelDir * crashSteeringControl;
		lastHeading.Normalize();
		lastHeading *= magCache;
		currentCrashSpeed = Mathf.Lerp(crashSpeed, 0f, 1 - (crashTimeLeft / GetCrashTime()));
		gameObject.transform.position += lastHeading * TimeManager.deltaTime * 0.5f;

		crashingRotation += 360 * TimeManager.deltaTime;
		Quaternion desired = Quaternion.AngleAxis(crashingRotation, Vector3.forward);
		gameObject.transform.localRotation = Quaternion.Slerp(gameObject.transform.localRotation, desired, 0.5f);

		crashTimeLeft -= TimeManager.deltaTime;
		if (crashTimeLeft <= 0)
		{
			// When the window ends, where the player sits relative to the target decides between
			// revival and death.
			if (_endGameTarget.HitBullseye(gameObject))
			{
				EventManager.Instance.PostEvent("common/player/hit_bullseye_revive", EventAction.PlaySound, gameObject);
				_endGameTarget.ShowReviveSequence();
				Revive();
			} else {
				EventManager.Instance.PostEvent("common/player/hit_target_bonus", EventAction.PlaySound, gameObject);
				_endGameTarget.ShowBonusSequence();
				KillPlayer();
			}
		}
	}

	/// <summary>
	/// Deactivating the object fires OnDisable, which removes the Messenger listeners before
	/// PlayerDied is broadcast. Smoke exists only after a revival-branch crash.
	/// </summary>
	void KillPlayer()
	{

		Camera.main.GetComponent<CameraShakeEffects>().ShakeCamera(0.1f, 0.5f);
		Camera.main.GetComponent<CameraWhiteFlash>().FlashWhite(0.8f);
		GameObject deathEffect = Instantiate(playeDeathPrefab) as GameObject;
		deathEffect.transform.position = gameObject.transform.position;
		gameObject.SetActive(false);
		if (smoke != null)
			Destroy(smoke);

		GameObject.FindGameObjectWithTag("GameController").GetComponent<GameFlowControl>().EndGame();
		Messenger.Invoke("PlayerDied");
	}

	/// <summary>
	/// Subscribed to the finish line message. It ends the game the same way a death does, including
	/// the PlayerDied broadcast, but without any effects.
	/// </summary>
	public void CompleteLevel()
	{
		gameObject.SetActive(false);

		GameObject.FindGameObjectWithTag("GameController").GetComponent<GameFlowControl>().EndGame();
		Messenger.Invoke("PlayerDied");
	}

	/// <summary>
	/// Uses the same tilt pipeline as UpdateTiltMovement, but without sensitivity scaling or the
	/// editor mouse path.
	/// </summary>
	Vector3 GetSteeringVector()
	{
		Vector3 acceleration = Input.acceleration;
		acceleration.x = -Input.acceleration.y;
		acceleration.y = Input.acceleration.x;
		Quaternion accel = new Quaternion(acceleration.x, acceleration.y, acceleration.z, 0f);
		Quaternion rotatedVector = accel * this._axis;
		
		Vector3 planePoint = new Vector3(rotatedVector.x, rotatedVector.y, rotatedVector.z);
		
		Vector3 planeNormal = new Vector3(0f, 0f, -1f);
		var tangent = planePoint - planeNormal * Vector3.Dot(planePoint, planeNormal);
		planePoint.x = Vector3.Dot(_planeAxisX, tangent);
		planePoint.y = Vector3.Dot(_planeAxisY, tangent);
		planePoint.z = 0f;
		
		Vector3 dir = new Vector3(0f, 0f, 0f);
		dir.x = -planePoint.y;
		dir.y = planePoint.x;
		dir.z = 0f;
		
		return dir * playerSpeed * TimeManager.deltaTime;
	}

	void UpdateCoasting()
	{
		gameObject.transform.position += lastHeading * TimeManager.deltaTime * 0.5f;

		AdjustRotation(lastHeading);
		
		lastHeading *= TimeManager.instance.GetGeometricScalar(coastingFriction);
	}

	/// <summary>
	/// In godMode the count stays the same, but the hit still plays and is broadcast. With lives
	/// left, the player becomes invincible for invincibleTime and the game freezes briefly; at zero
	/// or below, RanOutOfLives takes over.
	/// </summary>
	public void CrashAndBurn()
	{
		if (!godMode)
		{
			totalLives--;
		}

		EventManager.Instance.PostEvent("common/player/hit", EventAction.PlaySound, gameObject);
		Messenger<int>.Invoke("playerdamaged", totalLives);
		_dmgAnimation.Play();
		if (totalLives <= 0)
		{
			RanOutOfLives();
		}
		else
		{
			Messenger.Invoke("playerhitAndLived");
			MakeInvincible(invincibleTime);
			FreezeFrameScript.FreezeGame(1.0f);
			Camera.main.GetComponent<CameraWhiteFlash>().FlashWhite(0.8f);
		}
	}

	/// <summary>
	/// Broadcasts on the damage message so listeners show the new count.
	/// </summary>
	public void SetLives(int lives)
	{
		totalLives = lives;
		Messenger<int>.Invoke("playerdamaged", totalLives);
	}
	
	/// <summary>
	/// Both branches enter Crashing, and Update drives it from there. The revival branch runs the
	/// steerable crash for GetCrashTime and spawns a reticle and a target at a random point in the
	/// boundary. From the first revive onward, the target is told Show30Percent.
	/// </summary>
	private void RanOutOfLives()
	{
		EventManager.Instance.PostEvent("common/player/hit_enemy", EventAction.PlaySound, gameObject);
		Messenger.Invoke("PlayerCrashedAndBurned");

		MaceWeapon.CleanUpAllMaces();
		BrimstoneRoller.CleanUpAllBrimstones();


		if (revivalEnabled && BossSpawnHandler.BOSS_COUNT == 0) {
			playerState = PlayerState.Crashing;
			crashTimeLeft = GetCrashTime();
			// The spin starts from the angle of the last heading.
			crashingRotation = Mathf.Atan2(lastHeading.y, lastHeading.x) * Mathf.Rad2Deg;
			smoke = Instantiate(smokePrefab, gameObject.transform.position, Quaternion.identity) as GameObject;
			smoke.transform.parent = gameObject.transform;
			FreezeFrameScript.FreezeGame(1.0f);
			Camera.main.GetComponent<CameraWhiteFlash>().FlashWhite(0.8f);
			currentCrashSpeed = crashSpeed;
			Instantiate(tiltTargetReticlePrefab, gameObject.transform.position, Quaternion.identity);
			GameObject endTarget = Instantiate(endGameTargetPrefab, boundary.GetRandomPositionInBoundary(), 
			                                         Quaternion.identity) as GameObject;
			_endGameTarget = endTarget.GetComponent<RevivalTarget>();
			if (_revives >= 1) {
				_endGameTarget.Show30Percent();
			}

			GameObject.FindGameObjectWithTag("GameController").GetComponent<GameFlowControl>().OnPlayerCrash();

			SocialGamingManager.logEvent("die_to_dots",false);
		} else {
			Camera.main.GetComponent<CameraWhiteFlash>().FlashWhite(0.8f);
			crashTimeLeft = 1.0f;
			playerState = PlayerState.Crashing;
			FreezeFrameScript.FreezeGame(1.0f);
			if (BossSpawnHandler.BOSS_COUNT > 0) {
				SocialGamingManager.logEvent("die_to_boss",false);
			} else {
				crashTimeLeft = 0.3f;
				GameObject.FindGameObjectWithTag("GameController").GetComponent<GameFlowControl>().OnPlayerCrash();
				SocialGamingManager.logEvent("die_to_dots",false);
			}
		}
	}

	/// <summary>
	/// Treats zero revives as one. With crashTime 1, the window is 1 s after zero or one revive,
	/// 0.5 s after two and about 0.33 s after three.
	/// </summary>
	float GetCrashTime()
	{
		var mod = _revives;
		if (mod == 0)
			mod = 1;
		
		return crashTime / mod;
	}

	/// <summary>
	/// The state is set to Invincible before calling MakeInvincible, because that call does nothing
	/// unless IsAlive, and Crashing is not alive. The revive count rises afterwards, which shortens
	/// the next crash window.
	/// </summary>
	public void Revive()
	{

		Camera.main.GetComponent<CameraWhiteFlash>().FlashWhite(0.8f);
		Camera.main.GetComponent<CameraShakeEffects>().ShakeCamera(0.1f, 0.5f);
		FreezeFrameScript.FreezeGame(2.4f);
		playerState = PlayerState.Invincible;
		MakeInvincible(invincibleTime);
		Destroy(smoke);
		GameObject.FindGameObjectWithTag("GameController").GetComponent<GameFlowControl>().OnPlayerRevive();
		_revives++;

		Messenger.Invoke("PlayerRevived");
	}

	/// <summary>
	/// Ignored while crashing or dead; otherwise it restarts the invincibility timer.
	/// </summary>
	public void MakeInvincible(float time)
	{
		if (IsAlive())
		{
			playerState = PlayerState.Invincible;
			invincibleTimeLeft = time;

		}
	}

	//Check to see if player is inside our 'dead' zone
	public static bool InTiltDeadZone(Vector3 diff, float deadZone)
	{
		// With deadZone 0.05, any step up to a length of about 0.0071 counts as dead zone.
		return (diff.sqrMagnitude * 1000 <= deadZone);
	}

	/// <summary>
	/// A custom preference falls back to the regular values for each missing component. Any
	/// unrecognised preference returns the zero vector, which makes _axis zero and cancels all tilt
	/// movement.
	/// </summary>
	public static Vector3 GetCalibrationAxis()
	{
		var pref = PlayerPrefs.GetString ("positionPreference", "regular");
		var axis = Vector3.zero;
		if (pref == "regular") {
			axis = new Vector3(-0.63f, 0f, 0.92f);
		} else if (pref == "topdown") {
			axis = new Vector3(-0.05f, 0f, 1.12f);
		} else if (pref == "custom") {
			var x = PlayerPrefs.GetFloat ("customX", -0.63f);
			var y = PlayerPrefs.GetFloat ("customY", 0);
			var z = PlayerPrefs.GetFloat ("customZ", 0.92f);
			axis = new Vector3(x, y, z);
		}

		return axis;
	}
}
