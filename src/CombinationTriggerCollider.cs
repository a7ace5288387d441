using UnityEngine;

public class CombinationTriggerCollider : MonoBehaviour
{

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Every instance of the puzzle hears this message, so each one checks whether the object is in
    /// its own list.
    /// </summary>
    void OnTriggerEnter(Collider c)
    {
        if (c.gameObject.CompareTag("Player"))
        {
            Messenger<GameObject>.Invoke(CombinationTrigger.MSG_SEQTRIGGER, this.gameObject);
        }
    }

}
