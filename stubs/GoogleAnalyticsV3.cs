// Stand-in for Google Analytics for Unity (GoogleAnalyticsV3): a component placed in the scene; nothing is sent,
// each call prints one line.
using System;
using UnityEngine;

public class GoogleAnalyticsV3 : MonoBehaviour {
	static GoogleAnalyticsV3 sInstance;

	public static GoogleAnalyticsV3 getInstance() {
		return sInstance != null ? sInstance : null;
	}

	void Awake() {
		sInstance = this;
	}

	void OnDestroy() {
		if (sInstance == this) {
			sInstance = null;
		}
	}

	public void LogEvent(string category, string action, string label, long value) {
		Console.WriteLine("analytics: " + category + " " + action + " " + label + " " + value);
	}

	public void DispatchHits() {
		Console.WriteLine("analytics: dispatch");
	}

	public void StartSession() {
		Console.WriteLine("analytics: session");
	}
}
