using UnityEngine;

/// <summary>
/// A deadly part: a killable player that touches it loses a life through CrashAndBurn. Switched
/// off by clearing activated or enabled (trigger messages reach disabled components too).
/// </summary>
public class KillPlayerCollider : MonoBehaviour
{
    public bool activated = true;

    void OnTriggerEnter(Collider other)
    {
        if (!activated || !enabled)
            return;

        if (other.gameObject.CompareTag("Player"))
        {
            PlayerControl player = other.gameObject.GetComponent<PlayerControl>();
            // An invincible or crashing player is not hit again.
            if (player != null && player.IsKillable())
            {
                player.CrashAndBurn();
            }
        }
    }
}
