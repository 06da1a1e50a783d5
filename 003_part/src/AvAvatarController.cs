/*
 * Plain serializable data holders for avatar setup: animation events tied to a clip, health
 * values, animation names for each ground substate, and attack animation names. Unity can edit and
 * save them because each class is marked Serializable.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


///////////////////////////////////////////////////////////////////////////////
/// Animation Event
///////////////////////////////////////////////////////////////////////////////
[Serializable]
public class AvAvatarAnimEvent
{
	public AnimationClip	_Animation;
	public float[]			_Times;
	public string 			_Name;
	public string			_Data;
}

///////////////////////////////////////////////////////////////////////////////
/// Avatar health class
///////////////////////////////////////////////////////////////////////////////
[Serializable]
public class AvAvatarHealth
{
	/// <summary>
	/// Both values start at 0. This class only stores them and enforces no range between them.
	/// </summary>
	public int				_CurrentHealth	= 0;
	public int				_MaxHealth 		= 0;
}

/// <summary>
/// The substates on the ground
/// </summary>
[Serializable]
public class AvAvatarStateAnims
{
	/// <summary>
	/// Defaults to NONE, and every animation name below starts null until assigned.
	/// </summary>
	public AvAvatarSubState			_State				= AvAvatarSubState.NONE;
	
	public string					_Idle				= null;		
	public string					_Walk 				= null;
	public string					_Run 				= null;

	public string					_RunLeft			= null;		
	public string					_RunRight 			= null;

	public string					_FaceIn				= null;
	public string					_FaceIdle 			= null;
	
	public string[]					_Fidgets;
	/// <summary>
	/// Starts null and nothing in this class fills it, so check it before use.
	/// </summary>
	public List<string>				mFidgets			= null;
}


/// <summary>
/// Attack anims
/// </summary>
[Serializable]
public class AvAvatarAttackAnims
{
	public string	_Spin				= null;
	public string	_Attack				= null;
	public string	_JumpBack			= null;
}
