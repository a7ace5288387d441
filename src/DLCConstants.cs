/// <summary>
/// Store item ids of the add-on content.
/// </summary>
public static class DLCConstants
{
    public const string DLC_BRIMSTONE = "brimstonepinball";
}
