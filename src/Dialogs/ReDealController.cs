using System;
using System.Collections.Generic;

public class ReDealController : PopupController
{
	public static void Show(string source, Dictionary<string, object> parameters, Action onComplete)
	{
		Open<ReDealController>(source, parameters, onComplete);
	}
}
