using UnityEngine;

/// <summary>
/// A sound playing on its own object; deactivating the object stops it.
/// </summary>
public class SoundPoolItem : MonoBehaviour
{
    public AudioClip Clip;
    public bool Loop;
}
