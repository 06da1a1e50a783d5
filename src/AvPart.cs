using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One part of the avatar (Top, Legs, Feet, Hat): the slots its geometry goes in (an instance name
/// under a bone of the avatar, by index) and its variations, the geometry that can be worn there,
/// each with the styles (textures) it comes in. Variations come from the part's table in the
/// avatar parts table (AvPartAssets.Load) or from store items (AddVariation); the listeners of
/// mEventDelegate hear of each variation or style added.
/// </summary>
[Serializable]
public class AvPart
{
	public delegate void EventDelegate(EventType inType, string inName, object inData);

	public enum EventType
	{
		epeAddVariation,
		epeStyleAdded,
	}

	/// <summary>
	/// A variation or style is eGeoStyleCreated once its geometry and textures are loaded.
	/// </summary>
	public enum State
	{
		eNotLoaded,
		eGeoStyleCreated,
	}

	/// <summary>
	/// A piece of geometry of a variation: the prefab instanced as _InstanceName under the bone
	/// _ParentBone of the avatar ("" for the avatar's root). _Name is the asset ("ver01/AvTops/Shirt",
	/// or without the version); "NULL" names no geometry, which takes the instance off.
	/// </summary>
	[Serializable]
	public class Geometry
	{
		public string		_Name			= "";
		public string		_InstanceName	= "";
		public string		_ParentBone		= "";
		public GameObject	_Prefab			= null;

		public void Load()
		{
			if (_Prefab != null || _Name == "" || _Name.Equals("NULL", StringComparison.OrdinalIgnoreCase))
			{
				return;
			}
			_Prefab = Resources.Load(BUNDLE_FOLDER + AssetPath(_Name), typeof(GameObject)) as GameObject;
			if (_Prefab == null)
			{
				Debug.LogError("No avatar geometry " + _Name);
			}
		}

		/// <summary>
		/// A new instance of the prefab, or null without one.
		/// </summary>
		public Transform Instantiate()
		{
			if (_Prefab == null)
			{
				return null;
			}
			return ((GameObject)UnityEngine.Object.Instantiate(_Prefab)).transform;
		}

		/// <summary>
		/// The renderer of the geometry instance: its own, else the first of its children.
		/// </summary>
		public static Renderer FindRenderer(Transform inTransform)
		{
			Renderer r = inTransform.renderer;
			if (r == null)
			{
				r = (Renderer)inTransform.GetComponentInChildren(typeof(Renderer));
			}
			return r;
		}
	}

	/// <summary>
	/// A look of a variation or of a shared style (skin, eyes, mouth): textures by geometry, texture
	/// offsets, the presets (open eyes, closed eyes, -, mouth, skin) and an icon. It is the style of
	/// a store item, or of a record of a style table (the item that tfItemID, tfName, tfIcon and
	/// tfLocked describe, with tfTexture, tfOffset and tfPreset), or set in the inspector.
	/// </summary>
	[Serializable]
	public class Style
	{
		/// <summary>
		/// The avatar record's part and index that each preset slot is saved to.
		/// </summary>
		private static readonly string[]	PRESET_PARTS	= { "Eyes", "Eyes", "Mouth", "Mouth", "Skin" };
		private static readonly int[]		PRESET_INDEXES	= { 0, 1, 0, 1, 0 };

		public string		_Name		= "";
		public Texture		_Icon		= null;
		public Texture[]	_Textures	= new Texture[0];
		public Vector3[]	_Offsets	= new Vector3[0];
		public Texture[]	_Presets	= new Texture[0];

		[NonSerialized]
		private UtRecord							mStyleRecord	= null;
		[NonSerialized]
		private ItemsInStoreDataItemsAtStoreItem	mStyleItem		= null;
		/// <summary>
		/// The names ("Bundle/Asset") the textures and presets were loaded by, which the avatar
		/// record keeps.
		/// </summary>
		[NonSerialized]
		private string[]							mTextureNames	= null;
		[NonSerialized]
		private string[]							mPresetNames	= null;
		private State								mState			= State.eNotLoaded;

		public Style()
		{
		}

		public Style(UtRecord inRecord)
		{
			mStyleRecord = inRecord;
			mStyleItem = ItemOf(inRecord);
			_Name = mStyleItem.ItemName;
		}

		public Style(ItemsInStoreDataItemsAtStoreItem inItem)
		{
			mStyleItem = inItem;
			_Name = inItem.ItemName;
		}

		public Texture pIcon { get { return _Icon; } }
		public Texture[] pTextures { get { return _Textures; } }
		public Vector3[] pxOffsets { get { return _Offsets; } }
		public Texture[] pPresets { get { return _Presets; } }
		public State pState { get { return mState; } }
		public UtRecord pStyleRecord { get { return mStyleRecord; } }
		public ItemsInStoreDataItemsAtStoreItem pStyleItem { get { return mStyleItem; } }

		public bool pLocked
		{
			get { return mStyleItem != null && mStyleItem.Locked; }
		}

		/// <summary>
		/// Loads the textures that the record or the store item names.
		/// </summary>
		public void Load()
		{
			if (mStyleRecord != null)
			{
				_Icon = LoadTexture(mStyleItem.IconName);
				mTextureNames = GetStrings(mStyleRecord, "tfTexture");
				_Textures = LoadTextures(mTextureNames);
				_Offsets = GetVectors(mStyleRecord, "tfOffset");
				mPresetNames = GetStrings(mStyleRecord, "tfPreset");
				_Presets = LoadTextures(mPresetNames);
			}
			else if (mStyleItem != null)
			{
				_Icon = LoadTexture(mStyleItem.IconName);
				ItemsInStoreDataItemsAtStoreItemTexture[] textures = mStyleItem.Texture ?? new ItemsInStoreDataItemsAtStoreItemTexture[0];
				mTextureNames = new string[textures.Length];
				_Offsets = new Vector3[textures.Length];
				for (int i = 0; i < textures.Length; i++)
				{
					mTextureNames[i] = textures[i].TextureName;
					_Offsets[i] = new Vector3(textures[i].OffsetX ?? 0f, textures[i].OffsetY ?? 0f, 0f);
				}
				_Textures = LoadTextures(mTextureNames);
			}
			mState = State.eGeoStyleCreated;
		}

		/// <summary>
		/// Writes the names of the style's textures into the avatar record for the part.
		/// </summary>
		public void SaveStyleToAvatar(string inPartType)
		{
			for (int i = 0; i < _Textures.Length; i++)
			{
				string name = SavedName(mTextureNames, _Textures, i);
				if (name != null)
				{
					AvatarData.SetStyleTexture(inPartType, name, i);
				}
			}
		}

		public void SaveOffsetToAvatar(string inPartType)
		{
			for (int i = 0; i < _Offsets.Length; i++)
			{
				AvatarData.SetStyleOffset(inPartType, _Offsets[i], i);
			}
		}

		/// <summary>
		/// Writes the presets into the avatar record's eyes, mouth and skin.
		/// </summary>
		public void SavePresetToAvatar()
		{
			for (int i = 0; i < _Presets.Length && i < PRESET_PARTS.Length; i++)
			{
				string name = SavedName(mPresetNames, _Presets, i);
				if (name != null)
				{
					AvatarData.SetStyleTexture(PRESET_PARTS[i], name, PRESET_INDEXES[i]);
				}
			}
		}

		/// <summary>
		/// The name the texture was loaded by, else (set in the inspector) its own; null for none.
		/// </summary>
		private static string SavedName(string[] inNames, Texture[] inTextures, int inIdx)
		{
			if (inNames != null && inIdx < inNames.Length)
			{
				return AssetPath(inNames[inIdx]);
			}
			return (inTextures[inIdx] != null) ? inTextures[inIdx].name : null;
		}
	}

	/// <summary>
	/// A list of styles. One read from a style table makes its styles when first asked for them
	/// (SetupStyles); the listeners of mEventDelegate hear of each style added.
	/// </summary>
	[Serializable]
	public class StyleContainer
	{
		public Style[]	_Styles		= null;

		[NonSerialized]
		public List<EventDelegate>	mEventDelegate	= new List<EventDelegate>();
		[NonSerialized]
		protected UtTable			mStyleTable		= null;

		/// <summary>
		/// Adds the style of a store item; Load loads it.
		/// </summary>
		public void AddStyle(ItemsInStoreDataItemsAtStoreItem inItem)
		{
			Add(new Style(inItem));
		}

		/// <summary>
		/// Makes the styles of the style table, if not done yet, and loads those not loaded.
		/// </summary>
		public void SetupStyles()
		{
			if (_Styles == null && mStyleTable != null)
			{
				_Styles = new Style[0];
				for (int i = 0; i < mStyleTable.GetRecordCount(); i++)
				{
					Style style = new Style(mStyleTable.GetRecord(i));
					style.Load();
					Add(style);
				}
			}
			LoadStyles();
		}

		/// <summary>
		/// Whether a style is still loading.
		/// </summary>
		public bool pHasPendingStyles
		{
			get
			{
				if (_Styles != null)
				{
					foreach (Style style in _Styles)
					{
						if (style.pState != State.eGeoStyleCreated)
						{
							return true;
						}
					}
				}
				return false;
			}
		}

		protected void LoadStyles()
		{
			if (_Styles != null)
			{
				foreach (Style style in _Styles)
				{
					if (style.pState != State.eGeoStyleCreated)
					{
						style.Load();
					}
				}
			}
		}

		private void Add(Style inStyle)
		{
			List<Style> styles = new List<Style>(_Styles ?? new Style[0]);
			styles.Add(inStyle);
			_Styles = styles.ToArray();
			Fire(mEventDelegate, EventType.epeStyleAdded, inStyle._Name, inStyle);
		}
	}

	/// <summary>
	/// Styles shared by every variation, such as the skin, read from the style table of its name.
	/// </summary>
	[Serializable]
	public class SharedStyle : StyleContainer
	{
		public string	_Name	= "";

		public SharedStyle()
		{
		}

		public SharedStyle(string inName, UtTable inStyleTable)
		{
			_Name = inName;
			mStyleTable = inStyleTable;
		}
	}

	/// <summary>
	/// A variation of a part: its geometry by slot, its styles and its icon. It is the variation of
	/// a store item, or of a record of the part's table (the item that tfItemID, tfName, tfIcon and
	/// tfLocked describe, with tfGeo and tfStyles, the table of its styles), or set in the inspector.
	/// </summary>
	[Serializable]
	public class Variation : StyleContainer
	{
		/// <summary>
		/// Shows the default style's icon (the variation in colour) instead of the variation's own.
		/// </summary>
		public static bool	mForceStyleIcon	= false;

		public string		_Name		= "";
		public Texture		_Icon		= null;
		public Geometry[]	_Geometry	= new Geometry[0];

		[NonSerialized]
		private UtRecord							mVariationRecord	= null;
		[NonSerialized]
		private ItemsInStoreDataItemsAtStoreItem	mVariationItem		= null;
		private State								mState				= State.eNotLoaded;

		public Variation()
		{
		}

		public Variation(UtRecord inRecord, Geometry[] inGeometry, UtTable inStyleTable)
		{
			mVariationRecord = inRecord;
			mVariationItem = ItemOf(inRecord);
			_Name = mVariationItem.ItemName;
			_Geometry = inGeometry;
			mStyleTable = inStyleTable;
		}

		public Variation(ItemsInStoreDataItemsAtStoreItem inItem, Geometry[] inGeometry)
		{
			mVariationItem = inItem;
			_Name = inItem.ItemName;
			_Geometry = inGeometry;
		}

		public Geometry[] pGeometry { get { return _Geometry; } }
		public State pState { get { return mState; } }
		public UtRecord pVariationRecord { get { return mVariationRecord; } }
		public ItemsInStoreDataItemsAtStoreItem pVariationItem { get { return mVariationItem; } }

		/// <summary>
		/// The first record of the variation's style table, or null when it has none.
		/// </summary>
		public UtRecord pStyleListRec
		{
			get { return (mStyleTable != null && mStyleTable.GetRecordCount() > 0) ? mStyleTable.GetRecord(0) : null; }
		}

		public Texture pIcon
		{
			get
			{
				if (mForceStyleIcon)
				{
					Style style = GetDefaultStyle();
					if (style != null && style.pIcon != null)
					{
						return style.pIcon;
					}
				}
				return _Icon;
			}
		}

		public bool pLocked
		{
			get { return mVariationItem != null && mVariationItem.Locked; }
		}

		/// <summary>
		/// The style a newly worn variation takes: its first.
		/// </summary>
		public Style GetDefaultStyle()
		{
			SetupStyles();
			return (_Styles != null && _Styles.Length > 0) ? _Styles[0] : null;
		}

		/// <summary>
		/// Loads the geometry prefabs, the icon and the styles there are.
		/// </summary>
		public void Load()
		{
			foreach (Geometry geo in _Geometry)
			{
				geo.Load();
			}
			if (_Icon == null && mVariationItem != null)
			{
				_Icon = LoadTexture(mVariationItem.IconName);
			}
			LoadStyles();
			mState = State.eGeoStyleCreated;
		}
	}

	/// <summary>
	/// The folder of Resources that holds the bundles of the avatar's assets.
	/// </summary>
	public const string	BUNDLE_FOLDER	= "RS_SHARED/";

	public string		_PartType	= "";
	/// <summary>
	/// Where the geometry of the part's variations goes, by index: _InstanceName and _ParentBone.
	/// </summary>
	public Geometry[]	_Slots		= new Geometry[0];
	public Variation[]	_Variations	= new Variation[0];

	[NonSerialized]
	public List<EventDelegate>	mEventDelegate	= new List<EventDelegate>();

	public int VariationCount()
	{
		return _Variations.Length;
	}

	/// <summary>
	/// Adds the variation of a store item: its asset (and second geometry) in the part's slots.
	/// </summary>
	public Variation AddVariation(ItemsInStoreDataItemsAtStoreItem inItem)
	{
		List<string> geoNames = new List<string>();
		geoNames.Add(inItem.AssetName);
		if (inItem.Part != null && !string.IsNullOrEmpty(inItem.Part.Geometry2))
		{
			geoNames.Add(inItem.Part.Geometry2);
		}
		return Add(new Variation(inItem, MakeGeometry(geoNames.ToArray())));
	}

	/// <summary>
	/// Adds and loads the variation of a record of the part's table.
	/// </summary>
	public Variation AddVariation(UtRecord inRecord, Dictionary<string, UtTable> inTables)
	{
		UtTable styleTable = null;
		string styleTableName = GetString(inRecord, "tfStyles");
		if (styleTableName != "" && !inTables.TryGetValue(styleTableName, out styleTable))
		{
			Debug.LogError("Avatar part " + _PartType + ": no style table " + styleTableName);
		}
		Variation variation = new Variation(inRecord, MakeGeometry(GetStrings(inRecord, "tfGeo")), styleTable);
		variation.Load();
		return Add(variation);
	}

	/// <summary>
	/// Puts the geometry's mesh and materials on the part instance the avatar has already; false
	/// when either has no mesh to swap.
	/// </summary>
	public bool SwapMesh(Transform inPartInstance, Geometry inGeometry)
	{
		return SwapMesh(inPartInstance, inGeometry._Prefab);
	}

	/// <summary>
	/// Puts the prefab's mesh and materials on the part instance; false when either has no mesh to
	/// swap.
	/// </summary>
	public static bool SwapMesh(Transform inPartInstance, GameObject inPrefab)
	{
		if (inPrefab == null)
		{
			return false;
		}

		SkinnedMeshRenderer skin = (SkinnedMeshRenderer)inPartInstance.GetComponent(typeof(SkinnedMeshRenderer));
		SkinnedMeshRenderer newSkin = (SkinnedMeshRenderer)inPrefab.GetComponent(typeof(SkinnedMeshRenderer));
		if (skin != null && newSkin != null)
		{
			skin.sharedMesh = newSkin.sharedMesh;
			skin.sharedMaterials = newSkin.sharedMaterials;
			return true;
		}

		MeshFilter filter = (MeshFilter)inPartInstance.GetComponent(typeof(MeshFilter));
		MeshFilter newFilter = (MeshFilter)inPrefab.GetComponent(typeof(MeshFilter));
		if (filter != null && newFilter != null && inPartInstance.renderer != null && inPrefab.renderer != null)
		{
			filter.sharedMesh = newFilter.sharedMesh;
			inPartInstance.renderer.sharedMaterials = inPrefab.renderer.sharedMaterials;
			return true;
		}
		return false;
	}

	private Geometry[] MakeGeometry(string[] inNames)
	{
		Geometry[] geometry = new Geometry[inNames.Length];
		for (int i = 0; i < inNames.Length; i++)
		{
			geometry[i] = new Geometry();
			geometry[i]._Name = inNames[i];
			if (i < _Slots.Length)
			{
				geometry[i]._InstanceName = _Slots[i]._InstanceName;
				geometry[i]._ParentBone = _Slots[i]._ParentBone;
			}
			else
			{
				Debug.LogError("Avatar part " + _PartType + " has no slot " + i + " for " + inNames[i]);
			}
		}
		return geometry;
	}

	private Variation Add(Variation inVariation)
	{
		List<Variation> variations = new List<Variation>(_Variations);
		variations.Add(inVariation);
		_Variations = variations.ToArray();
		Fire(mEventDelegate, EventType.epeAddVariation, inVariation._Name, inVariation);
		return inVariation;
	}

	private static void Fire(List<EventDelegate> inListeners, EventType inType, string inName, object inData)
	{
		foreach (EventDelegate listener in inListeners.ToArray())
		{
			listener(inType, inName, inData);
		}
	}

	/// <summary>
	/// The asset's bundle and name without its version folder: "ver01/AvTops/Shirt" is
	/// "AvTops/Shirt", the asset Shirt of the bundle AvTops.
	/// </summary>
	public static string AssetPath(string inName)
	{
		string[] parts = inName.Split('/');
		return (parts.Length == 3) ? parts[1] + "/" + parts[2] : inName;
	}

	private static Texture LoadTexture(string inName)
	{
		return string.IsNullOrEmpty(inName) ? null : (Texture)Resources.Load(BUNDLE_FOLDER + AssetPath(inName), typeof(Texture));
	}

	private static Texture[] LoadTextures(string[] inNames)
	{
		Texture[] textures = new Texture[inNames.Length];
		for (int i = 0; i < inNames.Length; i++)
		{
			textures[i] = LoadTexture(inNames[i]);
		}
		return textures;
	}

	/// <summary>
	/// The record's text in the field; "" when its table has no such field.
	/// </summary>
	private static string GetString(UtRecord inRecord, string inField)
	{
		int field = inRecord.pTable.GetFieldIndex(inField);
		return (field == -1) ? "" : inRecord.GetValue<string>(field);
	}

	/// <summary>
	/// The item that a record of a variation or style table describes: tfItemID, tfName, tfIcon
	/// and tfLocked.
	/// </summary>
	private static ItemsInStoreDataItemsAtStoreItem ItemOf(UtRecord inRecord)
	{
		ItemsInStoreDataItemsAtStoreItem item = new ItemsInStoreDataItemsAtStoreItem();
		item.ItemId = GetInt(inRecord, "tfItemID");
		item.ItemName = GetString(inRecord, "tfName");
		item.IconName = GetString(inRecord, "tfIcon");
		item.Locked = GetInt(inRecord, "tfLocked") != 0;
		return item;
	}

	private static int GetInt(UtRecord inRecord, string inField)
	{
		int field = inRecord.pTable.GetFieldIndex(inField);
		return (field == -1) ? 0 : inRecord.GetValue<int>(field);
	}

	private static string[] GetStrings(UtRecord inRecord, string inField)
	{
		int field = inRecord.pTable.GetFieldIndex(inField);
		string[] values = new string[inRecord.GetArraySize(field)];
		for (int i = 0; i < values.Length; i++)
		{
			values[i] = inRecord.GetArrayElementValue<string>(field, i);
		}
		return values;
	}

	private static Vector3[] GetVectors(UtRecord inRecord, string inField)
	{
		int field = inRecord.pTable.GetFieldIndex(inField);
		Vector3[] values = new Vector3[inRecord.GetArraySize(field)];
		for (int i = 0; i < values.Length; i++)
		{
			values[i] = inRecord.GetArrayElementValue<Vector3>(field, i);
		}
		return values;
	}
}
