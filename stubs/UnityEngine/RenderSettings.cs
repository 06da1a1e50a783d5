// Plain stand-in for the engine: the scene's fog and ambient light.
namespace UnityEngine
{
	/// <summary>The scene's fog and ambient light (kept, nothing is drawn).</summary>
	public static class RenderSettings
	{
		/// <summary>Whether there is fog.</summary>
		public static bool fog;
		/// <summary>The fog's colour.</summary>
		public static Color fogColor = new Color(0.5f, 0.5f, 0.5f, 1f);
		/// <summary>The fog's density.</summary>
		public static float fogDensity = 0.01f;
		/// <summary>The ambient light's colour.</summary>
		public static Color ambientLight = new Color(0.2f, 0.2f, 0.2f, 1f);

		/// <summary>Back to the start values (a new run).</summary>
		internal static void Reset()
		{
			fog = false;
			fogColor = new Color(0.5f, 0.5f, 0.5f, 1f);
			fogDensity = 0.01f;
			ambientLight = new Color(0.2f, 0.2f, 0.2f, 1f);
		}
	}
}
