using System;

/// Popup of the current limited-time offer (OffersManager holds its product, title and end).
public class LimitedTimePromotionController : PopupController
{
	public static void ShowPopUp(string source, Action onComplete)
	{
		Open<LimitedTimePromotionController>(source, null, onComplete);
	}
}
