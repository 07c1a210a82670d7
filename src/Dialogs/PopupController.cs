using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shared base of the game's popups and buttons: each opens as itself on a new GameObject,
/// holding what it was given, and calls onComplete once when it closes.
/// </summary>
public class PopupController : MonoBehaviour
{
	public string Source;
	public Dictionary<string, object> Parameters;
	Action onComplete;

	public static T Open<T>(string source, Dictionary<string, object> parameters, Action onComplete) where T : PopupController
	{
		T popup = new GameObject(typeof(T).Name).AddComponent<T>();
		popup.Source = source;
		popup.Parameters = parameters;
		popup.onComplete = onComplete;
		return popup;
	}

	public virtual void Close()
	{
		Action complete = onComplete;
		onComplete = null;
		Destroy(gameObject);
		if (complete != null)
			complete();
	}
}
