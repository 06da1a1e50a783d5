// Plain stand-in for the engine: the graphics quality level.
namespace UnityEngine
{
	/// <summary>The graphics quality level (kept, nothing is drawn).</summary>
	public static class QualitySettings
	{
		/// <summary>The current level; Good at the start.</summary>
		public static QualityLevel currentLevel = QualityLevel.Good;

		/// <summary>Back to the start level (a new run).</summary>
		internal static void Reset() { currentLevel = QualityLevel.Good; }
	}
}
