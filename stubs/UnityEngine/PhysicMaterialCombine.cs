// Plain stand-in for the engine: how two surfaces' friction or bounce combine.
namespace UnityEngine
{
	/// <summary>How two surfaces' friction or bounce combine.</summary>
	public enum PhysicMaterialCombine
	{
		/// <summary>The mean of the two.</summary>
		Average = 0,
		/// <summary>The product of the two.</summary>
		Multiply = 1,
		/// <summary>The smaller.</summary>
		Minimum = 2,
		/// <summary>The larger.</summary>
		Maximum = 3
	}
}
