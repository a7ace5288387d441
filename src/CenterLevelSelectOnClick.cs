using UnityEngine;

public class CenterLevelSelectOnClick : MonoBehaviour 
{
    public UICenterOnChild centerComponent;
    public Transform target;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    private void OnClick()
    {
        // Clicking centres the scroll on the assigned target, not necessarily on this object.
        centerComponent.CenterTo(target);
    }
}
