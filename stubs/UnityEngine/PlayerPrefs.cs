// Stands in for UnityEngine.PlayerPrefs: kept in memory, written by Save to PlayerPrefs.json under Application.persistentDataPath.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		/// <summary>
		/// Unity keeps PlayerPrefs in the platform's own store, such as SharedPreferences on
		/// Android or the registry on Windows, not in a JSON file under persistentDataPath.
		/// </summary>
		const string FileName = "PlayerPrefs.json";

		// Each value is an int, a float or a string, as it was set.
		static readonly Dictionary<string, object> s_Values = new Dictionary<string, object>();

		public static void SetInt(string key, int value) { s_Values[key] = value; }
		public static void SetFloat(string key, float value) { s_Values[key] = value; }
		public static void SetString(string key, string value) { s_Values[key] = value ?? ""; }

		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { return s_Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
		public static float GetFloat(string key, float defaultValue) { return s_Values.TryGetValue(key, out object v) && v is float f ? f : defaultValue; }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { return s_Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }

		public static bool HasKey(string key) { return s_Values.ContainsKey(key); }

		static string FilePath
		{
			get { return string.IsNullOrEmpty(Application.persistentDataPath) ? null : Path.Combine(Application.persistentDataPath, FileName); }
		}

		/// <summary>Writes every key to the file (nothing before Engine.Reset has named the folder).</summary>
		public static void Save()
		{
			string path = FilePath;
			if (path == null) return;
			var data = new SortedDictionary<string, string[]>();
			foreach (var kv in s_Values)
			{
				if (kv.Value is int i) data[kv.Key] = new[] { "int", i.ToString(CultureInfo.InvariantCulture) };
				else if (kv.Value is float f) data[kv.Key] = new[] { "float", f.ToString("R", CultureInfo.InvariantCulture) };
				else data[kv.Key] = new[] { "string", (string)kv.Value };
			}
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllText(path, JsonSerializer.Serialize(data, new JsonSerializerOptions { WriteIndented = true }));
		}

		/// <summary>Replaces the values with the file's (none when there is no file).</summary>
		internal static void Load()
		{
			s_Values.Clear();
			string path = FilePath;
			if (path == null || !File.Exists(path)) return;
			var data = JsonSerializer.Deserialize<Dictionary<string, string[]>>(File.ReadAllText(path));
			foreach (var kv in data)
			{
				switch (kv.Value[0])
				{
					case "int": s_Values[kv.Key] = int.Parse(kv.Value[1], CultureInfo.InvariantCulture); break;
					case "float": s_Values[kv.Key] = float.Parse(kv.Value[1], CultureInfo.InvariantCulture); break;
					default: s_Values[kv.Key] = kv.Value[1]; break;
				}
			}
		}
	}
}
