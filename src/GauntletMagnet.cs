/*
 * Pulls the player toward this object within a radius by registering itself as an outside force
 * through the messenger. It registers in Start and again on each later enable, and it deregisters
 * on disable, so a disabled magnet adds no force.
 */
using UnityEngine;

public class GauntletMagnet : MonoBehaviour, IForceOnPlayer
{
	public float radius;
	public float strength;
	
	private Transform _trans;
	private bool _started;
	
	void Awake()
	{
		_trans = gameObject.transform;	
	}
	
	void OnDrawGizmos()
	{
		Gizmos.matrix = transform.localToWorldMatrix;
        Gizmos.color = Color.cyan;
       	Gizmos.DrawWireSphere(Vector3.zero,radius);
	}
	
	void OnDisable()
	{
		Messenger<IForceOnPlayer>.Invoke("removeOutsideForce",this);
	}
	
	void OnEnable()
	{
		if(_started)
		{
			Messenger<IForceOnPlayer>.Invoke("addOutsideForce",this);
		}
	}
	// Use this for initialization
	void Start () 
	{
		Messenger<IForceOnPlayer>.Invoke("addOutsideForce",this);
		_started = true;
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
	
	public Vector3 GetForce(Vector3 plrPos)
	{
		var pos = _trans.position;
		var delta = pos - plrPos;
		
		var mag = delta.magnitude;
		
		if(mag <= radius)
		{
			// The force falls off linearly from full strength at the centre to zero at the edge.
			// For example, radius 4 at distance 1 gives 0.75 of strength.
			var power = 1f - (mag/radius);
			var force = strength * power;
			
			return delta.normalized * force;
		}
		
		return Vector3.zero;
	}
}
