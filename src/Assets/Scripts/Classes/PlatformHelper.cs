using UnityEngine;

/// <summary>
/// What the Android side of the app knows.
/// </summary>
public static class PlatformHelper
{
    /// <summary>
    /// The URI the app was last opened with (e.g. coming back from a login page).
    /// </summary>
    public static string GetLaunchURI()
    {
        using (AndroidJavaClass player = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            return player.GetStatic<AndroidJavaObject>("currentActivity").Call<string>("getLaunchURI");
        }
    }
}
