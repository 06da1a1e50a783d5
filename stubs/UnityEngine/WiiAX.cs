// Plain stand-in for the console: the sound system's master volume.
namespace UnityEngine
{
	/// <summary>The console's sound system.</summary>
	public static class WiiAX
	{
		internal static float mMasterVolume = 1f;

		/// <summary>The console's master volume, 0 to 1, as the player set it in the HOME menu: full here.</summary>
		public static float masterVolume { get { return mMasterVolume; } }
	}
}
