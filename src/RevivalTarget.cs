using UnityEngine;

/// <summary>
/// The target placed when the player crashes out: a craft that comes to rest in the bullseye is
/// revived, anything else ends the game. The Show calls switch on the matching display objects.
/// </summary>
public class RevivalTarget : MonoBehaviour
{
    public float bullseyeRadius = 1f;
    public GameObject reviveSequence;
    public GameObject bonusSequence;
    public GameObject thirtyPercentDisplay;
    /// <summary>
    /// Seconds of game time the revive or bonus sequence shows before the target goes.
    /// </summary>
    public float sequenceTime = 2f;
    private float _timeLeft = -1f;

    void Update()
    {
        if (_timeLeft < 0f)
            return;

        _timeLeft -= TimeManager.deltaTime;
        if (_timeLeft <= 0f)
        {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// True when the player's centre is within bullseyeRadius of the target's centre on the play
    /// plane.
    /// </summary>
    public bool HitBullseye(GameObject player)
    {
        Vector3 diff = player.transform.position - transform.position;
        diff.z = 0f;
        return diff.magnitude <= bullseyeRadius;
    }

    public void Show30Percent()
    {
        Show(thirtyPercentDisplay);
    }

    public void ShowReviveSequence()
    {
        Show(reviveSequence);
        _timeLeft = sequenceTime;
    }

    public void ShowBonusSequence()
    {
        Show(bonusSequence);
        _timeLeft = sequenceTime;
    }

    private void Show(GameObject display)
    {
        if (display != null)
        {
            display.SetActive(true);
        }
    }
}
