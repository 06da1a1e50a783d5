/*
 * Plant states; NONE is zero, so an unset value reads as NONE.
 */
using UnityEngine;

public enum PlantState
{
	NONE = 0,
	GROW,
	BLOOM,
	IDLE
} //! PlantState
