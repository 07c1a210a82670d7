using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using UnityEngine;
using Xunit;

// The engine stand-in is one process-wide scene: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test runs on a fresh device (data folder, scene, Android side; a time zone that is not UTC) against its own game server stand-in on loopback.
public class GameTest : IDisposable
{
	protected readonly GameServer server = new GameServer();

	public GameTest()
	{
		Environment.SetEnvironmentVariable("QUAVILIX_DATA", Directory.CreateTempSubdirectory().FullName);
		Environment.SetEnvironmentVariable("TZ", "Asia/Kolkata");
		TimeZoneInfo.ClearCachedData();
		Host.Reset();
		AndroidDevice.Reset();
		server.Start();
		Environment.SetEnvironmentVariable("QUAVILIX_SERVER", server.Url);
	}

	// The host's part of coming back from the sign-in page the game opened: its redirect (or launchUri) is the launch URI.
	protected void ComeBack(string launchUri = null)
	{
		var page = new Uri(AndroidDevice.OpenedURLs.Last());
		var http = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false });
		AndroidDevice.LaunchURI = launchUri ?? http.GetAsync(server.Url + page.PathAndQuery).Result.Headers.Location.OriginalString;
		GameObject.Find("LanmezaBehaviour").SendMessage("OnApplicationPause", false);
	}

	// the level's social ball button, as the scene holds it
	protected static SocialBallButton MakeSocialBallButton()
	{
		var go = new GameObject("SocialBallButton");
		go.SetActive(false);
		var button = go.AddComponent<SocialBallButton>();
		button.btn = go.AddComponent<MAButton>();
		button.askFriendsText = new GameObject("text");
		button.playerIcon = new GameObject("icon").AddComponent<SpriteRenderer>();
		var badge = new GameObject("badge");
		badge.AddComponent<Animator>();
		button.PowerUpImage = badge.AddComponent<BadgeAnimationController>();
		button.PowerUpImage.label = badge.AddComponent<tk2dTextMesh>();
		var prefab = new GameObject("FakeBall"); // a prefab: under an inactive parent
		prefab.transform.SetParent(new GameObject("prefabs").transform);
		prefab.transform.parent.gameObject.SetActive(false);
		button.FakeBall = prefab.AddComponent<FakeBallAnimation>();
		go.SetActive(true);
		return button;
	}

	// the friends' messages waiting on the server: object, type and receiver of each, in order
	protected string Messages()
	{
		lock (server)
			return string.Join(",", server.Messages.Select(m => m["obj"] + " " + m["type"] + " " + m["receiver"]).Order());
	}

	public void Dispose()
	{
		server.Stop();
	}
}
