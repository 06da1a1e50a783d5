using UnityEngine;

/// <summary>
/// Base pad: resets the ball's physics, starts the HUD power-up whose name matches, then applies
/// subclass effects.
/// </summary>
public class RollerSquashPad : MonoBehaviour
{
	// Data for the power up that dictates how long the effects will last
	public float _Duration = 15.0f;
	
	// Time left on the power up when the power up will start flashing
	public float _FlashingStartTime = 5.0f;
	
	// The string name of the power up to display images for
	public string _PowerUpItemName = "";
	
	public void OnTriggerEnter(Collider inCollider)
	{
		Debug.Log("HitPad : " + name);

		RollerSquashBall ball = (RollerSquashBall) inCollider.gameObject.GetComponent("RollerSquashBall");
		if (ball != null)
		{
			EnterPad(ball);
		}
	}

	public void OnTriggerExit(Collider inCollider)
	{
		RollerSquashBall ball = (RollerSquashBall) inCollider.gameObject.GetComponent("RollerSquashBall");
		if (ball != null)
		{
			ExitPad(ball);
		}
	}
	
	protected virtual void EnterPad(RollerSquashBall ball)
	{
		Debug.Log("Collider " + ball.name + " entering " + gameObject.name);
		// Order matters: resetting first clears any earlier pad's effects, then this pad's effects
		// are applied.
		ball.ResetPhysicsParameters();
		ball.mRollerSquash.StartPowerUp(this);
		ApplyEffects(ball);
	}
	
	protected virtual void ExitPad(RollerSquashBall ball)
	{
		Debug.Log("Collider " + ball.name + " exiting " + gameObject.name);
	}
	
	protected virtual void ApplyEffects(RollerSquashBall ball)
	{
		Debug.Log("RollerSquashPad ApplyEffects()");
	}
	
	/// <summary>
	/// Called by the HUD slot when its timer runs out; only a RollerSquashBall has its physics
	/// reset.
	/// </summary>
	public virtual void OnTimeUp(GameObject timeUpObj)
	{
		RollerSquashBall ball = (RollerSquashBall) timeUpObj.GetComponent("RollerSquashBall");
		if (ball != null)
		{
			ball.ResetPhysicsParameters();
		}
	}
}
