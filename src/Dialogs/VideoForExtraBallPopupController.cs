using System;

public class VideoForExtraBallPopupController : PopupController
{
	public static void ShowExtraBallPopup(Action onComplete)
	{
		Open<VideoForExtraBallPopupController>(null, null, onComplete);
	}
}
