using UnityEngine;

public static class WWWFormExtensions
{
	/// Adds the field even when its value is null (as an empty string).
	public static void AddFieldSafe(this WWWForm form, string fieldName, string value)
	{
		form.AddField (fieldName, value ?? string.Empty);
	}
}
