// Plain stand-in for the console: what a remote's reports hold.
namespace UnityEngine
{
	/// <summary>What a remote's reports hold.</summary>
	public enum WiiDataFormat
	{
		/// <summary>Nothing: no remote is reporting.</summary>
		NONE = 0,
		/// <summary>Buttons, acceleration and the pointer: the remote on its own.</summary>
		BUTTONS_ACC_POINTER = 1,
	}
}
