using System;

public class AskFriendsForBallReminder : PopupController
{
	public static void Show(Action onComplete)
	{
		Open<AskFriendsForBallReminder>(null, null, onComplete);
	}
}
