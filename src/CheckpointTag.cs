/// <summary>
/// Where a run begins, sent with the "onload" message. StartingPoint is another name for Start,
/// so both name the same level start.
/// </summary>
public enum CheckpointTag
{
    Start,
    Checkpoint,
    StartingPoint = Start
}
