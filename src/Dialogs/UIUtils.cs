/// <summary>
/// The loading overlay shown over the screens.
/// </summary>
public static class UIUtils
{
	public static bool IsLoading { get; private set; }

	public static void ShowLoading()
	{
		IsLoading = true;
	}

	public static void HideLoading()
	{
		IsLoading = false;
	}
}
