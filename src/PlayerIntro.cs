/*
 * Places playerIntroObject on the iTween path at the fraction held in deltaTime, repositioning it
 * only when that value changes. Skid trail particles are attached at the object's origin on
 * request.
 */
using UnityEngine;

public class PlayerIntro : MonoBehaviour 
{
	public float deltaTime = 0f;
	public GameObject playerIntroObject;
	public iTweenPath playerPath;
	public GameObject particlePrefab;
	
	[HideInInspector]
	public bool _editorInitialized = false;
	
	private float prevValue;
	
	void Start () 
	{
	}

	void OnDrawGizmos()
	{
	}

	void Update () 
	{
		if (prevValue != deltaTime)
		{
			iTween.PutOnPath(playerIntroObject, playerPath.nodes.ToArray(), deltaTime);
			prevValue = deltaTime;
		}
	}
	
	public void SpawnSkidTrails()
	{
		GameObject skidTrail = Instantiate(particlePrefab, Vector3.zero, Quaternion.identity) as GameObject;
		skidTrail.transform.parent = playerIntroObject.transform;
		skidTrail.transform.localPosition = Vector3.zero;
	}
}
