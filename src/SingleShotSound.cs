/*
 * Posts the Fabric event named eventName with the configured action, either at once or after the
 * delay, counted down in TimeManager time.
 */
using UnityEngine;

public class SingleShotSound : MonoBehaviour {

    public string eventName;
    public Fabric.EventAction action;

    public float delay;
    private bool _waiting;
    private float _time;

    [Tooltip("enable to have sound play as soon as it is active, respecting the delay")]
    public bool resetOnEnable;

	// Use this for initialization
	void Start () 
    {
        
	}

    void OnEnable()
    {
        if (resetOnEnable)
        {
            PlaySoundShot();   
        }
    }
	
	// Update is called once per frame
	void Update () 
    {
	    if (_waiting)
        {
            // The countdown fires the sound once, when it reaches zero.
            _time -= TimeManager.deltaTime;

            if (_time <= 0)
            {
                _waiting = false;
                _FireSound(eventName);
            }
        }
	}

    public void PlaySoundShot()
    {
        // A delay of zero or less plays at once. Otherwise the countdown restarts, so a second
        // call while waiting resets the timer and still plays only once.
        if (delay <= 0)
        {
            _FireSound(eventName);
        }
        else {
            _time = delay;
            _waiting = true;
        }
    }

    /// <summary>
    /// Plays the given event at once and ignores the delay.
    /// </summary>
    public void PlaySoundShotWithName(string soundEvent)
    {
        _FireSound(soundEvent);
    }

    private void _FireSound(string soundEvent)
    {
        // Null or empty event names post nothing.
        if (!string.IsNullOrEmpty(soundEvent))
        {
            Fabric.EventManager.Instance.PostEvent(soundEvent, action, gameObject);
        }
    }
}
