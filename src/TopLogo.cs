/*
 * Creates a smoke effect under the character when the logo animation signals it. The effect is
 * kept at the character's origin every frame and destroyed when the logo is disabled.
 */
using UnityEngine;

public class TopLogo : MonoBehaviour {
	[SerializeField]
	private GameObject effectPrefab;	//ロゴのスモーク部分のエフェクト

	// 追従させるキャラクターの親オブジェクト
	[SerializeField]
	private Transform spooky;

	private Transform mEffect;

	#region Animation Event Methods

	/// <summary>
	/// ロゴ（おばけ）がfade-inしたときのコールバック。
	/// </summary>
	private void OnAppearSpooky() {
		// エフェクトを作る
		mEffect = CreateEffect();
	}

	#endregion

	private Transform CreateEffect() {
		var obj = (GameObject)Instantiate(effectPrefab);
		obj.transform.parent = spooky;
		// The effect is flattened to a fifth of its height.
		obj.transform.localScale = new Vector3(1, 0.2f, 1);
		return obj.transform;
	}

	private void Update() {
		// エフェクトはキャラクターに追従（依存）する
		if (mEffect != null) {
			mEffect.localPosition = Vector2.zero;
		}
	}

	private void OnDisable() {
		// アクティベートを解除するときに、エフェクトを削除する
		if (mEffect != null) {
			// The reference is cleared so that Update stops moving a destroyed object and the next
			// animation event can create a fresh effect.
			Destroy(mEffect.gameObject);
			mEffect = null;
		}
	}
}
