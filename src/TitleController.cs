/*
 * Scene controller for the title. The prefab root stays hidden from creation until the scene
 * appears. It then starts the looping title music and shows the root, after any visible title wipe
 * has faded out, and hides the root again on disappear.
 */
using UnityEngine;
using GameKit;
using System;

//<summary>
//タイトルのシーンコントローラー
//<summary>
public class TitleController : SceneController {
	/// <summary>
	/// プレハブのルートオブジェクト。
	/// </summary>
	[SerializeField]
	private GameObject rootObject;

	/// <summary>
	/// シーン名
	/// </summary>
	public static string SceneName { get { return "Title"; } }

	/// <summary>
	/// OnCreateコールバック
	/// </summary>
	public override void OnCreate() {
		rootObject.SetActive(false);
	}

	public override void OnWillAppear(object parameterObject, Action<bool> completion) {
		// Completion is reported immediately with true, so the title never holds up its own
		// appearance.
		completion(true);
	}

	public override void OnAppear() {
		if (TitleWipe.IsExist()) {
			TitleWipe.WipeOut(delegate() {
					Appear();
			});
		} else {
			Appear();
		}
	}

	private void Appear() {
		MusicManager.Play("Title", true);
		rootObject.SetActive(true);
	}

	public override void OnDisappear() {
		rootObject.SetActive(false);
	}

	public override void OnDidDisappear() {

	}

	public override void OnCancelWillAppear() {
	}
}
