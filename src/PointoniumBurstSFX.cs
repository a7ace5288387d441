/*
 * Plays one sound from gemSounds each time an instance starts, cycling through the list in order.
 */
using UnityEngine;
using System.Collections.Generic;

public class PointoniumBurstSFX : MonoBehaviour 
{
    public List<string> gemSounds;
	/// <summary>
	/// The index is static, so bursts from all instances step through the list together and wrap to
	/// 0 at the end.
	/// </summary>
	private static int _index = 0;
	void Start () 
    {
        PlaySound();
	}
	
	// Update is called once per frame
	void Update () 
    {
		
	}

    void PlaySound()
    {
        var gemSound = gemSounds[_index];
        Fabric.EventManager.Instance.PostEvent(gemSound);
        _index++;
        if (_index >= gemSounds.Count)
        {
            _index = 0;
        }
    }
}
