using UnityEngine;

/// <summary>
/// Turns on the chamber and removes itself when the chamber-enter message arrives.
/// </summary>
public class DotKingChamberEnabler : MonoBehaviour
{
    public GameObject chamber;
	// Use this for initialization
	void Start () 
	{
	
	}

    void OnDisable()
    {
        Messenger.RemoveListener("DotKingChamberEnter", OnEnterChamber);
    }

	void OnEnable()
	{
	    Messenger.AddListener("DotKingChamberEnter", OnEnterChamber);
	}

    void OnEnterChamber()
    {
        chamber.SetActive(true);
        // Destroying the object removes the listener through OnDisable, so the chamber is switched
        // on only once.
        Destroy(gameObject);
    }
	
	// Update is called once per frame
	void Update () 
	{
	
	}


}
