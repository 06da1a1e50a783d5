/*
 * Trigger volume that respawns any ball entering it at the last respawn marker.
 */
using UnityEngine;

public class RollerSquashFalloutDeath : MonoBehaviour
{
	public void OnTriggerEnter(Collider inCollider)
	{
		RollerSquashBall ball = (RollerSquashBall) inCollider.gameObject.GetComponent("RollerSquashBall");
		if (ball != null)
		{
			ball.mRollerSquash.RespawnBall();
		}
	}
}
