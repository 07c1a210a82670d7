using System;
using UnityEngine;

public class AppHelper : Singleton<AppHelper>
{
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
