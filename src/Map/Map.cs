using UnityEngine;

/// <summary>
/// The world map; ScrollVelocity is its scrolling speed.
/// </summary>
public class Map : MonoBehaviour
{
	public float ScrollVelocity;

	public void StopScroll()
	{
		ScrollVelocity = 0;
	}
}
