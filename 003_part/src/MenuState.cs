// The states the Menu.cs class is in
public enum MenuState
{
	/// <summary>
	/// INVALID is 0, so an unset field reads as INVALID.
	/// </summary>
	INVALID = 0,
	STARTSCREEN,
	DRILLMODE,
	MAINMENU,
	PROFILES,
	CREDITS,
	OPTIONS
}
