using System;

public class WallUnlockController : PopupController
{
	public static void Show(string source, Action onComplete)
	{
		Open<WallUnlockController>(source, null, onComplete);
	}
}
