/*
 * States a character can be in; unknown is zero and the enum default.
 */
using UnityEngine;

public enum Character_State
{
	 unknown = 0
	,idle
	,move
	,action
	,sleep
	,petting
} //! Character_State
