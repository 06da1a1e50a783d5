using UnityEngine;

/// <summary>
/// A projectile that flies straight at _Speed units a second to pTargetPosition and is removed
/// there, and from the projectile manager's list.
/// </summary>
public class PrProjectile : MonoBehaviour
{
	public float		_Speed		= 20f;
	
	private Vector3		mTargetPosition;
	private GameObject	mProjectileSource;
	
	public Vector3 pTargetPosition
	{
		get { return mTargetPosition; }
		set { mTargetPosition = value; }
	}
	
	/// <summary>
	/// The object that fired it.
	/// </summary>
	public GameObject pProjectileSource
	{
		get { return mProjectileSource; }
		set { mProjectileSource = value; }
	}
	
	void Update()
	{
		Vector3 toTarget = mTargetPosition - transform.position;
		float step = _Speed * Time.deltaTime;
		if (toTarget.magnitude <= step)
		{
			transform.position = mTargetPosition;
			PrProjectileManager.Manager.DestroyProjectile(gameObject);
			Destroy(gameObject);
		}
		else
		{
			transform.position += toTarget.normalized * step;
		}
	}
}
