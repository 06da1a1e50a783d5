using UnityEngine;

/// <summary>
/// An NPC with an avatar's animations: it turns to the player's avatar while it is engaged with
/// it (the player listens: the avatar takes no input) and back to the facing of its position stamp
/// (where NPCManager placed it) afterwards. A click on it within NPCManager.NPC_CLICK_DISTANCE of
/// the avatar plays a line of its NPCDialog.
/// </summary>
public class NPCAvatar : MonoBehaviour
{
	public string		_IdleAnim		= "Idle";

	private bool		mStamped		= false;
	private Quaternion	mStampRotation	= Quaternion.identity;

	/// <summary>
	/// Begins talking with the player; the NPC faces the avatar if asked.
	/// </summary>
	public void StartEngagement(bool inFaceAvatar)
	{
		AvAvatar.pInputEnabled = false;
		if (inFaceAvatar && AvAvatar.pObject != null)
		{
			Vector3 lookAt = AvAvatar.GetPosition();
			lookAt.y = transform.position.y;
			transform.LookAt(lookAt);
		}
	}

	/// <summary>
	/// Ends the talk: the NPC turns back to its stamped facing and idles.
	/// </summary>
	public void EndEngagement()
	{
		if (mStamped)
		{
			transform.rotation = mStampRotation;
		}
		if (!string.IsNullOrEmpty(_IdleAnim))
		{
			PlayAnim(_IdleAnim);
		}
	}

	public void PlayAnim(string inAnimName)
	{
		if (animation == null || animation[inAnimName] == null)
		{
			Debug.LogWarning(name + " has no animation " + inAnimName);
			return;
		}
		animation.CrossFade(inAnimName);
	}

	/// <summary>
	/// The click (the engine's OnMouseUp on the object under the pointer): near enough, the NPC says
	/// the line that its dialog picks, on the voice pool.
	/// </summary>
	void OnMouseUp()
	{
		if (AvAvatar.pObject == null || (AvAvatar.GetPosition() - transform.position).sqrMagnitude > NPCManager.NPC_CLICK_DISTANCE_SQ)
		{
			return;
		}
		NPCDialog dialog = (NPCDialog)GetComponent(typeof(NPCDialog));
		AudioClip vo = (dialog != null) ? dialog.PlayVO() : null;
		if (vo != null)
		{
			SnChannel.Play(vo, "VO_Pool", 0, true, gameObject);
		}
	}

	/// <summary>
	/// NPCManager's message when it puts the NPC somewhere in the world.
	/// </summary>
	void StampCurrentPosition()
	{
		mStamped = true;
		mStampRotation = transform.rotation;
	}

	/// <summary>
	/// NPCManager's message when it takes the NPC out of the world.
	/// </summary>
	void RemoveStamp()
	{
		mStamped = false;
	}
}
