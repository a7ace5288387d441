/*
 * When an object tagged Player enters while enabled, it plays the finish sound unless silenced and
 * broadcasts the finish-line message, then disables itself so repeat entries do nothing.
 */
using UnityEngine;

public class FinishLine : MonoBehaviour
{
    public bool silenced;
	// Use this for initialization
	void Start () 
    {
	}
	
	// Update is called once per frame
	void Update () 
    {
	
	}

    void OnTriggerEnter(Collider other)
    {
        if(!enabled) return;

        if(other.gameObject.CompareTag("Player"))
        {
            if (!silenced)
            {
                Fabric.EventManager.Instance.PostEvent("common/finishline", Fabric.EventAction.PlaySound, gameObject);
            }

            Messenger.Invoke(CheckpointMonitor.MSG_FINISH_LINE_CLEARED);
            enabled = false;
        }
    }
}
