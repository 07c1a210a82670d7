using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

/// The game data file: profile, settings, live-ops rules, products and level files.
public class GameDataHelper
{
	public string Profile;
	public Dictionary<string, object> Settings = new Dictionary<string, object> ();
	public List<ActionManagerRule> Rules = new List<ActionManagerRule> ();
	public Dictionary<string, QuavilixInGameProduct> Products = new Dictionary<string, QuavilixInGameProduct> ();
	public Dictionary<string, IAPScreenProduct> ScreenProducts = new Dictionary<string, IAPScreenProduct> ();
	public List<LevelFileData> Levels = new List<LevelFileData> ();

	public static string DownloadedGameDataFilePath { get { return Path.Combine (UnityEngine.Application.persistentDataPath, "game_data.json"); } }

	/// The saved game data, or null.
	public static GameDataHelper Load ()
	{
		return File.Exists (DownloadedGameDataFilePath) ? JsonConvert.DeserializeObject<GameDataHelper> (File.ReadAllText (DownloadedGameDataFilePath)) : null;
	}

	/// Puts the settings, rules and products in use; a newly downloaded one also dates the profile update.
	public void ApplyGameData (bool isNewData)
	{
		SettingsData.Settings = Settings;
		ActionManager.Instance.SetRules (Rules);
		Singleton<QuavilixBillingManager>.Instance.IAPInGameProducts = Products;
		Singleton<QuavilixBillingManager>.Instance.IAPScreenProducts = ScreenProducts;
		if (isNewData)
			UserData.SetValue ("ProfileUpdateDate", DateTime.UtcNow.ToString (AnalyticsManager.DateFormat), true);
	}
}
