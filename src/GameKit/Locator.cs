/*
 * Switches the current SceneController. OnCreate runs once per controller, then OnWillAppear
 * decides through its completion whether the switch happens.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GameKit {
	/// <summary>
	/// Switches between the scene controllers; one of them is current at a time.
	/// </summary>
	public class Locator : SingletonGameObject<Locator> {
		private SceneController mCurrent;
		private HashSet<SceneController> mCreated = new HashSet<SceneController>();

		public void ActivateController<T>(object parameterObject) where T : SceneController {
			T next = Object.FindObjectOfType<T>();
			if (next == null) {
				Debug.LogError("no controller " + typeof(T).Name);
				return;
			}
			// HashSet.Add returns false for a controller seen before.
			if (mCreated.Add(next)) {
				next.OnCreate();
			}
			next.OnWillAppear(parameterObject, delegate(bool ready) {
				if (!ready) {
					next.OnCancelWillAppear();
					return;
				}
				// The old controller's OnDisappear runs, then the new one's OnAppear, then the old
				// one's OnDidDisappear; mCurrent changes only after all three.
				SceneController previous = mCurrent;
				if (previous != null) {
					previous.OnDisappear();
				}
				next.OnAppear();
				if (previous != null) {
					previous.OnDidDisappear();
				}
				mCurrent = next;
			});
		}
	}
}
