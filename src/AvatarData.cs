using System;
using UnityEngine;

/// <summary>
/// The player's avatar as saved: one AvatarDataPart per part type ("Top", "Legs", "Skin" ...) with
/// its geometry and texture names ("bundle/asset") and its texture offsets. "__EMPTY__" marks a slot
/// that holds nothing and "NULL" a part that is taken off. The statics keep the live record, read
/// from and written to the save slot through WsWebService, and put records on avatar objects.
/// </summary>
[Serializable]
public class AvatarData
{
	/// <summary>
	/// The record version from which the parts carry their texture offsets.
	/// </summary>
	public const int VERSION_OFFSET_VALUE = 1;

	private const string EMPTY = "__EMPTY__";

	/// <summary>
	/// The skin: the global texture that the primary avatar's layered shaders share, or a material's
	/// own for an avatar drawn without those layers.
	/// </summary>
	private const string SKIN_TEXTURE = "_MultiLayerGlobal";

	/// <summary>
	/// The head material's eye and mouth layers.
	/// </summary>
	private static readonly string[] mHeadLayers = { "_MainTex2", "_MainTex3" };

	/// <summary>
	/// The part types of a complete avatar.
	/// </summary>
	private static readonly string[] mPartTypes = { "Head", "Skin", "Eyes", "Mouth", "Top", "Legs", "Feet", "Hat" };

	public int Version = VERSION_OFFSET_VALUE;

	/// <summary>
	/// Null while the avatar has not been made yet.
	/// </summary>
	public AvatarDataPart[] Part = null;

	private static AvatarData mInstance = null;
	private static bool mInitialized = false;

	/// <summary>
	/// An avatar and the record it wears.
	/// </summary>
	public class InstanceInfo
	{
		public AvatarData mInstance = null;
		public GameObject mAvatar = null;
	}

	/// <summary>
	/// A record of an avatar not made yet: no parts.
	/// </summary>
	public AvatarData()
	{
	}

	/// <summary>
	/// A record of that version with no parts set, to be filled by MakeDefault, Merge or the Set
	/// calls.
	/// </summary>
	public AvatarData(int inVersion)
	{
		Version = inVersion;
		Part = new AvatarDataPart[0];
	}

	/// <summary>
	/// The live record, the one in the loaded save slot.
	/// </summary>
	public static AvatarData pInstance
	{
		get { return mInstance; }
		set { mInstance = value; }
	}

	public static bool pIsReady
	{
		get { return (mInstance != null); }
	}

	/// <summary>
	/// Whether the record has been asked for; with pIsReady still false it is on its way.
	/// </summary>
	public static bool pIsInitialized
	{
		get { return mInitialized; }
	}

	/// <summary>
	/// Reads the live record from the loaded save slot.
	/// </summary>
	public static void Init()
	{
		mInitialized = true;
		WsWebService.GetAvatarData(ServiceEventHandler, null);
	}

	/// <summary>
	/// Writes the live record into the save slot, which WiiFrameUpdate then saves.
	/// </summary>
	public static void Save()
	{
		if (mInstance != null)
		{
			WsWebService.SetAvatarData(mInstance, ServiceEventHandler, null);
		}
	}

	/// <summary>
	/// Takes every part off the live record, as for an avatar not made yet.
	/// </summary>
	public static void Clear()
	{
		if (mInstance != null)
		{
			mInstance.Part = null;
		}
	}

	private static void ServiceEventHandler(WsServiceType inType, WsServiceEvent inEvent, float inProgress, object inObject, object inUserData)
	{
		if (inType == WsServiceType.GET_AVATAR && inEvent == WsServiceEvent.COMPLETE)
		{
			mInstance = inObject as AvatarData;
			if (mInstance == null)
			{
				mInstance = new AvatarData();
			}
		}
	}

	/// <summary>
	/// Gives the record every part type, each with nothing chosen, so the avatar keeps what it wears.
	/// </summary>
	public static void MakeDefault(AvatarData inData)
	{
		inData.Part = new AvatarDataPart[mPartTypes.Length];
		for (int i = 0; i < mPartTypes.Length; i++)
		{
			inData.Part[i] = new AvatarDataPart(mPartTypes[i]);
		}
	}

