using UnityEngine;

/// <summary>
/// AvAvatarControlMode class.
/// </summary>
public enum AvAvatarControlMode
{
	/// <summary>
	/// No explicit values, so KEYBOARD is 0 and NONE is 3.
	/// </summary>
	KEYBOARD,
	MOUSE,
	BOTH,
	NONE,
}
