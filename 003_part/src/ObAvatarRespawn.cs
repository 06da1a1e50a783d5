/*
 * Sends the avatar back to the last stored respawn marker when it enters this trigger.
 */
using UnityEngine;

public class ObAvatarRespawn : MonoBehaviour
{
	static public GameObject _Marker;

	void OnTriggerEnter(Collider c)
	{
		if (c.gameObject == AvAvatar.pObject)
		{
			if (_Marker != null)
			{
				AvAvatar.SetPosition(_Marker.transform);	
			}	
		}
	}
}
