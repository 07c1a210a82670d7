using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

/// <summary>
/// The friends' requests waiting on the server for this user; UserData's "inbox_items" holds how many.
/// </summary>
public class SocialRequestsManager : Singleton<SocialRequestsManager>
{
    public List<SocialRequest> Requests { get; private set; }

    void Awake()
    {
        Requests = new List<SocialRequest>();
    }

    /// Reads the requests waiting on the server, then calls onLoaded.
    public void Load(Action onLoaded)
    {
        Singleton<QuavilixClient>.Instance.GetAppRequests((isSuccess, responseJSON) =>
        {
            if (isSuccess)
                OnRequestsReceived(responseJSON);
            onLoaded();
        });
    }

    private void OnRequestsReceived(string responseJSON)
    {
        Requests.Clear();
        foreach (JToken message in JObject.Parse(responseJSON)["data"])
        {
            var sender = new SocialRequestSender((string)message["p_sender_id"], (string)message["senderName"]);
            var sentObject = (RequestObject)Enum.Parse(typeof(RequestObject), (string)message["obj"]);
            var type = (SocialActionType)Enum.Parse(typeof(SocialActionType), (string)message["type"]);
            Requests.Add(new SocialRequest((string)message["id"], sentObject, type, sender));
        }
        UserData.SetValue("inbox_items", Requests.Count, true);
    }

    public void DeleteRequest(string requestId)
    {
        Requests.RemoveAll(r => r.Id == requestId);
        UserData.SetValue("inbox_items", Requests.Count, true);
        Singleton<QuavilixClient>.Instance.DeleteAppRequest(requestId, (isSuccess, json) => { });
    }
}
