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
}
