/// <summary>
/// Restarts the game, e.g. when the signed-in user turns out to be another one.
/// </summary>
public static class RestartApp
{
    /// <summary>
    /// How many restarts were asked for since the process started (the host restarts the game).
    /// </summary>
    public static int Restarts { get; private set; }

    public static void Begin()
    {
        UserData.Save();
        Restarts++;
    }
}
