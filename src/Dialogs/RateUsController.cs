using System;

public class RateUsController : PopupController
{
	public static void Show(string source, Action onComplete)
	{
		Open<RateUsController>(source, null, onComplete);
	}
}
