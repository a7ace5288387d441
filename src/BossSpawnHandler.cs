using UnityEngine;

/// <summary>
/// Sits on each boss; BOSS_COUNT counts the bosses alive (enabled) in the level.
/// </summary>
public class BossSpawnHandler : MonoBehaviour
{
    public static int BOSS_COUNT = 0;

    void OnEnable()
    {
        BOSS_COUNT++;
    }

    void OnDisable()
    {
        BOSS_COUNT--;
    }
}
