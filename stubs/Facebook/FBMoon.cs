// Stand-in for the Facebook SDK (FBMoon wrapper and Facebook.FacebookDelegate): keeps the app events it is told.
using System;
using System.Collections.Generic;

namespace Facebook
{
    public delegate void FacebookDelegate();
}

public static class FBMoon
{
    public static void Init(Action onInitComplete)
    {
        if (onInitComplete != null)
            onInitComplete();
    }

    public static class AppEvents
    {
        public static readonly List<string> Logged = new List<string>();

        public static void LogEvent(string logEvent)
        {
            Logged.Add(logEvent);
        }
    }
}
