// Plain stand-in for the engine: a light; nothing is lit.
namespace UnityEngine
{
	/// <summary>A light; nothing is lit.</summary>
	public class Light : Behaviour
	{
	}
}
