// Stand-in for the Unity engine: PlayerPrefs, kept as JSON in the file named by CARS_PREFS (else ~/.cars_prefs).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, object> values;

		static string FilePath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("CARS_PREFS");
				return string.IsNullOrEmpty(path) ? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".cars_prefs") : path;
			}
		}

		static Dictionary<string, object> Values
		{
			get
			{
				if (values == null)
					Load();
				return values;
			}
		}

		// Numbers are ints, strings are strings, as they were set.
		internal static void Load()
		{
			values = new Dictionary<string, object>();
			try
			{
				if (File.Exists(FilePath))
					foreach (KeyValuePair<string, JsonElement> pair in JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath)))
						values[pair.Key] = pair.Value.ValueKind == JsonValueKind.Number ? pair.Value.GetInt32() : (object)pair.Value.GetString();
			}
			catch (Exception e) when (e is IOException || e is JsonException || e is InvalidOperationException || e is FormatException || e is UnauthorizedAccessException)
			{
				Debug.LogWarning("PlayerPrefs: cannot read " + FilePath + ": " + e.Message);
			}
		}

		public static int GetInt(string key, int defaultValue = 0) { return Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }

		public static void SetInt(string key, int value) { Set(key, value); }

		public static void SetString(string key, string value) { Set(key, value ?? ""); }

		public static bool HasKey(string key) { return Values.ContainsKey(key); }

		static void Set(string key, object value)
		{
			Values[key] = value;
			// Every set rewrites the whole file at once, where Unity keeps changes in memory until
			// Save or quit.
			Save();
		}

		public static void Save() { File.WriteAllText(FilePath, JsonSerializer.Serialize(Values)); }
	}
}
