using UnityEngine;

/// <summary>
/// Base of the game's managers: Instance finds the live T, or creates a GameObject holding one.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<T>();
                if (instance == null)
                {
                    instance = new GameObject(typeof(T).Name).AddComponent<T>();
                }
            }
            return instance;
        }
    }
}

/// <summary>
/// A singleton that is handed out as its interface I.
/// </summary>
public class Singleton<T, I> : MonoBehaviour where T : MonoBehaviour, I
{
    public static I Instance
    {
        get { return Singleton<T>.Instance; }
    }
}
