/*
 * Builds stage entries in whole areas of five, up to the area holding the highest unlocked stage,
 * and fades the area headers by scroll position. Entries persist between enables. mCreatedStage
 * and mUnlockedStage remember what was built and shown before, so each enable adds only new
 * entries and marks newly unlocked stages. The player plays a move motion while the view scrolls
 * or is dragged.
 */
using UnityEngine;
using System.Collections.Generic;

public class StageSelectController : MonoBehaviour {
	// それぞれのUIのaplpha値
	const float InvisibleAlpha = 0.005f;	
	const float VisibleAlpha = 1.0f;

	[SerializeField] ScrollViewWithArrows page;
	[SerializeField] UIPanel scrollView;
	[SerializeField] UI2DSprite[] areaHeaders;
	[SerializeField] JALTATOR.Player player;
	
	Dictionary<int, StageSelectItem> mItems = new Dictionary<int, StageSelectItem>();

	int mCreatedStage = 0;
	int mUnlockedStage = 0;
	bool mIsDragging = false;
	float mWidth;
	int mCreatedArea = 0;
	int mPageId = 0;
	
	void Awake() {
		var scrollViewComponent = scrollView.GetComponent<UIScrollView>();
		mIsDragging = false;
		scrollViewComponent.onDragStarted = delegate {
			mIsDragging = true;
		};
		scrollViewComponent.onStoppedMoving = delegate {
			mIsDragging = false;
		};
		var grid = scrollView.GetComponent<UIGrid>();
		mWidth = grid.cellWidth;
		mPageId = 0;
	}
	
	void OnEnable() {
		int knownStage = PlayerPrefs.GetInt("AppearedStage", 0);
		int unlockedStage = GameData.Instance.UnlockedStage;
		// Rounds up to whole areas: unlocked stage 7 gives area 2, so stages 1 to 10 are created.
		mCreatedArea = ( unlockedStage - 1 ) / 5 + 1;
		int createStage = mCreatedArea * 5;

		// 上から表示しなければならないため、上から順に作る
		for(int i = createStage ; i > mCreatedStage; i --) {
			mItems[i] = TitleResource.Instance.CreateStageSelectItem(scrollView.transform, Entity.Instance.stages[i]);
		}

		mCreatedStage = createStage;
		for(int i = unlockedStage; i > 0 ; i --) {
			if(GameData.Instance.stars.ContainsKey(i)) {
				mItems[i].SetStar(GameData.Instance.stars[i]);
			}
			// 前回表示以降に解放されたステージなら
			if( i >= mUnlockedStage ) {
				mItems[i].IsNew = (knownStage < i);
				mItems[i].Show();
			}
		}
		var gridComponent = scrollView.GetComponent<UIGrid>();
		gridComponent.Reposition();

		page.Resize();
		if(mUnlockedStage != unlockedStage) {
			// A change in unlocked stage jumps to the last page. Otherwise the page saved in
			// OnDisable is restored.
			mPageId = page.Count - 1;
		}
		page.Move(mPageId);

		ShowHeader();

		PlayerPrefs.SetInt("AppearedStage", unlockedStage);
		mUnlockedStage = unlockedStage;
	}
	
	void Update() {
		if(page.IsScrolling || mIsDragging) {
			ShowHeader();

			player.PlayMoveMotion();
		} else {
			player.StopMoveMotion();
		}
	}
	
	void ShowHeader() {
		for (int i = 0; i < 7; i++) {
			// Alpha falls linearly with distance from header i's page. Half a cell width away it
			// is 0.5, and from one full cell away it stays at the 0.005 floor.
			areaHeaders[i].alpha = Mathf.Clamp(1.0f - Mathf.Abs(scrollView.clipOffset.x - i * mWidth) / mWidth, InvisibleAlpha, VisibleAlpha );
		}
	}

	void OnDisable() {
		mPageId = page.Current;
	}
}
