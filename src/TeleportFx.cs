using UnityEngine;

/// <summary>
/// The effect shown where an NPC teleports from or to: the PfTeleportFx prefab of Resources, placed
/// there and removed once it has played.
/// </summary>
public static class TeleportFx
{
	private const float	FX_SECONDS	= 2.0f;

	public static void PlayAt(Vector3 inPos)
	{
		GameObject prefab = Resources.Load("PfTeleportFx", typeof(GameObject)) as GameObject;
		if (prefab == null)
		{
			Debug.LogError("No PfTeleportFx in Resources");
			return;
		}
		Object.Destroy(Object.Instantiate(prefab, inPos, Quaternion.identity), FX_SECONDS);
	}
}
