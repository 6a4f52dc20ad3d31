using UnityEngine;

/// <summary>
/// Switches the UI2DSprite on this object between a fixed set of sprites.
/// </summary>
public class UI2DSprites : MonoBehaviour {
	public Sprite[] sprites;

	public void Show(int index) {
		GetComponent<UI2DSprite>().sprite2D = sprites[index];
	}
}
