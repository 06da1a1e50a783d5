using UnityEngine;

/// <summary>
/// The second half of FashionShowMain (003_part/src/FashionShowMain.cs): the sand dollar icon states.
/// </summary>
public partial class FashionShowMain
{
	/// <summary>
	/// Animation index of a sand dollar icon (UiAnim2D), as every sand dollar icon numbers them:
	/// 0 the plain icon, 1 the icon of a sand dollar that was earned (a count above zero).
	/// </summary>
	public enum sDollarStates
	{
		NORMAL = 0,
		NON_MT,
	}
}
