using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class RulesTests : GameTest
{
	public RulesTests()
	{
		SocialManager.Instance.Init();
	}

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

	// the receiver runs; then popup `opens` (type name, "" for none) is open and onComplete waits for its close, or not
	static void Runs(IEventReceiver receiver, Dictionary<string, object> parameters, string opens, bool waits = true)
	{
		bool done = false;
		receiver.OnEvent(new ActionManagerRule { name = "r1" }, parameters, () => done = true);
		var popup = UnityEngine.Object.FindObjectOfType<PopupController>();
		Assert.Equal(opens, popup ? popup.GetType().Name : "");
		Assert.Equal(!waits, done);
		if (popup)
			popup.Close();
		Assert.True(done);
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

		Assert.Throws<FormatException>(() => Eval("Context.n > five", context));
		Assert.Contains("Context.n > five", Assert.Single(AndroidDevice.BugReports));
	}

	[Fact]
	public void AnEventRunsItsMatchingRulesOneAfterTheOther()
	{
		var registration = new RegistrationHelper();
		registration.ParseGameData(null, @"{'rules':[
			{'name':'a','event':'level_end','conditions':[{'descriptor':'Context.level','operator':'>=','value':'3'}],'action':'popup','parameters':{'popupName':'rate_us'}},
			{'name':'b','event':'level_end','conditions':[{'descriptor':'Context.level','operator':'<','value':'3'}],'action':'popup','parameters':{'popupName':'like_us'}},
			{'name':'c','event':'app_start','action':'popup','parameters':{'popupName':'like_us'}},
			{'name':'d','event':'level_end','action':'custom_action','parameters':{'actionName':'watch_video_ball_popup'}}]}");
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
		foreach (string pair in ("sendlives:FacebookRequests requestlives:FacebookRequests invitefriends:FacebookRequests login:LoginRequest " +
			"fb_login:FacebookLogin fb_login_ver2:FacebookLogin fb_login_ver3:FacebookLogin boostertip:BoostersPopup one_time_promotion:OneTimePromotion " +
			"bundle_offer:BuyBoostersGems limited_offer_popup:LimitedTimePromotion rate_us:RateUs like_us:LikeUs upsale_dialog:ReDeal " +
			"offerwall_gems:ReceivedGems tmobile_dialog:TMobileDialog share_score:ShareDialog cleaner_dialog_share:CleanerDialog " +
			"three_star_master:StarMasterDialog beat_friend_share:BeatYourFriend unlock_level_screen:WallUnlock " +
			"allow_push_notifications_dialog:AllowPushNotifications " +
			"stuck_in_level_video:StuckInLevelDialog daily_bonus_screen:DailyBonus").Split(' '))
			Runs(new PopupEventReceiver(), P("popupName", pair.Split(':')[0], "boosterName", "LaserBooster"), pair.Split(':')[1] + "Controller");
		Runs(new PopupEventReceiver(), P("popupName", "gem_machine_screen"), "GemMachineMapButton");
		string log = PlayerPrefs.GetString("M:Log:Reports", "");
		Assert.True(log.Contains("action_fire") && log.Contains("key_popupName"));

		Runs(new PopupEventReceiver(), P("popupName", "inbox"), "", false);
	}

	[Fact]
	public void PopupButtonsSignInLikeAndRegister()
	{
		var receiver = new PopupEventReceiver();
		receiver.OnEvent(new ActionManagerRule(), P("popupName", "login"), null);
		UnityEngine.Object.FindObjectOfType<LoginRequestController>().Login();
		Assert.True(Host.RunUntil(() => AndroidDevice.OpenedURLs.Count > 0));
		ComeBack();
		Assert.True(Host.RunUntil(() => SocialManager.Instance.IsLoggedInVisual));

		bool done = false;
		receiver.OnEvent(new ActionManagerRule(), P("popupName", "like_us"), null);
		UnityEngine.Object.FindObjectOfType<LikeUsController>().Like();
		Assert.False(Eval("like_us_clicked = 0", null));

		receiver.OnEvent(new ActionManagerRule(), P("popupName", "allow_push_notifications_dialog_native", "title", "News"), () => done = true);
		Assert.Equal("News", AndroidDevice.Dialogs[0].Title);
		AndroidDevice.AnswerDialog(true);
		Assert.True(done && UserData.GetValueBool("RegisteredForNotifications", false));
		UserData.RemoveKey("RegisteredForNotifications");
		receiver.OnEvent(new ActionManagerRule(), P("popupName", "allow_push_notifications_dialog"), null);
		UnityEngine.Object.FindObjectOfType<AllowPushNotificationsController>().Allow();
		Assert.True(UserData.GetValueBool("RegisteredForNotifications", false));
	}

	[Fact]
	public void CustomActionsOpenTheirButtonsAndPopups()
	{
		var ball = MakeSocialBallButton();
		ball.askFriendsText.SetActive(false);
		// action:popup, and a trailing ":" when it completes at once
		foreach (string pair in ("watch_video_for_extra_ball:VideoForExtraBallBig: watch_video_big_for_extra_ball:VideoForExtraBallController: " +
			"show_daily_bonus_button:DailyBonusMapButton: show_completed_quests:: show_social_ball:: show_daily_bonus_tutorial:DailyBonusMapButton " +
			"watch_video_ball_popup:VideoForExtraBallPopupController watch_video_ball_reminder:WatchVideoReminder " +
			"show_social_ball_reminder:AskFriendsForBallReminder booster_arrow:BoosterInGameButton").Split(' '))
		{
			string[] p = pair.Split(':');
			Runs(new CustomActionEventReceiver(), P("actionName", p[0], "boosterName", "LaserBooster"), p[1], p.Length == 2);
		}
		Assert.True(ball.askFriendsText.activeSelf);
	}

	[Fact]
	public void CustomActionsChangeTheGameState()
	{
		void Run(params object[] kv) { Runs(new CustomActionEventReceiver(), P(kv), "", false); }
		var offers = Singleton<OffersManager>.Instance;
		Run("actionName", "enableOfferWallButtonMap");
		Run("actionName", "enableOfferWallButtonStore");
		Assert.True(offers.ShowOfferWallButtonOnMap && offers.ShowOfferWallButtonInStore);
		var store = new GameObject("store").AddComponent<FreeGemsController>(); // opened after the rule ran
		store.InStore = true;
		Host.Step();
		Assert.True(store.Visible);
		Runs(new CustomActionEventReceiver(), P("actionName", "new_limited_offer", "productCode", "gems_pack"), "LimitedTimePromotionButtonController", false);
		Assert.Equal("gems_pack", UserData.GetValueStr("LimitedOfferProductCode"));
		Run("actionName", "user_data_setter", "lives", 5L, "name", "Ann", "vip", true, "mult", 2.5);
		Assert.Equal((5, "Ann", true, false), (UserData.GetValueInt("lives", 0), UserData.GetValueStr("name"), UserData.GetValueBool("vip", false), UserData.HasKey("actionName")));
		Assert.True(Eval("mult < 10", null));
		Run("actionName", "no_balls_watch_video", "showCount", "3");
		Run("actionName", "no_balls_connect_fb", "showCount", 2L);
		Assert.Equal((3, 2), (NoMoreBallsBtnsController.ShowWatchVideoNoBallsCount, NoMoreBallsBtnsController.ShowFacebookLoginNoBallsCount));
		Run("actionName", "start_test", "testName", "t1", "groups", "a");
		Run("actionName", "register_for_notifications");
		Assert.Equal(("a", true), (UserData.GetValueStr("ab_test_t1"), UserData.GetValueBool("RegisteredForNotifications", false)));
		Run("actionName", "google_play_connect");
		Assert.Equal("g1000", GooglePlayManager.instance.player.playerId);

		File.WriteAllText(Directory.CreateDirectory(LevelOperator.ActiveLevelDirectory).FullName + "/level_9b.json", "new");
		Run("actionName", "replace_level", "level", "level_9.json", "replacement", "level_9b.json");
		Assert.Equal("new", File.ReadAllText(LevelOperator.ActiveLevelDirectory + "level_9.json"));

		Run("actionName", "fit", "speed", 2.0);
		var body = new GameObject("ball").AddComponent<Rigidbody2D>();
		body.velocity = new Vector2(1, 3);
		body.gameObject.AddComponent<Ball>();
		Host.Step();
		Ball.ApplyFit(P("speed", 1));
		Assert.Equal(6, body.velocity.y);
	}

	[Fact]
	public void NewVersionOpensTheStoreOnlyOnOk()
	{
		foreach (bool ok in new[] { true, false })
		{
			bool done = false;
			new CustomActionEventReceiver().OnEvent(new ActionManagerRule(), P("actionName", "new_version_avilable", "title", "v2"), () => done = true);
			Assert.Equal(("v2", false), (Assert.Single(AndroidDevice.Dialogs).Title, done));
			AndroidDevice.AnswerDialog(ok);
			Assert.True(done);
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
			Runs(receiver, P(), "", false);
			Runs(receiver, P("popupName", "nope", "actionName", "nope"), "", false);
		}
		Console.SetError(error);
		Assert.Contains("'popupName' parameter in ActionManager ? rule: r1", log.ToString());
		Assert.Contains("'actionName' parameter", log.ToString());
	}
}
