// Plain stand-in for Unity's PlayerPrefs (a text file of "type<TAB>key<TAB>value" lines, written on every change).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, object> data;
		static string loadedPath;

		/// <summary>
		/// The store is a text file chosen by PLAYERPREFS_PATH, not the registry or preference
		/// files Unity uses per platform.
		/// </summary>
		static string FilePath
		{
			get
			{
				var p = Environment.GetEnvironmentVariable("PLAYERPREFS_PATH");
				return string.IsNullOrEmpty(p) ? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "shooter", "playerprefs.txt") : p;
			}
		}

		static Dictionary<string, object> D
		{
			get
			{
				var path = FilePath;
				if (data != null && path == loadedPath) return data;
				loadedPath = path;
				data = new Dictionary<string, object>();
				if (File.Exists(path))
					foreach (var line in File.ReadAllLines(path))
					{
						var f = line.Split('\t');
						if (f.Length != 3) continue;
						var v = Regex.Unescape(f[2]);
						data[Regex.Unescape(f[1])] = f[0] == "int" ? int.Parse(v, CultureInfo.InvariantCulture) : f[0] == "float" ? float.Parse(v, CultureInfo.InvariantCulture) : (object)v;
					}
				return data;
			}
		}

		public static int GetInt(string key, int defaultValue = 0) => D.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
		public static float GetFloat(string key, float defaultValue = 0) => D.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
		public static string GetString(string key, string defaultValue = "") => D.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
		public static void SetInt(string key, int value) => Set(key, value);
		public static void SetFloat(string key, float value) => Set(key, value);
		public static void SetString(string key, string value) => Set(key, value);
		public static bool HasKey(string key) => D.ContainsKey(key);

		public static void DeleteKey(string key) { D.Remove(key); Save(); }
		public static void DeleteAll() { D.Clear(); Save(); }

		public static void Save()
		{
			var d = D;
			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(loadedPath)));
			using (var w = new StreamWriter(loadedPath))
				foreach (var kv in d)
				{
					var type = kv.Value is int ? "int" : kv.Value is float ? "float" : "string";
					var text = kv.Value is float f ? f.ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
					w.WriteLine(type + "\t" + Esc(kv.Key) + "\t" + Esc(text));
				}
		}

		/// <summary>
		/// Every change rewrites the whole file at once, whereas Unity keeps changes in memory
		/// until Save or the application quits.
		/// </summary>
		static void Set(string key, object value) { D[key] = value; Save(); }

		static string Esc(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
	}
}
