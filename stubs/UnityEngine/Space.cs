// Plain stand-in for the engine: local or world axes.
namespace UnityEngine
{
	/// <summary>Local or world axes.</summary>
	public enum Space
	{
		/// <summary>World axes.</summary>
		World,
		/// <summary>The object's own axes.</summary>
		Self
	}
}
