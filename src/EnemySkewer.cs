using UnityEngine;

/// <summary>
/// A skewer enemy that flies straight across the play area and is gone after timeToLive seconds
/// of game time.
/// </summary>
public class EnemySkewer : MonoBehaviour
{
    public const string PREFAB_NAME = "EnemySkewer";

    public Vector3 direction;
    public float speed;
    public float timeToLive = 5f;

    void Update()
    {
        transform.position += direction * speed * TimeManager.deltaTime;
        timeToLive -= TimeManager.deltaTime;
        if (timeToLive <= 0f)
        {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Makes a skewer from the EnemySkewer prefab at pos, pointing and flying along dir at speed.
    /// </summary>
    public static void CreateEnemySkewer(Vector3 pos, Vector3 dir, float speed)
    {
        Quaternion facing = Quaternion.AngleAxis(Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg, Vector3.forward);
        GameObject go = Instantiate(Resources.Load(PREFAB_NAME), pos, facing) as GameObject;
        EnemySkewer skewer = go.GetComponent<EnemySkewer>();
        skewer.direction = dir;
        skewer.speed = speed;
    }
}
