using System.Collections.Generic;

/// <summary>
/// Live-ops action: writes the given keys and values into UserData.
/// </summary>
public static class UserDataSetter
{
	public static void Exectue(Dictionary<string, object> parameters)
	{
		foreach (var entry in parameters)
		{
			if (entry.Key == "actionName")
				continue;

			if (entry.Value is bool)
				UserData.SetValue(entry.Key, (bool)entry.Value, false);
			else if (entry.Value is int || entry.Value is long)
				UserData.SetValue(entry.Key, System.Convert.ToInt32(entry.Value), false);
			else if (entry.Value is float || entry.Value is double)
				UserData.SetValue(entry.Key, System.Convert.ToSingle(entry.Value), false);
			else
				UserData.SetValue(entry.Key, entry.Value.ToString(), false);
		}
		UserData.Save();
	}
}
