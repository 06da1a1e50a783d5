using UnityEngine;

/// <summary>
/// Part menu for the "Legs" part.
/// </summary>
public class UiAVMenuLegs : UiAVPartMenu
{
	public override string GetPartType()
	{
		return "Legs";
	}

	/// <summary>
	/// Drops the selection, which also switches off the style button on the next tab sync.
	/// </summary>
	public void ClearCurrentVariation()
	{
		mCurrentVariation = null;
	}
}
