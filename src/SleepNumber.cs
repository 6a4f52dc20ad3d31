/*
 * Chooses a sprite from the serialized array by index: Set clamps and stores the index, and the
 * sprite changes only when Refresh is called.
 */
using UnityEngine;

[RequireComponent(typeof(SpriteRenderer))]
public class SleepNumber : MonoBehaviour
{
	[SerializeField]
	private Sprite[] sprites;
	private SpriteRenderer spriteRenderer;
	private int mOrderValue;

	private void Awake()
	{
		spriteRenderer = GetComponent<SpriteRenderer>();
	}

	public void Set(int value)
	{
		// For example, with 10 sprites, 12 stores 9 and -3 stores 0.
		mOrderValue = Mathf.Clamp(value, 0, sprites.Length - 1);
	}

	public void Refresh()
	{
		spriteRenderer.sprite = sprites[mOrderValue];
	}
}
