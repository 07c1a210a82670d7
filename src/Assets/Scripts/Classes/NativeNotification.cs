using System;
using UnityEngine;

/// <summary>
/// A native Android dialog, shown through the app's NativeDialog Java class.
/// </summary>
public class NativeNotification
{
    public static void Show(string title, string message)
    {
        ShowWithResult(title, message, null, "OK", ok => { });
    }

    public static void ShowWithResult(string title, string message, string cancelText, string okText, Action<bool> onResult)
    {
        using (AndroidJavaClass dialog = new AndroidJavaClass("com.telromex.customunityproject.NativeDialog"))
        {
            dialog.CallStatic("show", title, message, cancelText, okText, new ResultListener(onResult));
        }
    }

    // the dialog's answer comes back from Java through its listener interface
    class ResultListener : AndroidJavaProxy
    {
        readonly Action<bool> callback;

        public ResultListener(Action<bool> callback) : base("com.telromex.customunityproject.NativeDialog$ResultListener")
        {
            this.callback = callback;
        }

        public void onResult(bool ok)
        {
            if (callback != null)
                callback(ok);
        }
    }

    public static void ShowNetworkNotReachable(Action onComplete = null)
    {
        ShowWithResult("No Connection", "Please check your internet connection and try again.", null, "OK", ok =>
        {
            if (onComplete != null)
                onComplete();
        });
    }
}
