using UnityEngine;

public class DistanceTweener : MonoBehaviour 
{
    public GameObject referenceObject;

    public float maxDistance = 100.0f;

    [HideInInspector]
    public float tweenedValue;

    private Transform _targetTrans;
    private Transform _trans;

    // Use this for initialization
    void Start()
    {
        _trans = transform;
        _targetTrans = referenceObject.transform;

        //init
        Update();
    }
	
	// Update is called once per frame
	void Update () 
    {
        Vector3 pos = _trans.position;
        Vector3 targetPos = _targetTrans.position;

        // Only x and y count towards the distance.
        pos.z = 0;
        targetPos.z = 0;

        //get distance
        float distance = (pos- targetPos).magnitude;

        //clamp it
        distance = Mathf.Clamp(distance, 0, maxDistance);

        //0 to 1
        tweenedValue = distance / maxDistance;
	}
}
