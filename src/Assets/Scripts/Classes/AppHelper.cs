using System;
using System.Collections.Generic;
using UnityEngine;

public class AppHelper : Singleton<AppHelper>
{
    public bool Started { get; private set; }

    /// The game's start, as the first scene's start object runs it: saved game data, log, social, then the server and the friends' requests.
    void Start()
    {
        GameDataHelper savedGameData = GameDataHelper.Load();
        if (savedGameData != null)
            savedGameData.ApplyGameData(false);
        Singleton<MALog>.Instance.Init();
        Singleton<MALog>.Instance.SetLogLevel();
        Singleton<SocialManager>.Instance.Init();
        Singleton<SocialManager>.Instance.InitGooglePlayGames();

        Singleton<QuavilixClient>.Instance.Register(true, savedGameData, (isSuccess, json) =>
        {
            Singleton<MALog>.Instance.SetLogLevel();
            Singleton<QuavilixClient>.Instance.GetFriendsData();
            Singleton<QuavilixClient>.Instance.GetAwards();
            DontDestroyOnLoad(Singleton<SocialRequestsManager>.Instance);
            Singleton<SocialRequestsManager>.Instance.Load(() =>
            {
                ActionManager.Instance.FireEvent("app_start", new Dictionary<string, object>());
                MALog.Flush();
                Started = true;
            });
        });
    }

    public static bool IsNetworkReachable
    {
        get { return Application.internetReachability != NetworkReachability.NotReachable; }
    }

    /// Valid at once with a stored user id; otherwise registers and answers whether an id came back.
    public static void ValidateUserID(Action<bool> onValidated)
    {
        if (!string.IsNullOrEmpty(UserData.GetValueStr("UserID")))
        {
            onValidated(true);
            return;
        }
        Singleton<QuavilixClient>.Instance.Register(false, null, (isSuccess, json) => onValidated(!string.IsNullOrEmpty(UserData.GetValueStr("UserID"))));
    }

    public void RegisterNotifications()
    {
        UserData.SetValue("RegisteredForNotifications", true, true);
    }
}
