using System;

public class AllowPushNotificationsController : PopupController
{
	public static void Show(Action onComplete)
	{
		Open<AllowPushNotificationsController>(null, null, onComplete);
	}

	public void Allow()
	{
		Singleton<AppHelper>.Instance.RegisterNotifications();
		Close();
	}
}
