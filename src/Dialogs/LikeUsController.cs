using System;

public class LikeUsController : PopupController
{
	public static void Show(string source, Action onComplete)
	{
		Open<LikeUsController>(source, null, onComplete);
	}

	public void Like()
	{
		UserData.SetValue("like_us_clicked", 1, true);
		Close();
	}
}
