/*
 * Pad that raises the ball's drag while it is on the pad; leaving resets the physics and stops the
 * matching power-up.
 */
using UnityEngine;

public class RollerSquashPadSlow : RollerSquashPad
{
	public float _AppliedDrag = 3.0f;
	public float _AppliedAngularDrag = 3.0f;

	protected override void ApplyEffects(RollerSquashBall ball)
	{
		Debug.Log("RollerSquashPadSlow ApplyEffects()");
		ball.rigidbody.drag = _AppliedDrag;
		ball.rigidbody.angularDrag = _AppliedAngularDrag;
	}

	protected override void ExitPad(RollerSquashBall ball)
	{
		ball.ResetPhysicsParameters();
		ball.mRollerSquash.StopPowerUp(this);
	}
}
