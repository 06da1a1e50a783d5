/*
 * Maps f, clamped to 0..1 by Mathf.Lerp, onto the light's intensity range.
 */
using UnityEngine;

public class LtDimmer : LtAnimBase
{
	public float				_StartIntensity;
	public float				_EndIntensity	= 1f;
	
	public override void UpdateValue(float f)
	{
		light.intensity = Mathf.Lerp(_StartIntensity, _EndIntensity, f);
	}
}
