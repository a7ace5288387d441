using UnityEngine;

/// <summary>
/// Controls a medal that is animating in, somewhere in the level select and results screen.  Who enabled the medal specifically, and
/// assigned the proper values to this is done in the medalSlammerScreen
/// you can set your targetScale and tweenTime, and the delay (delay from when the screen ends to when the tween begins)
/// </summary>
public class MedalSlammerTweener : MonoBehaviour
{
    /// <summary>
    /// Where the medal lands: it waits delay seconds, then tweens here, shakes the UI camera,
    /// spawns particles and tells its screen it is done.
    /// </summary>
    public Transform targetEndPoint;
    public float targetScale = .5f;
    public float tweenTime;
    public GoEaseType posEase;
    public GoEaseType scaleEase;

    public float delay;

    public GameObject particlesPrefab;      //after the tween completes, the position of the object its attached to is instantiated.
    public MedalSlammerScreen parentScreen; //MedalScreen that is inserted into the stack, before results, that creates and removes the medals

    private float _timeLeft;
    private bool _tweening;
    private Transform _trans;
    
	// Use this for initialization
	void Start ()
    {
        _trans = transform;
        _timeLeft = delay;
	}
	
	// Update is called once per frame
	void Update ()
    {
        // Counts down with TimeManager.deltaTime; the flag makes the tweens start once only.
        _timeLeft -= TimeManager.deltaTime;
        
        if (_timeLeft <= 0 && !_tweening)
        {
            SetupTweens();
            _tweening = true;
        }
	}

    private void SetupTweens()
    {
        GoTweenConfig config = new GoTweenConfig();
        ScaleTweenProperty scale = new ScaleTweenProperty(new Vector3(targetScale, targetScale, targetScale));
        scale.setEaseType(scaleEase);
        PositionTweenProperty pos = new PositionTweenProperty(targetEndPoint.position);
        pos.setEaseType(posEase);
        config.addTweenProperty(scale);
        config.addTweenProperty(pos);

        // A UI camera or particle prefab that is missing is skipped, but parentScreen must be set
        // or the screen is never removed.
        Go.addTween(new GoTween(_trans, tweenTime, config, (abstween) =>
            {
                GameObject goCam = GameObject.FindGameObjectWithTag("UICamera");
                if (goCam != null)
                {
                    CameraShakeEffects cameraShake = goCam.GetComponent<CameraShakeEffects>();
                    cameraShake.ShakeCamera(.05f, .2f);
                }

                if (particlesPrefab != null)
                {
                    GameObject.Instantiate(particlesPrefab, _trans.position, Quaternion.identity);
                }

                parentScreen.FinishedTween();
            })
            {
                autoRemoveOnComplete = true
            });
    }
}
