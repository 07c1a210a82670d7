using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Sign-in through the Lanmeza service: its login page sends the app back with a token and user id.
/// </summary>
public class LanmezaSocialProvider : ISocialProvider {

	private const string LoginURL = "https://lanmeza.example/lanmeza/login?redirect_uri=quavilix://login";
	private const string PictureURL = "https://lanmeza.example/lanmeza/picture/{0}";
	private const string TokenKey = "lanmeza_token";
	private const string UserIdKey = "lanmeza_user_id";

	private LanmezaBehaviour behaviour;

	public bool IsLoggingIn { get; private set; }

	public string UserID { get { return UserData.GetValueStr (UserIdKey, string.Empty); } }

	public string AccessToken { get { return UserData.GetValueStr (TokenKey, string.Empty); } }

	public bool IsLoggedIn { get { return AccessToken.Length > 0; } }

	public void Init () {
		behaviour = new GameObject ("LanmezaBehaviour").AddComponent<LanmezaBehaviour> ();
		behaviour.Init (this);
		if (IsLoggedIn)
			Singleton<SocialManager>.Instance.OnLoggedInSuccess (true); // a stored token is validated again: not the user's own login
	}

	public void Login () {
		IsLoggingIn = true;
		Application.OpenURL (LoginURL);
	}

	public void HandleLoginResponse (string query) {
		IsLoggingIn = false;
		string token = QueryValue (query, "token");
		if (string.IsNullOrEmpty (token)) {
			Singleton<SocialManager>.Instance.OnLoggedInFailure (false);
			return;
		}
		UserData.SetValue (TokenKey, token, false);
		UserData.SetValue (UserIdKey, QueryValue (query, "user_id"), true);
		Singleton<SocialManager>.Instance.OnLoggedInSuccess (false);
	}

	private static string QueryValue (string uri, string key) {
		foreach (string pair in uri.Substring (uri.IndexOf ('?') + 1).Split ('&')) {
			string[] keyValue = pair.Split (new[] { '=' }, 2);
			if (keyValue.Length == 2 && keyValue [0] == key)
				return keyValue [1];
		}
		return null;
	}

	public void Logout () {
		UserData.RemoveKey (TokenKey);
		UserData.RemoveKey (UserIdKey);
	}

	public void OnActiveUser () {
		Singleton<AnalyticsManager>.Instance.Track ("lanmeza_active_user");
	}

	public void UpdateFriends (Facebook.FacebookDelegate onComplete) {
		Singleton<QuavilixClient>.Instance.GetFriendsData ();
		if (onComplete != null)
			onComplete ();
	}

	public bool UpdateServerResponseForLogin (string responseJSON) {
		string userId = (string)Newtonsoft.Json.Linq.JObject.Parse (responseJSON) ["data"] ["user_id"];
		if (string.IsNullOrEmpty (userId) || userId == UserData.GetValueStr ("UserID"))
			return false;
		UserData.SetValue ("UserID", userId, true);
		return true;
	}

	public void GetImage (string socialId, Action<Sprite, object> handler, object data, int width, int height) {
		GetImageTexture (socialId, (texture, o) => {
			Sprite sprite = texture == null ? null : Sprite.Create (texture, new Rect (0f, 0f, texture.width, texture.height), new Vector2 (0.5f, 0.5f), texture.width * 100f / width);
			handler (sprite, o);
		}, data, width, height);
	}

	public void GetImageTexture (string socialId, Action<Texture2D, object> handler, object data, int width, int height) {
		behaviour.StartCoroutine (LoadPicture (new WWW (string.Format (PictureURL, socialId)), handler, data));
	}

	private IEnumerator LoadPicture (WWW www, Action<Texture2D, object> handler, object data) {
		while (!www.isDone)
			yield return null;

		Texture2D texture = null;
		if (string.IsNullOrEmpty (www.error)) {
			texture = new Texture2D (4, 4, TextureFormat.RGB24, false);
			texture.LoadImage (www.bytes);
		}
		handler (texture, data);
	}
}
