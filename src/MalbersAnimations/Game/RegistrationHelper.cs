using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

/// Reads the server's login answer and a downloaded game data file.
public class RegistrationHelper
{
	public bool ShouldDownloadGameData { get; private set; }
	public string NewProfileName { get; private set; }
	public List<LevelFileData> DownloadList { get; private set; }
	public GameDataHelper GameData { get; private set; }

	public void ParseRegistration (bool shouldUpdateGameData, string json)
	{
		JToken data = JObject.Parse (json) ["data"];
		UserData.SetValue ("UserID", (string)data ["user_id"], true);
		NewProfileName = (string)data ["profile"];
		ShouldDownloadGameData = shouldUpdateGameData && ((bool)data ["update_game_data"] || !File.Exists (GameDataHelper.DownloadedGameDataFilePath));
	}

	/// Builds the game data and the list of level files whose version differs from the previous game data.
	public bool ParseGameData (GameDataHelper previous, string json)
	{
		try {
			GameData = JsonConvert.DeserializeObject<GameDataHelper> (json);
		} catch (Exception e) {
			UnityEngine.Debug.Log ("ParseGameData ERROR: " + e.Message);
			return false;
		}
		if (GameData == null)
			return false;
		DownloadList = GameData.Levels.Where (l => previous == null || !previous.Levels.Any (p => p.FileName == l.FileName && p.Version == l.Version)).ToList ();
		return true;
	}
}

public class LevelFileData
{
	public string URL;
	public string FileName;
	public int Version;
}

public static class LevelOperator
{
	public static string LevelCacheDirectory { get { return Path.Combine (UnityEngine.Application.persistentDataPath, "LevelCache") + Path.DirectorySeparatorChar; } }

	public static string ActiveLevelDirectory { get { return Path.Combine (UnityEngine.Application.persistentDataPath, "Levels") + Path.DirectorySeparatorChar; } }
}
