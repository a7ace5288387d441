/*
 * Replays the attached animation after a random pause each time it finishes. When the animation
 * stops, Update picks a wait between minTriggerTime and maxTriggerTime, counts it down with
 * TimeManager.deltaTime, then plays the default clip again.
 */
using UnityEngine;

[RequireComponent(typeof(Animation))]
public class RandomAnimationLooper : MonoBehaviour
{
    [Tooltip("Minimum time to wait before restarting the animation")]
    public float minTriggerTime;
    [Tooltip("Maximum time to wait before restarting the animation")]
    public float maxTriggerTime = 1f;

    private Animation _anim;
    private bool _primedToAnimate;
    private float _triggerTime;
    
    void Start() {
        _primedToAnimate = false;
        _anim = GetComponent<Animation>();
    }
    
    void Update() {
        if(_anim.isPlaying == false && !_primedToAnimate)
            {
                _primedToAnimate = true;
                // Float Random.Range includes both ends, so the defaults of 0 and 1 give any wait
                // in that span.
                _triggerTime = Random.Range(minTriggerTime, maxTriggerTime);
            }

            if(_anim.isPlaying == false && _primedToAnimate)
            {
                _triggerTime -= TimeManager.deltaTime;
                if(_triggerTime <= 0)
                {
                    _primedToAnimate = false;
                    _anim.Play();
                    _triggerTime = 0;
                }
            }
    }
}
