/*
 * House menu categories, with FORM at 0 and the rest numbered consecutively.
 */
using UnityEngine;

public enum MyHouseMenuType
{
	FORM = 0,
	STYLE,
	Skin,
	Trim,
	Glass,
}
