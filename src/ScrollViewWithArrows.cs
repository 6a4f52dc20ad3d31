using System;
using UnityEngine;

/// <summary>
/// Pages a clipped panel one grid cell wide at a time, with an arrow button on each side.
/// </summary>
public class ScrollViewWithArrows : MonoBehaviour {
	const float ScrollTime = 0.3f;

	/// <summary>
	/// The clipped panel; its object also holds the UIGrid.
	/// </summary>
	[SerializeField] UIPanel panel;
	[SerializeField] GameObject leftArrow;
	[SerializeField] GameObject rightArrow;

	int mCount = 1;
	int mCurrent;
	float mFrom;
	float mTo;
	float mElapsed = ScrollTime;
	// Stays true until the Update after the one that writes the final offset, so that a reader's Update sees
	// that offset whichever of the two runs first in a frame.
	bool mScrolling;

	public int Count { get { return mCount; } }
	public int Current { get { return mCurrent; } }
	public bool IsScrolling { get { return mScrolling; } }

	/// <summary>
	/// Counts the pages (grid columns) that the grid's active items fill.
	/// </summary>
	public void Resize() {
		UIGrid grid = panel.GetComponent<UIGrid>();
		int items = 0;
		foreach (Transform child in grid.transform) {
			if (child.gameObject.activeSelf) {
				items++;
			}
		}
		// The grid fills columns of maxPerLine items, one column a page.
		int n = grid.maxPerLine;
		mCount = Math.Max(1, n > 0 ? (items + n - 1) / n : 1);
		ShowArrows();
	}

	public void Move(int page) {
		mCurrent = Math.Clamp(page, 0, mCount - 1);
		mFrom = panel.clipOffset.x;
		mTo = mCurrent * panel.GetComponent<UIGrid>().cellWidth;
		mElapsed = mFrom == mTo ? ScrollTime : 0;
		SetOffset(mFrom);
		ShowArrows();
	}

	public void OnPressLeftArrow() {
		Move(mCurrent - 1);
	}

	public void OnPressRightArrow() {
		Move(mCurrent + 1);
	}

	void Update() {
		mScrolling = mElapsed < ScrollTime;
		if (mScrolling) {
			mElapsed += Time.deltaTime;
			SetOffset(mFrom + (mTo - mFrom) * Mathf.Clamp01(mElapsed / ScrollTime));
		}
	}

	// As NGUI scrolls: the panel moves left by what its clipping moves right.
	void SetOffset(float x) {
		panel.clipOffset = new Vector2(x, panel.clipOffset.y);
		Vector3 position = panel.transform.localPosition;
		panel.transform.localPosition = new Vector3(-x, position.y, position.z);
	}

	void ShowArrows() {
		leftArrow.SetActive(mCurrent > 0);
		rightArrow.SetActive(mCurrent < mCount - 1);
	}
}
