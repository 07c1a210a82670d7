/// <summary>
/// The kinds of window the friends' requests popup shows.
/// </summary>
public static class InboxPopup
{
	public enum MessageWindowType { SendLives, RequestLives, InviteFriends, Inbox, RequestBalls }
}
