using System;
using System.Collections.Generic;

/// <summary>
/// Login dialog: its login button signs in through the SocialManager, then it closes.
/// </summary>
public class FacebookLoginController : PopupController
{
	public static void Show(string source, Action onComplete, string screenName, bool checkVersion)
	{
		Open<FacebookLoginController>(source, new Dictionary<string, object> { { "screen", screenName } }, onComplete);
	}

	public static void ShowCheckVersion(string source, Action onComplete)
	{
		Show(source, onComplete, "FacebookLogin", true);
	}

	public void Login()
	{
		Singleton<SocialManager>.Instance.Login(Source, (isSuccess, onLoginComplete) =>
		{
			Close();
			if (onLoginComplete != null)
				onLoginComplete();
		});
	}
}
