// Stand-in of Unity's engine for running the game's scripts here: Java calls routed to the Android-side stand-in.
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        internal string className;

        internal AndroidJavaObject(string className)
        {
            this.className = className;
        }

        public void Call(string methodName, params object[] args)
        {
            Route(className, methodName, args);
        }

        public ReturnType Call<ReturnType>(string methodName, params object[] args)
        {
            return (ReturnType)Route(className, methodName, args);
        }

        public void Dispose() { }

        internal static object Route(string className, string method, object[] args)
        {
            switch (className + "." + method)
            {
                case "android.app.Activity.reportBug":
                    AndroidDevice.BugReports.Add(string.IsNullOrEmpty(args[1] as string) ? (string)args[0] : args[0] + "\n" + args[1]);
                    return null;
                case "android.app.Activity.recreate":
                    AndroidDevice.Restarts++;
                    return null;
                case "android.app.Activity.getLaunchURI":
                    return AndroidDevice.LaunchURI;
                case "com.telromex.customunityproject.DeviceID.getOSVersion":
                    return Environment.OSVersion.VersionString;
                case "com.telromex.customunityproject.DeviceID.getAppVersionName":
                    return "1.0.0";
                case "com.telromex.customunityproject.DeviceID.getDeviceInfoJSON":
                    return JsonConvert.SerializeObject(new Dictionary<string, string>
                    {
                        { "os", "Android" }, { "app_version", "1.0.0" }, { "model", Environment.MachineName },
                        { "brand", Environment.OSVersion.Platform.ToString() }, { "manufacturer", Environment.OSVersion.Platform.ToString() },
                        { "os_version", Environment.OSVersion.VersionString }, { "screen_dpi", "0" }, { "screen_height", "0" },
                        { "screen_width", "0" }, { "has_telephone", "false" }, { "carrier", "" },
                        { "wifi", AndroidDevice.NetworkReachable ? "true" : "false" }
                    });
                case "com.telromex.customunityproject.NativeDialog.show":
                    AndroidDevice.ShowDialog((string)args[0], (string)args[1], (string)args[2], (string)args[3], (AndroidJavaProxy)args[4]);
                    return null;
            }
            throw new NotSupportedException("Android stand-in has no " + className + "." + method);
        }
    }

    // a C# object that Java calls through the interface it stands for
    public class AndroidJavaProxy
    {
        public AndroidJavaProxy(string javaInterface) { }

        public virtual AndroidJavaObject Invoke(string methodName, object[] args)
        {
            GetType().GetMethod(methodName).Invoke(this, args);
            return null;
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }

        public FieldType GetStatic<FieldType>(string fieldName)
        {
            if (className + "." + fieldName != "com.unity3d.player.UnityPlayer.currentActivity")
                throw new NotSupportedException("Android stand-in has no " + className + "." + fieldName);
            return (FieldType)(object)new AndroidJavaObject("android.app.Activity");
        }

        public void CallStatic(string methodName, params object[] args)
        {
            Route(className, methodName, args);
        }

        public ReturnType CallStatic<ReturnType>(string methodName, params object[] args)
        {
            return (ReturnType)Route(className, methodName, args);
        }
    }
}
