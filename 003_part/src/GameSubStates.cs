/// <summary>
/// Game sub states.
/// </summary>
public enum GameSubStates
{
	/// <summary>
	/// None is 0, so an unset field reads as None.
	/// </summary>
	None,
	HighScores,
	WinLose,
	EndResult
}
