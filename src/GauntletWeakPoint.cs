/*
 * Marks one breakable spot on a boss that breaks when a living player touches it. GauntletCore
 * must first call SetGauntletCore. On a hit, the weak point activates its own death sequencer and
 * reports to the core. It then disables kill colliders on its dependent objects and schedules them
 * for removal.
 */
using UnityEngine;
using System.Collections.Generic;


public class GauntletWeakPoint : MonoBehaviour 
{
    public GameObject weakpointDeathSequencer;
    public List<GameObject> dependentObjects;
    public float deathDuration;
    private GauntletCore core;
    private bool hit;
    	// Use this for initialization
	void Start () 
    {
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public void SetGauntletCore(GauntletCore _core)
    {
        core = _core;
    }
    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("Player"))
        {
            // The hit flag blocks a second report if the trigger fires again before the object is
            // gone.
            if (!hit && other.gameObject.GetComponent<PlayerControl>().IsAlive())
            {
                if (null != weakpointDeathSequencer)
                {
                    weakpointDeathSequencer.SetActive(true);
                }
                // The core calls Destroy on this object, and Unity defers that until the frame
                // ends, so the lines below still run.
                core.OnWeakpointDeath(gameObject);
                hit = true;
                KillDependents();
                Fabric.EventManager.Instance.PostEvent("common/destructoweakpoint",Fabric.EventAction.PlaySound, core.gameObject);
            }
        }
    }

    private void KillDependents()
    {
        if (null != dependentObjects)
        {
            foreach (GameObject go in dependentObjects)
            {
                if (go == null)
                    continue;
                var killer = go.GetComponent<KillPlayerCollider>();
                if (null != killer)
                {
                    killer.enabled = false;
                }
                var otherkillers = go.GetComponentsInChildren<KillPlayerCollider>();
                foreach (var other in otherkillers)
                {
                    other.enabled = false;
                }
                // Each dependent object is removed later by a DestroyObjectAfterElapsedTime
                // component set to deathDuration.
                var kill = go.AddComponent<DestroyObjectAfterElapsedTime>();
                kill.timeToLive = deathDuration;
            }
            // Clearing the list makes any repeat call do nothing.
            dependentObjects.Clear();
        }
    }
}
