using System;
using System.Collections.Generic;

public class BoostersPopupController : PopupController
{
	public enum BoosterPopupType { Tip }

	public static void ShowPop(string boosterName, BoosterPopupType type, Action onComplete)
	{
		Open<BoostersPopupController>(null, new Dictionary<string, object> { { "boosterName", boosterName }, { "type", type } }, onComplete);
	}
}
