using UnityEngine;

/// <summary>
/// Round status.
/// </summary>
public enum RoundStatus
{
	/// <summary>
	/// INVALID is -1, so an unset field reads as EMPTY, not INVALID.
	/// </summary>
	INVALID = -1,
	EMPTY = 0,
	PROGRESS,
	FAILED,
	FINISHED,
}
