/// <summary>
/// Orientation.
/// </summary>
public enum Orientation
{
	/// <summary>
	/// Horizontal is 0, so it is the default value.
	/// </summary>
	Horizontal,
	Vertical
}
