// Stand-in for the Android Native plug-in's toast: the toast shows on the Android-side stand-in.
public static class AndroidNative
{
    public static void ShowToastNotification(string text, int duration)
    {
        AndroidDevice.Toasts.Add(text);
    }
}
