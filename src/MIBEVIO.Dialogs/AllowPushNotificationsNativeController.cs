using System;
using System.Collections.Generic;

public class AllowPushNotificationsNativeController : PopupController
{
	public static void Show(Dictionary<string, object> parameters, Action onComplete)
	{
		Open<AllowPushNotificationsNativeController>(null, parameters, onComplete);
	}
}
