using System;
using System.Collections.Generic;

/// <summary>
/// Popup to send or ask friends for lives and balls, invite friends, or read the inbox.
/// </summary>
public class FacebookRequestsController : PopupController
{
	public static void ShowPop(InboxPopup.MessageWindowType type, string source, Action onComplete)
	{
		Open<FacebookRequestsController>(source, new Dictionary<string, object> { { "type", type } }, onComplete);
	}
}
