// Plain stand-in for the engine: an object's animations.
namespace UnityEngine
{
	/// <summary>An object's animations.</summary>
	public class Animation : Behaviour
	{
	}
}
