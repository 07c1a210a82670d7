using System;

public class LikeUsController : PopupController
{
	public static void Show(string source, Action onComplete)
	{
		Open<LikeUsController>(source, null, onComplete);
	}
}
