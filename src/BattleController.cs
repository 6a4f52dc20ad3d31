/*
 * Handles the battle scene's lifecycle: the root object stays hidden until OnAppear and is hidden
 * again on OnDisappear. OnWillAppear passes the argument to Battle.Ready before reporting
 * completion, and OnDidDisappear clears the battle's objects.
 */
using GameKit;
using System;
using UnityEngine;

public class BattleController : SceneController {

    [SerializeField] private GameObject rootObject;
    [SerializeField] private BattleTest test;

    public static string SceneName { get { return "Battle"; } }

    public override void OnCreate() {
        rootObject.SetActive(false);
    }

    public override void OnWillAppear(object parameterObject, Action<bool> completion) {
        BattleArgument argument = (BattleArgument)parameterObject;
        // A null argument falls back to the inspector test asset, which also overwrites the
        // player's level, gear and potion count in GameData.
        if(argument == null) {
            if(test != null) {
                argument = new BattleArgument();
                argument.stage = test.stage;
                GameData.Instance.playerStatus.level = test.playerLevel;
                GameData.Instance.playerStatus.weapon = test.weapon;
                GameData.Instance.playerStatus.shield = test.shield;
                GameData.Instance.potionCount = test.potionCount;
            } else {
                Debug.LogError("wrong battle argument");
            }
        }

        rootObject.GetComponent<Battle>().Ready(argument);
        completion(true);
    }

    public override void OnAppear() {
        rootObject.SetActive(true);
    }

    public override void OnDisappear() {
        rootObject.SetActive(false);
    }

    public override void OnDidDisappear() {
        // Runs only after the scene is fully gone, so objects are cleared once they are out of
        // view.
        rootObject.GetComponent<Battle>().RemoveAllObjects();
    }

    public override void OnCancelWillAppear() {
    }
}
