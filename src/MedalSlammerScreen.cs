using UnityEngine;

/// <summary>
/// This simple class gets pushed in the win json as a screen to do the first time earned and finish level awards via tweening.
/// it first enables the proper medal, and then assigns it and the proper target location to the MedalSlammerTweener
/// </summary>
public class MedalSlammerScreen : MonoBehaviour
{
    /// <summary>
    /// Sent with the award type when a slam ends; GameOverMedalViewer only reacts to its own type.
    /// </summary>
    public static string MSG_FINISHED_SLAM = "finishedSlam";

    public Transform finishedPosition;
    public Transform pointoniumPosition;
    public Transform firstTryPosition;

    public GameObject finishedMedal;
    public GameObject pointoniumMedal;
    public GameObject firstTryMedal;

    private AwardType _awardType;
    private bool _inited = false;

    private void OnEnable()
    {
        // Each screen takes exactly one award, even if it is enabled again later.
        if (_inited)
            return;

        // Pops the front award; NewMedalUnlockListener must have queued one award per pushed
        // screen, or this throws on an empty list.
        AwardType type = NewMedalUnlockListener.AwardQueue[0];
        NewMedalUnlockListener.AwardQueue.RemoveAt(0);

        _awardType = type;

        //setup tweeners
        MedalSlammerTweener tweener = GetComponentInChildren<MedalSlammerTweener>();
        // Types other than these three set no target, so the tweener would read a null end point.
        if (type == AwardType.Finished)
        {
            tweener.targetEndPoint = finishedPosition;
            finishedMedal.SetActive(true);
        }
        else if (type == AwardType.PointoniumCollector)
        {
            tweener.targetEndPoint = pointoniumPosition;
            pointoniumMedal.SetActive(true);
        }
        else if (type == AwardType.FirstTry)
        {
            tweener.targetEndPoint = firstTryPosition;
            firstTryMedal.SetActive(true);
        }

        _inited = true;
    }

    /// <summary>
    /// called by tweener when its done, causes this screen to be removed from the stack
    /// </summary>
    public void FinishedTween()
    {
        // The message is sent before removal so the viewer reveals its medal as the slammer
        // leaves.
        Messenger<AwardType>.Invoke(MSG_FINISHED_SLAM, _awardType);

        ScreenManager.instance.RemoveScreen(this.gameObject, false);
    }

	// Use this for initialization
	void Start ()
    {
	}
	
	// Update is called once per frame
	void Update ()
    {
	}
}
