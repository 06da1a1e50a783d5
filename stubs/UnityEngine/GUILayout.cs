// Plain stand-in for the engine: layout options.
namespace UnityEngine
{
	/// <summary>Layout options.</summary>
	public static class GUILayout
	{
		/// <summary>A fixed width.</summary>
		public static GUILayoutOption Width(float inWidth) { return new GUILayoutOption(inWidth); }
	}
}
