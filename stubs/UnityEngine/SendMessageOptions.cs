// Plain stand-in for the engine: whether a message must find a receiver.
namespace UnityEngine
{
	/// <summary>Whether a message must find a receiver.</summary>
	public enum SendMessageOptions
	{
		/// <summary>A missing receiver is logged as an error.</summary>
		RequireReceiver,
		/// <summary>A missing receiver is fine.</summary>
		DontRequireReceiver
	}
}
