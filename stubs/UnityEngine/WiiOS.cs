// Plain stand-in for the console: the operating system's buttons and restarts.
namespace UnityEngine
{
	/// <summary>The console's operating system.</summary>
	public static class WiiOS
	{
		internal static bool mResetHeld, mPowerHeld;
	}
}
