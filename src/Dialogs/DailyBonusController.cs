using System;

public class DailyBonusController : PopupController
{
	public static void ShowPop(Action onComplete)
	{
		Open<DailyBonusController>(null, null, onComplete);
	}
}
