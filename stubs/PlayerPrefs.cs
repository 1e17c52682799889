// Replacement for the PreviewLabs.PlayerPrefs script (a third-party settings store, not served by
// any registry): typed values kept in memory and saved as a text file under
// Application.persistentDataPath, loaded on first use and written on Flush.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

namespace PreviewLabs
{
	public static class PlayerPrefs
	{
		static Dictionary<string, object> s_values;
		static string s_path;

		// Read again whenever the data path changes, since that is another file.
		static Dictionary<string, object> Values
		{
			get
			{
				string path = Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");
				if (path != s_path)
				{
					s_path = path;
					s_values = new Dictionary<string, object>();
					foreach (string line in File.Exists(path) ? File.ReadAllLines(path) : new string[0])
					{
						string[] parts = line.Split(' ').Select(Uri.UnescapeDataString).ToArray();
						s_values[parts[1]] = parts[0] == "int" ? int.Parse(parts[2], CultureInfo.InvariantCulture) : parts[0] == "bool" ? bool.Parse(parts[2]) : (object)parts[2];
					}
				}
				return s_values;
			}
		}

		public static int GetInt(string key, int defaultValue = 0)
		{
			return Values.TryGetValue(key, out object value) && value is int i ? i : defaultValue;
		}

		public static void SetInt(string key, int value) { Values[key] = value; }

		// Any stored value as text; null for a key never set.
		public static string GetString(string key)
		{
			return Values.TryGetValue(key, out object value) ? Convert.ToString(value, CultureInfo.InvariantCulture) : null;
		}

		public static void SetString(string key, string value) { Values[key] = value; }

		public static void DeleteKey(string key) { Values.Remove(key); }

		public static bool GetBool(string key, bool defaultValue)
		{
			return Values.TryGetValue(key, out object value) && value is bool b ? b : defaultValue;
		}

		public static void SetBool(string key, bool value) { Values[key] = value; }

		public static void Flush()
		{
			Dictionary<string, object> values = Values;
			File.WriteAllLines(s_path, values.Select(pair =>
				string.Join(" ", pair.Value is int ? "int" : pair.Value is bool ? "bool" : "string", Uri.EscapeDataString(pair.Key), Uri.EscapeDataString(Convert.ToString(pair.Value, CultureInfo.InvariantCulture)))));
		}
	}
}
