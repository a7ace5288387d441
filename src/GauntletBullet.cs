/*
 * Moves a pooled projectile in a straight line each frame, adding a constant wind drift when
 * enabled, and hands it back to the object pool when its lifetime runs out. A spawner fills the
 * public fields and then calls Setup. OnEnable also restarts the timer when the pool reactivates
 * the object.
 */
using UnityEngine;

public class GauntletBullet : MonoBehaviour
{
    public float speed;
    public Vector3 direction;
    public Vector3 windDirection = Vector3.zero;
    public float windSpeed;
    public bool useWind;
    public float timeOut = 7f;
    private float timeLeft;
    private Transform _transform;

    void Awake()
    {
        _transform = gameObject.transform;
    }

    void OnEnable()
    {
        timeLeft = timeOut;
    }

    public void Setup()
    {
        //Calculate the correct rotation for the object to point in direction of launch.
        var angle = Mathf.Atan2(direction.y, direction.x);
        // Atan2 gives the launch angle from the +X axis, so a direction of (0,1) turns the object
        // 90 degrees about Z.
        _transform.localRotation = Quaternion.AngleAxis(Mathf.Rad2Deg*angle, Vector3.forward);
        timeLeft = timeOut;
    }

    // Update is called once per frame
    void Update()
    {
        _transform.position += direction * (speed* TimeManager.deltaTime);
        if (useWind)
        {
            _transform.position += windDirection * (windSpeed * TimeManager.deltaTime);
        }
        timeLeft -= TimeManager.deltaTime;
        if (timeLeft < 0)
        {
            ObjectPool.instance.PoolObject(gameObject);
        }
    }
}
