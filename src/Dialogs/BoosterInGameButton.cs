using System;
using System.Collections.Generic;

public class BoosterInGameButton : PopupController
{
	public static void ShowBoosterArrow(string boosterName, Action onComplete)
	{
		Open<BoosterInGameButton>(null, new Dictionary<string, object> { { "boosterName", boosterName } }, onComplete);
	}
}
