/*
 * Reward dialog whose OK button is hidden and disabled at Initialize. A click on that button
 * clears RewardSystem's avatar-part and house-part unlock flags and is passed to the owning
 * RewardSequence instead of the base handler.
 */
using UnityEngine;



//-----------------------------------------------------------------------------
// class UiRewardDB
// Reward when the player gets a sand dollar coin
//-----------------------------------------------------------------------------
public class UiRewardDB : UiInterface
{
	private UiItem mOKBtn;
	
	public RewardSequence _ParentSequence = null;
	
	//------------------------------------------------------------------------------	
	public override void Initialize()
	{
		base.Initialize();	
		
		mOKBtn = FindItem("OKBtn");
		// The null check lets this dialog initialise without an OK button.
		if(mOKBtn != null)
		{
			mOKBtn.SetVisibility(false);
			mOKBtn.Disable();
		}
	}	
	
	//-----------------------------------------------------------------------------
	public override void ProcessClicked(UiItem item)
	{ 	
		// Compares against the cached instance, not the name; returning here skips
		// base.ProcessClicked for OK.
		if(item == mOKBtn)
		{
            RewardSystem.mPlayAvatarPartUnlockSequence.pValue = false;
            RewardSystem.mPlayHousePartUnlockSequence.pValue = false;
            // With no parent sequence set, the unlock flags are still cleared.
            if (_ParentSequence != null)
            {
                _ParentSequence.OnProcessClick(item);
            }
            return;
		}
		base.ProcessClicked(item);
	}
}
