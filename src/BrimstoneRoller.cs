using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sits on each rolling brimstone, so all of them can be removed at once when the player runs out
/// of lives.
/// </summary>
public class BrimstoneRoller : MonoBehaviour
{
    private static List<BrimstoneRoller> _brimstones = new List<BrimstoneRoller>();

    void OnEnable()
    {
        _brimstones.Add(this);
    }

    void OnDisable()
    {
        _brimstones.Remove(this);
    }

    public static void CleanUpAllBrimstones()
    {
        foreach (BrimstoneRoller brimstone in _brimstones.ToArray())
        {
            Destroy(brimstone.gameObject);
        }
    }
}
