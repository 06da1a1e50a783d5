/*
 * Pad that swaps the ball's collider material for _AppliedPhysicsMaterial until physics are reset,
 * as on time-up or respawn.
 */
using UnityEngine;

public class RollerSquashPowerDownSlick : RollerSquashPad
{
	public PhysicMaterial _AppliedPhysicsMaterial;

	protected override void ApplyEffects(RollerSquashBall ball)
	{
		Debug.Log("RollerSquashPowerDownSlick ApplyEffects()");
		ball.collider.material = _AppliedPhysicsMaterial;
	}
}
