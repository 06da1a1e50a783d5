using UnityEngine;

/// <summary>
/// Borrows a blob shadow from the scene pool while enabled and hands it back when disabled. The
/// shadow follows the object named by _ObjectToFollow.
/// </summary>
public class BlobToObject : MonoBehaviour
{
	#region Public Member Variables

	/// <summary>Name of shadow pool instance in the scene.</summary>
	public string _ShadowPoolName = "PfShadowPool";

	/// <summary>Name of the object to attach the shadow to.</summary>
	public string _ObjectToFollow;
	
	#endregion

	#region Private Member Variables

	/// <summary>Instance of Shadow pool.</summary>
	private GameObject mShadowPoolObj;

	/// <summary>Instance of the shadow game object given to us by the pool.</summary>
	private GameObject mShadowObj;

	#endregion
	
	#region MonoBehaviour Functions
	
	/// <summary>
	/// The pool is looked up by name on every enable, and each enable takes a new instance from it.
	/// Any failure is logged and leaves the shadow unassigned.
	/// </summary>
	void OnEnable ()
	{
		// Get the instance of the Blob Shadow Pool for pooling.
		mShadowPoolObj = GameObject.Find (_ShadowPoolName);
		
		// Sanity check.
		if (mShadowPoolObj != null)
		{
			// Grab pool script.
			ObObjectPool cScriptPool = mShadowPoolObj.GetComponent (typeof (ObObjectPool)) as ObObjectPool;
			
			// Sanity check.
			if (cScriptPool != null)
			{
				// Grab a object instance from the shadow pool.
				mShadowObj = cScriptPool.GetObject ();
			
				// Sanity check.
				if (mShadowObj != null)
				{
					// Set object transform to follow. Update until object is disabled.
					ObFollowTransform cFollowScript = mShadowObj.GetComponent (typeof (ObFollowTransform)) as ObFollowTransform;
					
					// The target is passed as a name; the follow script resolves it.
					if (cFollowScript != null)
					{
						// Tell follow script what to follow.
						cFollowScript._TargetTransform = _ObjectToFollow;
					}
					else
					{
						Debug.LogError ("ERROR: ON ENABLE -- UNABLE TO FIND FOLLOW TRANSFORM SCRIPT ON SHADOW OBJECT!!");
					}
				}
				else
				{
					Debug.LogError ("ERROR: ON ENABLE -- UNABLE TO GET INSTANCE OF BLOB SHADOW FROM POOL!!");
				}
			}
			else
			{
				Debug.LogError ("ERROR: ON ENABLE -- UNABLE TO FIND OBJECT POOL SCRIPT!!");
			}
		}
		else
		{
			Debug.LogError ("ERROR: ON ENABLE -- UNABLE TO FIND SHADOW POOL INSTANCE!!");
		}
	}

	/// <summary>
	/// Stop following before deactivating, so the pooled object no longer tracks this target when
	/// it is handed out again.
	/// </summary>
	void OnDisable()
	{
		// Did we find a shadow object?
		if (mShadowObj != null)
		{
			// Stop follow transform.
			ObFollowTransform cFollowScript = mShadowObj.GetComponent (typeof (ObFollowTransform)) as ObFollowTransform;
			
			if (cFollowScript != null)
			{
				// Tell script to stop following.
				cFollowScript.ClearTransform ();
			}
			else
			{
				Debug.LogError ("ERROR: ON DISABLE -- UNABLE TO FIND FOLLOW TRANSFORM SCRIPT ON SHADOW OBJECT!!");
			}

			// Release object back to pool.
			mShadowObj.SetActiveRecursively (false);
		}
		else
		{
			Debug.LogError ("ERROR: ON DISABLE -- SHADOW OBJECT INSTANCE IS NULL!!");
		}
	}
	
	#endregion
}