	/// <summary>
	/// Fills what the destination leaves empty from the source: a part it lacks, and each geometry
	/// or texture slot that holds nothing. What the destination already has stays.
	/// </summary>
	public static void Merge(AvatarData inDst, AvatarData inSrc)
	{
		if (inDst == null || inSrc == null || inSrc.Part == null)
		{
			return;
		}

		foreach (AvatarDataPart src in inSrc.Part)
		{
			if (src == null)
			{
				continue;
			}

			AvatarDataPart dst = inDst.FindPart(src.PartType);
			if (dst == null)
			{
				inDst.AddPart(src);
			}
			else
			{
				dst.Geometries = FillEmpty(dst.Geometries, src.Geometries);
				dst.Textures = FillEmpty(dst.Textures, src.Textures);
				if (dst.Offsets == null)
				{
					dst.Offsets = src.Offsets;
				}
			}
		}
	}

	/// <summary>
	/// Sets the live record's geometry name of that part and slot.
	/// </summary>
	public static void SetGeometry(string inPartType, string inGeoName, int inIdx)
	{
		AvatarDataPart part = GetLivePart(inPartType);
		if (part != null)
		{
			part.Geometries = SetAt(part.Geometries, inIdx, inGeoName);
		}
	}

	/// <summary>
	/// Sets the live record's texture name of that part and slot.
	/// </summary>
	public static void SetStyleTexture(string inPartType, string inTexName, int inIdx)
	{
		AvatarDataPart part = GetLivePart(inPartType);
		if (part != null)
		{
			part.Textures = SetAt(part.Textures, inIdx, inTexName);
		}
	}

	/// <summary>
	/// Sets the live record's texture offset of that part and slot.
	/// </summary>
	public static void SetStyleOffset(string inPartType, Vector3 inOffset, int inIdx)
	{
		AvatarDataPart part = GetLivePart(inPartType);
		if (part == null)
		{
			return;
		}

		AvatarDataPartOffset[] offsets = part.Offsets ?? new AvatarDataPartOffset[0];
		if (inIdx >= offsets.Length)
		{
			int length = offsets.Length;
			Array.Resize(ref offsets, inIdx + 1);
			for (int i = length; i < offsets.Length; i++)
			{
				offsets[i] = new AvatarDataPartOffset();
			}
		}

		offsets[inIdx].X = inOffset.x;
		offsets[inIdx].Y = inOffset.y;
		offsets[inIdx].Z = inOffset.z;
		part.Offsets = offsets;
	}

	/// <summary>
	/// The store category that sells clothes of that part type, or 0 when no store sells it.
	/// </summary>
	public static int GetCategoryID(string inCategory)
	{
		switch (inCategory)
		{
		case "Feet":
			return 11;

		case "Hat":
			return 12;

		case "Legs":
			return 13;

		case "Top":
			return 14;
		}

		return 0;
	}

	/// <summary>
	/// Puts the live record on the avatar: each part's geometry under its bone, its textures and
	/// offsets on the materials, and the skin as the texture every layered avatar shader shares.
	/// </summary>
	public static void ApplyCurrent(GameObject inAvatar)
	{
		if (inAvatar == null || mInstance == null || mInstance.Part == null)
		{
			return;
		}

		foreach (AvatarDataPart part in mInstance.Part)
		{
			if (part != null)
			{
				ApplyPart(inAvatar, part, true, null, null);
			}
		}
	}

