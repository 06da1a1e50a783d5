// Plain stand-in for the engine: low-level drawing; nothing is drawn.
namespace UnityEngine
{
	/// <summary>Low-level drawing; nothing is drawn.</summary>
	public static class GL
	{
		/// <summary>Clears the depth and/or colour of the current target: nothing to clear.</summary>
		public static void Clear(bool inClearDepth, bool inClearColor, Color inBackgroundColor) { }
	}
}
