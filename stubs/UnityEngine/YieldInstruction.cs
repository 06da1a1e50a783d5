// Plain stand-in for the engine: what a coroutine may yield to wait.
namespace UnityEngine
{
	/// <summary>The base of what a coroutine yields to wait.</summary>
	public class YieldInstruction
	{
	}
}
