using UnityEngine;

/// <summary>
/// The second half of CaAvatarCam (003_part/src/CaAvatarCam.cs): the camera's collision check.
/// </summary>
public partial class CaAvatarCam
{
	/// <summary>
	/// Keeps the camera out of the colliders between the focus and it: when the line from the focus
	/// to the position meets a collider, the position is pulled in to where it first meets one. With
	/// nothing in between, or with _IgnoreCollision set, the position is left where it is.
	/// </summary>
	/// <param name="inFocus">The point on the avatar that the camera must see.</param>
	/// <param name="inPos">The camera position, moved in when a collider is in the way.</param>
	private void CollisionCheck(Vector3 inFocus, ref Vector3 inPos)
	{
		Vector3 toPos = inPos - inFocus;
		RaycastHit hit;
		if (!_IgnoreCollision && Physics.Raycast(inFocus, toPos, out hit, toPos.magnitude))
			inPos = hit.point;
	}
}
