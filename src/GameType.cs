/// <summary>
/// The playable levels, in level order; stored by value in inspector fields.
/// </summary>
public enum GameType
{
    Lockdown,
    PointoniumMines,
    LevelThree,
    LevelFour
}
