using UnityEngine;

/// <summary>
/// Character mood.
/// </summary>
public enum Character_Mood
{
	/// <summary>
	/// Single bits that can be combined. For example, happy | hungry is 9.
	/// </summary>
	happy	= (1 <<0),
	sad		= (1 <<1),
	angry	= (1 <<2),
	hungry	= (1 <<3),
	full	= (1 <<4),
}
