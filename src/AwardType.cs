/// <summary>
/// The three medals of each level and difficulty, matching GauntletAwardListener's finished,
/// pointonium and first-try IDs.
/// </summary>
public enum AwardType
{
    Finished,
    PointoniumCollector,
    FirstTry
}
