/*
 * Adds score and replaces a target object with an explosion when the player touches this trigger.
 * The target is either set in the inspector or, with useParentAsTarget, taken from the parent in
 * Start. GetValue maps the size tier to points.
 */
using UnityEngine;

public class GauntletPointonium : MonoBehaviour 
{
    public GameObject targetObject;
    public bool useParentAsTarget;
    public enum PointoniumValue {Small = 0, Medium = 1, Large = 2, XtraLarge = 3};
    public PointoniumValue value;
    public GameObject explosionPrefab;
    
	// Use this for initialization
	void Start () 
    {
        if (useParentAsTarget)
        {
            targetObject = gameObject.transform.parent.gameObject;
        }
	}

    void TriggerPointoniumBurst()
    {
        // Without an explosion prefab nothing happens: no score is added and the target stays in
        // place.
        if (explosionPrefab != null)
        {
            Messenger<int>.Invoke("scoredata_addToScore", GetValue());
            Instantiate(explosionPrefab, targetObject.transform.position, targetObject.transform.rotation);
            DestroyObject(targetObject);
        }
    }
    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("Player"))
        {
            TriggerPointoniumBurst();
        }
    }
    
    int GetValue()
    {
        switch (value)
        {
            case PointoniumValue.Small:
                // The tiers give 1, 5, 10 and 15 points, and any other value falls back to 1.
                return 1;
            case PointoniumValue.Medium:
                return 5;
            case PointoniumValue.Large:
                return 10;
            case PointoniumValue.XtraLarge:
                return 15;
            default: return 1;
        }
    }
}
