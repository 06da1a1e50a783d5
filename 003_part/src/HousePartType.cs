using UnityEngine;

/// <summary>
/// House part type.
/// </summary>
public enum HousePartType
{
	Fundation = 0,
	Stairs,
	Wall,
	Roof,
	Window,
	Door,
	Chimney,

	/// <summary>
	/// Equals the number of parts above it (7). Keep it last when adding parts.
	/// </summary>
	NUMPARTS,
}
