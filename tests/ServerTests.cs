using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class ServerTests : GameTest
{
	static QuavilixClient Client { get { return QuavilixClient.Instance; } }

	static (bool ok, string json) Wait (Action<QuavilixClient.RequestDelegate> call)
	{
		bool? ok = null;
		string json = null;
		call ((s, j) => { ok = s; json = j; });
		Assert.True (Host.RunUntil (() => ok != null));
		return (ok.Value, json);
	}

	static string Login ()
	{
		Assert.True (Wait (cb => Client.Register (false, null, cb)).ok);
		return UserData.GetValueStr ("UserID");
	}

	static JToken Data (string json)
	{
		return JObject.Parse (json) ["data"];
	}

	static bool? ScoresUpdate (Action call)
	{
		bool? updated = null;
		Action<bool> onUpdate = ok => updated = ok;
		ScoresDataHelper.OnScoresUpdate += onUpdate;
		call ();
		Host.RunUntil (() => updated != null);
		ScoresDataHelper.OnScoresUpdate -= onUpdate;
		return updated;
	}

	static QuavilixInGameProduct Product (int gems, int freeGems)
	{
		return new QuavilixInGameProduct { Name = "Gems", Rewards = {
				new QuavilixInGameProduct.Reward { type = QuavilixInGameProduct.RewardType.Gems, amonut = gems },
				new QuavilixInGameProduct.Reward { type = QuavilixInGameProduct.RewardType.FreeGems, amonut = freeGems } } };
	}

	[Fact]
	public void RegisterDownloadsAndAppliesGameDataThenOnlyWhatIsNew ()
	{
		server.GameData ["settings"] ["welcome_gems"] = 30;
		Assert.True (Wait (cb => Client.Register (true, GameDataHelper.Load (), cb)).ok);
		Assert.NotEmpty (UserData.GetValueStr ("UserID"));
		string level1 = LevelOperator.ActiveLevelDirectory + "level_1.json", before = File.ReadAllText (level1);
		Assert.Equal (server.Files ["/data/quavilix-wonderland/levels/level_1.json"], before);
		Assert.True (File.Exists (LevelOperator.ActiveLevelDirectory + "level_2.json"));
		Assert.Equal ("default", GameDataHelper.Load ().Profile);
		Assert.Equal (30, SettingsData.GetDefaultInt ("welcome_gems", 0));

		int asked = server.Requests.Count;
		Assert.True (Wait (cb => Client.Register (true, GameDataHelper.Load (), cb)).ok);
		Assert.DoesNotContain (server.Requests.Skip (asked), p => p.StartsWith ("/data/"));

		server.GameData ["levels"] [0] ["version"] = 2;
		server.FailPaths.Add ("/data/quavilix-wonderland/levels/level_1.json");
		asked = server.Requests.Count;
		Assert.False (Wait (cb => Client.Register (true, GameDataHelper.Load (), cb)).ok);
		Assert.DoesNotContain ("/data/quavilix-wonderland/levels/level_2.json", server.Requests.Skip (asked));
		Assert.Equal (before, File.ReadAllText (level1));
		Assert.Equal (1, GameDataHelper.Load ().Levels [0].Version);
	}

	[Fact]
	public void ScoresAreSentAndFriendsScoresRead ()
	{
		UserData.SetValue ("player_scores", "{\"3\":1500}", true);
		ScoresDataHelper.Instance.DataModified = true;
		Client.UpdatePlayerScores ();
		Assert.True (Host.RunUntil (() => !ScoresDataHelper.Instance.DataModified));
		string me = UserData.GetValueStr ("UserID");
		Assert.Equal (1500, (int)server.Users.Single (u => u.Id == me).Scores ["3"]);

		server.MakeFriends (me, server.AddUser ("friend-phone", "{\"3\":900}"));
		Assert.True (ScoresUpdate (() => Client.GetFriendsData ()));
		Assert.Equal (900, ScoresDataHelper.Instance.FriendsScores.Values.Single () ["3"]);
		Assert.Equal (1, UserData.GetValueInt ("fb_friends_num", 0));
	}

	[Fact]
	public void OfferWallAwardsAreConsumedAndShown ()
	{
		string me = Login ();
		QuavilixBillingManager.Instance.IAPInGameProducts ["gems_100"] = Product (100, 0);
		server.AddAward (me, UserData.DeviceID, "tapjoy", 50);
		server.AddAward (me, "another-phone", "tapjoy", 70);
		server.AddAward (me, UserData.DeviceID, "facebook_payment", 0, "gems_100", "completed");
		server.AddAward (me, UserData.DeviceID, "facebook_payment", 0, "gems_100", "failed");
		Client.GetAwards ();
		Assert.True (Host.RunUntil (() => Object.FindObjectOfType<ReceivedGemsController> () != null));
		Assert.Equal (150, Object.FindObjectOfType<ReceivedGemsController> ().Gems);
		Assert.Equal (50, OffersManager.Instance.GetPendingGems ());
		Assert.Equal (150, UserData.Instance.Gems);
		Assert.Equal ("Purchase Failed", AndroidDevice.Dialogs.Single ().Title);
		Assert.Equal (3, server.Awards.Count (a => (string)a ["consumed"] == "true"));
	}

	[Fact]
	public void ReceiptIsPostedForTheUser ()
	{
		Assert.True (Wait (cb => Client.VerifyReceipt ("gems_100", "sig", "receipt-1", cb, new Dictionary<string, string> { { "Purchase[price]", "0.99" } })).ok);
		JObject purchase = server.Purchases.Single ();
		Assert.Equal (UserData.GetValueStr ("UserID"), (string)purchase ["user"]);
		Assert.Equal ("receipt-1", (string)purchase ["Purchase[receipt]"]);
		Assert.Equal ("0.99", (string)purchase ["Purchase[price]"]);

		UserData.RemoveKey ("UserID");
		server.FailPaths.Add ("/api/v1/users/login");
		Assert.False (Wait (cb => Client.VerifyReceipt ("gems_100", null, "receipt-2", cb, null)).ok);
		Assert.Single (server.Purchases);
	}

	[Fact]
	public void TimedEventsAreReadFromTheAnswer ()
	{
		Login ();
		var got = new List<(bool ok, double first, double now, bool complete)> ();
		QuavilixClient.TimeDelegate record = (ok, first, now, complete) => got.Add ((ok, first, now, complete));
		Client.GetServerTime ("chest", record);
		Assert.True (Host.RunUntil (() => got.Count == 1));
		Client.CompleteTimedEvent ("chest", record);
		Assert.True (Host.RunUntil (() => got.Count == 2));
		Assert.True (got [0].ok && got [0].first > 0 && got [0].now >= got [0].first && !got [0].complete && got [1].complete);
		Assert.InRange (double.Parse (Client.GetServerTime ()) - DateTimeOffset.UtcNow.ToUnixTimeSeconds (), -5, 5);
	}

	[Fact]
	public void UserDataComesBack ()
	{
		Login ();
		Assert.True (Wait (cb => Client.SendUserData ("{\"level\":7}", cb)).ok);
		Assert.Equal ("{\"level\":7}", (string)Data (Wait (cb => Client.GetUserData (cb)).json));
	}

	[Fact]
	public void InviteUrlAndCampaignGems ()
	{
		Login ();
		Assert.StartsWith (server.Url, (string)Data (Wait (cb => Client.GetInviteUrl (UserData.DeviceID, 5, cb)).json) ["url"]);
		server.AddCampaign ("spring", 25);
		Assert.Equal (25, (int)Data (Wait (cb => Client.CheckForCampaignGems ("spring", cb)).json) ["gems"]);
	}

	[Fact]
	public void MALogKeepsReportsUntilSentInOneRequestAndDropsPast100 ()
	{
		MALog.Instance.Init ();
		MALog.Track ("ev_start", "{}");
		MALog.Flush ();
		Assert.True (Host.RunUntil (() => PlayerPrefs.GetString ("M:Log:Reports", "") == "{}"));
		server.Tracked.Clear ();

		MALog.Track ("ev_kept", "{\"a\":1}");
		var time = DateTimeOffset.Parse ((string)JObject.Parse (PlayerPrefs.GetString ("M:Log:Reports", "")).First.First ["TimeString"]);
		Assert.InRange ((DateTimeOffset.Now - time).TotalSeconds, -5, 5);
		MALog.Flush ();
		Host.Step (); // the scene unloads while a send is in flight
		Host.Reset ();
		Assert.Contains ("ev_kept", PlayerPrefs.GetString ("M:Log:Reports", ""));
		server.FailPaths.Add ("/app/track");
		MALog.Instance.Init ();
		MALog.Flush ();
		Assert.True (Host.RunUntil (() => server.Requests.Contains ("/app/track")));
		server.FailPaths.Clear ();
		for (int i = 0; i < 120; i++)
			MALog.Track ("ev_" + i, "{}");
		Assert.Equal (100, JObject.Parse (PlayerPrefs.GetString ("M:Log:Reports", "")).Count);
		MALog.Flush ();
		Assert.True (Host.RunUntil (() => PlayerPrefs.GetString ("M:Log:Reports", "") == "{}"));
		string[] sent = server.Tracked.Last ().Split ('\n');
		Assert.Equal (100, sent.Length);
		Assert.Contains (sent, r => r.Contains ("\"event\":\"ev_kept\",\"msg\":{\"a\":1}"));
		Assert.DoesNotContain (sent, r => r.Contains ("\"ev_119\""));
	}

	[Fact]
	public void ReportErrorFollowsTheLogLevel ()
	{
		SettingsData.Settings = new Dictionary<string, object> { { "minimal_log_level", "Error" } };
		MALog.Instance.SetLogLevel ();
		MALog.ReportError ("just a warning", "trace", LogType.Warning);
		MALog.ReportError ("broken", "trace", LogType.Error);
		Assert.True (Host.RunUntil (() => server.ClientErrors.Count > 0));
		SettingsData.Settings = new Dictionary<string, object> ();
		MALog.Instance.SetLogLevel ();
		Assert.Contains ("broken", AndroidDevice.BugReports.Single ());
		Assert.Equal ("brokentrace", server.ClientErrors.Single ());
	}

	[Fact]
	public void LimitedTimeOffer ()
	{
		QuavilixBillingManager.Instance.IAPInGameProducts ["gems_100"] = Product (100, 20);
		bool done = false;
		OffersManager.Instance.SetLimitedTimeOffer ("rule", new Dictionary<string, object> { { "productCode", "gems_100" }, { "screenTitle", "Hurry" },
			{ "minutesToEnd", "10" }, { "discount", "30" }, { "openPopup", "true" } }, () => done = true);
		Assert.Equal ("120", OffersManager.Instance.LimitedOfferGemsAmountTotal);
		Assert.NotNull (Object.FindObjectOfType<LimitedTimePromotionButtonController> ());
		Object.FindObjectOfType<LimitedTimePromotionController> ().Close ();
		Assert.True (done);

		Host.Reset ();
		OffersManager offers = OffersManager.Instance;
		Assert.Equal (("gems_100", "Hurry", "100", "30"), (offers.LimitedOfferProductCode, offers.LimitedOfferScreenTitle, offers.LimitedOfferGemsAmount, offers.LimitedOfferDiscount));
		Assert.InRange (offers.TimeUntilLimitedOfferEnd ().TotalMinutes, 9.9, 10);
		Assert.Equal ("09:59", offers.TimeUntilLimitedOfferEndAsText ());
		Assert.False (offers.IsCurrentLimitedTimeOfferEnded ());
		offers.SetLimitedTimeOffer ("rule", new Dictionary<string, object> (), null);
		Assert.InRange (offers.TimeUntilLimitedOfferEnd ().TotalHours, 23.9, 24);
		offers.SetLimitedTimeOffer ("rule", new Dictionary<string, object> { { "minutesToEnd", "0" } }, null);
		Assert.True (offers.IsCurrentLimitedTimeOfferEnded ());
	}

	[Fact]
	public void CallsWithoutUserOrWithRefusedAnswers ()
	{
		Client.GetAwards ();
		Client.GetServerTime ("chest", (ok, first, now, complete) => { });
		Client.UpdateFBToken ("token", (ok, json) => { });
		Assert.False (Host.RunUntil (() => server.Requests.Count > 0, 0.3f));

		string me = Login ();
		server.FailPaths.Add ("/api/v1/users/" + me + "/friends");
		Assert.False (ScoresUpdate (() => Client.GetFriendsData ()));
		server.FailPaths.Add ("/api/v1/users/" + me + "/timed_event");
		bool? timed = null;
		Client.GetServerTime ("chest", (ok, first, now, complete) => timed = ok);
		Assert.True (Host.RunUntil (() => timed != null));
		Assert.False (timed);
	}
}
