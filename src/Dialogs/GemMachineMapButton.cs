using System;

public class GemMachineMapButton : PopupController
{
	public static void ShowDirect(Action onComplete)
	{
		Open<GemMachineMapButton>(null, null, onComplete);
	}
}
