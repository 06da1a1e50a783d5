/*
 * Platform states, numbered in order: WAITING 0, DELAYED 1, MOVING 2.
 */
using UnityEngine;

public enum PlatformState
{
	WAITING ,
	DELAYED ,
	MOVING ,
}
