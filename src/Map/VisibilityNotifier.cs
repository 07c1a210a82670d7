using System;
using UnityEngine;

/// <summary>
/// Raises VisibilityChanged when its renderer comes into or goes out of sight.
/// </summary>
public class VisibilityNotifier : MonoBehaviour
{
	public event Action<VisibilityNotifier, bool> VisibilityChanged;

	private void OnBecameVisible()
	{
		if (VisibilityChanged != null)
			VisibilityChanged(this, true);
	}

	private void OnBecameInvisible()
	{
		if (VisibilityChanged != null)
			VisibilityChanged(this, false);
	}
}
