// Stand-in for the Facebook SDK (FB and Facebook.FacebookDelegate): no Facebook here, so app events go nowhere.
using System;

namespace Facebook
{
    public delegate void FacebookDelegate();
}

public static class FB
{
    public static void Init(Action onInitComplete)
    {
        if (onInitComplete != null)
            onInitComplete();
    }

    public static class AppEvents
    {
        public static void LogEvent(string logEvent) { }
    }
}
