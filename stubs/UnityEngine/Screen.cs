// Plain stand-in for the engine: the console's 640×480 screen.
namespace UnityEngine
{
	/// <summary>The screen.</summary>
	public static class Screen
	{
		/// <summary>Width in pixels.</summary>
		public static int width { get { return 640; } }
		/// <summary>Height in pixels.</summary>
		public static int height { get { return 480; } }
		/// <summary>Whether the system cursor shows.</summary>
		public static bool showCursor = true;
		/// <summary>Whether the game fills the screen.</summary>
		public static bool fullScreen = true;
	}
}
