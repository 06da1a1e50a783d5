// Plain stand-in for the console: the disc drive.
namespace UnityEngine
{
	/// <summary>The console's disc drive: it reads the game's disc until the host sets another state.</summary>
	public static class WiiDrive
	{
		/// <summary>What the drive is doing. The game reads the raw codes 4 (no disc) and 11 (retrying) by
		/// number, so no value here uses them.</summary>
		public enum State
		{
			/// <summary>The game's disc is in and reads fine.</summary>
			Ready = 0,
			/// <summary>The drive failed and can't go on.</summary>
			FatalError = 1,
			/// <summary>Another disc is in the drive.</summary>
			WrongDisk = 6,
		}

		internal static State mState = State.Ready;

		/// <summary>What the drive is doing: Ready, unless the host set another state.</summary>
		public static State state { get { return mState; } }
	}
}
