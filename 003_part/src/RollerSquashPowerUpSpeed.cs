/*
 * Pad that sets the ball's torque magnitude, drag and collider material to its own values; the
 * base pad's time-up handler restores the defaults cached by the ball.
 */
using UnityEngine;

public class RollerSquashPowerUpSpeed : RollerSquashPad
{
	public float _AppliedBallTorqueImpulseMagnitude = 60.0f;
	public float _AppliedDrag = 0.0f;
	public PhysicMaterial _AppliedPhysicsMaterial;

	protected override void ApplyEffects(RollerSquashBall ball)
	{
		Debug.Log("RollerSquashPowerUpSpeed ApplyEffects()");
		ball._BallTorqueImpulseMagnitude = _AppliedBallTorqueImpulseMagnitude;
		ball.rigidbody.drag = _AppliedDrag;
		ball.collider.material = _AppliedPhysicsMaterial;
	}
}
