using System;
using System.Collections.Generic;

public class StuckInLevelDialogController : PopupController
{
	public static void Show(Dictionary<string, object> parameters, Action onComplete)
	{
		Open<StuckInLevelDialogController>(null, parameters, onComplete);
	}
}
