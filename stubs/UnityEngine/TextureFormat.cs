// Plain stand-in for the engine: texture pixel formats.
namespace UnityEngine
{
	/// <summary>Texture pixel formats.</summary>
	public enum TextureFormat
	{
		/// <summary>8 bits a channel with alpha.</summary>
		ARGB32,
		/// <summary>8 bits a channel, no alpha.</summary>
		RGB24
	}
}