	/// <summary>
	/// Puts one part of a record on the avatar: its geometry under its bone, its textures and offsets
	/// on the materials. The skin becomes the texture that the layered shaders share only on an avatar
	/// drawn with those layers; one drawn without them gets the shader and its own skin texture on the
	/// part's new geometry (see ApplyAvatarGeometry).
	/// </summary>
	public static void ApplyPart(GameObject inAvatar, AvatarDataPart inPart, bool inShaderLayers, Shader inShader, Texture inSkin)
	{
		// The part's geometry sits under its bone named after the part type.
		Transform geo = FindInstance(inAvatar.transform, inPart.PartType);
		if (geo != null && inPart.Geometries != null && inPart.Geometries.Length > 0)
		{
			ApplyAvatarGeometry(inAvatar, inPart.Geometries[0], BonePath(inAvatar.transform, geo.parent), inPart.PartType, inShaderLayers, inShader, inSkin);
			geo = FindInstance(inAvatar.transform, inPart.PartType);
		}

		switch (inPart.PartType)
		{
		case "Skin":
			Texture skin = LoadTexture(inPart.Textures, 0);
			if (skin != null && inShaderLayers)
			{
				Shader.SetGlobalTexture(SKIN_TEXTURE, skin);
				AvAvatarProperties prop = (AvAvatarProperties)inAvatar.GetComponent(typeof(AvAvatarProperties));
				if (prop != null)
				{
					prop._DefaultSkin = skin;
				}
			}
			break;

		// The eyes and the mouth are layers of the head's material.
		case "Eyes":
			SetHeadLayer(inAvatar, 0, LoadTexture(inPart.Textures, 0));
			break;

		case "Mouth":
			SetHeadLayer(inAvatar, 1, LoadTexture(inPart.Textures, 1));
			break;

		default:
			Vector3[] offsets = null;
			if (inPart.Offsets != null)
			{
				offsets = new Vector3[inPart.Offsets.Length];
				for (int i = 0; i < offsets.Length; i++)
				{
					offsets[i] = new Vector3(inPart.Offsets[i].X, inPart.Offsets[i].Y, inPart.Offsets[i].Z);
				}
			}
			ApplyStyle(geo, LoadTexture(inPart.Textures, 0), offsets);
			break;
		}
	}

	/// <summary>
	/// Swaps the part's geometry under the bone (a path from the avatar, "" for the avatar itself):
	/// the instance named after the part type takes the named geometry's mesh and materials (or, with
	/// no mesh to swap, the geometry comes in its place). "NULL"
	/// takes the part off; "__EMPTY__" leaves it. An avatar drawn without the shader layers gets the
	/// shader and its own skin texture on the new geometry.
	/// </summary>
	public static void ApplyAvatarGeometry(GameObject inAvatar, string inGeoName, string inParentBone, string inPartType, bool inShaderLayers, Shader inShader, Texture inSkin)
	{
		if (inAvatar == null || inGeoName == null || inGeoName == EMPTY)
		{
			return;
		}

		Transform bone = (inParentBone == "") ? inAvatar.transform : inAvatar.transform.Find(inParentBone);
		if (bone == null)
		{
			Debug.LogError("AvatarData: no bone " + inParentBone + " on " + inAvatar.name);
			return;
		}

		Transform old = bone.Find(inPartType);
		if (inGeoName.Equals("NULL", StringComparison.OrdinalIgnoreCase))
		{
			if (old != null)
			{
				old.parent = null;
				UnityEngine.Object.Destroy(old.gameObject);
			}
			return;
		}

		GameObject prefab = Resources.Load(AvPart.BUNDLE_FOLDER + AvPart.AssetPath(inGeoName), typeof(GameObject)) as GameObject;
		if (prefab == null)
		{
			Debug.LogError("AvatarData: no geometry " + inGeoName);
			return;
		}

		// A part instance can hold the bones of the parts below it (the top holds the head), so a
		// part worn already keeps its instance and takes the new mesh and materials, as the menus do.
		GameObject geo;
		if (old != null && AvPart.SwapMesh(old, prefab))
		{
			geo = old.gameObject;
		}
		else
		{
			if (old != null)
			{
				old.parent = null;
				UnityEngine.Object.Destroy(old.gameObject);
			}
			geo = (GameObject)UnityEngine.Object.Instantiate(prefab);
			geo.name = inPartType;
			geo.transform.parent = bone;
			geo.transform.localPosition = Vector3.zero;
			geo.transform.localEulerAngles = Vector3.zero;
			geo.transform.localScale = Vector3.one;
		}

		foreach (Component c in geo.GetComponentsInChildren(typeof(Renderer)))
		{
			foreach (Material mat in ((Renderer)c).materials)
			{
				if (inShader != null)
				{
					mat.shader = inShader;
				}
				if (!inShaderLayers && inSkin != null)
				{
					mat.SetTexture(SKIN_TEXTURE, inSkin);
				}
			}
		}
	}

	/// <summary>
	/// Puts a style on the part's geometry instance of the avatar being dressed: its texture and
	/// offsets on the instance's materials.
	/// </summary>
	public static void ApplyAvatarStyle(AvAvatarCreator inAvatar, string inPartType, Texture[] inTextures, Vector3[] inOffsets, Transform inGeo)
	{
		ApplyStyle(inGeo, (inTextures != null && inTextures.Length > 0) ? inTextures[0] : null, inOffsets);
	}

