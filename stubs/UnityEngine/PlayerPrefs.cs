// Stand-in for the Unity engine (UnityEngine): PlayerPrefs, kept in one JSON file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine {
	public static class PlayerPrefs {
		// The file the values persist in; they are read again from the new file when this changes.
		public static string FilePath = "PlayerPrefs.json";

		class Store {
			public Dictionary<string, int> Ints { get; set; } = new Dictionary<string, int>();
			public Dictionary<string, float> Floats { get; set; } = new Dictionary<string, float>();
			public Dictionary<string, string> Strings { get; set; } = new Dictionary<string, string>();
		}

		static Store store;
		static string loadedPath;

		static Store Data {
			get {
				if (store == null || loadedPath != FilePath) {
					loadedPath = FilePath;
					store = File.Exists(FilePath) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath)) : new Store();
				}
				return store;
			}
		}

		static T Get<T>(Dictionary<string, T> values, string key, T defaultValue) {
			T value;
			return values.TryGetValue(key, out value) ? value : defaultValue;
		}

		// A key holds one value of one type, as in Unity: setting it drops a value of another type.
		static void Set<T>(Func<Store, Dictionary<string, T>> values, string key, T value) {
			Store s = Data;
			s.Ints.Remove(key);
			s.Floats.Remove(key);
			s.Strings.Remove(key);
			values(s)[key] = value;
			Save();
		}

		public static int GetInt(string key, int defaultValue = 0) { return Get(Data.Ints, key, defaultValue); }
		public static float GetFloat(string key, float defaultValue = 0) { return Get(Data.Floats, key, defaultValue); }
		public static string GetString(string key, string defaultValue = "") { return Get(Data.Strings, key, defaultValue); }
		public static void SetInt(string key, int value) { Set(s => s.Ints, key, value); }
		public static void SetFloat(string key, float value) { Set(s => s.Floats, key, value); }
		public static void SetString(string key, string value) { Set(s => s.Strings, key, value); }

		public static bool HasKey(string key) {
			Store s = Data;
			return s.Ints.ContainsKey(key) || s.Floats.ContainsKey(key) || s.Strings.ContainsKey(key);
		}

		public static void Save() { File.WriteAllText(FilePath, JsonSerializer.Serialize(Data)); }
	}
}
