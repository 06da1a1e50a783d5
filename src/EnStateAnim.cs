using System;

/// <summary>
/// The animation an enemy plays in one state.
/// </summary>
[Serializable]
public class EnStateAnim
{
	public string	_Anim	= "";
}
