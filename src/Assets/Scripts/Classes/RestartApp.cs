using UnityEngine;

/// <summary>
/// Restarts the game, e.g. when the signed-in user turns out to be another one.
/// </summary>
public static class RestartApp
{
    /// <summary>
    /// Saves, then asks the Android side to restart the game's activity.
    /// </summary>
    public static void Begin()
    {
        UserData.Save();
        using (AndroidJavaClass player = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            player.GetStatic<AndroidJavaObject>("currentActivity").Call("recreate");
        }
    }
}
