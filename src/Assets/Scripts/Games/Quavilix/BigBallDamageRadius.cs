using UnityEngine;

/// <summary>
/// Marks a big ball.
/// </summary>
public class BigBallDamageRadius : MonoBehaviour
{
}
