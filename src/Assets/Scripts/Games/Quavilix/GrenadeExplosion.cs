using UnityEngine;

/// <summary>
/// Marks a grenade blast.
/// </summary>
public class GrenadeExplosion : MonoBehaviour
{
}
