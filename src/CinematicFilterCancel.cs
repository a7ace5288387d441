using UnityEngine;

public class CinematicFilterCancel : MonoBehaviour {
	// Use this for initialization
	void Start () {
		// Turns the filter off for any scene that contains this object, then disables itself since
		// it has nothing more to do.
		CinematicFilter.SetCinematicFilter(false);
		enabled = false;
	}
	
}
