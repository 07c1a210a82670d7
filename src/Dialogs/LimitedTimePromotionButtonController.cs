/// The map's button of the limited-time offer.
public class LimitedTimePromotionButtonController : PopupController
{
	public static void EnableButton()
	{
		if (FindObjectOfType<LimitedTimePromotionButtonController>() == null)
			Open<LimitedTimePromotionButtonController>("limited_offer", null, null);
	}
}
