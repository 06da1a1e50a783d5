using UnityEngine;

/// <summary>
/// Animates color of light.
/// </summary>
public class LtColorAnim : LtAnimBase
{
	public Color	_StartColor;
	public Color	_EndColor;
	
	public override void UpdateValue(float f)
	{
		// Color.Lerp clamps f to 0..1; 0 gives _StartColor, 1 gives _EndColor.
		light.color = Color.Lerp(_StartColor, _EndColor, f);
	}
}
