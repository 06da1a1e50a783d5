using System;

/// <summary>
/// The animations an enemy plays in its states: standing, walking or chasing, and stunned.
/// </summary>
[Serializable]
public class EnStateSettings
{
	public EnStateAnim	_Idle		= new EnStateAnim();
	public EnStateAnim	_Walk		= new EnStateAnim();
	public EnStateAnim	_Stunned	= new EnStateAnim();
}
