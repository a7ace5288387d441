/// <summary>
/// The craft's state: Active can be hit, Invincible is alive but cannot be hit, Crashing is out
/// of lives and spinning out.
/// </summary>
public enum PlayerState
{
    Active,
    Invincible,
    Crashing
}
