using UnityEngine;

/// <summary>
/// Tells others whether its object has finished setting up.
/// </summary>
public class ObStatus : MonoBehaviour
{
	private bool	mIsReady	= false;
	
	public bool pIsReady
	{
		get { return mIsReady; }
		set { mIsReady = value; }
	}
}
