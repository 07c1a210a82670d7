using System;
using UnityEngine;

public enum RequestObject { Life, Ball }

public enum SocialActionType { Send, Ask }

/// <summary>
/// A friend's message waiting in the inbox.
/// </summary>
public class SocialRequest
{
    public SocialRequest(string id, RequestObject sentObject, SocialActionType type, SocialRequestSender sender)
    {
        Id = id;
        SentObject = sentObject;
        Type = type;
        Sender = sender;
    }

    public string Id { get; private set; }
    public RequestObject SentObject { get; private set; }
    public SocialActionType Type { get; private set; }
    public SocialRequestSender Sender { get; private set; }
}

/// <summary>
/// The friend who sent a request.
/// </summary>
public class SocialRequestSender
{
    public SocialRequestSender(string socialId, string name)
    {
        SocialId = socialId;
        Name = name;
    }

    public string SocialId { get; private set; }
    public string Name { get; private set; }

    public void GetProfilePicture(Action<Sprite, object> handler, object data, int width, int height)
    {
        Singleton<SocialManager>.Instance.GetImage(SocialId, handler, data, width, height);
    }
}
