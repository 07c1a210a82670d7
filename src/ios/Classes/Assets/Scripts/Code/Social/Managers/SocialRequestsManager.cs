using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

/// <summary>
/// The friends' requests waiting on the server for this user.
/// </summary>
public class SocialRequestsManager : Singleton<SocialRequestsManager>
{
    public List<SocialRequest> Requests { get; private set; }

    void Awake()
    {
        Requests = new List<SocialRequest>();
        Singleton<QuavilixClient>.Instance.GetAppRequests(OnRequestsReceived);
    }

    private void OnRequestsReceived(bool isSuccess, string responseJSON)
    {
        if (!isSuccess)
            return;

        foreach (JToken message in JObject.Parse(responseJSON)["data"])
        {
            var sender = new SocialRequestSender((string)message["p_sender_id"], (string)message["senderName"]);
            var sentObject = (RequestObject)Enum.Parse(typeof(RequestObject), (string)message["obj"]);
            Requests.Add(new SocialRequest((string)message["id"], sentObject, sender));
        }
    }

    public void DeleteRequest(string requestId)
    {
        Requests.RemoveAll(r => r.Id == requestId);
        Singleton<QuavilixClient>.Instance.DeleteAppRequest(requestId, (isSuccess, json) => { });
    }
}
