/*
 * Scene controller for the ending. It ignores its parameter and completes at once. It keeps the
 * root hidden except while shown. On appearing it removes any active title wipe and starts the
 * ending animation.
 */
using UnityEngine;
using GameKit;
using System;

public class EndingController : SceneController {
	public static string SceneName { get { return "Ending" ; } }
	
    [SerializeField] private GameObject rootObject;
    [SerializeField] private Ending ending;
    
    public override void OnCreate() {
        rootObject.SetActive(false);
    }
    public override void OnWillAppear(object parameterObject, System.Action<bool> completion) {
        completion(true);
    }
    public override void OnAppear() {
        rootObject.SetActive(true);
        if (TitleWipe.IsExist()) {
            TitleWipe.WipeOut();
        }
        ending.StartAnimation();
    }
    public override void OnDisappear() {
        rootObject.SetActive(false);
    }
    public override void OnDidDisappear() {
    }
    public override void OnCancelWillAppear() {
    }
}
