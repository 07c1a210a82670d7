using System.Collections.Generic;

/// <summary>
/// The applied game data's settings; a missing one gives the caller's default.
/// </summary>
public static class SettingsData
{
    public static Dictionary<string, object> Settings = new Dictionary<string, object>();

    public static string GetDefault(string key, string defaultValue)
    {
        object value;
        return Settings.TryGetValue(key, out value) && value != null ? value.ToString() : defaultValue;
    }

    public static int GetDefaultInt(string key, int defaultValue)
    {
        int value;
        return int.TryParse(GetDefault(key, null), out value) ? value : defaultValue;
    }

    public static bool GetDefaultBool(string key, bool defaultValue)
    {
        bool value;
        return bool.TryParse(GetDefault(key, null), out value) ? value : defaultValue;
    }
}
