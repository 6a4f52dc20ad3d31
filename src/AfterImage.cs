using UnityEngine;

/// <summary>
/// A trail copy: fades its SpriteRenderer from one colour to another, then returns to the pool.
/// </summary>
public class AfterImage : MonoBehaviour {
	private Color mBegin;
	private Color mEnd;
	private float mLifeTime;
	private float mElapsed;
	private SpriteRenderer mRenderer;

	public void Initialize(Color begin, Color end, float lifeTime) {
		mBegin = begin;
		mEnd = end;
		mLifeTime = lifeTime;
		mElapsed = 0;
		mRenderer = GetComponent<SpriteRenderer>();
		mRenderer.color = begin;
	}

	private void Update() {
		mElapsed += Time.deltaTime;
		float t = mLifeTime > 0 ? Mathf.Clamp01(mElapsed / mLifeTime) : 1;
		mRenderer.color = new Color(
			mBegin.r + (mEnd.r - mBegin.r) * t,
			mBegin.g + (mEnd.g - mBegin.g) * t,
			mBegin.b + (mEnd.b - mBegin.b) * t,
			mBegin.a + (mEnd.a - mBegin.a) * t);
		if (t >= 1) {
			ObjectPool.Instance.Push("afterImage", gameObject);
		}
	}
}
