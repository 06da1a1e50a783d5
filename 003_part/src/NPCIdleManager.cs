/*
 * Plays the idle clips in turn, one per call, and wraps back to the first.
 */
using UnityEngine;

public class NPCIdleManager : CoIdleManager
{
	public override void OnIdlePlay()
	{
		if (_VOs.Length == 0)
		{
			return;
		}

		SnChannel.Play(_VOs[mNextPlayIdx], _Pool, _Priority, false);

		ResetIdles();

		mNextPlayIdx++;

		if (mNextPlayIdx == _VOs.Length)
		{
			mNextPlayIdx = 0;
		}
	}
}
