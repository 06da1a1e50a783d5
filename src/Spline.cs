using UnityEngine;

/// <summary>
/// A path through the child transforms of a spline object, in their order. Positions between two
/// nodes lie on the straight line between them, and the rotation faces along that line.
/// </summary>
public class Spline
{
	public SplineNode[]	mNodes;
	public float		mLinearLength	= 0f;
	
	/// <summary>
	/// Builds the nodes from inPath's children; each node keeps its distance from the first.
	/// </summary>
	public Spline(Transform inPath)
	{
		mNodes = new SplineNode[inPath.childCount];
		for (int i = 0; i < mNodes.Length; i++)
		{
			Transform child = inPath.GetChild(i);
			SplineNode node = new SplineNode();
			node.mPoint = child.position;
			node.mQuat = child.rotation;
			if (i > 0)
			{
				mLinearLength += (node.mPoint - mNodes[i - 1].mPoint).magnitude;
			}
			node.mDistance = mLinearLength;
			mNodes[i] = node;
		}
		
		foreach (SplineNode node in mNodes)
		{
			node.mTime = (mLinearLength > 0f) ? node.mDistance / mLinearLength : 0f;
		}
	}
	
	/// <summary>
	/// The position and rotation at distance d along the path; d is held between 0 and the length.
	/// </summary>
	public void GetPosQuatByDist(float d, out Vector3 p, out Quaternion q)
	{
		if (mNodes.Length == 0)
		{
			p = Vector3.zero;
			q = Quaternion.identity;
			return;
		}
		
		d = Mathf.Clamp(d, 0f, mLinearLength);
		int i = 1;
		while (i < mNodes.Length - 1 && mNodes[i].mDistance < d)
		{
			i++;
		}
		
		if (i >= mNodes.Length)
		{
			p = mNodes[0].mPoint;
			q = mNodes[0].mQuat;
			return;
		}
		
		SplineNode from = mNodes[i - 1];
		SplineNode to = mNodes[i];
		float segment = to.mDistance - from.mDistance;
		float t = (segment > 0f) ? (d - from.mDistance) / segment : 1f;
		p = from.mPoint + (to.mPoint - from.mPoint) * t;
		q = (segment > 0f) ? Quaternion.LookRotation(to.mPoint - from.mPoint) : to.mQuat;
	}
}
