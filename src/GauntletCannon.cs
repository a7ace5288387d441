/*
 * Fires pooled GauntletBullet dots outward from the cannon through its gun mount, first after an
 * activation delay and then once per cooldown tick. An optional boolean firing pattern is read one
 * entry per tick, so false entries become silent gaps and do not shift the schedule. Each shot
 * copies speed, lifetime and wind settings onto the bullet before calling its Setup.
 */
using UnityEngine;

public class GauntletCannon : DotCannon
{
    public string pooledObjectName;
    public string firingSound = string.Empty;
    public GameObject gunMount;
    public int angleSpread;
    public bool[] firingPattern;
    public float activiationDelay = 3f;
    public float coolDown = 0.5f;
    public float dotSpeed = 1f;
    public float dotLifeInSeconds = 7f;
    public bool useWind;
    public Vector3 windDireciton;
    public float windSpeed;
    [HideInInspector]
    public int dotsFired;

    private float timeTilFire = 0;

    private int firingPatternIndex = 0;

    private bool useFiringPattern = false;

    // Use this for initialization
    void Start()
    {
        firingPatternIndex = 0;
        useFiringPattern = false;
        // A null or empty pattern lets every tick fire.
        if (null != firingPattern)
        {
            useFiringPattern = firingPattern.Length > 0;
        }
    }
    /// <summary>
    /// The gizmo is a fixed one-unit line along world +X, whatever the rotation.
    /// </summary>
    void OnDrawGizmos()
    {
        var start = gameObject.transform.position;
        Vector3 right = new Vector3(1, 0, 0);
        Gizmos.DrawLine(start, start + right * 1f);
    }

    // Update is called once per frame
    void Update()
    {
        // The delay counts down the serialized field itself, so it only runs the first time this
        // component becomes active.
        if (activiationDelay > 0f)
        {
            activiationDelay -= TimeManager.deltaTime;
            return;
        }

        timeTilFire -= TimeManager.deltaTime;
        if (timeTilFire < 0f)
        {
            // The timer resets whether or not the pattern allows a shot, which keeps the firing
            // rhythm fixed.
            timeTilFire = coolDown;
            if (CanShoot())
            {
                ShootDot();
            }
        }
    }

    private bool CanShoot()
    {
        if (useFiringPattern)
        {
            // Reads the current entry and then wraps the index. For example, the pattern
            // {true,false,false} fires on ticks 1, 4 and 7.
            bool canShoot = firingPattern[firingPatternIndex];
            firingPatternIndex++;
            if (firingPatternIndex >= firingPattern.Length)
            {
                firingPatternIndex = 0;
            }
            return canShoot;
        }

        return true;
    }

    void ShootDot()
    {
        Vector3 gunPos = gunMount.transform.position;
        GameObject go = ObjectPool.instance.GetObjectForType(pooledObjectName, false);
        // If the pool has nothing to give, the shot is skipped and dotsFired is not counted.
        if (null == go)
            return;
        go.transform.position = gunPos;
        var bullet = go.GetComponent<GauntletBullet>();
        bullet.speed = dotSpeed;
        bullet.timeOut = dotLifeInSeconds;


        // The aim follows the line from the cannon's own position to the gun mount, so moving the
        // mount steers the shots.
        Vector3 dir = gunPos - gameObject.transform.position;
        // angleSpread/2 is integer division, and int Random.Range excludes its maximum. For
        // example, a spread of 30 adds a whole-degree offset from -15 to 14.
        float angleDir = ((Mathf.Atan2(dir.y, dir.x)) * Mathf.Rad2Deg) + Random.Range(-angleSpread / 2, angleSpread / 2);
        bullet.direction = new Vector3(Mathf.Cos(Mathf.Deg2Rad * (angleDir)), Mathf.Sin(Mathf.Deg2Rad * (angleDir)), 0);
        bullet.useWind = useWind;
        bullet.windDirection = windDireciton;
        bullet.windSpeed = windSpeed;
        bullet.Setup();
        if (!string.IsNullOrEmpty(firingSound))
        {
            Fabric.EventManager.Instance.PostEvent(firingSound,Fabric.EventAction.PlaySound, gameObject);
        }
        dotsFired++;
    }
}
