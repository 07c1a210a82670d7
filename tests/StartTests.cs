using System.IO;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
	[Fact]
	public void StartRegistersAppliesTheGameDataFiresTheStartRulesAndSendsTheReports()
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

	[Fact]
	public void ARuleThatCannotBeEvaluatedIsSkipped()
	{
		server.GameData["rules"] = JArray.Parse(@"[{'event':'app_start','conditions':[{'descriptor':'UserData.Gems','operator':'>=','value':'three'}],
			'action':'popup','parameters':{'popupName':'rate_us'}},{'event':'app_start','action':'popup','parameters':{'popupName':'like_us'}}]");
		AppHelper app = new GameObject("App").AddComponent<AppHelper>();
		Assert.True(Host.RunUntil(() => app.Started));
		Assert.IsType<LikeUsController>(Assert.Single(Object.FindObjectsOfType<PopupController>())).Close();
	}
}
