using System;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Spawns a wave of skewer enemies aimed at the player, each with a warning sign on the border
/// where it will cross, then destroys itself and the border's parent.
/// </summary>
public class SkewerWaveGauntlet : MonoBehaviour 
{
    public bool cascades;

    /// <summary>
    /// Time between cascade spawns
    /// </summary>
    public float delayBetweenCascades = 0.2f;

    /// <summary>
    /// After this time, spawn the enemies. 0 is immediate
    /// </summary>
    public float spawnDelayInSeconds;

    /// <summary>
    /// If true, we display enemies enabled as the maximum possible
    /// </summary>
    public bool displayMaxEnemies;

    [HideInInspector]
    public bool _editorInitialized;

    /// <summary>
    /// Min amount of enemies that will spawn
    /// </summary>
    public int minEnemies = 1;
    /// <summary>
    /// Max that will spawn. If this is set to the same as minEnemies, it will always spawn the same number
    /// </summary>
    public int maxEnemies = 1;
    /// <summary>
    /// Min speed for the enemies
    /// </summary>
    public int minSpeed;
    /// <summary>
    ///  max speed for enemies
    /// </summary>
    public int maxSpeed;

    //warning marker offset
    public Vector3 boundsOffset;
    public Vector3 boundsScale;

    /// <summary>
    /// List of all spawning areas
    /// </summary>
    public List<BoxCollider> spawnAreas;
    /// <summary>
    /// Area where we spawn wall warnings
    /// </summary>
    public BoxCollider warningSpawnBorder;

    private GameObject player;
    private float curSpeed;

    private Vector3[] _enemiesToSpawn;
    private float timeLeftTilSpawn;
    private float timeLeftTilCascadeSpawn;

    [HideInInspector]
    public bool _initialized;
    private int _spawnIndex;
    static public float gizmoDotSize = 0.05f; 

    private int _randSpeed;

	// Use this for initialization
	void Awake () {
        _randSpeed = -1;
	}

    void Start()
    {
        // One speed is chosen per wave, so every skewer in it moves at the same speed.
        curSpeed = GetRandomCount(minSpeed, maxSpeed);
        player = GameObject.FindGameObjectWithTag("Player");

        int count = GetEnemyCount();

        Vector3[] spawnPositions = new Vector3[count];

        for( int q=0; q<count; q++ )
        {
            spawnPositions[q] = GetSpawnPosition();
        }

        SubmitEnemyList(spawnPositions);
    }

    public int GetEnemyCount()
    {
        return GetRandomCount(minEnemies, maxEnemies);
    }

    public int GetRandomCount( int min, int max )
    {
        // Unity's integer Range excludes the upper bound, so one is added to make max reachable;
        // min 1, max 3 yields 1, 2 or 3.
        return UnityEngine.Random.Range(min, max + 1);
    }

    void Update()
    {
        //are we ready to spawn the skewers?
        if (!_initialized)
            return;

        //count down until we're ready to spawn
        if (IsTimeLeftTilSpawn())
            return;

        //spawn
        if (cascades)
        {
            timeLeftTilCascadeSpawn -= TimeManager.deltaTime;

            // After the first spawn, each cascade follows delayBetweenCascades later; the first
            // one also waits one cascade delay after the spawn delay ends.
            if (timeLeftTilCascadeSpawn < 0)
            {
                timeLeftTilCascadeSpawn = delayBetweenCascades;
                SpawnNextEnemy();
            }
        }
        else
        {
            //spawn all
            SpawnAllEnemies();
        }
     }

    private float GetAspectRatio()
    {
        return Camera.main.aspect;
    }

    private float GetCameraHeight()
    {
        // A fixed camera height in world units; width follows the current aspect, so 6.4 at 16:9
        // gives about 11.38.
        return 6.4f;   
    }

    private float GetCameraWidth()
    {
        return GetCameraHeight() * GetAspectRatio();
    }

    private float GetBoundsWidth()
    {
        // On three-inch screens the warning border is sized from the camera view times boundsScale
        // rather than from the collider.
        if (DeviceInfo.IsOnThreeInchScreen)
        {
            return GetCameraWidth() * boundsScale.x;
        }
        return warningSpawnBorder.bounds.size.x;
    }

    private float GetBoundsHeight()
    {
        if (DeviceInfo.IsOnThreeInchScreen)
        {
            return GetCameraHeight() * boundsScale.y; 
        }
        return warningSpawnBorder.bounds.size.y;
    }

    void OnDrawGizmos()
    {
        Gizmos.matrix = Camera.main.transform.localToWorldMatrix;
        Gizmos.color = Color.magenta;
        Gizmos.DrawWireCube(boundsOffset, new Vector3(GetBoundsWidth(), GetBoundsHeight(), 1.0f * boundsScale.z));
    }

    private Vector3 GetSpawnPosition()
    {
        //get random spawn area
        int spawnAreaCount = spawnAreas.Count;
        // Assumes at least one spawn area; an empty list makes the index access throw.
        int index = UnityEngine.Random.Range(0, spawnAreaCount);
        BoxCollider area = spawnAreas[index];

        //pick a random point within it
        Vector3 randInBox = new Vector3(UnityEngine.Random.Range(-area.bounds.extents.x, area.bounds.extents.x), 
                                        UnityEngine.Random.Range(-area.bounds.extents.y, area.bounds.extents.y), 0);

        //return point
        return randInBox + area.gameObject.transform.position;
    }

