using UnityEngine;

/// <summary>
/// Part menu for the "Hat" part.
/// </summary>
public class UiAVMenuHats : UiAVPartMenu
{
	public override string GetPartType()
	{
		return "Hat";
	}

	/// <summary>
	/// Drops the selection, which also switches off the style button on the next tab sync.
	/// </summary>
	public void ClearCurrentVariation()
	{
		mCurrentVariation = null;
	}
}
