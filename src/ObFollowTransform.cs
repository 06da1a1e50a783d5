using UnityEngine;

/// <summary>
/// Keeps this object at the position of the object named _TargetTransform until ClearTransform.
/// </summary>
public class ObFollowTransform : MonoBehaviour
{
	public string		_TargetTransform;
	
	private Transform	mTarget;
	private string		mTargetName;
	
	void LateUpdate()
	{
		// The target is looked up again whenever the name changes or the object is gone.
		if (mTarget == null || mTargetName != _TargetTransform)
		{
			mTarget = null;
			mTargetName = _TargetTransform;
			GameObject go = string.IsNullOrEmpty(_TargetTransform) ? null : GameObject.Find(_TargetTransform);
			if (go == null)
			{
				return;
			}
			mTarget = go.transform;
		}
		transform.position = mTarget.position;
	}
	
	/// <summary>
	/// Stops following.
	/// </summary>
	public void ClearTransform()
	{
		_TargetTransform = null;
		mTarget = null;
	}
}
