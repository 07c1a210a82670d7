using System;
using UnityEngine;

/// <summary>
/// A sign-in service the SocialManager works through.
/// </summary>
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
    void GetImage(string socialId, Action<Sprite, object> handler, object data, int width, int height);
    void GetImageTexture(string socialId, Action<Texture2D, object> handler, object data, int width, int height);
}

/// <summary>
/// Told when a login ends; on success it calls onComplete to finish the login's work.
/// </summary>
public delegate void LoginProcessComplete(bool isSuccess, Action onComplete);
