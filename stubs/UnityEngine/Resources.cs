// Stand-in for the Unity engine (UnityEngine): Resources, the assets the host registered by path.
using System.Collections.Generic;

namespace UnityEngine {
	public static class Resources {
		internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

		public static void Register(string path, Object asset) { assets[path] = asset; }

		public static T Load<T>(string path) where T : Object {
			Object o;
			return assets.TryGetValue(path, out o) ? o as T : null;
		}
	}
}
