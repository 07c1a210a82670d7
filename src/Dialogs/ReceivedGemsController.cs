using System;

/// <summary>
/// Popup showing the gems the player received; the two-number form also credits the free gems.
/// </summary>
public class ReceivedGemsController : PopupController
{
	public int Gems;

	public static void Show(int gems, Action onComplete)
	{
		Open<ReceivedGemsController>("received_gems", null, onComplete).Gems = gems;
	}

	public static void Show(int gems, int freeGems, Action onComplete)
	{
		Singleton<UserData>.Instance.IncrementGems(freeGems, false);
		Show(gems, onComplete);
	}
}
