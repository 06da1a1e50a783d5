// Plain stand-in for the console: the remote controllers' input, set by the driver.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>The console's remotes.</summary>
	public static class WiiInput
	{
		internal static Vector3 mAcceleration;

		/// <summary>Takes the frame's held keys and buttons.</summary>
		internal static void BeginFrame(HashSet<string> inHeld) { }

		/// <summary>Whether a remote button mapped to the mouse button is held in the set.</summary>
		internal static bool MapsMouse(HashSet<string> inHeld, string inMouseKey) { return false; }

		/// <summary>Forgets this frame's presses.</summary>
		internal static void ResetFrame() { }
	}
}
