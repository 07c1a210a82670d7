// The host's part, as Unity plays it: the first scene's start object, then frames until the start has finished.
using System;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;

public static class Program
{
	public static int Main()
	{
		AppHelper app = new GameObject("App").AddComponent<AppHelper>();
		if (!Host.RunUntil(() => app.Started, 60f))
		{
			Console.WriteLine("the start did not finish");
			return 1;
		}
		JProperty[] stored = StoredReports();
		int rulesFired = stored.Count(r => (string)r.Value["EventName"] == "action_fire");
		Func<int> sent = () => stored.Count(r => !StoredReports().Any(left => left.Name == r.Name));
		Host.RunUntil(() => sent() == stored.Length, 10f);

		GameDataHelper gameData = GameDataHelper.Load();
		Console.WriteLine("user id: " + UserData.GetValueStr("UserID", "(none)"));
		Console.WriteLine("game data profile: " + (gameData != null ? gameData.Profile : "(none)"));
		Console.WriteLine("settings: " + (gameData != null ? gameData.Settings.Count : 0));
		Console.WriteLine("rules fired: " + rulesFired);
		Console.WriteLine("pending gems: " + Singleton<OffersManager>.Instance.GetPendingGems());
		Console.WriteLine("log reports sent: " + sent() + " of " + stored.Length);
		return 0;
	}

	// MALog's reports waiting on the device
	static JProperty[] StoredReports()
	{
		string json = PlayerPrefs.GetString("M:Log:Reports", "");
		return json.Length == 0 ? new JProperty[0] : JObject.Parse(json).Properties().ToArray();
	}
}
