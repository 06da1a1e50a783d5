/// <summary>
/// Jet pack game type.
/// </summary>
public enum JetPackGameType
{
	/// <summary>
	/// JETPACK is 0, so it is the default value.
	/// </summary>
	JETPACK,
	MANTARAY,
}
