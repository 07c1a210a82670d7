// Stand-in for the Google Play games plug-in's base classes: its named events (CEvent) and its scene singletons.
using System;
using System.Collections.Generic;
using UnityEngine;

public class CEvent
{
    public CEvent(object data)
    {
        this.data = data;
    }

    public object data { get; private set; }
}

public class EventDispatcherBase : MonoBehaviour
{
    private readonly Dictionary<string, List<Action<CEvent>>> listeners = new Dictionary<string, List<Action<CEvent>>>();

    public void addEventListener(string eventName, Action handler)
    {
        addEventListener(eventName, e => handler());
    }

    public void addEventListener(string eventName, Action<CEvent> handler)
    {
        if (!listeners.ContainsKey(eventName))
            listeners[eventName] = new List<Action<CEvent>>();
        listeners[eventName].Add(handler);
    }

    public void dispatch(string eventName, object data = null)
    {
        if (listeners.ContainsKey(eventName))
            foreach (Action<CEvent> handler in listeners[eventName].ToArray())
                handler(new CEvent(data));
    }
}

public class SA_Singleton<T> : EventDispatcherBase where T : EventDispatcherBase
{
    private static T inst;

    public static T instance
    {
        get
        {
            if (!inst)
                inst = new GameObject(typeof(T).Name).AddComponent<T>();
            return inst;
        }
    }
}
