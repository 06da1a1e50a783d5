/*
 * Works like UiRewardDB but clears RewardSystem.mPlayRewardSequence. OK is hidden and disabled at
 * Initialize, and an OK click clears that flag and is passed to the owning RewardSequence,
 * bypassing the base handler.
 */
using UnityEngine;



//-----------------------------------------------------------------------------
// class UiRewardHelium
// Users helium experience ui
//-----------------------------------------------------------------------------
public class UiRewardHelium : UiInterface
{
	private UiItem mOKBtn;
	
	public RewardSequence _ParentSequence = null;
	
	//------------------------------------------------------------------------------	
	public override void Initialize()
	{
		base.Initialize();	
		
		mOKBtn = FindItem("OKBtn");
		if(mOKBtn != null)
		{
			mOKBtn.SetVisibility(false);
			mOKBtn.Disable();
		}
	}	
	
	//-----------------------------------------------------------------------------
	public override void ProcessClicked(UiItem item)
	{ 	
		// Matches by reference to the cached button, and the return below keeps
		// base.ProcessClicked from also seeing OK.
		if(item == mOKBtn)
		{
			RewardSystem.mPlayRewardSequence.pValue = false;
            if (_ParentSequence != null)
            {
                _ParentSequence.OnProcessClick(item);
            }
            return;
		}
		base.ProcessClicked(item);
	}
}
