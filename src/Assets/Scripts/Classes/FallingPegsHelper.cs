using System;

public static class FallingPegsHelper
{
    public static event Action<bool> OnFallingPegsStateChanged;

    public static void SetFallingPegs(bool started)
    {
        if (OnFallingPegsStateChanged != null)
            OnFallingPegsStateChanged(started);
    }
}
