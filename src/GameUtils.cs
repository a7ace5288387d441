using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Small helpers shared by the spawners.
/// </summary>
public static class GameUtils
{
    /// <summary>
    /// Shuffles the list in place (Fisher-Yates), drawing from the engine's random numbers.
    /// </summary>
    public static void Shuffle<T>(List<T> list)
    {
        for (int i = list.Count - 1; i > 0; i--)
        {
            int j = Random.Range(0, i + 1);
            T item = list[i];
            list[i] = list[j];
            list[j] = item;
        }
    }
}
