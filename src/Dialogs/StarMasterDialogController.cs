using System;
using System.Collections.Generic;

public class StarMasterDialogController : PopupController
{
	public static void Show(Dictionary<string, object> parameters, Action onComplete)
	{
		Open<StarMasterDialogController>(null, parameters, onComplete);
	}
}
