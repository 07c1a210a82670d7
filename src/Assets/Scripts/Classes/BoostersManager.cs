using System.Collections.Generic;
using System.Linq;

/// <summary>
/// The boosters and the level that unlocks each.
/// </summary>
public class BoostersManager : Singleton<BoostersManager>
{
	static readonly Dictionary<string, int> unlockLevels = new Dictionary<string, int>
	{
		{ "ThreeBallsBooster", 5 },
		{ "GhostBooster", 10 },
		{ "LaserBooster", 15 },
		{ "BigBallBooster", 20 },
	};

	public int UnlockedBoostersCount
	{
		get { return GetAllBoostersForLevel(GameManager.Instance.LastLevel).Count(); }
	}

	public IEnumerable<string> GetAllBoostersForLevel(int level)
	{
		return unlockLevels.Where(b => b.Value <= level).Select(b => b.Key);
	}
}
