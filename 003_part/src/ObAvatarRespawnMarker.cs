/*
 * Records this object as the respawn point when the avatar enters its trigger.
 */
using UnityEngine;

public class ObAvatarRespawnMarker : MonoBehaviour
{
	void OnTriggerEnter(Collider c)
	{
		if (c.gameObject == AvAvatar.pObject)
		{
			ObAvatarRespawn._Marker = gameObject;
		}
	}
}
