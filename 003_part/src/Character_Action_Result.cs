/*
 * Results an action can report: repeat, which is zero, then done and failed.
 */
using UnityEngine;

public enum Character_Action_Result
{
	repeat = 0,
	done,
	failed
}
