using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class RulesTests : IDisposable
{
	readonly GameServer server = new GameServer();
	readonly ActionManagerRule rule = new ActionManagerRule { name = "r1" };

	public RulesTests()
	{
		Environment.SetEnvironmentVariable("QUAVILIX_DATA", Directory.CreateTempSubdirectory().FullName);
		Host.Reset();
		AndroidDevice.Reset();
		server.Start();
		Environment.SetEnvironmentVariable("QUAVILIX_SERVER", server.Url);
		SocialManager.Instance.Init();
	}

	public void Dispose() { server.Stop(); }

	static Dictionary<string, object> P(params object[] kv)
	{
		var d = new Dictionary<string, object>();
		for (int i = 0; i < kv.Length; i += 2)
			d[(string)kv[i]] = kv[i + 1];
		return d;
	}

	static bool Eval(string condition, Dictionary<string, object> context)
	{
		string[] c = condition.Split(' ');
		return new RuleCondition { descriptor = c[0], @operator = c[1], value = c[2] }.Evaluate(context);
	}

	// runs an action: `opens` is then open (or nothing), onComplete waits for its close or not
	static void Runs(Action<Action> run, Type opens, bool waits = true)
	{
		bool done = false;
		run(() => done = true);
		var popup = UnityEngine.Object.FindObjectOfType<PopupController>();
		Assert.Equal(opens, popup ? popup.GetType() : null);
		Assert.Equal(!waits, done);
		if (popup)
			popup.Close();
		Assert.True(done);
	}

	// MALog sends its stored reports to the server, which answers 200: they are dropped
	void SendLog(string expected)
	{
		MALog.Instance.Init();
		MALog.Flush();
		Assert.True(Host.RunUntil(() => server.Tracked.Exists(t => t.Contains(expected)) && !PlayerPrefs.GetString("M:Log:Reports").Contains("EventName")));
	}

	[Fact]
	public void ConditionsCompareContextSingletonsAndUserData()
	{
		var context = P("n", 5, "f", 1.5f, "s", "abc", "b", true, "one", 1);
		UserData.SetValue("str", "abc", true);
		UserData.SetValue("lives", 3, true);
		UserData.SetValue("vip", true, true);
		PlayerPrefs.SetFloat("speed", 2.5f);
		UserData.SetValue("LastLevel", 12, true);
		foreach (string c in new[] { "Context.n = 5", "Context.n != 4", "Context.n > 4", "Context.n < 6", "Context.n >= 5", "Context.n <= 5",
			"Context.f > 1.2", "Context.s = abc", "Context.b = true", "Context.one = true", "Context.none = ",
			"str = abc", "lives >= 3", "vip = true", "speed < 3", "unknown = 0", "UserData.FirstName = ", "GameManager.LastLevel = 12",
			"BoostersManager.UnlockedBoostersCount = 2", "SocialManager.IsLoggedInVisual = false",
			"OffersManager.ShowOfferWallButtonOnMap = false", "VideoAds.IsVideoAvailable = false" })
			Assert.True(Eval(c, context), c);
		foreach (string c in new[] { "Context.n = 4", "Context.n > 5", "Context.n <= 4", "Context.n ~ 5", "str != abc", "BillingManager.Unknown = 0" })
			Assert.False(Eval(c, context), c);
	}

	[Fact]
	public void ABadValueIsReportedAndThrows()
	{
		Assert.Throws<FormatException>(() => Eval("Context.n > five", P("n", 5)));
		Assert.Contains("Context.n > five", Assert.Single(AndroidDevice.BugReports));
	}

	[Fact]
	public void AnEventRunsItsMatchingRulesOneAfterTheOther()
	{
		var registration = new RegistrationHelper();
		registration.ParseGameData(null, @"{'rules': [
			{'name': 'a', 'event': 'level_end', 'conditions': [{'descriptor': 'Context.level', 'operator': '>=', 'value': '3'}], 'action': 'popup', 'parameters': {'popupName': 'rate_us'}},
			{'name': 'b', 'event': 'level_end', 'conditions': [{'descriptor': 'Context.level', 'operator': '<', 'value': '3'}], 'action': 'popup', 'parameters': {'popupName': 'like_us'}},
			{'name': 'c', 'event': 'app_start', 'action': 'popup', 'parameters': {'popupName': 'like_us'}},
			{'name': 'd', 'event': 'level_end', 'action': 'custom_action', 'parameters': {'actionName': 'watch_video_ball_popup'}}]}");
		registration.GameData.ApplyGameData(false);

		ActionManager.Instance.FireEvent("level_end", P("level", 4));
		foreach (Type expected in new[] { typeof(RateUsController), typeof(VideoForExtraBallPopupController) })
		{
			var open = Assert.Single(UnityEngine.Object.FindObjectsOfType<PopupController>());
			Assert.IsType(expected, open);
			open.Close();
		}
		Assert.Empty(UnityEngine.Object.FindObjectsOfType<PopupController>());
	}

	[Fact]
	public void PopupReceiverOpensEachPopupUntilItCloses()
	{
		var popups = new Dictionary<string, Type> {
			{ "sendlives", typeof(FacebookRequestsController) }, { "requestlives", typeof(FacebookRequestsController) },
			{ "invitefriends", typeof(FacebookRequestsController) }, { "login", typeof(LoginRequestController) },
			{ "fb_login", typeof(FacebookLoginController) }, { "fb_login_ver2", typeof(FacebookLoginController) },
			{ "fb_login_ver3", typeof(FacebookLoginController) }, { "boostertip", typeof(BoostersPopupController) },
			{ "one_time_promotion", typeof(OneTimePromotionController) }, { "bundle_offer", typeof(BuyBoostersGemsController) },
			{ "limited_offer_popup", typeof(LimitedTimePromotionController) }, { "rate_us", typeof(RateUsController) },
			{ "like_us", typeof(LikeUsController) }, { "upsale_dialog", typeof(ReDealController) },
			{ "offerwall_gems", typeof(ReceivedGemsController) }, { "tmobile_dialog", typeof(TMobileDialogController) },
			{ "share_score", typeof(ShareDialogController) }, { "cleaner_dialog_share", typeof(CleanerDialogController) },
			{ "three_star_master", typeof(StarMasterDialogController) }, { "beat_friend_share", typeof(BeatYourFriendController) },
			{ "unlock_level_screen", typeof(WallUnlockController) }, { "allow_push_notifications_dialog", typeof(AllowPushNotificationsController) },
			{ "allow_push_notifications_dialog_native", typeof(AllowPushNotificationsNativeController) },
			{ "stuck_in_level_video", typeof(StuckInLevelDialogController) }, { "daily_bonus_screen", typeof(DailyBonusController) },
			{ "gem_machine_screen", typeof(GemMachineMapButton) },
		};
		foreach (var p in popups)
			Runs(done => new PopupEventReceiver().OnEvent(rule, P("popupName", p.Key, "boosterName", "LaserBooster"), done), p.Value);
		SendLog("\"key_popupName\":\"gem_machine_screen\"");

		Runs(done => new PopupEventReceiver().OnEvent(rule, P("popupName", "inbox"), done), null, false);
		Singleton<SocialRequestsManager>.Instance.Requests.Add(new SocialRequest("m1", RequestObject.Ball, new SocialRequestSender("L2", "Bo")));
		Runs(done => new PopupEventReceiver().OnEvent(rule, P("popupName", "inbox"), done), typeof(FacebookRequestsController));
	}

	[Fact]
	public void CustomActionsOpenTheirButtonsAndPopups()
	{
		var go = new GameObject("SocialBallButton");
		go.SetActive(false);
		var ball = go.AddComponent<SocialBallButton>();
		ball.btn = go.AddComponent<MAButton>();
		ball.askFriendsText = new GameObject("text");
		ball.askFriendsText.SetActive(false);
		ball.playerIcon = new GameObject("icon").AddComponent<SpriteRenderer>();
		go.SetActive(true);
		foreach (var (action, opens, waits) in new[] {
			("watch_video_for_extra_ball", typeof(VideoForExtraBallBig), false), ("watch_video_big_for_extra_ball", typeof(VideoForExtraBallController), false),
			("show_daily_bonus_button", typeof(DailyBonusMapButton), false), ("show_daily_bonus_tutorial", typeof(DailyBonusMapButton), true),
			("watch_video_ball_popup", typeof(VideoForExtraBallPopupController), true), ("watch_video_ball_reminder", typeof(WatchVideoReminder), true),
			("show_social_ball_reminder", typeof(AskFriendsForBallReminder), true), ("booster_arrow", typeof(BoosterInGameButton), true),
			("show_completed_quests", null, false), ("show_social_ball", null, false) })
			Runs(done => new CustomActionEventReceiver().OnEvent(rule, P("actionName", action, "boosterName", "LaserBooster", "openPopup", "true"), done), opens, waits);
		Assert.True(ball.askFriendsText.activeSelf);
		SendLog("\"key_actionName\":\"show_social_ball\"");
	}

	[Fact]
	public void CustomActionsChangeTheGameState()
	{
		void Run(params object[] kv) { Runs(done => new CustomActionEventReceiver().OnEvent(rule, P(kv), done), null, false); }
		var offers = Singleton<OffersManager>.Instance;
		Run("actionName", "enableOfferWallButtonMap");
		Run("actionName", "enableOfferWallButtonStore");
		Assert.True(offers.ShowOfferWallButtonOnMap && offers.ShowOfferWallButtonInStore);
		Runs(done => new CustomActionEventReceiver().OnEvent(rule, P("actionName", "new_limited_offer", "productCode", "gems_pack"), done), typeof(LimitedTimePromotionButtonController), false);
		Assert.Equal("gems_pack", UserData.GetValueStr("LimitedOfferProductCode"));
		Run("actionName", "user_data_setter", "lives", 5L, "name", "Ann", "vip", true);
		Assert.Equal((5, "Ann", true, false), (UserData.GetValueInt("lives", 0), UserData.GetValueStr("name"), UserData.GetValueBool("vip", false), UserData.HasKey("actionName")));
		Run("actionName", "no_balls_watch_video", "showCount", "3");
		Run("actionName", "no_balls_connect_fb", "showCount", 2L);
		Assert.Equal((3, 2), (NoMoreBallsBtnsController.ShowWatchVideoNoBallsCount, NoMoreBallsBtnsController.ShowFacebookLoginNoBallsCount));
		Run("actionName", "start_test", "testName", "t1", "groups", "a");
		Assert.Equal("a", UserData.GetValueStr("ab_test_t1"));
		Run("actionName", "register_for_notifications");
		Assert.True(UserData.GetValueBool("RegisteredForNotifications", false));
		Run("actionName", "google_play_connect");
		Assert.NotNull(GooglePlayManager.instance.player);

		Directory.CreateDirectory(LevelOperator.ActiveLevelDirectory);
		File.WriteAllText(LevelOperator.ActiveLevelDirectory + "level_9b.json", "new");
		Run("actionName", "replace_level", "level", "level_9.json", "replacement", "level_9b.json");
		Assert.Equal("new", File.ReadAllText(LevelOperator.ActiveLevelDirectory + "level_9.json"));

		Run("actionName", "fit", "speed", 2.0);
		var ball = new GameObject("ball");
		ball.AddComponent<Rigidbody2D>().velocity = new Vector2(1, 3);
		ball.AddComponent<Ball>();
		Host.Step();
		Ball.ApplyFit(P("speed", 1));
		Assert.Equal(6, ball.GetComponent<Rigidbody2D>().velocity.y);
	}

	[Fact]
	public void NewVersionOpensTheStoreOnlyOnOk()
	{
		foreach (bool ok in new[] { true, false })
		{
			Runs(done =>
			{
				new CustomActionEventReceiver().OnEvent(rule, P("actionName", "new_version_avilable", "title", "v2"), done);
				Assert.Equal("v2", Assert.Single(AndroidDevice.Dialogs).Title);
				AndroidDevice.AnswerDialog(ok);
			}, null, false);
		}
		Assert.Equal(new[] { "market://details?id=" + BundleInfo.BundleID }, AndroidDevice.OpenedURLs);
	}

	[Fact]
	public void ReceiversCompleteAtOnceOnAMissingOrUnknownName()
	{
		var error = Console.Error;
		var log = new StringWriter();
		Console.SetError(log);
		foreach (IEventReceiver receiver in new IEventReceiver[] { new PopupEventReceiver(), new CustomActionEventReceiver() })
		{
			Runs(done => receiver.OnEvent(rule, P(), done), null, false);
			Runs(done => receiver.OnEvent(rule, P("popupName", "nope", "actionName", "nope"), done), null, false);
		}
		Console.SetError(error);
		Assert.Contains("'popupName' parameter in ActionManager ? rule: r1", log.ToString());
		Assert.Contains("'actionName' parameter", log.ToString());
	}
}
