using UnityEngine;

public interface IKeyValueStorage
{
	void GetValue(string key, out string value, string defaultValue);
	void SetValue(string key, string value, bool save);
}

/// <summary>
/// Key-value storage over the engine's PlayerPrefs.
/// </summary>
public class PrefsWrapper : IKeyValueStorage
{
	public static readonly IKeyValueStorage Instance = new PrefsWrapper();

	public void GetValue(string key, out string value, string defaultValue)
	{
		value = PlayerPrefs.GetString(key, defaultValue);
	}

	public void SetValue(string key, string value, bool save)
	{
		PlayerPrefs.SetString(key, value);
		if (save)
			PlayerPrefs.Save();
	}
}
