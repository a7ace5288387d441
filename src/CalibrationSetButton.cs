/*
 * Saves the current device acceleration as the custom calibration under "customX", "customY" and
 * "customZ", then resets the calibration player.
 */
using UnityEngine;

public class CalibrationSetButton : MonoBehaviour
{
    public CalibrationScreenLogic logic;

    private void OnClick()
    {
        Vector3 acceleration = Input.acceleration;
        // The x and y axes are swapped and all three are negated: a reading of (0.2, −0.5, −0.8)
        // is saved as (−0.5, −0.2, 0.8).
        acceleration.x = -Input.acceleration.y;
        acceleration.y = Input.acceleration.x;
        acceleration *= -1f;
        PlayerPrefs.SetFloat("customX", acceleration.x);
        PlayerPrefs.SetFloat("customY", acceleration.y);
        PlayerPrefs.SetFloat("customZ", acceleration.z);
        this.logic.ResetPlayer();
    }
}
