// Plain stand-in for the console: values that outlive a console restart.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>The console's store of values that outlive WiiOS.Restart (everything else of the program
	/// starts again), by key. The game's PersistInt, PersistBool and PersistFloat keep their values here.</summary>
	public static class WiiPersistentTypes
	{
		private static readonly Dictionary<string, object> mValues = new Dictionary<string, object>();

		/// <summary>Whether a value is kept under the key.</summary>
		public static bool Has(string inKey) { return mValues.ContainsKey(inKey); }

		/// <summary>The value kept under the key, or the default when there is none or it is of another type.</summary>
		public static T Get<T>(string inKey, T inDefault)
		{
			return mValues.TryGetValue(inKey, out object value) && value is T typed ? typed : inDefault;
		}

		/// <summary>Keeps the value under the key.</summary>
		public static void Set<T>(string inKey, T inValue) { mValues[inKey] = inValue; }

		/// <summary>Forgets every value.</summary>
		public static void ClearAll() { mValues.Clear(); }
	}
}
