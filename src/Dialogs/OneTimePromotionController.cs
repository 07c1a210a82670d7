using System;
using System.Collections.Generic;

public class OneTimePromotionController : PopupController
{
	public static void Show(string source, Dictionary<string, object> parameters, Action onComplete)
	{
		Open<OneTimePromotionController>(source, parameters, onComplete);
	}
}
