// Stand-in for the video-ad network's plugin: there is no ad network here, so no video is ever available.
public class VideoAds : UnityEngine.MonoBehaviour, IVideoAds
{
	public bool IsVideoAvailable
	{
		get { return false; }
	}
}
