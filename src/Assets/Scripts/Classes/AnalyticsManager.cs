using System;
using System.Collections.Generic;
using Newtonsoft.Json;

/// <summary>
/// Hands each analytics event, with the default params, to MALog as a JSON object.
/// </summary>
public class AnalyticsManager : Singleton<AnalyticsManager>
{
    public static string DateFormat = "yyyy-MM-ddTHH:mm:ss";

    public void Track(string eventName)
    {
        Track(eventName, new Dictionary<string, string>());
    }

    public void Track(string eventName, Dictionary<string, string> parameters)
    {
        AddDefaultParams(parameters);
        MALog.Track(eventName, JsonConvert.SerializeObject(parameters));
    }

    public void AddDefaultParams(Dictionary<string, string> parameters)
    {
        parameters["device_id"] = UserData.DeviceID;
        parameters["user_id"] = UserData.GetValueStr("UserID");
        parameters["client_ver"] = ClientVer();
        parameters["date"] = DateTime.UtcNow.ToString(DateFormat);
    }

    public string ClientVer()
    {
        return MALog.GetAppVersion();
    }

    public void TrackAppsFlyerEvent(string eventName, string value)
    {
        Track("appsflyer_" + eventName, new Dictionary<string, string> { { "value", value } });
    }

    public void ReportPurchase(string productId, string transactionId, QuavilixBillingManager.PurchaseStatus status)
    {
        Track("purchase", new Dictionary<string, string> { { "product", productId }, { "transaction", transactionId }, { "status", status.ToString() } });
    }

    public void ReportPurchaseStage(string stage, string productId)
    {
        Track("purchase_stage", new Dictionary<string, string> { { "stage", stage }, { "product", productId } });
    }

    public void UpdatePeopleData()
    {
        UserData user = Singleton<UserData>.Instance;
        Track("people_data", new Dictionary<string, string> { { "first_name", user.FirstName }, { "last_name", user.LastName }, { "gems", user.Gems.ToString() } });
    }

    /// Puts the player in one of the test's groups (parameters "testName", "groups" comma separated), once, and tracks it.
    public void StartNewABTest(Dictionary<string, object> parameters, Action onComplete)
    {
        string key = "ab_test_" + parameters["testName"];
        if (!UserData.HasKey(key))
        {
            string[] groups = parameters["groups"].ToString().Split(',');
            UserData.SetValue(key, groups[new Random().Next(groups.Length)].Trim(), true);
        }
        Track("ab_test_start", new Dictionary<string, string> { { "test", parameters["testName"].ToString() }, { "group", UserData.GetValueStr(key) } });
        if (onComplete != null)
            onComplete();
    }
}
