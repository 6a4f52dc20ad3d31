// Stand-in for the Unity engine (UnityEngine): the Android Java bridge. Only reached on Android, which this
// never is, so the calls do nothing.
using System;

namespace UnityEngine {
	public delegate void AndroidJavaRunnable();

	public class AndroidJavaObject : IDisposable {
		public void Call(string methodName, params object[] args) { }
		public T Call<T>(string methodName, params object[] args) { return default(T); }
		public T GetStatic<T>(string fieldName) { return default(T); }
		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject {
		public AndroidJavaClass(string className) { }
	}
}
