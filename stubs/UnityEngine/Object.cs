// Stand-in of Unity's engine for running the game's scripts here: objects, components and their messages.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string objectName;

        public string name
        {
            get { return this is Component c ? c.gameObject.name : objectName; }
            set { if (this is Component c) c.gameObject.name = value; else objectName = value; }
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a.destroyed;
            bool bNull = (object)b == null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object exists)
        {
            return exists != null;
        }

        public override bool Equals(object other)
        {
            return base.Equals(other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        internal Object Clone()
        {
            return (Object)MemberwiseClone();
        }

        public static Object Instantiate(Object original)
        {
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var source = original as GameObject ?? ((Component)original).gameObject;
            GameObject copy = source.CloneTree(null, map);
            foreach (var component in map.Values.OfType<Component>().Where(c => !(c is Transform)))
            {
                for (Type t = component.GetType(); t != typeof(Object); t = t.BaseType)
                {
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (f.GetValue(component) is Object o && map.TryGetValue(o, out var clone))
                            f.SetValue(component, clone);
                    }
                }
            }
            if (copy.activeInHierarchy)
                copy.Activate(true);
            return map[original];
        }

        public static void DontDestroyOnLoad(Object target) { }

        public static void Destroy(Object obj)
        {
            if (obj == null || obj is Transform)
                return;
            if (obj is GameObject go)
            {
                go.transform.SetParent(null);
                go.DestroyTree();
            }
            else if (obj is Component c)
            {
                c.Kill();
                c.gameObject.components.Remove(c);
            }
            else
                obj.destroyed = true;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return FindObjectsOfType<T>().FirstOrDefault();
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return GameObject.All.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().ToArray();
        }
    }

    public sealed class GameObject : Object
    {
        internal static readonly List<GameObject> All = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        bool active = true;

        public string tag { get; set; } = "Untagged";

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, true) { }

        GameObject(string name, bool withTransform)
        {
            this.name = name;
            All.Add(this);
            if (withTransform)
                AddComponent<Transform>();
        }

        public Transform transform { get { return (Transform)components[0]; } }

        public bool activeSelf { get { return active; } }

        public bool activeInHierarchy
        {
            get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public static GameObject Find(string name)
        {
            return All.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        }

        public T AddComponent<T>() where T : Component
        {
            var c = (T)Activator.CreateInstance(typeof(T), true);
            c.go = this;
            components.Add(c);
            if (c is MonoBehaviour mb && activeInHierarchy)
                mb.Activate(true);
            return c;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public void SetActive(bool value)
        {
            if (value == active)
                return;
            bool was = activeInHierarchy;
            active = value;
            if (was != activeInHierarchy)
                Activate(value);
        }

        public bool CompareTag(string tag)
        {
            return this.tag == tag;
        }

        public void SendMessage(string methodName)
        {
            SendMessage(methodName, null);
        }

        public void SendMessage(string methodName, object value)
        {
            foreach (var mb in components.OfType<MonoBehaviour>().ToArray())
            {
                if (mb)
                    mb.Send(methodName, value);
            }
        }

        internal void Activate(bool on)
        {
            foreach (var mb in components.OfType<MonoBehaviour>().ToArray())
            {
                if (mb)
                    mb.Activate(on);
            }
            foreach (var child in transform.children.ToArray())
            {
                if (child.gameObject.active)
                    child.gameObject.Activate(on);
            }
        }

        internal void DestroyTree()
        {
            foreach (var c in components.Skip(1).ToArray())
                c.Kill();
            foreach (var child in transform.children.ToArray())
                child.gameObject.DestroyTree();
            All.Remove(this);
            transform.destroyed = true;
            destroyed = true;
        }

        internal GameObject CloneTree(Transform parent, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(parent == null ? name + "(Clone)" : name, false) { tag = tag, active = active };
            map[this] = copy;
            foreach (var c in components)
            {
                var clone = (Component)c.Clone();
                clone.go = copy;
                copy.components.Add(clone);
                map[c] = clone;
                if (clone is MonoBehaviour mb)
                    mb.awoken = mb.started = false;
                if (clone is Transform t)
                {
                    t.children = new List<Transform>();
                    t.parentTransform = null;
                    t.SetParent(parent);
                }
            }
            foreach (var child in transform.children)
                child.gameObject.CloneTree(copy.transform, map);
            return copy;
        }
    }

    public class Component : Object
    {
        internal GameObject go;

        public GameObject gameObject { get { return go; } }

        public Transform transform { get { return go.transform; } }

        public T GetComponent<T>()
        {
            return go.GetComponent<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return Search<T>(go);
        }

        static T Search<T>(GameObject g)
        {
            if (!g.activeInHierarchy)
                return default(T);
            T found = g.GetComponent<T>();
            foreach (var child in g.transform.children)
            {
                if (found != null)
                    break;
                found = Search<T>(child.gameObject);
            }
            return found;
        }

        internal void Kill()
        {
            if (this is MonoBehaviour mb && mb.awoken)
            {
                if (mb.enabled && go.activeInHierarchy)
                    mb.Send("OnDisable");
                mb.Send("OnDestroy");
            }
            destroyed = true;
        }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (value == isEnabled)
                    return;
                isEnabled = value;
                if (this is MonoBehaviour mb && mb.awoken && go.activeInHierarchy)
                    mb.Send(value ? "OnEnable" : "OnDisable");
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Host.StartCoroutine(this, routine);
        }

        public void StopAllCoroutines()
        {
            Host.StopCoroutines(this);
        }

        internal void Activate(bool on)
        {
            if (on && !awoken)
            {
                awoken = true;
                Send("Awake");
            }
            if (!awoken)
                return;
            if (enabled && this)
                Send(on ? "OnEnable" : "OnDisable");
            if (!on)
                Host.StopCoroutines(this);
        }

        internal void Send(string message, object arg = null)
        {
            MethodInfo m;
            if (!methods.TryGetValue((GetType(), message), out m))
            {
                for (Type t = GetType(); m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == message && x.GetParameters().Length <= 1);
                }
                methods[(GetType(), message)] = m;
            }
            if (m == null)
                return;
            try
            {
                m.Invoke(this, m.GetParameters().Length == 1 ? new[] { arg } : null);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }
    }

    public class ScriptableObject : Object { }

    public class Transform : Component
    {
        internal Transform parentTransform;
        internal List<Transform> children = new List<Transform>();

        public Vector3 position { get; set; }

        public Transform parent { get { return parentTransform; } }

        public void SetParent(Transform parent)
        {
            if (parentTransform != null)
                parentTransform.children.Remove(this);
            parentTransform = parent;
            if (parent != null)
                parent.children.Add(this);
        }
    }
}
