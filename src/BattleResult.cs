/*
 * Shows the screen that follows a battle. Set fills the labels from its arguments and from the
 * current GameData.Instance.playerStatus, chooses the background sprite, and half a second later
 * starts the experience bar. Set expects playerStatus to already include this battle's experience
 * and level-ups, because it subtracts exp and previousLevel from those values to find where the
 * bar starts. The bar then fills one level at a time: AnimateExperience tweens from mStartRate to
 * mEndRate, and OnFinishedAnimation either starts the next level from an empty bar or stops the
 * sound. OnPressSubmit wipes to the ending or the title screen.
 */
using UnityEngine;


public class BattleResult : MonoBehaviour {
    [SerializeField] 
    private UILabel levelLabel;
    [SerializeField] 
    private UILabel experienceLabel;
    [SerializeField] 
    private UILabel previousHPLabel;
    [SerializeField] 
    private UILabel currentHPLabel;
    [SerializeField] 
    private UILabel previousAttackLabel;
    [SerializeField] 
    private UILabel currentAttackLabel;
    [SerializeField] 
    private UILabel previousDefenseLabel;
    [SerializeField] 
    private UILabel currentDefenseLabel;
    [SerializeField] 
    private UILabel moneyLabel;
    [SerializeField] 
    private UILabel stageName;
    
    [SerializeField] 
    private UILabel experiencePercent;
    [SerializeField] 
    private UIProgressBar experienceBar;
    
    [SerializeField]
    private UI2DSprite background;
    [SerializeField]
    private Sprite succeeded;
    [SerializeField]
    private Sprite failed;
    
    [SerializeField] 
    private UI2DSpriteArray star;

    /// <summary>
    /// Level-ups still left to animate. Set fills it in, and OnFinishedAnimation counts it down to
    /// 0.
    /// </summary>
    private int mDeltaLevel = 0;
    /// <summary>
    /// Fill fractions from 0 to 1 for the tween that is running. Each level after the first starts
    /// again from 0.
    /// </summary>
    private float mStartRate = 0;
    private float mEndRate = 0;

    private Stage mStage;
    private bool mIsSucceeded = false;

    public void Set(bool isSucceeded, int exp, int previousLevel, int previousHP, int previousAttack, int previousDefense, int money, Stage stage, int starCount) {
        if (isSucceeded) {
            background.sprite2D = succeeded;
        } else {
            background.sprite2D = failed;
        }

        mIsSucceeded = isSucceeded;
        mStage = stage;
        stageName.text = stage.DisplayName;

        experienceLabel.text        = exp.ToString();
        levelLabel.text				= previousLevel.ToString();
        moneyLabel.text             = money.ToString();
        previousHPLabel.text		= previousHP.ToString();
        previousAttackLabel.text		= previousAttack.ToString();
        previousDefenseLabel.text		= previousDefense.ToString();
        currentHPLabel.text		    = GameData.Instance.playerStatus.MaxHP.ToString();
        currentAttackLabel.text		= GameData.Instance.playerStatus.Attack.ToString();
        currentDefenseLabel.text		= GameData.Instance.playerStatus.Defense.ToString();
        // Passes 2^starCount − 1, so each extra star sets one more low bit. For example, 1 star
        // gives 1, 2 give 3 and 3 give 7.
        star.SetActive((starCount == 0) ? 0 : ((int)Mathf.Pow(2, starCount)) - 1);

        // このバトルで合計どれだけ経験値が入ったか
        int fromExperience 	    = GameData.Instance.playerStatus.experience - exp;

        // 現レベルより何レベルアップしているか
        mDeltaLevel             = GameData.Instance.playerStatus.level - previousLevel;

        // 経験値バーのアニメーションの始まる位置
        mStartRate              = PlayerStatus.ExperienceToNextLevelProgress(previousLevel, fromExperience);

        // 少しウェイトをかけて、経験値が上昇していく演出を始める
        Invoke("Animate", 0.5f);
    }

    /// <summary>
    /// Called by name through Invoke in Set.
    /// </summary>
    private void Animate() {
        AnimateExperience();
    }

    /// <summary>
    /// The percent text is truncated to one decimal place, so 0.4567 becomes 456, which shows as
    /// 45.6.
    /// </summary>
    private void SetExperienceRate(float e) {
        experienceBar.value = e;
        experiencePercent.text = (Mathf.FloorToInt(e * 1000) / 10.0f).ToString();
    }

    /// <summary>
    /// While level-ups remain, the target is a full bar. On the last pass the target is the real
    /// progress into the current level.
    /// </summary>
    private void AnimateExperience() {
        if (mDeltaLevel == 0) {
            mEndRate = GameData.Instance.playerStatus.ExperienceToNextLevelProgress();
        } else {
            mEndRate = 1.0f;
        }
        
        // The tween lasts as long as the distance it covers, so a full bar takes 1 second and 0.3
        // to 1.0 takes 0.7 seconds. iTween calls the update and complete handlers by name on this
        // gameObject.
        iTween.ValueTo(gameObject, iTween.Hash("from", mStartRate,
        	"to", mEndRate,
        	"time", mEndRate - mStartRate,
        	"onupdate", "OnUpdateAnimation",
        	"oncomplete", "OnFinishedAnimation",
        	"oncompletetarget", gameObject));
    }

    private void OnUpdateAnimation(float value) {
        SetExperienceRate(value);
        // Plays on every tween update. It is stopped only when the last level finishes or when the
        // submit button is pressed.
        SoundFXManager.Play("Experience", false, true);
    }

    private void OnFinishedAnimation() {
        if (mEndRate == 1.0f) {
            levelLabel.text = (int.Parse(levelLabel.text) + 1).ToString();
        }
        // For example, going from level 3 to 5 gives mDeltaLevel 2. The first pass fills to 1 and
        // shows 4, the second fills to 1 and shows 5, and the third fills to the current progress.
        if (mDeltaLevel != 0) {
            SoundFXManager.Play("Levelup", true, false);
            GetComponent<Animator>().Play("Levelup");
            mStartRate  = 0;
            mDeltaLevel	-= 1;
            AnimateExperience();
        } else {
            SoundFXManager.Stop("Experience");
        }
    }

    // 決定ボタンが押された時に実行されるメソッド
    public void OnPressSubmit() {
        // Does nothing while TitleWipe.IsExist() is true, so pressing again during a wipe does not
        // start a second one.
        if (!TitleWipe.IsExist()) {
            TitleWipe.WipeIn(delegate {
                // This runs once the wipe covers the screen. Only a success on a final stage goes
                // to the ending; everything else returns to the title.
                if (mIsSucceeded && mStage.IsFinal) {
            	    SingletonGameObject<GameKit.Locator>.SharedInstance.ActivateController<EndingController>(null);
                } else {
            	    SingletonGameObject<GameKit.Locator>.SharedInstance.ActivateController<TitleController>(null);
                }
                // Resets this screen for its next use and gives input back to the main UI camera.
                GetComponent<Animator>().Play("Idle");
                SoundFXManager.Stop("Experience");
                UIDisable.EnableUI(Camera.main.GetComponent<UICamera>());
            });
        }
    }
}
