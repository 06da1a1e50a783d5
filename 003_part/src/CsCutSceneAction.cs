/// <summary>
/// CS cut scene action.
/// </summary>
public enum CsCutSceneAction
{
	/// <summary>
	/// ON is 0, so an unset field reads as ON.
	/// </summary>
	ON = 0,
	OFF,
	PAUSE,	
	RESUME,
}
