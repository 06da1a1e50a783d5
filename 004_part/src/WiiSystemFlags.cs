/*
 * Bit flags for system buttons and the paused state, combinable with bitwise OR.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

public enum WiiSystemFlags
{
	RESET_BUTTON	= (1 << 0),
	POWER_BUTTON	= (1 << 1),
	HOME_BUTTON		= (1 << 2),
	PAUSED			= (1 << 3),
};
