// Plain stand-in for the console: a remote's error status.
namespace UnityEngine
{
	/// <summary>What a remote reports about its link. The scripts spell "no error" four ways; they share
	/// one value, 0.</summary>
	public enum WiiErrorStatus
	{
		/// <summary>The remote is connected and reporting.</summary>
		None = 0,
		/// <summary>None, as CatWalkController spells it.</summary>
		NoError = None,
		/// <summary>None, as WiiFrameUpdate spells it.</summary>
		ERR_NONE = None,
		/// <summary>None, as RollerSquashBall spells it.</summary>
		WPAD_ESUCCESS = None,
		/// <summary>No remote is connected in that slot: it reports nothing.</summary>
		NoData = 1,
		/// <summary>The remote's link failed.</summary>
		CommunicationsError = 2,
		/// <summary>A transfer to or from the remote failed.</summary>
		TransferFailed = 3,
		/// <summary>The remote stopped reporting.</summary>
		CommunicationsStopped = 4,
	}
}
