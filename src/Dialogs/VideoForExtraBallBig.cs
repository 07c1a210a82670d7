public class VideoForExtraBallBig : PopupController
{
	public static void ShowExtraBallButton()
	{
		Open<VideoForExtraBallBig>(null, null, null);
	}
}
