/*
 * Start clears the flag, so the first Update after it plays the avatar's Idle animation on loop,
 * and later frames do nothing.
 */
using UnityEngine;



//-----------------------------------------------------------------------------
// class UiLoading
//-----------------------------------------------------------------------------
public class UiLoading : UiInterface
{
	private bool mIdlePlayed = false; 
	//-----------------------------------------------------------------------------
	public override void Start()
	{
		mIdlePlayed = false; 
	}

	//-----------------------------------------------------------------------------
	public override void Update()
	{

		if (!mIdlePlayed)
		{
			AvAvatar.PlayAnim("Idle",0,0f, WrapMode.Loop, 1f);		
			mIdlePlayed = true; 
		}
	}
}
