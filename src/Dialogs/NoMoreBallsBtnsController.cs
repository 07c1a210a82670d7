using UnityEngine;

/// <summary>
/// Buttons of the no-more-balls popup: how many times to offer a video and the login.
/// </summary>
public class NoMoreBallsBtnsController : MonoBehaviour
{
	public static int ShowWatchVideoNoBallsCount { get; set; }
	public static int ShowFacebookLoginNoBallsCount { get; set; }
}
