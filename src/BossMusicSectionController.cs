using UnityEngine;

/// <summary>
/// Sets the boss music section parameter once, delay seconds after start.
/// </summary>
public class BossMusicSectionController : MonoBehaviour 
{
    public float delay;
    public float value;

	// Use this for initialization
	void Start ()
	{
		// Invoke uses Unity time, not TimeManager.
		Invoke("Fire",delay);
	}
	
	void Fire ()
	{
		Fabric.EventManager.Instance.SetParameter("music/all_themes", "BossMusicSection", value);
	}

	// Update is called once per frame
	void Update ()
	{
	}
}
