/// <summary>
/// Handles the MAButton on its GameObject.
/// </summary>
public interface IMAController
{
	void OnButtonDown(MAButton btn);
	void OnButtonUp(MAButton btn);
	void OnButtonClicked(MAButton btn);
}
