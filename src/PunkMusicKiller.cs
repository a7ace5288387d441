using UnityEngine;
 
public class PunkMusicKiller : MonoBehaviour 
{

    public PunkMusic music;

	// Use this for initialization
	void Start () 
    {
        // Lowers the assigned music once, when this object starts, and does nothing afterwards.
        music.BringDown();
	}
	
	// Update is called once per frame
	void Update () 
    {
	
	}
}
