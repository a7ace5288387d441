/*
 * Fires once when an object tagged Player enters the trigger while the component is enabled: it
 * posts the checkpoint sound event and broadcasts the checkpoint-cleared message.
 */
using UnityEngine;

public class Checkpoint : MonoBehaviour
{

    private bool _triggered;
	// Use this for initialization
	void Start () 
    {
        _triggered = false;
	}
	
	// Update is called once per frame
	void Update () 
    {
	
	}

    void OnTriggerEnter(Collider other)
    {
        // The flag turns later entries into no-ops, so each checkpoint counts at most once.
        if(!enabled || _triggered) return;

        if (other.gameObject.CompareTag("Player"))
        {
            _triggered = true;
            Fabric.EventManager.Instance.PostEvent("common/checkpoint", Fabric.EventAction.PlaySound, gameObject);
            Messenger.Invoke(CheckpointMonitor.MSG_CHECKPOINT_CLEARED);
        }
    }
}
