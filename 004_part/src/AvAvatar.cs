/*
 * Declares the avatar's main states, with NONE as zero, and a separate sub-state set whose NONE is
 * seven, so a default sub-state reads as NORMAL.
 */
using UnityEngine;
using System.Runtime.Serialization.Formatters.Binary;

public enum AvAvatarState
{
	NONE				= 0,
	IDLE,
	MOVING,
	FALLING,
	ATTACK,
	SWINGING,
	ZIPLINE,
	SLIDING,
	SPRINGBOARD,
	DIVING,
	JUMPBACK,
	TAKEHIT,
	PAUSED,
	BUILDING,
	TASKREWARD,
	SPIN,
	DONE,
	FNTS_IDLE,
	GLIDING,
	RIDING_REAR,
	STARTING_SLIDE,
	IN_TUTORIAL,
	LIMBO,
};
public enum AvAvatarSubState
{
    NORMAL = 0,
    SWIMMING,
    FLYING,
    DIVESUIT,
    SCUBA,
    ATTACK,
    MANTARAY,
    NONE,
    UNDERWATER,
}
