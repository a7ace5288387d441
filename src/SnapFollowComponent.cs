/*
 * Places this object at the target's position in Start when startOnTarget is set, on every enable,
 * and whenever SnapToTarget is called; it does not follow the target between those calls. If
 * followPlayer is set and no target is given, the target is the object tagged Player.
 */
using UnityEngine;

public class SnapFollowComponent : MonoBehaviour {

    [Tooltip("target to follow. leave blank if you wish to follow the player")]
    public Transform target;
    [Tooltip("check if you wish to snap to player")]
    public bool followPlayer;
    [Tooltip("when object is first spawned into scene it will snap on it's first frame of rendering to the target")]
    public bool startOnTarget;

	// Use this for initialization
	void Start () {

        if (followPlayer && target == null)
        {
            GameObject playerObject = GameObject.FindGameObjectWithTag("Player");
            target = playerObject.transform;
        }

        if (startOnTarget)
        {
            gameObject.transform.position = target.position;
        }
	}

    void OnEnable()
    {
        // Unity calls OnEnable before Start on the first enable, so SnapToTarget finds the player
        // by itself.
        SnapToTarget();
    }

    void Disable()
    {

    }

	// Update is called once per frame
	void Update () {
 
	}

    public void SnapToTarget()
    {
        if (followPlayer && target == null)
        {
            GameObject playerObject = GameObject.FindGameObjectWithTag("Player");
            target = playerObject.transform;
        }

        gameObject.transform.position = target.position;
    }
}
