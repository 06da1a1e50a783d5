using UnityEngine;

/// <summary>
/// Part menu for the "Feet" part.
/// </summary>
public class UiAVMenuShoes : UiAVPartMenu
{
	public override string GetPartType()
	{
		return "Feet";
	}

	/// <summary>
	/// Drops the selection, which also switches off the style button on the next tab sync.
	/// </summary>
	public void ClearCurrentVariation()
	{
		mCurrentVariation = null;
	}
}
