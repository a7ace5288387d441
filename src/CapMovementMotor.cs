using UnityEngine;

/// <summary>
/// Moves the object along its CapMovementController's direction at speed units a second.
/// </summary>
[RequireComponent(typeof(CapMovementController))]
[AddComponentMenu("SYVEVO/Tilt to Live 2/Boss/Basic Movement (Cap Movement Motor)")]
public class CapMovementMotor : MonoBehaviour
{
	// Cached component references
	CapMovementController _controller;

	// Public parameters:
	public float speed = 1.0f;

	// Use this for initialization
	void Start ()
	{
		_controller = gameObject.GetComponent<CapMovementController>();
	}
	
	// Update is called once per frame
	void Update ()
	{
		Vector3 _myPos = gameObject.transform.position;
		// Speed 2 over a 0.5 TimeManager step moves one direction length this frame.
		_myPos += _controller.direction * speed * TimeManager.deltaTime;
		gameObject.transform.position = _myPos;
	}
}
