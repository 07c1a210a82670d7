using System;

/// <summary>
/// The rules' login popup: its login button signs in as the login dialog's does.
/// </summary>
public class LoginRequestController : FacebookLoginController
{
	public static void ShowPop(Action onComplete)
	{
		Open<LoginRequestController>(null, null, onComplete);
	}
}
