using System;
using System.Collections.Generic;

/// <summary>
/// Popup telling the player a Google Play quest is complete.
/// </summary>
public class QuestCompleteController : PopupController
{
	public static void Show(string questName, Action onComplete)
	{
		Open<QuestCompleteController>("quest_complete", new Dictionary<string, object> { { "quest_name", questName } }, onComplete);
	}
}
