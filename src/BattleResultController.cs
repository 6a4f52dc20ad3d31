/*
 * Drives the result scene. OnWillAppear records the player's stats, then applies the battle's
 * experience, level-up and money. It then updates the stage's stars or failure count, logs to
 * Google Analytics, saves, and passes both the old and new values to BattleResult.Set before
 * completing. OnAppear removes the battle-result wipe and shows the root object, and OnDisappear
 * hides it again.
 */
using UnityEngine;
using GameKit;
using System;

public class BattleResultController : SceneController {
	public static string SceneName { get { return "BattleResult" ; } }

    [SerializeField] private GameObject rootObject;
    [SerializeField] private BattleResult battleResult;
    
    public override void OnCreate() {
        rootObject.SetActive(false);
    }
    public override void OnWillAppear(object parameterObject, System.Action<bool> completion) {
        // These must be read before the experience is added and TryLevelUp runs, so the result
        // screen can show before-and-after values.
        int previousHP  	 = GameData.Instance.playerStatus.MaxHP;
        int previousAttack	 = GameData.Instance.playerStatus.Attack;
        int previousDefense	 = GameData.Instance.playerStatus.Defense;
        int previousLevel  	 = GameData.Instance.playerStatus.level;
        
        // The cast throws InvalidCastException if any other type is passed.
        BattleResultArgument arg = (BattleResultArgument)parameterObject;
        GameData.Instance.playerStatus.experience += arg.Experience;
		GameData.Instance.playerStatus.TryLevelUp();
		GameData.Instance.money += arg.Money;
        
        // ステージが完了している場合は星を設定、
        // 星が改善されている場合は、それも設定
        if (arg.Success) {
            if (!GameData.Instance.stars.ContainsKey(arg.Stage.id)) {
                // A value of 1 is only a placeholder for the first clear. A success rates at
                // least 1 star, so StarCount below replaces it.
                GameData.Instance.stars.Add(arg.Stage.id, 1); // 0は未挑戦

                // 初クリアの場合、失敗回数をアナリティクスへ記録する
                
                if (GoogleAnalyticsV3.getInstance() != null) {
	                // Stays 0 if the stage was cleared without a recorded failure.
	                var tryCount = 0;
	                if (GameData.Instance.tryCountTillClear.ContainsKey(arg.Stage.id)) {
	                    tryCount = GameData.Instance.tryCountTillClear[arg.Stage.id];
	                }
	                GoogleAnalyticsV3.getInstance().LogEvent("Battle", "Success", "FailureCountAtStage" + arg.Stage.id, tryCount);
	                GoogleAnalyticsV3.getInstance().LogEvent("Battle", "Success", "LevelAtStage" + arg.Stage.id, GameData.Instance.playerStatus.level);
                }
            }
            // Only a better count replaces the stored one.
            GameData.Instance.stars[arg.Stage.id] 	= Mathf.Max(GameData.Instance.stars[arg.Stage.id], arg.StarCount);
            // Leaderboards and achievements are updated only after a success.
            SaveSocial();
        
        // ステージが失敗した場合は失敗歴だけをカウント
        } else {
            // A new entry starts at 0 and is then incremented, so the first failure stores 1.
            if (!GameData.Instance.tryCountTillClear.ContainsKey(arg.Stage.id)) {
                GameData.Instance.tryCountTillClear.Add(arg.Stage.id, 0);
            }
            GameData.Instance.tryCountTillClear[arg.Stage.id]++;

            // アナリティクスへ記録
            if (GoogleAnalyticsV3.getInstance() != null) {
                GoogleAnalyticsV3.getInstance().LogEvent("Battle", "Failure", "LevelAtStage" + arg.Stage.id, GameData.Instance.playerStatus.level);
            }
        }
        
		// Saves after either branch, so the experience and money are kept even on a failure.
		SaveData.Save(GameData.Instance);
		
        battleResult.Set(arg.Success, arg.Experience, previousLevel, previousHP, previousAttack, previousDefense, arg.Money, arg.Stage, arg.StarCount);
		
		// Signals completion only after the result screen has been filled in.
		completion(true);
    }
    public override void OnAppear() {
        BattleResultWipe.WipeOut();
        rootObject.SetActive(true);
    }
    public override void OnDisappear() {
        rootObject.SetActive(false);
    }
    public override void OnDidDisappear() {
    }
    public override void OnCancelWillAppear() {
    }
    
    private void SaveSocial() {
        GameSocial.Instance.SaveLeaderboard(0, GameData.Instance.ComputeTotalStarCount());
        // Integer division gives one achievement per 5 stages unlocked beyond the first. For
        // example, UnlockedStage 11 gives 2, so achievements 0 and 1 are set to 100, and values 1
        // to 5 give none.
        var count = (GameData.Instance.UnlockedStage - 1) / 5;
        for (int i = 0; i < count; i++) {
            GameSocial.Instance.SaveAchievement(i, 100);
        }
    }
}
