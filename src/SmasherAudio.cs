/*
 * Plays the smash event, then plays the grind event after 0.7 seconds of TimeManager time.
 */
using UnityEngine;

public class SmasherAudio : MonoBehaviour 
{
    public string smashEvent;
    public string grindEvent;

    private float _delay;
    private float _time;

	// Use this for initialization
	void Start () 
    {
        _delay = 0.7f;
        _time = 0.0f;
	}
	
	// Update is called once per frame
	void Update () 
    {
        // _time is positive only after PlaySmash, so grind plays once, when the countdown crosses
        // zero.
        if (_time > 0.0f)
        {
            _time -= TimeManager.deltaTime;

            if (_time <= 0.0f)
            {
                PlayGrind();
            }
        }
	}

    public void PlayGrind()
    {
        Fabric.EventManager.Instance.PostEvent(grindEvent, Fabric.EventAction.PlaySound, gameObject);
    }

    public void StartedSmashers()
    {
        PlayGrind();
    }

    public void PlaySmash()
    {
        Fabric.EventManager.Instance.PostEvent(smashEvent, Fabric.EventAction.PlaySound, gameObject);
        // A new smash restarts the 0.7 second wait.
        _time = _delay;
    }
}
