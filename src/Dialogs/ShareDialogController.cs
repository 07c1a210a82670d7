using System;
using System.Collections.Generic;

public class ShareDialogController : PopupController
{
	public static void Show(Dictionary<string, object> parameters, Action onComplete)
	{
		Open<ShareDialogController>(null, parameters, onComplete);
	}
}
