using System;
using System.Collections.Generic;

public class BuyBoostersGemsController : PopupController
{
	public static void ShowPopUp(string source, Dictionary<string, object> parameters, Action onComplete)
	{
		Open<BuyBoostersGemsController>(source, parameters, onComplete);
	}
}
