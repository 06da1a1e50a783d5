using UnityEngine;

/// <summary>
/// Debug checks.
/// </summary>
public static class UtDebug
{
	/// <summary>
	/// Logs an error when the condition does not hold; the game goes on.
	/// </summary>
	public static void Assert(bool inCondition)
	{
		if (!inCondition)
			Debug.LogError("Assertion failed: " + System.Environment.StackTrace);
	}
}
