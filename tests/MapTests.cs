using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using UnityEngine;
using Xunit;

public class MapTests : IDisposable
{
	readonly GameServer server = new GameServer();

	public MapTests()
	{
		Environment.SetEnvironmentVariable("QUAVILIX_DATA", Directory.CreateTempSubdirectory().FullName);
		Host.Reset();
		AndroidDevice.Reset();
		server.Start();
		Environment.SetEnvironmentVariable("QUAVILIX_SERVER", server.Url);
	}

	public void Dispose()
	{
		server.Stop();
		Environment.SetEnvironmentVariable("QUAVILIX_MEMORY_MB", null);
	}

	static VisibilityNotifier[] MakeMap(int count, out Map map)
	{
		map = new GameObject("Map").AddComponent<Map>();
		map.ScrollVelocity = 3;
		var parts = new VisibilityNotifier[count];
		for (int i = 0; i < count; i++)
		{
			var go = new GameObject("part" + i);
			go.AddComponent<SpriteRenderer>();
			go.AddComponent<PngToTexture>();
			parts[i] = go.AddComponent<VisibilityNotifier>();
		}
		map.gameObject.SetActive(false);
		map.gameObject.AddComponent<MapPartsController>().mapParts = parts;
		map.gameObject.SetActive(true);
		Host.Step();
		return parts;
	}

	static string Loaded(VisibilityNotifier[] parts)
	{
		return string.Concat(parts.Select(p => p.GetComponent<SpriteRenderer>().sprite ? "1" : "0"));
	}

	[Fact]
	public void MapPartsLoadAroundWhatIsInSight()
	{
		Environment.SetEnvironmentVariable("QUAVILIX_MEMORY_MB", "512");
		Map map;
		var parts = MakeMap(6, out map);
		parts[2].gameObject.SendMessage("OnBecameVisible");
		Assert.Equal("011100", Loaded(parts));
		Assert.Equal((true, 0f), (UIUtils.IsLoading, map.ScrollVelocity));
		Host.Step();
		Assert.Equal("001100", Loaded(parts));
		Host.RunFrames(5);
		Assert.Equal(("001111", false), (Loaded(parts), UIUtils.IsLoading));
		Assert.Equal(1, parts[2].GetComponent<SpriteRenderer>().sprite.texture.width);

		parts[5].gameObject.SendMessage("OnBecameVisible");
		parts[2].gameObject.SendMessage("OnBecameInvisible");
		parts[0].gameObject.SendMessage("OnBecameVisible");
		Host.RunFrames(6);
		Assert.Equal("111101", Loaded(parts));
		parts[5].gameObject.SendMessage("OnBecameInvisible");
		Assert.Equal("111100", Loaded(parts));
		map.gameObject.SendMessage("OnApplicationPause", true);
		Assert.Equal("100000", Loaded(parts));

		Environment.SetEnvironmentVariable("QUAVILIX_MEMORY_MB", null);
		parts = MakeMap(6, out map);
		parts[0].gameObject.SendMessage("OnBecameVisible");
		Host.RunFrames(6);
		Assert.Equal("111111", Loaded(parts));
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

		void LogIn(string launchUri)
		{
			int opened = AndroidDevice.OpenedURLs.Count;
			go.SendMessage("OnMouseUpAsButton");
			var login = Assert.IsType<FacebookLoginController>(popup());
			login.Login();
			Assert.True(Host.RunUntil(() => AndroidDevice.OpenedURLs.Count > opened));
			var page = new Uri(AndroidDevice.OpenedURLs.Last());
			var http = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false });
			AndroidDevice.LaunchURI = launchUri ?? http.GetAsync(server.Url + page.PathAndQuery).Result.Headers.Location.OriginalString;
			GameObject.Find("LanmezaBehaviour").SendMessage("OnApplicationPause", false);
			Assert.True(Host.RunUntil(() => !login));
		}
		LogIn("quavilix://login?error=access_denied");
		Host.RunFrames(10);
		Assert.Null(popup());
		LogIn(null);
		Assert.True(UIUtils.IsLoading);
		Assert.True(Host.RunUntil(() => !UIUtils.IsLoading));
		var sendLives = Assert.IsType<FacebookRequestsController>(popup());
		Assert.Equal(InboxPopup.MessageWindowType.SendLives, sendLives.Parameters["type"]);
		sendLives.Close();

		go.SendMessage("OnMouseUpAsButton");
		Assert.Equal("map", Assert.IsType<FacebookRequestsController>(popup()).Source);
		popup().Close();
		Assert.Contains("map_sendlives_clicked", PlayerPrefs.GetString("M:Log:Reports"));
	}
}
