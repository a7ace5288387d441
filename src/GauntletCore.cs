/*
 * Tracks a boss made of weak points and carries out its defeat once the last one is gone. Start
 * gives each weak point a back-reference. Each weak point reports its own destruction through
 * OnWeakpointDeath, which removes and destroys it and then checks the count. At zero, a boss with
 * a death sequencer disables its kill colliders and cannons, activates the sequencer and destroys
 * the root after deathDuration. A boss without one has its root destroyed at once.
 */
using UnityEngine;
using System.Collections.Generic;

public class GauntletCore : MonoBehaviour
{
    public List<GameObject> weakpoints;
    public GameObject rootObjectToDestroyOnDeath;
    public GameObject deathSequencerRootObject;
    public float deathDuration;
    private float deathTimeLeft;
    private bool dying;
    	// Use this for initialization

	void Start () 
    {
        dying = false;
        deathTimeLeft = deathDuration;
        foreach(GameObject go in weakpoints)
        {
            // Every entry is expected to carry a GauntletWeakPoint component.
            GauntletWeakPoint wp = go.GetComponent<GauntletWeakPoint>();
            wp.SetGauntletCore(this);
        }
	}
	
	// Update is called once per frame
	void Update () 
    {
        if (dying)
        {
            deathTimeLeft -= TimeManager.deltaTime;
            // Counts down only while dying is set by StartDeathSequence. The root is destroyed
            // once deathDuration has elapsed.
            if (deathTimeLeft <= 0f && rootObjectToDestroyOnDeath != null)
                Destroy(rootObjectToDestroyOnDeath);
        }
	}

    public void OnWeakpointDeath(GameObject weakpoint)
    {
        weakpoints.Remove(weakpoint);
        // The weak point leaves the list before the count check, so the last removal is what
        // triggers defeat.
        Destroy(weakpoint);
        CheckForBossDefeat();
	}
    private void CheckForBossDefeat()
    {
        if (weakpoints.Count == 0)
        {
            if (HasDeathSequence())
            {
                StartDeathSequence();
            }
            else if (rootObjectToDestroyOnDeath != null)
            {
                Destroy(rootObjectToDestroyOnDeath);
            }
        }
    }

    private bool HasDeathSequence()
    {
        return (deathSequencerRootObject != null);
    }
    
    private void StartDeathSequence()
    {
        // Kill colliders and cannons are switched off before the sequencer is shown, both under
        // the root and among this object's own children.
        DisableKillingObjects();
        if (deathSequencerRootObject != null)
        {
            deathSequencerRootObject.SetActive(true);
            dying  = true;
        }
        else if (rootObjectToDestroyOnDeath != null)
        {
            Destroy(rootObjectToDestroyOnDeath);
        }
    }
    
    private void DisableKillingObjects()
    {
        if (rootObjectToDestroyOnDeath != null)
        {
            // Passing true includes inactive children, so colliders in hidden parts are switched
            // off too.
            KillPlayerCollider[] killingObjects = rootObjectToDestroyOnDeath.GetComponentsInChildren<KillPlayerCollider>(true);
            for (int i = 0; i < killingObjects.Length; i++)
            {
                killingObjects[i].enabled = false;
                // Both the component and its activated flag are cleared.
                killingObjects[i].activated = false;
            }
        }

        KillPlayerCollider[] otherKillers = gameObject.GetComponentsInChildren<KillPlayerCollider>(true);
        for (int j = 0; j < otherKillers.Length; j++)
        {
            otherKillers[j].enabled = false;
            otherKillers[j].activated = false;
        }
        
        if (rootObjectToDestroyOnDeath != null)
        {
            DotCannon[] cannons = rootObjectToDestroyOnDeath.GetComponentsInChildren<DotCannon>(true);
            for (int i = 0; i < cannons.Length; i++)
            {
                cannons[i].enabled = false;
            }
        }

        DotCannon[] otherCannons = gameObject.GetComponentsInChildren<DotCannon>(true);
        for (int j = 0; j < otherCannons.Length; j++)
        {
            otherCannons[j].enabled = false;
        }
    }
}
