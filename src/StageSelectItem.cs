/*
 * Shows one stage entry in the stage list, with its name, stars filled from saved counts, and a
 * "new" badge. When shown with the badge, it plays an appear animation, a short-lived effect and a
 * sound. A click opens the stage dialog for the stored stage.
 */
using UnityEngine;

public class StageSelectItem : MonoBehaviour
{
	[SerializeField]
	UILabel stageNameLabel;

	[SerializeField]
	UI2DSprite[] starSprites;

	[SerializeField]
	UI2DSprite newLabel;

	[SerializeField]
	Sprite positiveStarSprite;

	[SerializeField]
	Sprite negativeStarSprite;

	/// <summary>
	/// Starts at -1 so the first SetStar call redraws, even for a count of zero.
	/// </summary>
	int mStarCount = -1;

	Stage mStage;

	public bool IsNew {
		get {
			return newLabel.gameObject.activeSelf;
		}
		set {
			newLabel.gameObject.SetActive (value);
		}
	}

	[SerializeField]
	GameObject effectPrefab;

	void Awake ()
	{
		gameObject.SetActive (false);
	}

	public void SetStage (Stage stage)
	{
		mStage = stage;
		stageNameLabel.text = stage.DisplayName;

		if(GameData.Instance.stars.ContainsKey(stage.id))SetStar (GameData.Instance.stars [stage.id]);
	}

	public void SetStar (int starCount)
	{
		if (starCount == mStarCount)
			return;

		for (int i = 0; i < starSprites.Length; i++) {
			// For example, a starCount of 2 with three sprites gives two positive stars and one
			// negative.
			if (i < starCount) {
				starSprites [i].sprite2D = positiveStarSprite;
			} else {
				starSprites [i].sprite2D = negativeStarSprite;
			}
		}
		mStarCount = starCount;
	}

	public void Show ()
	{
		gameObject.SetActive (true);

		if (IsNew) {
			GetComponent<Animator> ().Play ("Appear");

			var effect = Instantiate (effectPrefab) as GameObject;
			effect.transform.parent = transform.parent.parent;
			effect.transform.localScale = new Vector3 (2f, 0.4f, 1f);

			var anchor = effect.GetComponent<UIAnchor> ();
			anchor.container = gameObject;

			SoundFXManager.Play ("Newstage");

			Destroy (effect, 1f);

		} else {
			GetComponent<Animator> ().Play ("Idle");
		}
	}

	/// <summary>
	/// Clears the badge, so the appear animation plays only until the item is next disabled.
	/// </summary>
	void OnDisable ()
	{
		IsNew = false;
	}

	// ボタンオンクリック
	public void OnClick ()
	{
		Title.Instance.ShowStageDialog (mStage);
	}

	public void OnPress ()
	{
	}
}
