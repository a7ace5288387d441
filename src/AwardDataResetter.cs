/*
 * Calls AwardManager's ResetAllAwards once, when its object starts.
 */
using UnityEngine;

public class AwardDataResetter : MonoBehaviour
{
    private void Start()
    {
        AwardManager.instance.ResetAllAwards();
    }

    private void Update()
    {
    }
}
