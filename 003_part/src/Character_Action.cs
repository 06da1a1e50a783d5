/*
 * Character actions; noAction is -1, so eat through userAction8 count from zero.
 */
using UnityEngine;

public enum Character_Action
{
	noAction = -1
	,eat = 0
	,drink
	,talk
	,userAction1
	,userAction2
	,userAction3
	,userAction4
	,userAction5
	,userAction6
	,userAction7
	,userAction8
} //! CharacterAction
