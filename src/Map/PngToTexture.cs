using UnityEngine;

/// <summary>
/// Loads its map part's PNG (Resources/Map/ImageName, else the blank placeholder) into its SpriteRenderer.
/// </summary>
public class PngToTexture : MonoBehaviour
{
	public string ImageName;

	public void Apply()
	{
		Texture2D texture = Resources.Load<Texture2D>("Map/" + ImageName);
		if (texture == null)
			texture = Resources.Load<Texture2D>("Map/placeholder");

		GetComponent<SpriteRenderer>().sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f), 100);
	}

	public void Unload()
	{
		Destroy(GetComponent<SpriteRenderer>().sprite);
		GetComponent<SpriteRenderer>().sprite = null;
	}
}
