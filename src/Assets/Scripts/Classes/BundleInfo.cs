public static class BundleInfo
{
    public const string BundleID = "com.telromex.quavilix";
}
