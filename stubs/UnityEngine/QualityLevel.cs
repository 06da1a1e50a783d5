// Plain stand-in for the engine: the graphics quality levels, lowest first.
namespace UnityEngine
{
	/// <summary>The graphics quality levels, lowest first.</summary>
	public enum QualityLevel
	{
		/// <summary>The lowest.</summary>
		Fastest = 0,
		/// <summary>Low.</summary>
		Fast = 1,
		/// <summary>Below middle.</summary>
		Simple = 2,
		/// <summary>Middle.</summary>
		Good = 3,
		/// <summary>High.</summary>
		Beautiful = 4,
		/// <summary>The highest.</summary>
		Fantastic = 5
	}
}
