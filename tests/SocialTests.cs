using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using UnityEngine;
using Xunit;

public class SocialTests : IDisposable
{
    readonly GameServer server = new GameServer();
    readonly SocialManager social;

    public SocialTests()
    {
        Environment.SetEnvironmentVariable("QUAVILIX_DATA", Directory.CreateTempSubdirectory().FullName);
        Host.Reset();
        AndroidDevice.Reset();
        server.Start();
        Environment.SetEnvironmentVariable("QUAVILIX_SERVER", server.Url);
        social = SocialManager.Instance;
        social.Init();
    }

    public void Dispose() { server.Stop(); }

    static GameObject Lanmeza { get { return GameObject.Find("LanmezaBehaviour"); } }

    // the host's part of coming back from the Lanmeza login page
    void ComeBackFromLogin()
    {
        var http = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false });
        var page = new Uri(AndroidDevice.OpenedURLs.Last());
        AndroidDevice.LaunchURI = http.GetAsync(server.Url + page.PathAndQuery).Result.Headers.Location.OriginalString;
        Lanmeza.SendMessage("OnApplicationPause", false);
    }

    bool? Login(bool comeBack = true)
    {
        bool? result = null;
        int opened = AndroidDevice.OpenedURLs.Count;
        social.Login("test", (ok, next) => { result = ok; if (next != null) next(); });
        Host.RunUntil(() => result != null || AndroidDevice.OpenedURLs.Count > opened);
        if (result == null && comeBack)
        {
            ComeBackFromLogin();
            Host.RunUntil(() => result != null);
        }
        return result;
    }

    static int Tracked(string eventName)
    {
        string reports = PlayerPrefs.GetString("M:Log:Reports", "");
        return (reports.Length - reports.Replace(eventName, "").Length) / eventName.Length;
    }

    [Fact]
    public void LoginSendsTheTokenRewardsOnceAndFetchesFriends()
    {
        UserData.SetValue("LastLevel", 8, true);
        var told = new List<bool>();
        SocialManager.FacebookLoginDele onLogin = told.Add;
        SocialManager.OnFacebookLogin += onLogin;
        int restarts = RestartApp.Restarts;
        try
        {
            Assert.True(Login());
            Assert.True(social.IsLoggedInVisual);
            Assert.Equal(new[] { true }, told);
            Assert.Equal(5, Singleton<UserData>.Instance.Gems);
            Assert.Equal(5, Singleton<UserData>.Instance.Lives);
            Assert.True(Host.RunUntil(() => UserData.HasKey("friends_data")));
            Assert.Equal(restarts, RestartApp.Restarts);

            social.Logout();
            Assert.False(SocialManager.IsLoggedIn);
            Assert.False(social.Provider.IsLoggedIn);
            Assert.True(Login());
            Assert.Equal(5, Singleton<UserData>.Instance.Gems);
        }
        finally { SocialManager.OnFacebookLogin -= onLogin; }
    }

    [Fact]
    public void LoginFailsWithoutTokenOrNetwork()
    {
        Assert.Null(Login(false));
        AndroidDevice.LaunchURI = "quavilix://login?error=access_denied";
        bool? result = null;
        social.Login("test", (ok, next) => result = ok);
        Lanmeza.SendMessage("OnApplicationPause", false);
        Assert.False(result);
        Assert.False(social.IsLoggedInVisual);

        AndroidDevice.NetworkReachable = false;
        result = null;
        social.Login("test", (ok, next) => result = ok);
        Assert.False(result);
        Assert.Single(AndroidDevice.Dialogs);
        Assert.Equal(2, AndroidDevice.OpenedURLs.Count);
    }

    [Fact]
    public void LanmezaBehaviourReportsActiveUserAndHandsOverTheLaunchUri()
    {
        var behaviour = Lanmeza.GetComponent<LanmezaBehaviour>();
        typeof(LanmezaBehaviour).GetField("lastOnActiveUser", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(behaviour, DateTime.Now.AddMinutes(-10));
        int active = Tracked("lanmeza_active_user");
        Host.Step();
        Host.Step();
        Assert.Equal(active + 1, Tracked("lanmeza_active_user"));

        var provider = (LanmezaSocialProvider)social.Provider;
        AndroidDevice.LaunchURI = "quavilix://login?token=tok%3D1&user_id=42";
        Lanmeza.SendMessage("OnApplicationPause", false);
        Assert.False(provider.IsLoggedIn);
        provider.Login();
        Assert.True(provider.IsLoggingIn);
        Lanmeza.SendMessage("OnApplicationPause", false);
        Assert.False(provider.IsLoggingIn);
        Assert.Equal("tok=1", provider.AccessToken);
        Assert.Equal("42", provider.UserID);
    }

    [Fact]
    public void ProfilePicturesAreFetchedOnceThenServedFromTheCache()
    {
        string id = "pic" + Guid.NewGuid().ToString("N");
        string cached = (string)typeof(SocialManager).GetMethod("ImageCacheUrl", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { id });
        Sprite sprite = null;
        social.GetImage(id, (s, o) => sprite = s);
        Assert.True(Host.RunUntil(() => sprite != null));
        Assert.True(File.Exists(cached));
        Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, File.ReadAllBytes(cached).Take(4));

        server.Stop();
        Texture2D texture = null;
        social.GetImageTexture(id, (t, o) => texture = t);
        Assert.NotNull(texture);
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
        foreach (string id in new[] { "achievement_level_10", "achievement_level_25", SocialManager.Achievements["CatBooster"], SocialManager.Achievements["3ballsBooster"] })
            play.achievements[id] = new GPAchievement(id, id);
        play.achievements["achievement_level_10"].state = GPAchievementState.STATE_UNLOCKED;
        GooglePlayConnection.instance.Account = new GooglePlayerTemplate("g7", "Cher");
        GooglePlayQuests.instance.quests.Add(new GP_Quest("q1", "Pop 100 pegs", GP_QuestState.ACCEPTED));
        int unlocked = Tracked("achievement_unlocked");

        social.InitGooglePlayGames();
        Assert.Equal("g7", social.GoogleUserId);
        Assert.Equal("Cher", Singleton<UserData>.Instance.FirstName);
        Assert.Equal("", Singleton<UserData>.Instance.LastName);
        Assert.Equal(2, Tracked("achievement_unlocked") - unlocked);
        Assert.Equal(GPAchievementState.STATE_REVEALED, play.achievements["achievement_level_25"].state);
        Assert.Equal(GPAchievementState.STATE_UNLOCKED, play.achievements[SocialManager.Achievements["CatBooster"]].state);
        Assert.Equal(new[] { "Accepted Quest: Pop 100 pegs" }, AndroidDevice.Toasts);

        GooglePlayQuests.instance.CompleteQuest("q1");
        Assert.Equal(1, social.GetPendingCompletedQuests());
        bool done = false;
        social.ShowCompletedQuests(() => done = true);
        Assert.Equal("Pop 100 pegs", UnityEngine.Object.FindObjectOfType<QuestCompleteController>().Parameters["quest_name"]);
        UnityEngine.Object.FindObjectOfType<QuestCompleteController>().Close();
        Assert.True(done);

        social.PostGooglePlayTotalScore(0);
        Assert.Empty(play.scores);
        social.PostGooglePlayTotalScore(1200);
        Assert.Equal(1200, play.scores[SocialManager.LEADERBOARD_NAME]);
    }

    [Fact]
    public void InboxOutboxTextsComeFromSettings()
    {
        SettingsData.Settings["outbox_give_ball_text"] = "A ball!{linebreak}Enjoy";
        try
        {
            SocialManager.RefreshInboxOutboxTexts();
            Assert.Equal("A ball!\nEnjoy", SocialManager.OutboxGiveBallText);
            Assert.Equal("Here's a life! Have a great day!", SocialManager.OutboxGiveLifeText);
        }
        finally { SettingsData.Settings.Remove("outbox_give_ball_text"); }
    }
}
