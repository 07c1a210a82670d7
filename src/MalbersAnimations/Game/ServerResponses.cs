/// <summary>
/// Answers of the game's server, as QuavilixClient reads them.
/// </summary>
public enum FBVerificationStatus { completed, failed }

public class AwardData
{
	public string id;
	public string consumed;
	public string device;
	public string source;
	public string product;
	public FBVerificationStatus? status;
	public int amount;
}

public class AwardResponse
{
	public AwardData[] data;
}

public class ServerTimeResponse
{
	public class ServerTimeData
	{
		public double first;
		public double now;
		public bool complete;
	}

	public int code;
	public ServerTimeData data;
}
