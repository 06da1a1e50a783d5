/*
 * Entry kinds: NONE is 0, plain directions 1–4, START 5–8, END 9–12, ANIMATION 13.
 */
using UnityEngine;

/// <summary>
/// Entry type.
/// </summary>
public enum EntryType
{
	NONE = 0,
	UP = 1,
	DOWN = 2,
	LEFT = 3,
	RIGHT = 4,
	START_UP = 5,
	START_DOWN = 6,
	START_LEFT = 7,
	START_RIGHT = 8,
	END_UP = 9,
	END_DOWN = 10,
	END_LEFT = 11,
	END_RIGHT = 12,
	ANIMATION = 13,
};
