using UnityEngine;

public class CenterScalingListener : MonoBehaviour {
    public UICenterOnChild center;

    public float scaleDownTime = 0.25F;
    public float scaleUpTime = 0.25F;
    public float smallScale = 0.85f;

    private GameObject _centeredObject;

	// Use this for initialization
    void Start()
    {
        _centeredObject = center.centeredObject;
    }
	
	// Update is called once per frame
	void Update () 
    {
        //detect if there's a custered object change, if so, trigger a resize
	    if (_centeredObject != center.centeredObject)
        {
            UpdateScaling(center.centeredObject);
            _centeredObject = center.centeredObject;
        }
	}

    void UpdateScaling(GameObject obj)
    {
        if (_centeredObject != null)
        {
            // Tweens the first child, not the item itself; each centred item needs at least one
            // child.
            Transform child = _centeredObject.transform.GetChild(0);
            Go.to(child, scaleDownTime, new GoTweenConfig().scale(smallScale, false).setEaseType(GoEaseType.BackIn));   
        }

        // A centred object changed to null would fail here.
        Transform target = obj.transform.GetChild(0);
        Go.to(target, scaleUpTime, new GoTweenConfig().scale(1.0f, false).setEaseType(GoEaseType.BackOut));
    }
}
