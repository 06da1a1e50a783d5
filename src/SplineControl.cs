using UnityEngine;

/// <summary>
/// Moves its object along the spline of SplineObject at Speed units a second. CurrentPos is the
/// distance travelled; mEndReached is set when the end is reached, where the object stays.
/// Disabling the component pauses it.
/// </summary>
public class SplineControl : MonoBehaviour
{
	public Transform	SplineObject;
	public float		Speed			= 1f;
	public float		CurrentPos		= 0f;
	
	[System.NonSerialized]
	public Spline		mSpline;
	[System.NonSerialized]
	public bool			mEndReached		= false;
	
	void Start()
	{
		if (mSpline == null && SplineObject != null)
		{
			ResetSpline();
		}
	}
	
	/// <summary>
	/// Builds the spline from SplineObject and puts the object back at its start.
	/// </summary>
	public void ResetSpline()
	{
		mSpline = new Spline(SplineObject);
		CurrentPos = 0f;
		mEndReached = false;
		MoveToCurrentPos();
	}
	
	void Update()
	{
		if (mSpline == null || mEndReached)
		{
			return;
		}
		
		CurrentPos += Speed * Time.deltaTime;
		if (CurrentPos >= mSpline.mLinearLength)
		{
			CurrentPos = mSpline.mLinearLength;
			mEndReached = true;
		}
		MoveToCurrentPos();
	}
	
	private void MoveToCurrentPos()
	{
		Vector3 p;
		Quaternion q;
		mSpline.GetPosQuatByDist(CurrentPos, out p, out q);
		transform.position = p;
		transform.rotation = q;
	}
}
