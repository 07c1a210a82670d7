using System;

public class LoginRequestController : PopupController
{
	public static void ShowPop(Action onComplete)
	{
		Open<LoginRequestController>(null, null, onComplete);
	}
}
