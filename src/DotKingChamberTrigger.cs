using UnityEngine;

/// <summary>
/// Sends the chamber-enter message as soon as it starts, then removes itself.
/// </summary>
public class DotKingChamberTrigger : MonoBehaviour
{

	// Use this for initialization
	void Start () 
	{
	    // Only enablers already enabled and listening at this point receive it.
	    Messenger.Invoke("DotKingChamberEnter");
        Destroy(gameObject);
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}


}
