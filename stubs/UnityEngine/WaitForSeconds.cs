// Plain stand-in for the engine: a coroutine wait in game time.
namespace UnityEngine
{
	/// <summary>Makes a coroutine wait that many seconds of game time.</summary>
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float mSeconds;

		/// <summary>A wait of that many seconds.</summary>
		public WaitForSeconds(float inSeconds) { mSeconds = inSeconds; }
	}
}
