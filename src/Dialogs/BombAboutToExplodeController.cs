using System;
using System.Collections;

/// <summary>
/// The popup warning that a time bomb is about to explode; OnClosed is raised when it closes.
/// </summary>
public class BombAboutToExplodeController : PopupController
{
	public event Action OnClosed;

	public static IEnumerator Show(bool immediate)
	{
		if (!immediate)
			yield return null;
		Open<BombAboutToExplodeController>("time_bomb", null, null);
	}

	public override void Close()
	{
		base.Close();
		if (OnClosed != null)
			OnClosed();
	}
}
