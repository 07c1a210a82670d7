using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class MapTests : GameTest
{
	// a map of `count` parts; Loaded() shows which parts have their image ("1") or not ("0")
	static GameObject[] MakeMap(int count, out Map map, out Func<string> loaded)
	{
		map = new GameObject("Map").AddComponent<Map>();
		map.ScrollVelocity = 3;
		var parts = Enumerable.Range(0, count).Select(i => new GameObject("part" + i)).ToArray();
		foreach (var part in parts)
			part.AddComponent<SpriteRenderer>().gameObject.AddComponent<PngToTexture>();
		map.gameObject.SetActive(false);
		map.gameObject.AddComponent<MapPartsController>().mapParts = parts.Select(p => p.AddComponent<VisibilityNotifier>()).ToArray();
		map.gameObject.SetActive(true);
		Host.Step();
		loaded = () => string.Concat(parts.Select(p => p.GetComponent<SpriteRenderer>().sprite ? "1" : "0"));
		return parts;
	}

	[Fact]
	public void MapPartsLoadAroundWhatIsInSight()
	{
		Environment.SetEnvironmentVariable("QUAVILIX_MEMORY_MB", "512");
		var parts = MakeMap(6, out Map map, out Func<string> loaded);
		Environment.SetEnvironmentVariable("QUAVILIX_MEMORY_MB", null);
		parts[2].SendMessage("OnBecameVisible");
		Assert.Equal(("011100", true, 0f), (loaded(), UIUtils.IsLoading, map.ScrollVelocity));
		Host.Step();
		Assert.Equal("001100", loaded());
		Host.RunFrames(5);
		Assert.Equal(("001111", false), (loaded(), UIUtils.IsLoading));
		Assert.Equal(1, parts[2].GetComponent<SpriteRenderer>().sprite.texture.width);

		parts[5].SendMessage("OnBecameVisible");
		parts[2].SendMessage("OnBecameInvisible");
		parts[0].SendMessage("OnBecameVisible");
		Host.RunFrames(6);
		Assert.Equal("111101", loaded());
		parts[5].SendMessage("OnBecameInvisible");
		Assert.Equal("111100", loaded());
		map.gameObject.SendMessage("OnApplicationPause", true);
		Assert.Equal("100000", loaded());

		MakeMap(6, out map, out loaded)[0].SendMessage("OnBecameVisible");
		Host.RunFrames(6);
		Assert.Equal("111111", loaded());
	}

	[Fact]
	public void SendLivesOpensThePopupOnceLoggedIn()
	{
		SocialManager.Instance.Init();
		var go = new GameObject("SendLives");
		go.SetActive(false);
		go.AddComponent<MAButton>();
		go.AddComponent<MapSendLivesController>();
		go.SetActive(true);
		Func<PopupController> popup = UnityEngine.Object.FindObjectOfType<PopupController>;
		// the button opens the login dialog; its login comes back from the sign-in page with `launchUri` (null: the page's redirect)
		void LogIn(string launchUri)
		{
			go.SendMessage("OnMouseUpAsButton");
			var login = Assert.IsType<FacebookLoginController>(popup());
			login.Login();
			Assert.True(Host.RunUntil(() => AndroidDevice.OpenedURLs.Count > 0));
			ComeBack(launchUri);
			AndroidDevice.OpenedURLs.Clear();
			Assert.True(Host.RunUntil(() => !login));
		}
		LogIn("quavilix://login?error=access_denied");
		Host.RunFrames(10);
		Assert.Null(popup());
		LogIn(null);
		Assert.True(UIUtils.IsLoading);
		Assert.True(Host.RunUntil(() => !UIUtils.IsLoading));
		Assert.Equal(InboxPopup.MessageWindowType.SendLives, Assert.IsType<FacebookRequestsController>(popup()).Parameters["type"]);
		popup().Close();
		ScoresDataHelper.Instance.UpdateScoresFromData(new FriendsScoresData("{\"data\":{\"friends\":[]}}"));
		Assert.Null(popup());

		go.SendMessage("OnMouseUpAsButton");
		Assert.Equal("map", Assert.IsType<FacebookRequestsController>(popup()).Source);
		popup().Close();
		Assert.Contains("map_sendlives_clicked", PlayerPrefs.GetString("M:Log:Reports"));
	}
}
