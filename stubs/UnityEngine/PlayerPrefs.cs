// Plain stand-in for the engine: saved preferences, a file in the save folder.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	/// <summary>Saved key and value pairs, kept in prefs.txt in the save folder.</summary>
	public static class PlayerPrefs
	{
		private static readonly Dictionary<string, string> mValues = new Dictionary<string, string>();
		private static string File { get { return Path.Combine(Driver.pSavePath, "prefs.txt"); } }

		internal static void Load()
		{
			mValues.Clear();
			if (!System.IO.File.Exists(File)) return;
			foreach (string line in System.IO.File.ReadAllLines(File))
			{
				int eq = line.IndexOf('=');
				if (eq > 0) mValues[Unescape(line.Substring(0, eq))] = Unescape(line.Substring(eq + 1));
			}
		}

		/// <summary>Writes the values to the save folder.</summary>
		public static void Save()
		{
			System.IO.File.WriteAllLines(File, mValues.Select(p => Escape(p.Key) + "=" + Escape(p.Value)));
		}

		private static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\n", "\\n").Replace("=", "\\e"); }
		private static string Unescape(string s) { return s.Replace("\\e", "=").Replace("\\n", "\n").Replace("\\\\", "\\"); }

		/// <summary>The text kept under the key, or "".</summary>
		public static string GetString(string inKey) { return GetString(inKey, ""); }
		/// <summary>The text kept under the key, or the default.</summary>
		public static string GetString(string inKey, string inDefault) { return mValues.TryGetValue(inKey, out string v) ? v : inDefault; }
		/// <summary>Keeps text under the key.</summary>
		public static void SetString(string inKey, string inValue) { mValues[inKey] = inValue ?? ""; Save(); }
		/// <summary>The number kept under the key, or the default.</summary>
		public static int GetInt(string inKey, int inDefault = 0) { return mValues.TryGetValue(inKey, out string v) && int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i) ? i : inDefault; }
		/// <summary>Keeps a number under the key.</summary>
		public static void SetInt(string inKey, int inValue) { SetString(inKey, inValue.ToString(CultureInfo.InvariantCulture)); }
		/// <summary>The number kept under the key, or the default.</summary>
		public static float GetFloat(string inKey, float inDefault = 0f) { return mValues.TryGetValue(inKey, out string v) && float.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : inDefault; }
		/// <summary>Keeps a number under the key.</summary>
		public static void SetFloat(string inKey, float inValue) { SetString(inKey, inValue.ToString("R", CultureInfo.InvariantCulture)); }
		/// <summary>Whether a value is kept under the key.</summary>
		public static bool HasKey(string inKey) { return mValues.ContainsKey(inKey); }
		/// <summary>Forgets the key.</summary>
		public static void DeleteKey(string inKey) { mValues.Remove(inKey); Save(); }
		/// <summary>Forgets every key.</summary>
		public static void DeleteAll() { mValues.Clear(); Save(); }
	}
}
