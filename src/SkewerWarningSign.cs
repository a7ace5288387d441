using UnityEngine;

/// <summary>
/// The sign on the border that warns where a skewer will cross; gone after showTime seconds of
/// game time.
/// </summary>
public class SkewerWarningSign : MonoBehaviour
{
    public const string PREFAB_NAME = "SkewerWarningSign";

    public float showTime = 1.5f;

    void Update()
    {
        showTime -= TimeManager.deltaTime;
        if (showTime <= 0f)
        {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Makes a sign from the SkewerWarningSign prefab at pos, pointing along dir.
    /// </summary>
    public static void CreateWarningSign(Vector3 pos, Vector3 dir)
    {
        Quaternion facing = Quaternion.AngleAxis(Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg, Vector3.forward);
        Instantiate(Resources.Load(PREFAB_NAME), pos, facing);
    }
}
