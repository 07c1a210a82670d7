using System;
using System.Collections.Generic;

public class BeatYourFriendController : PopupController
{
	public static void Show(Dictionary<string, object> parameters, Action onComplete)
	{
		Open<BeatYourFriendController>(null, parameters, onComplete);
	}
}
