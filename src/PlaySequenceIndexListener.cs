/*
 * Jumps a Fabric music sequence to a given index when the PlaySequencerIndex message arrives, and
 * listens only while enabled. It resets the sequence and then advances it once per step. For
 * example, index 3 posts one reset and three advances.
 */
using UnityEngine;

public class PlaySequenceIndexListener : MonoBehaviour
{
    private Fabric.SequenceComponent _sequence;
	
	void Start () 
    {
        _sequence = GetComponent<Fabric.SequenceComponent>();
	}

    void OnEnable()
    {
        Messenger<int>.AddListener("PlaySequencerIndex", PlayIndex);
    }
    void OnDisable()
    {
        Messenger<int>.RemoveListener("PlaySequencerIndex", PlayIndex);
    }

    void PlayIndex(int i)
    {
        Fabric.EventManager.Instance.PostEvent("music/fortress_theme", Fabric.EventAction.ResetSequence, gameObject);
        for (int j = 0; j < i; j++)
        {
            Fabric.EventManager.Instance.PostEvent("music/fortress_theme", Fabric.EventAction.AdvanceSequence, gameObject);
        }    
    }
	
	// Update is called once per frame
	void Update ()
    {	
	}
}
