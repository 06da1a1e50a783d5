using UnityEngine;

/// <summary>
/// Helpers on game objects: their renderer's materials and the ground below a point.
/// </summary>
public static class UtUtilities
{
	/// <summary>
	/// GetGroundHeight's answer when no ground lies below the point.
	/// </summary>
	private const float NO_GROUND = 999.99f;

	/// <summary>
	/// The index of the first material of the object's renderer whose name holds inName, or -1.
	/// </summary>
	public static int FindMaterialIdx(GameObject inObject, string inName)
	{
		if (inObject.renderer == null)
			return -1;
		Material[] mats = inObject.renderer.sharedMaterials;
		for (int i = 0; i < mats.Length; i++)
		{
			if (mats[i] != null && mats[i].name.Contains(inName))
				return i;
		}
		return -1;
	}

	/// <summary>
	/// Gives the object's material at that index the named shader.
	/// </summary>
	public static void SetMaterialShader(GameObject inObject, int inMatIdx, string inShader)
	{
		Material mat = GetMaterial(inObject, inMatIdx);
		if (mat != null)
			mat.shader = Shader.Find(inShader);
	}

	/// <summary>
	/// The main texture of the object's material at that index; null when it has no such material.
	/// </summary>
	public static Texture GetObjectTexture(GameObject inObject, int inMatIdx)
	{
		Material mat = GetMaterial(inObject, inMatIdx);
		return (mat != null) ? mat.mainTexture : null;
	}

	/// <summary>
	/// Sets the main texture of the object's material at that index.
	/// </summary>
	public static void SetObjectTexture(GameObject inObject, int inMatIdx, Texture inTexture)
	{
		Material mat = GetMaterial(inObject, inMatIdx);
		if (mat != null)
			mat.mainTexture = inTexture;
	}

	/// <summary>
	/// The height of the ground within inDistance below the point, or 999.99 when there is none.
	/// </summary>
	public static float GetGroundHeight(Vector3 inPos, float inDistance)
	{
		RaycastHit hit;
		if (Physics.Raycast(inPos, new Vector3(0f, -1f, 0f), out hit, inDistance))
			return hit.point.y;
		return NO_GROUND;
	}

	/// <summary>
	/// A place on the ground inDistance in front of the object: sets ioPos and returns true, or
	/// returns false when no ground lies there.
	/// </summary>
	public static bool FindPosNextToObject(ref Vector3 ioPos, GameObject inObject, float inDistance)
	{
		Vector3 pos = inObject.transform.position + inObject.transform.forward * inDistance;
		float y = GetGroundHeight(pos + Vector3.up, 1000.0f);
		if (y == NO_GROUND)
			return false;
		ioPos = new Vector3(pos.x, y, pos.z);
		return true;
	}

	/// <summary>
	/// The object's own material at that index, or null (with an error) when it has none.
	/// </summary>
	private static Material GetMaterial(GameObject inObject, int inMatIdx)
	{
		Material[] mats = (inObject.renderer != null) ? inObject.renderer.materials : new Material[0];
		if (inMatIdx < 0 || inMatIdx >= mats.Length)
		{
			Debug.LogError(inObject.name + " has no material " + inMatIdx);
			return null;
		}
		return mats[inMatIdx];
	}
}
