/*
 * Mirrors the object horizontally every frame so that it faces the player: x scale is 1 when the
 * player is to the right, and -1 otherwise.
 */
using UnityEngine;

public class FlipTowardsPlayer : MonoBehaviour
{
    private Transform _plr;
    private Transform _trans;

	// Use this for initialization
	void Start () 
    {
	    _trans = gameObject.transform;

        var go = GameObject.FindGameObjectWithTag("Player");
        if (go != null)
        {
            _plr = go.transform;
        }
        else
        {
            // With no player, it tracks itself; the positions are then equal, so x scale stays -1.
            _plr = this.transform;
        }
	}
	
	// Update is called once per frame
	void Update () 
    {
	    var plrPos = _plr.position;
        var myPos = _trans.position;

        if (plrPos.x > myPos.x)
        {
            var lscale = _trans.localScale;
            lscale.x = 1; 
            _trans.localScale = lscale;
        }
        else
        {
            var lscale = _trans.localScale;
            lscale.x = -1; 
            _trans.localScale = lscale;
        }
	}
}
