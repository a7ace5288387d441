/*
 * On the "onload" message, keeps one of three prefab instances, chosen by checkpoint tag and
 * count, switches it on and destroys the others.
 */
using UnityEngine;

public class StartingPrefabSelector : MonoBehaviour {

    [Tooltip("prefab for starting the level from the beginning")]
    public GameObject startingInstance;
    [Tooltip("prefab to use on starting from any checkpoint")]
    public GameObject checkpointInstance;
    [Tooltip("prefab to use on starting from 2nd checkpoint. If this is empty, the first checkpoint prefab will be used")]
    public GameObject checkpoint2Instance;

    /// <summary>
    /// Senders must use Messenger&lt;CheckpointTag, int&gt; with this same name for OnLoadLevel to
    /// receive the message.
    /// </summary>
    public static string MSG_ONLOADEDLEVEL = "onload";

    // Use this for initialization
	void Awake () {
	}

    void Start()
    {

    }
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnEnable()
    {
        Messenger<CheckpointTag, int>.AddListener(MSG_ONLOADEDLEVEL, OnLoadLevel);
    }

    void OnDisable()
    {
        Messenger<CheckpointTag,int>.RemoveListener(MSG_ONLOADEDLEVEL, OnLoadLevel);
    }

    private void OnLoadLevel( CheckpointTag tag, int checkpointCount )
    {
        // Starting from the beginning switches on startingInstance and destroys both checkpoint
        // instances.
        if (tag == CheckpointTag.StartingPoint)
        {
            startingInstance.SetActive(true);

            //destroy the others
            Destroy(checkpointInstance);
            if (checkpoint2Instance != null)
            {
                Destroy(checkpoint2Instance);
            }
        }
        else
        {
            Destroy(startingInstance);

            // A count of 2 uses checkpoint2Instance when it is set. Any other count, or an empty
            // slot, falls back to checkpointInstance; for example, a count of 3 uses
            // checkpointInstance.
            if (checkpointCount == 2 && checkpoint2Instance != null)
            {
                checkpoint2Instance.SetActive(true);
                Destroy(checkpointInstance);
            }
            else
            {
                checkpointInstance.SetActive(true);
                if (checkpoint2Instance != null)
                {
                    Destroy(checkpoint2Instance);
                }
            }
        }
    }
}
