// Stand-in of Unity's engine for running the game's scripts here: application paths, resources, logging.
using System;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Application
    {
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("QUAVILIX_DATA");
                return Directory.CreateDirectory(string.IsNullOrEmpty(path) ? Path.Combine(Path.GetTempPath(), "quavilix") : path).FullName;
            }
        }

        public static string temporaryCachePath
        {
            get { return Directory.CreateDirectory(Path.Combine(persistentDataPath, "cache")).FullName; }
        }

        public static string loadedLevelName { get { return "Game"; } }

        public static NetworkReachability internetReachability
        {
            get { return AndroidDevice.NetworkReachable ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable; }
        }

        public static void OpenURL(string url)
        {
            AndroidDevice.OpenedURLs.Add(url);
        }
    }

    public static class Resources
    {
        public static void UnloadUnusedAssets() { }

        public static T Load<T>(string path) where T : Object
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            if (typeof(T).IsAssignableFrom(typeof(Texture2D)) && File.Exists(file + ".png"))
            {
                var texture = new Texture2D(2, 2, TextureFormat.RGB24, false);
                texture.LoadImage(File.ReadAllBytes(file + ".png"));
                return texture as T;
            }
            if (typeof(ScriptableObject).IsAssignableFrom(typeof(T)) && File.Exists(file + ".json"))
                return JsonConvert.DeserializeObject<T>(File.ReadAllText(file + ".json"));
            return null;
        }
    }

    public static class SystemInfo
    {
        public static int systemMemorySize
        {
            get { return int.TryParse(Environment.GetEnvironmentVariable("QUAVILIX_MEMORY_MB"), out int mb) ? mb : 2048; }
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.Error.WriteLine(message); }
        public static void LogWarning(object message) { Console.Error.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
        public static void LogException(Exception exception) { Console.Error.WriteLine("Exception: " + exception); }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
    }

    public static class StackTraceUtility
    {
        public static string ExtractStackTrace()
        {
            return Environment.StackTrace;
        }
    }
}
