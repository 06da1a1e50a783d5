/// <summary>
/// Cs cut scene event type.
/// </summary>
public enum CsCutSceneEventType
{
	/// <summary>
	/// START is 0, so an unset field reads as START.
	/// </summary>
	START = 0,
	ACTOR_END,	
	END,
}
