// Plain stand-in for the engine: the platforms a build runs on.
namespace UnityEngine
{
	/// <summary>The platforms a build runs on.</summary>
	public enum RuntimePlatform
	{
		/// <summary>The web player on a Mac.</summary>
		OSXWebPlayer,
		/// <summary>The web player on Windows.</summary>
		WindowsWebPlayer,
		/// <summary>The console.</summary>
		WiiPlayer
	}
}
