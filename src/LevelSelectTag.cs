/*
 * Holds the level name that the level-select listener reads from the centered entry.
 */
using UnityEngine;

public class LevelSelectTag : MonoBehaviour
{
    public string levelName;

    void Start()
    {
	
    }
	
    void Update()
    {
	
    }
}
