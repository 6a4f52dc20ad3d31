using UnityEngine;

/// <summary>
/// The digit sprites 0 to 9, in that order.
/// </summary>
public class UI2DSpriteNumberSetting : ScriptableObject {
	public Sprite[] numberSprites;
}
