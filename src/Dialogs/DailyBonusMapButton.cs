using System;

public class DailyBonusMapButton : PopupController
{
	public static void ShowButton()
	{
		Open<DailyBonusMapButton>(null, null, null);
	}

	public static void ShowTutorial(Action onComplete)
	{
		Open<DailyBonusMapButton>("tutorial", null, onComplete);
	}
}
