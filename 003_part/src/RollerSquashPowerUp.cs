using UnityEngine;

/// <summary>
/// _EffectDuration is not read by any code shown here.
/// </summary>
public class RollerSquashPowerUp : RollerSquashPad 
{
	// How long to apply the power up effects
	public float _EffectDuration = 5.0f;
}
