using System;
using UnityEngine;

namespace GameKit {
	/// <summary>
	/// A screen that the Locator switches to. OnWillAppear must call completion once: true to switch, false to cancel.
	/// </summary>
	public class SceneController : MonoBehaviour {
		public virtual void OnCreate() {
		}

		public virtual void OnWillAppear(object parameterObject, Action<bool> completion) {
			completion(true);
		}

		public virtual void OnAppear() {
		}

		public virtual void OnDisappear() {
		}

		public virtual void OnDidDisappear() {
		}

		public virtual void OnCancelWillAppear() {
		}
	}
}
