using System;
using System.IO;
using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void StartRegistersAppliesTheGameDataFiresTheStartRulesAndSendsTheReports()
	{
		Environment.SetEnvironmentVariable("QUAVILIX_DATA", Directory.CreateTempSubdirectory().FullName);
		Host.Reset();
		AndroidDevice.Reset();
		var server = new GameServer();
		server.Start();
		Environment.SetEnvironmentVariable("QUAVILIX_SERVER", server.Url);
		try
		{
			AppHelper app = new GameObject("App").AddComponent<AppHelper>();
			Assert.True(Host.RunUntil(() => app.Started));
			Assert.False(string.IsNullOrEmpty(UserData.GetValueStr("UserID")));
			Assert.True(File.Exists(GameDataHelper.DownloadedGameDataFilePath));
			Assert.True(File.Exists(LevelOperator.ActiveLevelDirectory + "level_1.json"));
			Assert.Equal(10, SettingsData.GetDefaultInt("gems_for_invite", 0));
			Assert.True(Singleton<OffersManager>.Instance.ShowOfferWallButtonOnMap);
			Assert.True(Host.RunUntil(() => server.Tracked.Count > 0 && !PlayerPrefs.GetString("M:Log:Reports", "").Contains("action_fire")));
		}
		finally
		{
			server.Stop();
		}
	}
}
