using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

public class SocialTests : GameTest
{
    readonly SocialManager social;

    public SocialTests()
    {
        social = SocialManager.Instance;
        social.Init();
    }

    static GameObject Lanmeza { get { return GameObject.Find("LanmezaBehaviour"); } }

    static T Popup<T>() where T : PopupController { return UnityEngine.Object.FindObjectOfType<T>(); }

    bool? Login(string launchUri = null)
    {
        bool? result = null;
        int opened = AndroidDevice.OpenedURLs.Count;
        social.Login("test", (ok, next) => { result = ok; if (next != null) next(); });
        if (Host.RunUntil(() => result != null || AndroidDevice.OpenedURLs.Count > opened) && result == null)
        {
            ComeBack(launchUri);
            Host.RunUntil(() => result != null);
        }
        return result;
    }

    static int Tracked(string eventName)
    {
        string reports = PlayerPrefs.GetString("M:Log:Reports", "");
        return (reports.Length - reports.Replace("\"" + eventName + "\"", "").Length) / (eventName.Length + 2);
    }

    [Fact]
    public void LoginSendsTheTokenRewardsOnceAndFetchesFriends()
    {
        UserData.SetValue("LastLevel", 8, true);
        var told = new List<bool>();
        SocialManager.FacebookLoginDele onLogin = told.Add;
        SocialManager.OnFacebookLogin += onLogin;
        Assert.True(Login());
        SocialManager.OnFacebookLogin -= onLogin;
        Assert.True(social.IsLoggedInVisual && !SocialManager.IsLoginInProgress);
        Assert.Equal(social.Provider.UserID, server.Users.Single().Lanmeza);
        Assert.Equal(new[] { true }, told);
        Assert.Equal(5, Singleton<UserData>.Instance.Gems);
        Assert.Equal(5, Singleton<UserData>.Instance.Lives);
        Assert.True(Host.RunUntil(() => UserData.HasKey("friends_data") && server.Requests.Contains("/api/v1/users/1/update_resources")));
        Assert.Equal(0, AndroidDevice.Restarts);

        social.Logout();
        Assert.False(SocialManager.IsLoggedIn);
        Assert.False(social.Provider.IsLoggedIn);
        Assert.True(Login());
        Assert.Equal(5, Singleton<UserData>.Instance.Gems);
    }

    [Fact]
    public void TheSameAccountOnAnotherDeviceRestartsAsItsUser()
    {
        Assert.True(Login());
        string user = UserData.GetValueStr("UserID"), launchUri = AndroidDevice.LaunchURI;
        social.Logout();
        UserData.RemoveKey("UserID");
        UserData.RemoveKey("DeviceID");

        Assert.True(Login(launchUri));
        Assert.Equal(2, server.Users.Count);
        Assert.Equal(user, UserData.GetValueStr("UserID"));
        Assert.Equal(1, AndroidDevice.Restarts);
    }

    [Fact]
    public void LoginFailsWithoutTokenOrNetwork()
    {
        Assert.False(Login("quavilix://login?error=access_denied"));
        Assert.False(social.IsLoggedInVisual || SocialManager.IsLoginInProgress);
        Assert.False(SocialManager.IsLoggedIn);

        AndroidDevice.NetworkReachable = false;
        Assert.False(Login());
        Assert.Single(AndroidDevice.Dialogs);
        Assert.Single(AndroidDevice.OpenedURLs);
    }

