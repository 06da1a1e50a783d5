/*
 * Names three texts to display, with the consecutive values 0, 1 and 2.
 */
using UnityEngine;

public enum DisplayTextFlag
{
	NEXT_LEVEL,
	BECOME_MEMBER,
	FINISHED_ALL_LEVELS,
} //! DisplayTextFlag
