public interface IVideoAds
{
	bool IsVideoAvailable { get; }
}