    [Fact]
    public void LanmezaBehaviourReportsActiveUserAndHandsOverTheLaunchUri()
    {
        var behaviour = Lanmeza.GetComponent<LanmezaBehaviour>();
        typeof(LanmezaBehaviour).GetField("lastOnActiveUser", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(behaviour, DateTime.Now.AddMinutes(-10));
        int active = Tracked("lanmeza_active_user");
        Host.RunFrames(2);
        Assert.Equal(active + 1, Tracked("lanmeza_active_user"));

        var provider = (LanmezaSocialProvider)social.Provider;
        AndroidDevice.LaunchURI = "quavilix://login?token=t%3D1&user_id=L42";
        Lanmeza.SendMessage("OnApplicationPause", false);
        Assert.False(provider.IsLoggedIn);
        provider.Login();
        Assert.True(provider.IsLoggingIn);
        Lanmeza.SendMessage("OnApplicationPause", false);
        Assert.False(provider.IsLoggingIn);
        Assert.Equal("t=1", provider.AccessToken);
        Assert.Equal("L42", provider.UserID);
    }

    [Fact]
    public void ProfilePicturesAreFetchedOnceThenServedFromTheCache()
    {
        string id = "L" + Guid.NewGuid().ToString("N");
        string cached = (string)typeof(SocialManager).GetMethod("ImageCacheUrl", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { id });
        Sprite sprite = null;
        social.GetImage(id, (s, o) => sprite = s);
        Assert.True(Host.RunUntil(() => sprite != null));
        Assert.Equal(8, sprite.texture.width);
        Assert.True(File.Exists(cached));

        server.Stop();
        Texture2D texture = null;
        social.GetImageTexture(id, (t, o) => texture = t);
        Assert.Equal(8, texture.height);
        social.RemoveImage(id);
        Assert.False(File.Exists(cached));
        object answered = null;
        social.GetImage(id, (s, o) => { sprite = s; answered = o; }, "data");
        Assert.True(Host.RunUntil(() => answered != null));
        Assert.Null(sprite);
    }

    [Fact]
    public void GooglePlayGamesConnectsUnlocksAndTracks()
    {
        UserData.SetValue("LastLevel", 12, true);
        UserData.SetValue("IsLoggedInGooglePlay", true, true);
        var play = GooglePlayManager.instance;
        string cat = SocialManager.Achievements["CatBooster"], balls = SocialManager.Achievements["3ballsBooster"];
        foreach (string id in new[] { "achievement_level_10", "achievement_level_25", cat, balls })
            play.achievements[id] = new GPAchievement(id);
        play.achievements[balls].state = GPAchievementState.STATE_UNLOCKED;
        GooglePlayConnection.instance.Account = new GooglePlayerTemplate("g7", "Cher");
        GooglePlayQuests.instance.quests.Add(new GP_Quest("q1", "Pop 100 pegs", GP_QuestState.ACCEPTED));
        int unlocked = Tracked("achievement_unlocked"), quests = Tracked("quest_complete");

        social.InitGooglePlayGames();
        Assert.Equal("g7", social.GoogleUserId);
        Assert.Equal("Cher", Singleton<UserData>.Instance.FirstName);
        Assert.Equal("", Singleton<UserData>.Instance.LastName);
        Assert.Equal(2, Tracked("achievement_unlocked") - unlocked);
        Assert.Equal(GPAchievementState.STATE_REVEALED, play.achievements["achievement_level_25"].state);
        Assert.Equal(new[] { "Accepted Quest: Pop 100 pegs" }, AndroidDevice.Toasts);

        GooglePlayQuests.instance.CompleteQuest("q1");
        Assert.Equal(quests + 1, Tracked("quest_complete"));
        bool done = false;
        social.ShowCompletedQuests(() => done = true);
        Assert.Equal("Pop 100 pegs", Popup<QuestCompleteController>().Parameters["quest_name"]);
        Popup<QuestCompleteController>().Close();
        Assert.True(done);

        social.PostGooglePlayTotalScore(0);
        Assert.Empty(play.scores);
        social.PostGooglePlayTotalScore(1200);
        Assert.Equal(1200, play.scores[SocialManager.LEADERBOARD_NAME]);
    }

    [Fact]
    public void GooglePlayWaitsForAConnectAndSplitsFullNames()
    {
        social.InitGooglePlayGames();
        Assert.Null(GooglePlayManager.instance.player);
        social.PostGooglePlayTotalScore(50);
        Assert.Empty(GooglePlayManager.instance.scores);

        GooglePlayConnection.instance.Account = new GooglePlayerTemplate("g8", "Ada King Lovelace");
        GooglePlayConnection.instance.connect();
        Assert.True(social.IsLoggedInGooglePlayGames());
        Assert.Equal("Ada", Singleton<UserData>.Instance.FirstName);
        Assert.Equal("King Lovelace", Singleton<UserData>.Instance.LastName);
        int unlocked = Tracked("achievement_unlocked");
        social.ReportAchievement("achievement_unknown");
        Assert.Equal(unlocked, Tracked("achievement_unlocked"));
    }

    [Fact]
    public void InboxOutboxTextsComeFromSettings()
    {
        SettingsData.Settings["outbox_give_ball_text"] = "A ball!{linebreak}Enjoy";
        SocialManager.RefreshInboxOutboxTexts();
        SettingsData.Settings.Remove("outbox_give_ball_text");
        Assert.Equal("A ball!\nEnjoy", SocialManager.OutboxGiveBallText);
        Assert.Equal("Here's a life! Have a great day!", SocialManager.OutboxGiveLifeText);
    }

    [Fact]
    public void SocialBallButtonAsksFriendsOrExplainsWhyNot()
    {
        var game = Singleton<GameManager>.Instance;
        var button = MakeSocialBallButton();
        SocialBallButton.ShowSocialBall();
        button.gameObject.SendMessage("OnMouseUpAsButton"); // signed out: the login dialog
        Assert.True(game.IsPaused);
        Popup<FacebookLoginController>().Login();
        Assert.True(Host.RunUntil(() => AndroidDevice.OpenedURLs.Count > 0));
        ComeBack();
        Assert.True(Host.RunUntil(() => !game.IsPaused));

        button.gameObject.SendMessage("OnMouseUpAsButton"); // signed in: asks friends
        Assert.True(game.IsPaused);
        Assert.Equal(InboxPopup.MessageWindowType.RequestBalls, Popup<FacebookRequestsController>().Parameters["type"]);
        Popup<FacebookRequestsController>().Close();
        Assert.False(game.IsPaused);

        AndroidDevice.NetworkReachable = false;
        SocialBallButton.ShowSocialBall();
        button.gameObject.SendMessage("OnMouseUpAsButton");
        Assert.True(game.IsPaused);
        AndroidDevice.AnswerDialog(true);
        Assert.False(game.IsPaused);
    }

    // a message from friend L9 waiting on the server for this user
    void FriendSends(string id, RequestObject sent, SocialActionType type)
    {
        server.Messages.Add(new JObject { ["id"] = id, ["receiver"] = social.Provider.UserID, ["obj"] = sent.ToString(), ["type"] = type.ToString(), ["p_sender_id"] = "L9", ["senderName"] = "Friend" });
    }

    [Fact]
    public void SocialBallButtonGivesOnlyABallAFriendSent()
    {
        Assert.True(Login());
        FriendSends("ask", RequestObject.Ball, SocialActionType.Ask);
        FriendSends("ball", RequestObject.Ball, SocialActionType.Send);
        bool loaded = false;
        Singleton<SocialRequestsManager>.Instance.Load(() => loaded = true);
        Assert.True(Host.RunUntil(() => loaded));
        var requests = Singleton<SocialRequestsManager>.Instance.Requests;

        var game = Singleton<GameManager>.Instance;
        int balls = game.NumberOfBalls;
        var button = MakeSocialBallButton();
        SocialBallButton.ShowSocialBall();
        Assert.True(Host.RunUntil(() => button.playerIcon.sprite != null));
        Assert.False(button.askFriendsText.activeSelf);

        button.gameObject.SendMessage("OnMouseUpAsButton");
        Assert.Equal("yes", game.GameEndValues["extra_ball_friend"]);
        Assert.False(button.gameObject.activeSelf);
        Assert.Equal("ask", Assert.Single(requests).Id);
        Assert.True(Host.RunUntil(() => game.NumberOfBalls == balls + 1 && Messages() == "Ball Ask " + social.Provider.UserID));
        Assert.Equal("FREE BALL", button.PowerUpImage.label.text);
        Assert.Null(UnityEngine.Object.FindObjectOfType<FakeBallAnimation>());
    }

    [Fact]
    public void FriendsRequestsPopupSendsAsksAndInvitesTheChosenFriends()
    {
        string me = server.AddUser(UserData.DeviceID), friend = server.AddUser("phone-b");
        server.Users[1].Lanmeza = "LB";
        server.MakeFriends(me, friend);
        Assert.True(Login());
        Assert.True(Host.RunUntil(() => FriendsDataHelper.Instance.Friends.Any(f => f.lanmeza_id == "LB")));
        int closed = 0;
        foreach (var type in new[] { InboxPopup.MessageWindowType.SendLives, InboxPopup.MessageWindowType.RequestLives,
            InboxPopup.MessageWindowType.RequestBalls, InboxPopup.MessageWindowType.InviteFriends })
        {
            FacebookRequestsController.ShowPop(type, "test", () => closed++);
            Popup<FacebookRequestsController>().Send(Popup<FacebookRequestsController>().Friends[0]);
        }
        Assert.True(Host.RunUntil(() => Messages() == "Ball Ask LB,Life Ask LB,Life Send LB" && server.Invites.Count == 1));
        Assert.Equal(4, closed);
        Assert.Equal("LB", (string)server.Invites[0]["Invite[receiver]"]);
    }

    [Fact]
    public void TheInboxRuleShowsTheRequestsAtTheStartAndAnswersThem()
    {
        Assert.True(Login());
        FriendSends("life", RequestObject.Life, SocialActionType.Send);
        FriendSends("ask", RequestObject.Ball, SocialActionType.Ask);
        FriendSends("ball", RequestObject.Ball, SocialActionType.Send);
        server.GameData["rules"] = JArray.Parse("[{'event':'app_start','action':'popup','parameters':{'popupName':'inbox'}}]");
        int lives = UserData.Instance.Lives;
        Host.Reset(); // the app starts again
        var app = new GameObject("App").AddComponent<AppHelper>();
        Assert.True(Host.RunUntil(() => app.Started));
        var inbox = Popup<FacebookRequestsController>();
        Assert.Equal((InboxPopup.MessageWindowType.Inbox, 3), (inbox.Parameters["type"], UserData.GetValueInt("inbox_items", 0)));
        foreach (var request in inbox.Inbox)
            inbox.Accept(request);
        inbox.Close();
        Assert.Equal((lives + 1, 1), (UserData.Instance.Lives, UserData.GetValueInt("inbox_items", 0)));
        Assert.True(Host.RunUntil(() => Messages().Contains("Ball Send L9") && server.Messages.Count == 2));
        Assert.True(Host.RunUntil(() => !PlayerPrefs.GetString("M:Log:Reports").Contains("action_fire"))); // the start's reports sent
    }

    [Fact]
    public void AStoredSignInIsCheckedAgainAtTheStart()
    {
        Assert.True(Login());
        Host.Reset(); // the app starts again
        SocialManager.Instance.Init();
        Assert.True(Host.RunUntil(() => server.Requests.Count(p => p.EndsWith("/update_fb_data")) == 2 && SocialManager.Instance.IsLoggedInVisual));
        UserData.SetValue("lanmeza_token", "refused", true);
        Host.Reset();
        SocialManager.Instance.Init();
        Assert.True(Host.RunUntil(() => !SocialManager.Instance.IsLoggedInVisual));
    }
}
