// PLACEHOLDER (not an implementation): signatures from shared/surface.cs.txt so the tree builds
// while its owner writes the real code. The owner deletes each entry as it lands; this file goes at the end.
using System;
using System.Collections;
using System.Collections.Generic;


public interface IKeyValueStorage
{
    void GetValue(string key, out string value, string defaultValue);
    void SetValue(string key, string value, bool save);
}

public class PrefsWrapper
{
    public static IKeyValueStorage Instance { get { throw null; } }
}

public class AnalyticsManager : Singleton<AnalyticsManager>
{
    public static string DateFormat;
    public void Track(string eventName) { }
    public void Track(string eventName, Dictionary<string, string> parameters) { }
    public void TrackAppsFlyerEvent(string eventName, string value) { }
    public void StartNewABTest(Dictionary<string, object> parameters, Action onComplete) { }
    public void AddDefaultParams(Dictionary<string, string> parameters) { }
    public void ReportPurchase(string productId, string transactionId, QuavilixBillingManager.PurchaseStatus status) { }
    public void ReportPurchaseStage(string stage, string productId) { }
    public void UpdatePeopleData() { }
    public string ClientVer() { throw null; }
}

public class UserData : Singleton<UserData>
{
    public static string DeviceID { get { throw null; } }
    public static bool HasKey(string key) { throw null; }
    public static void SetValue(string key, bool value, bool save) { }
    public static void SetValue(string key, int value, bool save) { }
    public static void SetValue(string key, string value) { }
    public static void SetValue(string key, string value, bool save) { }
    public static void Save() { }
    public static void RemoveKey(string key) { }
    public static bool GetValueBool(string key, bool defaultValue) { throw null; }
    public static string GetValueStr(string key) { throw null; }
    public static string GetValueStr(string key, string defaultValue) { throw null; }
    public static float GetValueFloat(string key, float defaultValue) { throw null; }
    public static int GetValueInt(string key, int defaultValue) { throw null; }

    public string FirstName { get { throw null; } set { } }
    public string LastName { get { throw null; } set { } }
    public void EraseRequest(string requestId) { }
    public void IncrementGems(int amount, bool flag) { }
    public void SetMaxLives() { }
}

public class AppHelper : Singleton<AppHelper>
{
    public static bool IsNetworkReachable { get { throw null; } }
    public static void ValidateUserID(Action<bool> onValidated) { }
    public void RegisterNotifications() { }
}

public class QuavilixBillingManager : Singleton<QuavilixBillingManager>
{
    public enum PurchaseStatus { OK }
    public Dictionary<string, QuavilixInGameProduct> IAPInGameProducts { get { throw null; } }
    public Dictionary<string, IAPScreenProduct> IAPScreenProducts { get { throw null; } }
    public void ConsumeProduct(string productId, PurchaseStatus status) { }
    public int GetGemsValue(string productId) { throw null; }
}

public class QuavilixInGameProduct
{
    public enum RewardType { Gems, FreeGems }
    // element type not named in the files
    public class Reward
    {
        public RewardType type;
        public int amonut;
    }
    public string Name { get { throw null; } }
    public List<Reward> Rewards { get { throw null; } }
}

// not named in the files (value type of QuavilixBillingManager.IAPScreenProducts).
public class IAPScreenProduct
{
    public string Name { get { throw null; } }
}

public class ScoresDataHelper
{
    public static event Action<bool> OnScoresUpdate;
    public static ScoresDataHelper Instance { get { throw null; } }
    public bool DataModified { get { throw null; } set { } }
    public string WritePlayerScoresJSON() { throw null; }
    public void UpdateScoresFromData(FriendsScoresData data) { }
}

public class FriendsDataHelper
{
    public static FriendsDataHelper Instance { get { throw null; } }
    public void ReadNewFriendsData(FriendsScoresData data) { }
}

public class FriendsScoresData
{
    public FriendsScoresData(string json) { }
}

public class DailyBonusManager
{
    public static DailyBonusManager Instance { get { throw null; } }
    public bool TutorialShown { get { throw null; } set { } }
}

public class GemMachine
{
    public static bool TutorialShown { get { throw null; } set { } }
}

// ---------- settings / info ----------
public static class SettingsData
{
    public static string GetDefault(string key, string defaultValue) { throw null; }
    public static int GetDefaultInt(string key, int defaultValue) { throw null; }
    public static bool GetDefaultBool(string key, bool defaultValue) { throw null; }
}

public static class BundleInfo
{
    public static string BundleID { get { throw null; } }
}
public class LimitedTimePromotionController { public static void ShowPopUp(string source, Action onComplete) { } }
public class LimitedTimePromotionButtonController { public static void EnableButton() { } }

public class ReceivedGemsController
{
    public static void Show(int gems, Action onComplete) { }
    public static void Show(int gems, int freeGems, Action onComplete) { }
}

public class NativeNotification
{
    public static void Show(string title, string message) { }
    public static void ShowWithResult(string title, string message, string cancelText, string okText, Action<bool> onResult) { }
    public static void ShowNetworkNotReachable(Action onComplete = null) { }
}

// ---------- offers ----------
public enum FreeGemsMode { FreeGems }

public class FreeGemsController : UnityEngine.MonoBehaviour
{
    public void SetState() { }
}

public class MonetizationPlugin : UnityEngine.MonoBehaviour
{
    public string ProviderName { get { throw null; } }
}

// ---------- server / data ----------
public static class WWWFormExtensions
{
    // declaring class not named in the files
    public static void AddFieldSafe(this UnityEngine.WWWForm form, string fieldName, string value) { }
}

public class GameDataHelper
{
    public static string DownloadedGameDataFilePath { get { throw null; } }
    public void ApplyGameData(bool flag) { }
}

public class RegistrationHelper
{
    public RegistrationHelper() { }
    public void ParseRegistration(bool shouldUpdateGameData, string json) { }
    public bool ShouldDownloadGameData { get { throw null; } }
    public string NewProfileName { get { throw null; } }
    public bool ParseGameData(GameDataHelper previous, string json) { throw null; }
    public List<LevelFileData> DownloadList { get { throw null; } }
    public GameDataHelper GameData { get { throw null; } }
}

public static class LevelOperator
{
    public static string LevelCacheDirectory { get { throw null; } }
    public static string ActiveLevelDirectory { get { throw null; } }
}

public class LevelFileData
{
    public string URL;
    public string FileName;
}

public enum FBVerificationStatus { completed }

public class AwardData
{
    public string id;
    public string consumed;
    public string device;
    public string source;
    public string product;
    public FBVerificationStatus? status;
    public int amount;
}

public class AwardResponse
{
    public AwardData[] data;
}

public class ServerTimeResponse
{
    // type of data not named in the files
    public class ServerTimeData
    {
        public double first;
        public double now;
        public bool complete;
    }
    public int code;
    public ServerTimeData data;
}
