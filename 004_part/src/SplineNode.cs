/*
 * Holds one spline point's position, rotation, timing and distance. The rotation starts all zero,
 * not as the identity.
 */
using UnityEngine;

public class SplineNode
{
	public Vector3 			mPoint = new Vector3(0.0f, 0.0f, 0.0f);
	public Quaternion		mQuat = new Quaternion();
	public float			mTime = 0.0f;
	public float			mTimeFactor = 0.0f;
	public float			mDistance = 0.0f;
};
