using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sits on each mace enemy, so all maces can be removed at once when the player runs out of lives.
/// </summary>
public class MaceWeapon : MonoBehaviour
{
    private static List<MaceWeapon> _maces = new List<MaceWeapon>();

    void OnEnable()
    {
        _maces.Add(this);
    }

    void OnDisable()
    {
        _maces.Remove(this);
    }

    public static void CleanUpAllMaces()
    {
        foreach (MaceWeapon mace in _maces.ToArray())
        {
            Destroy(mace.gameObject);
        }
    }
}
