using System;
using UnityEngine;

/// <summary>
/// The player's stored data: typed values kept the way PlayerPrefs keeps them (bool as int 0/1),
/// so a key holding an int gives a string getter its default.
/// </summary>
public class UserData : Singleton<UserData>
{
    /// A lasting id for this install.
    public static string DeviceID
    {
        get
        {
            if (!HasKey("DeviceID"))
                SetValue("DeviceID", Guid.NewGuid().ToString("N"), true);
            return GetValueStr("DeviceID");
        }
    }

    public static bool HasKey(string key) { return PlayerPrefs.HasKey(key); }
    public static void SetValue(string key, bool value, bool save) { SetValue(key, value ? 1 : 0, save); }
    public static void SetValue(string key, string value) { SetValue(key, value, true); }

    public static void SetValue(string key, int value, bool save)
    {
        PlayerPrefs.SetInt(key, value);
        if (save)
            Save();
    }

    public static void SetValue(string key, float value, bool save)
    {
        PlayerPrefs.SetFloat(key, value);
        if (save)
            Save();
    }

    public static void SetValue(string key, string value, bool save)
    {
        PlayerPrefs.SetString(key, value);
        if (save)
            Save();
    }

    public static void Save() { PlayerPrefs.Save(); }
    public static void RemoveKey(string key) { PlayerPrefs.DeleteKey(key); }
    public static bool GetValueBool(string key, bool defaultValue) { return GetValueInt(key, defaultValue ? 1 : 0) != 0; }
    public static string GetValueStr(string key) { return GetValueStr(key, string.Empty); }
    public static string GetValueStr(string key, string defaultValue) { return PlayerPrefs.GetString(key, defaultValue); }
    public static float GetValueFloat(string key, float defaultValue) { return PlayerPrefs.GetFloat(key, defaultValue); }
    public static int GetValueInt(string key, int defaultValue) { return PlayerPrefs.GetInt(key, defaultValue); }

    public string FirstName { get { return GetValueStr("FirstName"); } set { SetValue("FirstName", value); } }
    public string LastName { get { return GetValueStr("LastName"); } set { SetValue("LastName", value); } }
    public int Gems { get { return GetValueInt("Gems", 0); } }
    public int Lives { get { return GetValueInt("Lives", 0); } }

    public void IncrementGems(int amount, bool isPaid)
    {
        SetValue("Gems", Gems + amount, true);
    }

    public void SetMaxLives()
    {
        SetValue("Lives", SettingsData.GetDefaultInt("max_lives", 5), true);
    }

    /// Removes a stored inbox request (kept under "request_" + its id).
    public void EraseRequest(string requestId)
    {
        RemoveKey("request_" + requestId);
        Save();
    }
}
