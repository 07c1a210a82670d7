using System;

public class TMobileDialogController : PopupController
{
	public static void ShowPop(Action onComplete)
	{
		Open<TMobileDialogController>(null, null, onComplete);
	}
}
