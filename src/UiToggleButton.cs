using System;
using UnityEngine;

/// <summary>
/// A button that stays up or down: down, it shows its pressed state.
/// </summary>
[Serializable]
public class UiToggleButton : UiButton
{
	public void SetStateUp(bool inUp) { SetState(inUp ? UiItemState.NORMAL : UiItemState.CLICKED); }
}
