// Stand-in for NGUI (Tasharen): widgets keep the values the scripts write; a tap reaches an object as the OnClick
// message through UICamera.Tap; the grid, scroll view, panel, anchor, progress bar and alpha tween hold the state
// the scripts use. Nothing is drawn.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class UIWidget : MonoBehaviour {
	public Color color = Color.white;

	public float alpha {
		get { return color.a; }
		set { color.a = value; }
	}
}

public class UILabel : UIWidget {
	public string text = "";
}

public class UI2DSprite : UIWidget {
	public Sprite sprite2D;
}

public class UISprite : UIWidget {
	public UIAtlas atlas;
	public string spriteName;

	// Sizes come from the atlas in NGUI; nothing here has a pixel size.
	public void MakePixelPerfect() {
	}
}

public class UIAtlas : MonoBehaviour {
}

[Serializable]
public class EventDelegate {
	public MonoBehaviour target;
	public string methodName;

	public EventDelegate(MonoBehaviour target, string methodName) {
		this.target = target;
		this.methodName = methodName;
	}

	public void Execute() {
		if (target == null) {
			return;
		}
		var flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		var method = target.GetType().GetMethod(methodName, flags, null, Type.EmptyTypes, null);
		if (method == null) {
			Debug.LogError("EventDelegate: no method " + target.GetType().Name + "." + methodName);
			return;
		}
		method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, null, null);
	}

	public static void Execute(List<EventDelegate> list) {
		if (list == null) {
			return;
		}
		for (int i = 0; i < list.Count; i++) {
			list[i].Execute();
		}
	}
}

public class UIButton : MonoBehaviour {
	public List<EventDelegate> onClick = new List<EventDelegate>();

	// Messages reach disabled components too, so the button checks itself.
	void OnClick() {
		if (enabled) {
			EventDelegate.Execute(onClick);
		}
	}
}

public class UIToggle : MonoBehaviour {
	public int group;
	public List<EventDelegate> onChange = new List<EventDelegate>();
	bool mValue;

	/// <summary>
	/// Setting value here changes only this toggle and, when it turns on, others in its group; it
	/// fires no onChange, unlike NGUI, whose setter runs onChange. Here only a tap (OnClick) runs
	/// it.
	/// </summary>
	public bool value {
		get { return mValue; }
		set {
			mValue = value;
			if (value && group != 0) {
				foreach (var other in FindObjectsOfType<UIToggle>()) {
					if (other != this && other.group == group) {
						other.mValue = false;
					}
				}
			}
		}
	}

	void OnClick() {
		value = !mValue;
		EventDelegate.Execute(onChange);
	}
}

public class UICamera : MonoBehaviour {
	public static Camera currentCamera {
		get {
			var ui = Find(true) ?? Find(false);
			return ui != null ? ui.GetComponent<Camera>() : null;
		}
	}

	static UICamera Find(bool enabledOnly) {
		foreach (var ui in FindObjectsOfType<UICamera>()) {
			if (ui.enabled || !enabledOnly) {
				return ui;
			}
		}
		return null;
	}

	public static bool Tap(GameObject go) {
		if (Find(true) == null || go == null || !go.activeInHierarchy) {
			return false;
		}
		var collider = go.GetComponent<Collider>();
		if (collider == null || !collider.enabled) {
			return false;
		}
		go.SendMessage("OnClick");
		return true;
	}
}

public class UIGrid : MonoBehaviour {
	public enum Arrangement { Horizontal, Vertical }

	public Arrangement arrangement;
	public int maxPerLine;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public Comparison<Transform> onCustomSort;

	public void Reposition() {
		var children = new List<Transform>();
		for (int i = 0; i < transform.childCount; i++) {
			var child = transform.GetChild(i);
			if (child.gameObject.activeSelf) {
				children.Add(child);
			}
		}
		children.Sort(onCustomSort ?? ((a, b) => string.CompareOrdinal(a.name, b.name)));
		int n = maxPerLine > 0 ? maxPerLine : int.MaxValue;
		for (int i = 0; i < children.Count; i++) {
			float z = children[i].localPosition.z;
			children[i].localPosition = arrangement == Arrangement.Horizontal
				? new Vector3((i % n) * cellWidth, -(i / n) * cellHeight, z)
				: new Vector3((i / n) * cellWidth, -(i % n) * cellHeight, z);
		}
	}
}

public class UIScrollView : MonoBehaviour {
	public delegate void OnDragNotification();

	// Kept for the scripts; nothing drags here.
	public OnDragNotification onDragStarted;
	public OnDragNotification onStoppedMoving;
	Vector3 mStart;

	void Awake() {
		mStart = transform.localPosition;
	}

	/// <summary>
	/// This stub returns the view to where it stood at Awake. NGUI's ResetPosition instead places
	/// the content at the start of its scroll range, measured from the content's bounds.
	/// </summary>
	public void ResetPosition() {
		transform.localPosition = mStart;
	}
}

public class UIPanel : MonoBehaviour {
	public Vector2 clipOffset;
	public Vector4 baseClipRegion;
}

public class UIAnchor : MonoBehaviour {
	public GameObject container;
}

public class UIProgressBar : MonoBehaviour {
	public float value;
}

public class TweenAlpha : MonoBehaviour {
	public float from = 1f;
	public float to = 1f;
	public float duration = 1f;
	float mElapsed;

	public void ResetToBeginning() {
		mElapsed = 0;
		Apply(0);
	}

	void Update() {
		mElapsed += Time.deltaTime;
		float t = duration > 0 ? Mathf.Clamp01(mElapsed / duration) : 1f;
		Apply(t);
		if (t >= 1) {
			enabled = false;
		}
	}

	void Apply(float t) {
		var widget = GetComponent<UIWidget>();
		if (widget != null) {
			widget.alpha = t >= 1 ? to : from + (to - from) * t;
		}
	}
}
