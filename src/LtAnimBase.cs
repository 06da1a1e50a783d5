using UnityEngine;

/// <summary>
/// Base of the light animations: runs a value f from 0 to 1 over _Duration seconds and hands it to
/// UpdateValue each frame. A looping animation starts again from 0.
/// </summary>
public class LtAnimBase : MonoBehaviour
{
	public float	_Duration	= 1f;
	public bool		_Loop		= false;
	
	private float	mTime		= 0f;
	
	/// <summary>
	/// Each play starts from 0.
	/// </summary>
	void OnEnable()
	{
		mTime = 0f;
	}
	
	void Update()
	{
		mTime += Time.deltaTime;
		
		float f = (_Duration > 0f) ? mTime / _Duration : 1f;
		if (f >= 1f)
		{
			if (_Loop)
			{
				mTime = Mathf.Repeat(mTime, _Duration);
				f = (_Duration > 0f) ? mTime / _Duration : 1f;
			}
			else
			{
				// The end value is set once and the animation stops.
				f = 1f;
				enabled = false;
			}
		}
		UpdateValue(f);
	}
	
	/// <summary>
	/// Sets the animated value for f between 0 (start) and 1 (end).
	/// </summary>
	public virtual void UpdateValue(float f)
	{
	}
}
