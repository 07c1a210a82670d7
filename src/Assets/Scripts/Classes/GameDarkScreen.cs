/// <summary>
/// The dark screen drawn over the level; darkLayerID is the sorting layer above it.
/// </summary>
public static class GameDarkScreen
{
    public static readonly int darkLayerID = 1;
}
