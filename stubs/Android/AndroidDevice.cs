// Stand-in of the Android side (the game's Java classes and the activity) for running the game's scripts here.
using System;
using System.Collections.Generic;
using UnityEngine;

public class AndroidDialog
{
    public string Title, Message;
    public Action<bool> OnResult;
}

public static class AndroidDevice
{
    public static string LaunchURI;
    public static bool NetworkReachable = true;
    public static int Restarts; // the activity's restarts asked for
    public static List<string> BugReports = new List<string>();
    public static List<string> OpenedURLs = new List<string>();
    public static List<string> Toasts = new List<string>();
    public static List<AndroidDialog> Dialogs = new List<AndroidDialog>();

    public static void ShowDialog(string title, string message, string cancelText, string okText, AndroidJavaProxy listener)
    {
        Dialogs.Add(new AndroidDialog { Title = title, Message = message, OnResult = ok => listener.Invoke("onResult", new object[] { ok }) });
    }

    public static void AnswerDialog(bool ok)
    {
        AndroidDialog dialog = Dialogs[0];
        Dialogs.RemoveAt(0);
        if (dialog.OnResult != null)
            dialog.OnResult(ok);
    }

    public static void Reset()
    {
        LaunchURI = null;
        NetworkReachable = true;
        Restarts = 0;
        BugReports.Clear();
        OpenedURLs.Clear();
        Toasts.Clear();
        Dialogs.Clear();
    }
}
