/*
 * Keeps the camera at _CameraOffset above the ground point under the ball, looking at that point,
 * with its height following at no more than CAMERA_Y_SPEED units per second.
 */
using UnityEngine;

public class RollerSquashCamera : MonoBehaviour
{
	private const float CAMERA_Y_SPEED = 3f;
	public Vector3 _CameraOffset;
	
	[System.NonSerialized]
	public RollerSquashBall mBall;
	
	void Update()
	{
		if (mBall == null)
		{
			return;
		}
		
		float y = UtUtilities.GetGroundHeight(mBall.transform.position, 1000.0f);
		
		if (y == 999.99f)
		{
			y = mBall.transform.position.y;
		}
		
		Vector3 groundPosition = mBall.transform.position;
		groundPosition.y = y;
		
		Vector3 newCameraPosition = groundPosition + _CameraOffset;
		
		float cameraDelta = newCameraPosition.y - transform.position.y;
		float cameraGoal;
		if ( cameraDelta == 0.0f)
		{
			cameraGoal = 0.0f;
		}
		else
		{
			// For example, a rise of 2 with 0.02 s frames moves the camera up 0.06 and lowers the
			// look target to match; a gap smaller than one step snaps straight to the goal.
			cameraGoal = cameraDelta / Mathf.Abs(cameraDelta) * CAMERA_Y_SPEED * Time.deltaTime;
		}
		if ((Mathf.Abs(cameraDelta) > 0.0001f)
			&& (Mathf.Abs(cameraGoal) < Mathf.Abs(cameraDelta)))
		{
			newCameraPosition.y = transform.position.y + cameraGoal;
			groundPosition.y = newCameraPosition.y - _CameraOffset.y;
		}

		transform.position = newCameraPosition;

		transform.LookAt(groundPosition);
	}
}
