using System;
using UnityEngine;

/// <summary>
/// A tappable button: raises OnClicked and tells the IMAController beside it.
/// </summary>
public class MAButton : MonoBehaviour
{
	public event Action<GameObject> OnClicked;

	void OnMouseUpAsButton()
	{
		if (OnClicked != null)
			OnClicked(gameObject);

		IMAController controller = GetComponent<IMAController>();
		if (controller != null)
			controller.OnButtonClicked(this);
	}
}
