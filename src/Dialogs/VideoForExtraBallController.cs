public class VideoForExtraBallController : PopupController
{
	public static void ShowExtraBallButton()
	{
		Open<VideoForExtraBallController>(null, null, null);
	}
}
