/// <summary>
/// The level-failed popup.
/// </summary>
public class LevelFailedController : PopupController
{
	public static void ShowPopUp()
	{
		Open<LevelFailedController>("level_failed", null, null);
	}
}
