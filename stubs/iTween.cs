// Stand-in for iTween (Pixelplacement): each tween is an iTween component on the tweened object, advanced in its
// Update by Time.deltaTime (so it waits while the object is inactive), with linear easing whatever EaseType is given.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour {
	public enum EaseType { linear }

	enum Kind { Move, Scale, Value, Shake }

	Kind mKind;
	Hashtable mArgs;
	float mTime, mElapsed;
	bool mStarted, mRemoved, mLocal;
	Vector3 mFrom, mTo;

	public static Hashtable Hash(params object[] args) {
		var hash = new Hashtable();
		// An odd last argument is dropped; iTween's Hash logs an error and returns null instead.
		for (int i = 0; i + 1 < args.Length; i += 2) {
			hash[args[i]] = args[i + 1];
		}
		return hash;
	}

	public static void MoveTo(GameObject go, Vector3 position, float time) {
		Launch(go, Kind.Move, Hash("position", position, "time", time));
	}

	public static void MoveTo(GameObject go, Hashtable args) {
		Launch(go, Kind.Move, args);
	}

	public static void ScaleTo(GameObject go, Hashtable args) {
		Launch(go, Kind.Scale, args);
	}

	public static void ValueTo(GameObject go, Hashtable args) {
		Launch(go, Kind.Value, args);
	}

	public static void ShakePosition(GameObject go, Vector3 amount, float time) {
		Launch(go, Kind.Shake, Hash("amount", amount, "time", time));
	}

	public static void Stop(GameObject go) {
		foreach (var tween in go.GetComponents<iTween>()) {
			tween.Remove();
		}
	}

	static void Launch(GameObject go, Kind kind, Hashtable args) {
		// A new tween of the same kind replaces the running one, so two never fight over one value.
		foreach (var tween in go.GetComponents<iTween>()) {
			if (tween.mKind == kind) {
				tween.Remove();
			}
		}
		var added = go.AddComponent<iTween>();
		added.mKind = kind;
		added.mArgs = args;
		added.mTime = args.ContainsKey("time") ? Convert.ToSingle(args["time"]) : 1f;
		added.mLocal = args["islocal"] is bool local && local;
	}

	void Remove() {
		mRemoved = true;
		Destroy(this);
	}

	void Begin() {
		mStarted = true;
		switch (mKind) {
		case Kind.Move:
			mFrom = mLocal ? transform.localPosition : transform.position;
			mTo = mArgs.ContainsKey("position") ? (Vector3)mArgs["position"] : mFrom;
			if (mArgs.ContainsKey("x")) mTo.x = Convert.ToSingle(mArgs["x"]);
			// Only x and y are read; iTween's MoveTo also takes z.
			if (mArgs.ContainsKey("y")) mTo.y = Convert.ToSingle(mArgs["y"]);
			break;
		case Kind.Scale:
			mFrom = transform.localScale;
			mTo = (Vector3)mArgs["scale"];
			break;
		case Kind.Value:
			// Read as single numbers; iTween's ValueTo also tweens vectors, colors and rects.
			mFrom = new Vector3(Convert.ToSingle(mArgs["from"]), 0, 0);
			mTo = new Vector3(Convert.ToSingle(mArgs["to"]), 0, 0);
			break;
		case Kind.Shake:
			mFrom = transform.localPosition;
			mTo = (Vector3)mArgs["amount"];
			break;
		}
	}

	void Update() {
		if (mRemoved) {
			return;
		}
		if (!mStarted) {
			Begin();
		}
		mElapsed += Time.deltaTime;
		float t = mTime > 0 ? Mathf.Clamp01(mElapsed / mTime) : 1f;
		Vector3 v = t >= 1 ? mTo : mFrom + (mTo - mFrom) * t;
		switch (mKind) {
		case Kind.Move:
			if (mLocal) transform.localPosition = v; else transform.position = v;
			break;
		case Kind.Scale:
			transform.localScale = v;
			break;
		case Kind.Value:
			Send("onupdate", "onupdatetarget", v.x);
			break;
		case Kind.Shake:
			// The jitter stays at full amount; iTween's shake fades out over its time.
			transform.localPosition = t >= 1 ? mFrom : mFrom + Jitter();
			break;
		}
		if (t >= 1 && !mRemoved) {
			// Removed before the callback, so the callback may start or stop tweens on this object.
			Remove();
			Send("oncomplete", "oncompletetarget", null);
		}
	}

	Vector3 Jitter() {
		return new Vector3(UnityEngine.Random.Range(-mTo.x, mTo.x), UnityEngine.Random.Range(-mTo.y, mTo.y), UnityEngine.Random.Range(-mTo.z, mTo.z));
	}

	void Send(string key, string targetKey, object value) {
		var method = mArgs[key] as string;
		if (method == null) {
			return;
		}
		var target = mArgs[targetKey] as GameObject;
		(target != null ? target : gameObject).SendMessage(method, value);
	}
}
