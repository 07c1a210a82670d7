using System;
using System.Collections.Generic;

/// <summary>
/// Asks through the Android side's native dialog whether to allow push notifications.
/// </summary>
public static class AllowPushNotificationsNativeController
{
	public static void Show(Dictionary<string, object> parameters, Action onComplete)
	{
		string title = parameters.ContainsKey("title") ? parameters["title"].ToString() : "Notifications";
		string message = parameters.ContainsKey("message") ? parameters["message"].ToString() : "Allow notifications?";
		NativeNotification.ShowWithResult(title, message, "Later", "Allow", ok =>
		{
			if (ok)
				Singleton<AppHelper>.Instance.RegisterNotifications();
			onComplete();
		});
	}
}
