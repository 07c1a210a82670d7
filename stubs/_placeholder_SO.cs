// PLACEHOLDER (not an implementation): signatures from shared/surface.cs.txt so the tree builds
// while its owner writes the real code. The owner deletes each entry as it lands; this file goes at the end.
using System;
using System.Collections;
using System.Collections.Generic;


// ---- Facebook SDK
namespace Facebook
{
    // never invoked in the files, only passed on: its parameters are free
    public delegate void FacebookDelegate();
}

public static class FBMoon
{
    public static void Init(Action onInitComplete) { }
    public static class AppEvents
    {
        public static void LogEvent(string logEvent) { }
    }
}

// ---- Google Play / Android Native plugin
public class CEvent
{
    public object data { get { throw null; } }
}

public class GooglePlayResult { }

public class GooglePlayConnectionResult
{
    public object code { get { throw null; } }
}

public class GP_GamesResult
{
    public int response { get { throw null; } }
    public string achievementId { get { throw null; } }
}

public enum GPAchievementState { STATE_UNLOCKED }

// not named in the files (value type of GooglePlayManager.achievements).
public class GPAchievement
{
    public string name { get { throw null; } }
    public GPAchievementState state { get { throw null; } }
}

// not named in the files (type of GooglePlayManager.player).
public class GooglePlayerTemplate
{
    public string playerId { get { throw null; } }
    public string name { get { throw null; } }
}

public class GooglePlayManager
{
    public static GooglePlayManager instance { get { throw null; } }
    public void reportAchievementById(string achievementId) { }
    public void submitScore(string leaderboardName, int score) { }
    public void loadAchievements() { }
    public Dictionary<string, GPAchievement> achievements { get { throw null; } }
    public GooglePlayerTemplate player { get { throw null; } }
    public void addEventListener(string eventName, Action<CEvent> handler) { }
}

public class GooglePlayConnection
{
    public static GooglePlayConnection instance { get { throw null; } }
    public void addEventListener(string eventName, Action handler) { }
    public void addEventListener(string eventName, Action<CEvent> handler) { }
    public void connect() { }
}

public enum GP_QuestState { ACCEPTED }
public enum GP_QuestSortOrder { MOST_RECENTLY_UPDATED_FIRST }

public class GP_Quest
{
    public string Name { get { throw null; } }
    public GP_QuestState state { get { throw null; } }
}

public class GP_QuestResult
{
    public string questId { get { throw null; } }
    public GP_Quest quest { get { throw null; } }
}

public class GooglePlayQuests : UnityEngine.MonoBehaviour
{
    public static GooglePlayQuests instance { get { throw null; } }
    public event Action<GP_QuestResult> OnQuestsCompleted;
    public event Action<GooglePlayResult> OnQuestsLoaded;
    public List<GP_Quest> GetQuestsByState(GP_QuestState state) { throw null; }
    public void LoadQuests(GP_QuestSortOrder sortOrder) { }
}

public static class AndroidNative
{
    public static void ShowToastNotification(string text, int duration) { }
}

public class SocialRequestsManager : Singleton<SocialRequestsManager>
{
    public List<SocialRequest> Requests { get { throw null; } }
    public void DeleteRequest(string requestId) { }
}

public static class PlatformHelper
{
    public static string GetLaunchURI() { throw null; }
}

public static class RestartApp
{
    public static void Begin() { }
}

// ---------- social ----------
public interface ISocialProvider
{
    string UserID { get; }
    string AccessToken { get; }
    bool IsLoggedIn { get; }
    void Init();
    void Login();
    void Logout();
    void UpdateFriends(Facebook.FacebookDelegate onComplete);
    bool UpdateServerResponseForLogin(string responseJSON);
    void GetImage(string socialId, Action<UnityEngine.Sprite, object> handler, object data, int width, int height);
    void GetImageTexture(string socialId, Action<UnityEngine.Texture2D, object> handler, object data, int width, int height);
}

public class LanmezaSocialProvider : ISocialProvider
{
    public LanmezaSocialProvider() { }
    public bool IsLoggingIn { get { throw null; } }
    public void OnActiveUser() { }
    public void HandleLoginResponse(string query) { }

    public string UserID { get { throw null; } }
    public string AccessToken { get { throw null; } }
    public bool IsLoggedIn { get { throw null; } }
    public void Init() { }
    public void Login() { }
    public void Logout() { }
    public void UpdateFriends(Facebook.FacebookDelegate onComplete) { }
    public bool UpdateServerResponseForLogin(string responseJSON) { throw null; }
    public void GetImage(string socialId, Action<UnityEngine.Sprite, object> handler, object data, int width, int height) { }
    public void GetImageTexture(string socialId, Action<UnityEngine.Texture2D, object> handler, object data, int width, int height) { }
}

public delegate void LoginProcessComplete(bool isSuccess, Action onComplete);

public class AchievementIds
{
    public AchievementIds() { }
    public string this[string key] { get { throw null; } }
}

public enum RequestObject { Ball }

public enum SocialActionType { }

// not named in the files (type of SocialRequest.Sender).
public class SocialRequestSender
{
    public void GetProfilePicture(Action<UnityEngine.Sprite, object> handler, object data, int width, int height) { }
}

public class SocialRequest
{
    public string Id { get { throw null; } }
    public RequestObject SentObject { get { throw null; } }
    public SocialRequestSender Sender { get { throw null; } }
}

// ---------- dialogs / popups (static entry points) ----------
public class InboxPopup
{
    public enum MessageWindowType { SendLives, RequestLives, InviteFriends, Inbox, RequestBalls }
}

public class FacebookRequestsController
{
    public static void ShowPop(InboxPopup.MessageWindowType type, string source, Action onComplete) { }
}

public class FacebookLoginController
{
    public static void Show(string source, Action onComplete, string screenName, bool flag) { }
    public static void ShowCheckVersion(string source, Action onComplete) { }
}

public class QuestCompleteController { public static void Show(string questName, Action onComplete) { } }

// ---------- UI components ----------
public class MAButton : UnityEngine.MonoBehaviour
{
    public event Action<UnityEngine.GameObject> OnClicked;
}

public interface IMAController
{
    void OnButtonDown(MAButton btn);
    void OnButtonUp(MAButton btn);
    void OnButtonClicked(MAButton btn);
}

public class BadgeAnimationController : UnityEngine.MonoBehaviour { }

public class FakeBallAnimation : UnityEngine.MonoBehaviour
{
    public UnityEngine.Vector3 StartPosition;
    public UnityEngine.Vector3 EndPosition;
    public BadgeAnimationController PowerUpImage;
    public string FreeBallText;
    public bool shouldGiveBall;
}

public class UnlockData : UnityEngine.ScriptableObject
{
    // element type not named in the files
    public class UnlockBundle
    {
        public string AchievementCode;
        public int level;
    }
    public List<UnlockBundle> UnlockBundles;
}
