// Plain stand-in for the engine: which sides of a character controller hit something in a move.
namespace UnityEngine
{
	/// <summary>Which sides of a character controller hit something in a move.</summary>
	public enum CollisionFlags
	{
		/// <summary>Nothing was hit.</summary>
		None = 0,
		/// <summary>Something at the sides.</summary>
		Sides = 1,
		/// <summary>Something above.</summary>
		Above = 2,
		/// <summary>Something below.</summary>
		Below = 4
	}
}
