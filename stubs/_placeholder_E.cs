// PLACEHOLDER (not an implementation): signatures from shared/surface.cs.txt so the tree builds
// while its owner writes the real code. The owner deletes each entry as it lands; this file goes at the end.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        public static Object Instantiate(Object original) { throw null; }
        public static void DontDestroyOnLoad(Object target) { }
        public static void Destroy(Object obj) { }
        public static T FindObjectOfType<T>() where T : Object { throw null; }
        public static T[] FindObjectsOfType<T>() where T : Object { throw null; }
        public static implicit operator bool(Object exists) { throw null; }
    }

    public class Component : Object
    {
        public GameObject gameObject { get { throw null; } }
        public Transform transform { get { throw null; } }
        public T GetComponent<T>() { throw null; }
        public T GetComponentInChildren<T>() { throw null; }
    }

    public class Behaviour : Component
    {
        public bool enabled { get { throw null; } set { } }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) { throw null; }
    }

    public class ScriptableObject : Object { }

    public class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    public sealed class GameObject : Object
    {
        public Transform transform { get { throw null; } }
        public bool activeSelf { get { throw null; } }
        public void SetActive(bool value) { }
        public bool CompareTag(string tag) { throw null; }
        public T GetComponent<T>() { throw null; }
        // agreed extras (Unity API)
        public GameObject() { }
        public GameObject(string name) { }
        public T AddComponent<T>() where T : Component { throw null; }
        public string tag { get { throw null; } set { } }
        public void SendMessage(string methodName) { }
        public void SendMessage(string methodName, object value) { }
        public static GameObject Find(string name) { throw null; }
    }

    public class Transform : Component
    {
        public Vector3 position { get { throw null; } set { } }
        public void SetParent(Transform parent) { }
    }

    public struct Vector2
    {
        public float x;
        public Vector2(float x, float y) { this.x = x; }
        public static Vector2 Lerp(Vector2 a, Vector2 b, float t) { throw null; }
        public static implicit operator Vector2(Vector3 v) { throw null; }
        public static implicit operator Vector3(Vector2 v) { throw null; }
    }

    public struct Vector3 { }

    public struct Color
    {
        public static Color red { get { throw null; } }
        public static Color yellow { get { throw null; } }
        public static Color green { get { throw null; } }
        public static Color cyan { get { throw null; } }
    }

    public struct Rect
    {
        public Rect(float x, float y, float width, float height) { }
    }

    public static class Mathf
    {
        public static int Max(int a, int b) { throw null; }
        public static int Min(int a, int b) { throw null; }
        public static float Abs(float f) { throw null; }
        public static float Sign(float f) { throw null; }
    }

    public static class Random
    {
        public static float Range(float min, float max) { throw null; }
    }

    public static class Debug
    {
        public static void Log(object message) { }
        public static void LogError(object message) { }
        public static void LogWarning(object message) { }
        public static void LogException(Exception exception) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
    }

    public static class Application
    {
        public static string temporaryCachePath { get { throw null; } }
        public static string persistentDataPath { get { throw null; } }
        public static string loadedLevelName { get { throw null; } }
        public static void OpenURL(string url) { }
        public static NetworkReachability internetReachability { get { throw null; } }
    }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    // stand-in-only: the host's part (see /tmp/brief/common.md)
    public static class Host
    {
        public static void Reset() { }
        public static void Step(float deltaTime = 1f / 60f) { }
        public static void RunFrames(int count, float deltaTime = 1f / 60f) { }
        public static bool RunUntil(Func<bool> done, float maxSeconds = 10f) { throw null; }
    }

    public static class PlayerPrefs
    {
        public static bool HasKey(string key) { throw null; }
        public static void DeleteKey(string key) { }
        public static string GetString(string key, string defaultValue) { throw null; }
        public static int GetInt(string key, int defaultValue) { throw null; }
        public static float GetFloat(string key, float defaultValue) { throw null; }
        public static void SetString(string key, string value) { }
        public static void SetInt(string key, int value) { }
        public static void SetFloat(string key, float value) { }
        public static void Save() { }
    }

    public static class Resources
    {
        public static void UnloadUnusedAssets() { }
        public static T Load<T>(string path) where T : Object { throw null; }
    }

    public static class SystemInfo
    {
        public static int systemMemorySize { get { throw null; } }
    }

    public static class Time
    {
        public static float deltaTime { get { throw null; } }
        public static float realtimeSinceStartup { get { throw null; } }
    }

    public static class Physics2D
    {
        public static void IgnoreCollision(Collider2D collider1, Collider2D collider2) { }
    }

    public static class StackTraceUtility
    {
        public static string ExtractStackTrace() { throw null; }
    }

    public class Animator : Behaviour
    {
        public void Play(string stateName, int layer, float normalizedTime) { }
        public void SetBool(string name, bool value) { }
        public void SetTrigger(string name) { }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { throw null; }
    }

    public struct AnimatorStateInfo
    {
        public float normalizedTime { get { throw null; } }
    }

    public class AudioClip : Object { }

    public class Texture : Object
    {
        public int width { get { throw null; } }
        public int height { get { throw null; } }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) { }
        public byte[] EncodeToPNG() { throw null; }
        public bool LoadImage(byte[] data) { throw null; }
    }

    public enum TextureFormat { RGB24 }

    public class Sprite : Object
    {
        public Texture2D texture { get { throw null; } }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) { throw null; }
    }

    public class Renderer : Component
    {
        public bool enabled { get { throw null; } set { } }
        public int sortingLayerID { get { throw null; } set { } }
    }

    public class SpriteRenderer : Renderer
    {
        public Color color { get { throw null; } set { } }
        public Sprite sprite { get { throw null; } set { } }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity { get { throw null; } set { } }
        public float rotation { get { throw null; } set { } }
        public float angularVelocity { get { throw null; } set { } }
        public bool isKinematic { get { throw null; } set { } }
        public void AddForce(Vector2 force) { }
    }

    public class Collider2D : Behaviour { }

    public class Collision2D
    {
        public Rigidbody2D rigidbody { get { throw null; } }
        public GameObject gameObject { get { throw null; } }
        public Transform transform { get { throw null; } }
    }

    public class ParticleSystem : Component
    {
        public void Play() { }
    }

    public class YieldInstruction { }
    public sealed class Coroutine : YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        public WaitForSeconds(float seconds) { }
    }

    public class WWW
    {
        public WWW(string url) { }
        public WWW(string url, WWWForm form) { }
        public WWW(string url, byte[] postData, Dictionary<string, string> headers) { }
        public bool isDone { get { throw null; } }
        public string error { get { throw null; } }
        public string text { get { throw null; } }
        public string url { get { throw null; } }
        public byte[] bytes { get { throw null; } }
        public Dictionary<string, string> responseHeaders { get { throw null; } }
    }

    public class WWWForm
    {
        public WWWForm() { }
        public void AddField(string fieldName, string value) { }
        public void AddField(string fieldName, int i) { }
        public byte[] data { get { throw null; } }
    }

    public enum LogType { Error, Assert, Warning, Log, Exception }

    public class AndroidJavaObject : IDisposable
    {
        public void Call(string methodName, params object[] args) { }
        public ReturnType Call<ReturnType>(string methodName, params object[] args) { throw null; }
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) { }
        public FieldType GetStatic<FieldType>(string fieldName) { throw null; }
        public ReturnType CallStatic<ReturnType>(string methodName, params object[] args) { throw null; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max) { }
    }
}

namespace UnityEngine.Serialization
{
    [AttributeUsage(AttributeTargets.Field)]
    public class FormerlySerializedAsAttribute : Attribute
    {
        public FormerlySerializedAsAttribute(string oldName) { }
    }
}
// ---- tk2d (2D Toolkit)
public class tk2dTextMesh : UnityEngine.MonoBehaviour
{
    public string text { get { throw null; } set { } }
    public void Commit() { }
}

// stand-in-only: the Android side (stubs/Android/AndroidDevice.cs)
public class AndroidDialog
{
    public string Title, Message, CancelText, OkText;
    public Action<bool> OnResult;
}
public static class AndroidDevice
{
    public static string LaunchURI;
    public static bool NetworkReachable = true;
    public static List<string> BugReports = new List<string>();
    public static List<string> OpenedURLs = new List<string>();
    public static List<string> Toasts = new List<string>();
    public static List<AndroidDialog> Dialogs = new List<AndroidDialog>();
    public static void ShowDialog(string title, string message, string cancelText, string okText, Action<bool> onResult) { }
    public static void AnswerDialog(bool ok) { }
    public static void Reset() { }
}
