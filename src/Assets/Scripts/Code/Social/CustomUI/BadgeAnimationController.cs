using UnityEngine;

/// <summary>
/// A badge (e.g. the balls badge) that bumps and shows what it just received.
/// </summary>
public class BadgeAnimationController : MonoBehaviour
{
	public tk2dTextMesh label;

	public void Animate(string text)
	{
		label.text = text;
		label.Commit();
		GetComponent<Animator>().SetTrigger("Animate");
	}
}