	/// <summary>
	/// The head's texture layer: 0 the eyes, 1 the mouth.
	/// </summary>
	private static void SetHeadLayer(GameObject inAvatar, int inLayer, Texture inTexture)
	{
		Renderer r = FindRenderer(FindInstance(inAvatar.transform, "Head"));
		if (r != null && inTexture != null)
		{
			r.material.SetTexture(mHeadLayers[inLayer], inTexture);
		}
	}

	/// <summary>
	/// The texture on every material of the geometry, and the offsets on the head's layers.
	/// </summary>
	private static void ApplyStyle(Transform inGeo, Texture inTexture, Vector3[] inOffsets)
	{
		Renderer r = FindRenderer(inGeo);
		if (r == null)
		{
			return;
		}

		if (inTexture != null)
		{
			foreach (Material mat in r.materials)
			{
				mat.SetTexture("_MainTex", inTexture);
			}
		}

		for (int i = 0; inOffsets != null && i < inOffsets.Length && i < mHeadLayers.Length; i++)
		{
			r.material.SetTextureOffset(mHeadLayers[i], new Vector2(inOffsets[i].x, inOffsets[i].y));
		}
	}

	private static Renderer FindRenderer(Transform inGeo)
	{
		return (inGeo != null) ? inGeo.GetComponentInChildren(typeof(Renderer)) as Renderer : null;
	}

	private static Texture LoadTexture(string[] inNames, int inIdx)
	{
		if (inNames == null || inIdx >= inNames.Length || inNames[inIdx] == null || inNames[inIdx] == EMPTY || inNames[inIdx].Equals("NULL", StringComparison.OrdinalIgnoreCase))
		{
			return null;
		}

		return Resources.Load(AvPart.BUNDLE_FOLDER + AvPart.AssetPath(inNames[inIdx]), typeof(Texture)) as Texture;
	}

	/// <summary>
	/// The first transform of that name under the root, at any depth.
	/// </summary>
	private static Transform FindInstance(Transform inRoot, string inName)
	{
		foreach (Transform child in inRoot)
		{
			Transform found = (child.name == inName) ? child : FindInstance(child, inName);
			if (found != null)
			{
				return found;
			}
		}

		return null;
	}

	private static string BonePath(Transform inRoot, Transform inBone)
	{
		string path = "";
		for (Transform t = inBone; t != null && t != inRoot; t = t.parent)
		{
			path = (path == "") ? t.name : t.name + "/" + path;
		}

		return path;
	}

	private AvatarDataPart FindPart(string inPartType)
	{
		if (Part != null)
		{
			foreach (AvatarDataPart part in Part)
			{
				if (part != null && part.PartType == inPartType)
				{
					return part;
				}
			}
		}

		return null;
	}

	private void AddPart(AvatarDataPart inPart)
	{
		AvatarDataPart[] parts = Part ?? new AvatarDataPart[0];
		Array.Resize(ref parts, parts.Length + 1);
		parts[parts.Length - 1] = inPart;
		Part = parts;
	}

	/// <summary>
	/// The live record's part of that type, added when it has none; null without a live record.
	/// </summary>
	private static AvatarDataPart GetLivePart(string inPartType)
	{
		if (mInstance == null)
		{
			Debug.LogError("AvatarData not ready, " + inPartType + " not set");
			return null;
		}

		AvatarDataPart part = mInstance.FindPart(inPartType);
		if (part == null)
		{
			part = new AvatarDataPart(inPartType);
			mInstance.AddPart(part);
		}

		return part;
	}

	private static string[] SetAt(string[] inNames, int inIdx, string inName)
	{
		string[] names = inNames ?? new string[0];
		if (inIdx >= names.Length)
		{
			int length = names.Length;
			Array.Resize(ref names, inIdx + 1);
			for (int i = length; i < names.Length; i++)
			{
				names[i] = EMPTY;
			}
		}

		names[inIdx] = inName;
		return names;
	}

	private static string[] FillEmpty(string[] inDst, string[] inSrc)
	{
		if (inSrc == null)
		{
			return inDst;
		}

		string[] names = inDst;
		for (int i = 0; i < inSrc.Length; i++)
		{
			if (names == null || i >= names.Length || names[i] == null || names[i] == EMPTY)
			{
				names = SetAt(names, i, inSrc[i]);
			}
		}

		return names;
	}
}
