using UnityEngine;

/// <summary>
/// Game state.
/// </summary>
public enum eGameState
{
	/// <summary>
	/// EWIN is 0, so an unset field reads as EWIN.
	/// </summary>
	EWIN = 0,
	ELOSS,
	ETIE,
};
