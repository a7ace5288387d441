/*
 * Tilt controller for a calibration screen. It moves within the bounds tagged
 * worldBoundsCalibration, applies no outside forces and never crashes or loses lives. Movement is
 * timed by an IndependentTimeScale that Start adds, so it runs on real time and Update has no
 * pause check. Start and the "recalibrate" listener both run BuildCalibration, so a changed
 * position preference takes effect as soon as that message arrives.
 */
using UnityEngine;
using System;

public class PlayerControlForCalibration : MonoBehaviour 
{
	public bool waitingOnCountDown = false;
	public float playerSpeed = 40f;
	public float playerRadius = 1f;
	public float tiltDeadZone = 0.05f;
	public float coastingFriction = 0.98f;
	public bool revivalEnabled = true;
	
	public bool Crouched { get { return crouched; } }
	
	[HideInInspector]
	public bool isInDeadZone;
	
	[HideInInspector]
	public PlayerState playerState;
	
	[HideInInspector]
	public float currentDesiredRotation;
	
	[HideInInspector]
	private float crashingRotation;
	
	private int _revives = 0;
	
	[HideInInspector]
	public Vector3 lastHeading;
	
	private WorldBoundary boundary;
	
	private GameObject smoke;
	
	private Vector3 _planeAxisX;
	private Vector3 _planeAxisY;
	private Quaternion _axis;
	
	private Vector3 _lastPosition;
	
	private bool crouched = false;
	
	private float currentCrashSpeed;
	
	private RevivalTarget _endGameTarget;

	private IndependentTimeScale _timeScaler;

	// Use this for initialization
	void Start () 
	{
		// This must exist before the first Update, because the movement code reads realTimeDelta
		// from it.
		_timeScaler = this.gameObject.AddComponent<IndependentTimeScale>();
		_revives = 0;
		crouched = false;
		playerState = PlayerState.Active;
		boundary = GameObject.FindGameObjectWithTag("worldBoundsCalibration").GetComponent<WorldBoundary>();
		BuildCalibration();
		
	}

	void OnEnable()
	{
		Messenger.AddListener("recalibrate", BuildCalibration);
	}
	
	void OnDisable()
	{
		Messenger.RemoveListener("recalibrate", BuildCalibration);
	}
	
	void OnDestroy()
	{
	}
	
	/// <summary>
	/// Same conversion as the game controller: the negated calibration vector as a pure quaternion,
	/// multiplied by (0,0,-1,0). For "regular" this gives x 0, y 0.63, z 0, w -0.92.
	/// </summary>
	public void BuildCalibration() 
	{
		var cal = GetCalibrationAxis ();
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
		Gizmos.color = Color.cyan;
	}
	
	/// <summary>
	/// Only tilt movement and clamping run. playerState stays Active from Start, because nothing in
	/// this class changes it.
	/// </summary>
	void Update() 
	{
		if (waitingOnCountDown)
			return;
		
		if (IsAlive())
		{
			UpdateTiltMovement();
			
			CapMovement();
		}
		UpdateControls();
	}
	
	public bool IsAlive()
	{
		return (playerState == PlayerState.Active || playerState == PlayerState.Invincible);
	}
	
	void UpdateControls()
	{
		if (Input.touchCount >= 1)
		{
			crouched = true;
		}
		else
		{
			crouched = false;
		}
	}
	
	/// <summary>
	/// Keeps the playerRadius circle inside the calibration boundary. With Left -10 and radius 1,
	/// an x of -10.5 becomes -9; Right and Bottom win when the boundary is narrower than two radii.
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
			if (lastHeading.sqrMagnitude <= 1.1754944e-38f)
			{
				lastHeading = UnityEngine.Random.onUnitSphere;
				lastHeading.z = 0;
				lastHeading.Normalize();
			}
			lastHeading *= magCache;
			gameObject.transform.position = newPosition;
		}	
	}
	
	/// <summary>
	/// Swaps and negates the accelerometer axes, rotates the reading by _axis, drops the
	/// plane-normal part and turns the result 90 degrees. Each axis is then scaled by tilt
	/// sensitivity and half the step is applied, using real frame time.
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
		
		planePoint = dir * playerSpeed * _timeScaler.realTimeDelta;
		
		// In the Windows editor the mouse replaces tilt, giving a full-speed unit direction toward
		// the cursor.
		if (Application.platform == RuntimePlatform.WindowsEditor)
		{
			Vector3 worldMousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			planePoint = worldMousePos - gameObject.transform.position;
			planePoint.Normalize();
			dir = planePoint;
			planePoint *= playerSpeed * _timeScaler.realTimeDelta;
			
		}
		
		// Kept as a velocity without frame time, matching the game controller.
		lastHeading = dir * playerSpeed;
		lastHeading.z = 0f;
		
		Vector3 nextPos = gameObject.transform.position;
		nextPos += planePoint * 0.5f;
		
		nextPos.z = 0;
		
		Vector3 prevPosition = gameObject.transform.position;
		gameObject.transform.position = nextPos;
		Vector3 diff = nextPos - prevPosition;
		
		AdjustRotation(diff);
		
	}
	
	/// <summary>
	/// Outside the dead zone, turns 20% of the way toward the step's atan2 angle on each call;
	/// inside it, only the flag changes.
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
		
		return dir * playerSpeed * _timeScaler.realTimeDelta;
	}
	
	void UpdateCoasting()
	{
		gameObject.transform.position += lastHeading * _timeScaler.realTimeDelta * 0.5f;
		
		AdjustRotation(lastHeading);
		
		lastHeading *= TimeManager.instance.GetGeometricScalar(coastingFriction);
	}

	//Check to see if player is inside our 'dead' zone
	public static bool InTiltDeadZone(Vector3 diff, float deadZone)
	{
		// The squared length times 1000 is compared with deadZone, so 0.05 allows a step length of
		// about 0.0071.
		return (diff.sqrMagnitude * 1000 <= deadZone);
	}

	/// <summary>
	/// A custom preference falls back to the regular values for each component; an unrecognised
	/// preference gives the zero vector, which stops all tilt movement.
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
