/*
 * The two directions a platform travels: TO_END (0) or TO_START (1).
 */
using UnityEngine;

public enum PlatformDirection
{
	TO_END,
	TO_START,

}
