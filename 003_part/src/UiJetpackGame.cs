/*
 * Routes clicks and hovers on the jetpack game's HUD to the JetpackGame it points at. Back ends
 * the game, help plays the next help voice clip, and speaker replays the question. Hovering over
 * any of these three buttons turns projectile firing off until the pointer leaves.
 */
using UnityEngine;

public class UiJetpackGame : UiInterface {

	int helpVOIndex = 0;
	[System.NonSerialized] public JetpackGame mJetpackGame;
	
	public override void ProcessClicked(UiItem item)
	{
		base.ProcessClicked(item);
		
		// Runs for every clicked item, not only the named buttons.
		mJetpackGame.mIdleMgr.ResetIdles();
		
		string itemName = item.GetName();
		
		if (itemName == "BackBtn")
		{			
			mJetpackGame.EndGame();
		}
		else if (itemName == "HelpBtn")
		{
			// Help and speaker are ignored while the intro or a question is playing.
			if (!mJetpackGame.mbIsIntroPlaying && !mJetpackGame.mPlayingQuestion)
			{
				// The index advances before playing, so the first press plays entry 1; with three
				// clips, presses play 1, 2, 0, 1 and so on.
				helpVOIndex++;
				helpVOIndex = helpVOIndex % mJetpackGame._HelpVOs.Length;
				SnChannel.Play(mJetpackGame._HelpVOs[helpVOIndex], "VO_Pool", 0, true, mJetpackGame.gameObject);
			}
		}
		else if (itemName == "Speaker")
		{
			if (!mJetpackGame.mbIsIntroPlaying && !mJetpackGame.mPlayingQuestion)
			{
				mJetpackGame.PlayQuestion();
			}
		}
	}
	
	public override void ProcessHoverEnter(UiItem item)
	{
		base.ProcessHoverEnter(item);
		string itemName = item.GetName();
		if ( (itemName == "HelpBtn") ||
			 (itemName == "Speaker") ||
			 (itemName == "BackBtn") )
		{
			mJetpackGame.mFireProjectile = false;
		}
	}
	public override void ProcessHoverExit(UiItem item)
	{
		base.ProcessHoverExit(item);
		string itemName = item.GetName();
		if ( (itemName == "HelpBtn") ||
			 (itemName == "Speaker") ||
			 (itemName == "BackBtn") )
		{
			mJetpackGame.mFireProjectile = true;
		}
	}
}
