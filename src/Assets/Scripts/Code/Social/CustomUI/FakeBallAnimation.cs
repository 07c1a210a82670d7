using UnityEngine;

/// <summary>
/// A free ball flying from StartPosition to its badge; on arrival the badge shows it and the ball is given.
/// </summary>
public class FakeBallAnimation : MonoBehaviour
{
	public Vector3 StartPosition;
	public Vector3 EndPosition;
	public BadgeAnimationController PowerUpImage;
	public string FreeBallText;
	public bool shouldGiveBall;
	public int flightFrames = 30;

	private int frame;

	void Update()
	{
		frame++;
		transform.position = Vector2.Lerp(StartPosition, EndPosition, (float)frame / flightFrames);
		if (frame < flightFrames)
			return;

		PowerUpImage.Animate(FreeBallText);
		if (shouldGiveBall)
			Singleton<GameManager>.Instance.NumberOfBalls++;
		Destroy(gameObject);
	}
}
