/// <summary>
/// What the common levels share across a level change.
/// </summary>
public static class CoCommonLevel
{
	/// <summary>
	/// The name of the object that a game activates once its level has loaded; null when none.
	/// </summary>
	public static string _ActivateObjectOnLoad = null;
}
