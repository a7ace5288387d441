/*
 * Pulls its object toward its parent's local origin. StartSuck records the current local offset as
 * a direction and a distance, then starts a tween that drives ShrinkTweener from 0 to 1. Each
 * Update then places the object at that distance times suckCurve evaluated at the tweened value.
 * Re-enabling clears the recorded state, so the next StartSuck starts again from wherever the
 * object then sits.
 */
using UnityEngine;

public class HungryDotSuck : MonoBehaviour {

	public float maxRadius = 1.0f;
    public AnimationCurve suckCurve;
    private bool _initialized;
	private Vector3 _origPos;
	private Vector3 _origDirection;
	private float _origDistance;
    private GoTween _shrinkTween;
	private float _shrinkTweener;

    public float ShrinkTweener
    {
        get { return _shrinkTweener; }
        set { _shrinkTweener = value; }
    }

    void OnEnable()
    {
        _initialized = false;
    }

    void OnDisable()
    {
        if (_shrinkTween != null)
        {
            Go.removeTween(_shrinkTween);
        }
    }

	void OnDrawGizmos()
	{
		Gizmos.color = Color.white;
        Gizmos.DrawWireSphere(gameObject.transform.position, maxRadius);
	}

	// Use this for initialization
	void Start () {
	}

    void Update()
    {
        if (_initialized)
        {
            UpdateDistance(_shrinkTweener);
        }
    }

    void Initialize()
    {
        _origPos = gameObject.transform.localPosition;
        _initialized = true;
		_origDirection = _origPos;
		
		_origDistance = _origDirection.magnitude;
		_origDirection.Normalize();
		
		_shrinkTweener = 0.0f;
		
		// The tween reaches its target through this property name, so renaming ShrinkTweener
		// breaks it.
		FloatTweenProperty eatProp = new FloatTweenProperty("ShrinkTweener", 1.0f, false);
        GoTweenConfig shrinkConfig = new GoTweenConfig();
        shrinkConfig.addTweenProperty(eatProp);
        shrinkConfig.setEaseType(GoEaseType.Linear);
        shrinkConfig.setDelay(0.05f);
        _shrinkTween = new GoTween(this, 0.79f, shrinkConfig, null);
        // The tween stays registered after it finishes and is removed in OnDisable.
        _shrinkTween.autoRemoveOnComplete = false;
        Go.addTween(_shrinkTween);
    }

    public void UpdateDistance(float val)
    {
		float suckVal = suckCurve.Evaluate(val);
		
		// A curve value of 1 keeps the original distance and 0 reaches the origin; a distance of 2
		// at 0.25 gives 0.5.
		float newDistance = _origDistance * suckVal;
        gameObject.transform.localPosition = _origDirection * newDistance;
    }

    public void StartSuck()
    {
        if (!_initialized)
        {
            Initialize();
        }
    }
}
