using System;

public class WatchVideoReminder : PopupController
{
	public static void Show(Action onComplete)
	{
		Open<WatchVideoReminder>(null, null, onComplete);
	}
}