    private Vector3 GetWarningPosition( Vector3 position, Vector3 direction )
    {
        //get normal vector
        Vector3 normalVector = direction.normalized;

        //need to imagine this point extend out past border.
        Vector3 start = position;
        // The segment is extended three units past the player along the same direction so that it
        // crosses the border beyond the player.
        Vector3 end = position + direction + normalVector * 3.0f;

        //get detant boundaries
        Vector3 boundsMin = warningSpawnBorder.bounds.min;
        Vector3 boundsMax = warningSpawnBorder.bounds.max;

        // Matches GetBoundsWidth and GetBoundsHeight, centring the border on the camera plus
        // boundsOffset at z zero.
        if (DeviceInfo.IsOnThreeInchScreen)
        {
            Vector3 boundsOrg = Camera.main.transform.position + boundsOffset;
            boundsOrg.z = 0f;
            Vector3 halfBounds = new Vector3(GetBoundsWidth() * 0.5f, GetBoundsHeight() * 0.5f, 0.5f);
            boundsMin = boundsOrg - halfBounds;
            boundsMax = boundsOrg + halfBounds;
        }
        

        //mask these by z
        boundsMin.z = 0.0f;
        boundsMax.z = 0.0f;

        //get 4 lines for border selection
        //       xZyZ
        //line0  minZminZ
        //line1 minZmaxZ

        //line2 maxZmaxZ
        //line3 maxZminZ
        Vector3[,] lines = new Vector3[4,2]; 

        // The four edges run left, top, right and bottom, each built from the minimum corner plus
        // the border's width or height.
        lines[0,0] = boundsMin;
        lines[0,1] = boundsMin + new Vector3(0, GetBoundsHeight(), 0);

        lines[1,0] = boundsMin + new Vector3(0, GetBoundsHeight(), 0);
        lines[1,1] = boundsMax;

        lines[2,0] = boundsMax;
        lines[2,1] = boundsMin + new Vector3(GetBoundsWidth(), 0, 0);

        lines[3,0] = boundsMin + new Vector3(GetBoundsWidth(), 0, 0);
        lines[3,1] = boundsMin;

        //determine if there are any collisions
        List<Vector2> intersectList = new List<Vector2>();
        for( int q=0; q<4; q++ )
        {
            Vector3 p0 = lines[q,0];
            Vector3 p1 = lines[q,1];
            if (Math2D.LineCollisionBoolean(start, end, p0, p1))
            {
                //we have intersection
                intersectList.Add(Math2D.LineCollisionPoint(start, end, p0, p1));
            }
        }

        //if only 1, return it
        if (intersectList.Count == 1)
        {
            return intersectList[0];
        }

        //if more than 1, find the closest
        float minDist = float.MaxValue;
        Vector2 closest = Vector2.zero;
        foreach( Vector2 intersect in intersectList) 
        {
            float dist = ((Vector2)position - intersect).magnitude;
            if (dist < minDist)
            {
                minDist = dist;
                closest = intersect;
            }
        }

        return closest;
    }

    //return true if we're not ready to spawn
    protected bool IsTimeLeftTilSpawn()
    {
        // A spawn delay of zero or less is ready on the first initialised frame; otherwise the
        // frame that reaches zero already counts as ready.
        if (timeLeftTilSpawn > 0)
        {
            timeLeftTilSpawn -= TimeManager.deltaTime;
            if (timeLeftTilSpawn > 0)
                return true;
        }

        return false;
    }

    private void SpawnEnemy( Vector3 pos )
    {
        // The direction is fixed when each skewer spawns, so cascaded skewers aim at where the
        // player is at that moment.
        Vector3 towards = player.transform.position - pos;

        Vector3 warningPos = GetWarningPosition(pos, towards);

        //create skewer enemy
        EnemySkewer.CreateEnemySkewer(pos, towards.normalized, curSpeed);

        //create warning marker
        SkewerWarningSign.CreateWarningSign(warningPos, towards.normalized);
    }

    protected void SubmitEnemyList( Vector3[] locations )
    {
        _enemiesToSpawn = locations;
        timeLeftTilSpawn = spawnDelayInSeconds;
        timeLeftTilCascadeSpawn = delayBetweenCascades;
        _initialized = true;
        _spawnIndex = 0;
    }

    private void SpawnNextEnemy()
    {
        Vector3 spawnPosition = _enemiesToSpawn[_spawnIndex];
        SpawnEnemy(spawnPosition);

        // Removal happens as the last position is spawned; an empty list would fail on the first
        // index instead.
        if (_spawnIndex == _enemiesToSpawn.Length-1)
        {
            //we're done spawning, delete this object
            RemoveFromGame();
        }

        _spawnIndex++;
    }

    private void SpawnAllEnemies()
    {
        foreach( Vector3 spawnPosition in _enemiesToSpawn )
        {
            SpawnEnemy(spawnPosition);
        }

        //remove object
        RemoveFromGame(); 
    }

    protected void RemoveFromGame()
    {
        OnRemoveFromGame();
        Destroy(gameObject);
    }

    protected virtual void OnRemoveFromGame()
    {
        // Destroys the warning border's parent as well; subclasses may override this.
        Destroy(warningSpawnBorder.transform.parent.gameObject);
    }
}
