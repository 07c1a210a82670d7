using System;
using System.Collections.Generic;

public class CleanerDialogController : PopupController
{
	public static void Show(Dictionary<string, object> parameters, Action onComplete)
	{
		Open<CleanerDialogController>(null, parameters, onComplete);
	}
}
