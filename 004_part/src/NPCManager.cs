using UnityEngine;
using System;

public class NPCManager : MonoBehaviour
{
	public  const float	NPC_CLICK_DISTANCE		= 6.096f;					// 20ft
	/// <summary>
	/// Squared forms let callers compare against sqrMagnitude without a square root.
	/// </summary>
	public	const float	NPC_CLICK_DISTANCE_SQ	= NPC_CLICK_DISTANCE * NPC_CLICK_DISTANCE;

	/// <summary>
	/// Half the click distance, about 3.048 m.
	/// </summary>
	public	const float	NPC_START_BUFFER_DISTANCE		= NPC_CLICK_DISTANCE / 2.0f;	// 10ft
	public	const float	NPC_START_BUFFER_DISTANCE_SQ	= NPC_START_BUFFER_DISTANCE * NPC_START_BUFFER_DISTANCE;	

	public	const float	NPC_OUT_OF_VIEW_OFFSET_Y	= -5000.0f;					// offset NPC when not in view

	public	const string	mBundleName			= "RS_DATA/NPCs.unity3d";		// bundle name for NPC prefabs and assets
	public	const string	mDlgBundleName		= "RS_DATA/NPCGenDialog.unity3d";	// bundle name for NPC general dialog voice over

	// NPC runtime setup for this level
	[Serializable]
	public class Info
	{	
		public GameObject	_Prefab;		// NPC prefab
		public GameObject	_DefaultMarker;	// marker obj for default location lookup
		public Texture		_Icon;			// 128x128 2D art 
	}
	
	public Info[]		_NPCInfo	= null;	// all NPCs in this level, each is placed at its default marker
	public AudioClip[]	_NPCAudio	= null;	// voice over audio for NPC general dialog

	//--------------------------------------------------------
	// singleton helpers
	//
	static NPCManager	mNPCManagerScript	= null;	// global interface to this script
	public static bool pIsReady
	{
		get { return mNPCManagerScript != null; }
	}
	public static NPCManager pInstance
	{
		get { return mNPCManagerScript; }
	}

	/// <summary>
	/// Registers itself as the global instance; Start then relies on pIsReady being true.
	/// </summary>
	void Awake()
	{
		Init();
		mNPCManagerScript = this;
	}
	
	// Use this for initialization
	void Start()
	{
		if (pIsReady)
		{
			// move NPCs to their start markers, with entrance effect
			SetupNPCsAtDefaultLocations(null, true);
		}
	}

	//------------------------------------------------------------------
	void	OnDisable()
	{
		// Clearing the instance makes all static calls return early or log until the object is
		// enabled again.
		mNPCManagerScript	= null;
	}

	/// <summary>
	/// Matches on prefab name; the first match wins if names repeat. _NPCInfo must not be null
	/// here.
	/// </summary>
	GameObject GetPrefab(string inName)
	{
		foreach (Info info in _NPCInfo)
		{
			if (info._Prefab != null && info._Prefab.name == inName)
				return info._Prefab;
		}
		
		return null;
	}
	
	Texture GetIcon(string inName)
	{
		foreach (Info info in _NPCInfo)
		{
			if (info._Prefab != null && info._Prefab.name == inName)
				return info._Icon;
		}
		
		return null;
	}
	

	/// <summary>
	/// Linear search by clip name; _NPCAudio must not be null.
	/// </summary>
	AudioClip GetAudioClip(string inName)
	{
		foreach (AudioClip clip in _NPCAudio)
		{
			if (clip != null && clip.name == inName)
				return clip;
		}
	
		return null;
	}

	//------------------------------------------------------------------
	// script interfaces
	//
	public static void Init()
	{
		if (pIsReady == false)
		{
		}
	}

	/// <summary>
	/// inTable is not read; every valid Info entry is placed at its default marker. Entries with a
	/// null prefab or marker are logged and skipped.
	/// </summary>
	public static void SetupNPCsAtDefaultLocations(TextAsset inTable, bool withEffect)
	{
		if (! pIsReady)
			return;
		
		if (NPCManager.pInstance._NPCInfo == null)
		{
			Debug.LogError("ERROR: NPC LEVEL SETUP _NPCInfo IS NULL!!");
			return;	
		}
		
		foreach (Info info in NPCManager.pInstance._NPCInfo)
		{
			if (info == null)
				continue;	
			
			if (info._Prefab == null)
			{
				Debug.LogError("ERROR: NPC PREFAB MISSING!!");
				continue;
			}
			
			if (info._DefaultMarker == null)
			{
				Debug.LogError("ERROR: NPC START MARKER FOR " + info._Prefab.name + " NOT FOUND!!");
				continue;
			}
			
			// if level has this npc already inside (maybe from a previous level), just update position
			GameObject	npc_obj	= FindNPC(info._Prefab.name);
			if (npc_obj != null)
			{
				NPCManager.TeleportNPCToObject(npc_obj, info._DefaultMarker, withEffect);
				continue;
			}
			
			// if level doesn't have npc, add at marker location, via effect
			if (withEffect)
			{
				string		npc_name	= info._Prefab.name;
				// Added off screen first so the teleport below plays its arrival effect at the
				// marker.
				Vector3		out_pos		= new Vector3(0.0f, NPCManager.NPC_OUT_OF_VIEW_OFFSET_Y, 0.0f);	// add NPC off screen
				// Facing is irrelevant off screen; the teleport copies the marker's rotation
				// anyway.
				Vector3		lookO_vec	= Vector3.forward;	// no look at effect
				npc_obj	= AddNPC(npc_name, out_pos, lookO_vec);
				if (npc_obj != null)
				{
					NPCManager.TeleportNPCToObject(npc_obj, info._DefaultMarker, true);	// and show an effect when it arrives at its start marker
				}
				else
				{
					Debug.LogError("ERROR: FAILED TO ADD NPC " + info._Prefab.name + "!!");
				}
			}
			else
			{
				// Without effect the NPC is created directly at the marker and stamped there.
				AddNPC(info._Prefab.name, info._DefaultMarker.transform.position, info._DefaultMarker.transform.forward);
			}
		} // each npc
	}

	public static GameObject AddNPC(String inNPCName, Vector3 inPos, Vector3 inLookAt)
	{
		if (! pIsReady)
		{
			Debug.LogError("ERROR: NPC MANAGER NOT READY, CAN NOT ADD NPC " + inNPCName);
			return null;
		}
		
		// grab bundle name from the key
		String[]	split_n	= inNPCName.Split('/');
		if (split_n.Length > 1)
		{
			UtDebug.Assert(mBundleName.Contains(split_n[0]));
		}
		String	name	= split_n[split_n.Length - 1];		
		
		GameObject	npc_prefab	= null;

		npc_prefab = NPCManager.pInstance.GetPrefab(name);
		if (npc_prefab == null)
		{
			Debug.LogError("ERROR: NO ASSETS FOUND FOR NPC " + inNPCName + ", NAME: " + name);
			return null;
		}
		
		GameObject	new_npc	= (GameObject)Instantiate(npc_prefab, inPos, Quaternion.identity);
		Transform t = new_npc.transform;
		// Renamed to the bare name so FindNPC can locate it later by the same key.
		t.name = name;
		t.LookAt(inPos + inLookAt);
		
		// Y equal to NPC_OUT_OF_VIEW_OFFSET_Y is the off-screen sentinel; an NPC added there gets
		// no position stamp until it is teleported to a real spot.
		if (inPos.y != NPC_OUT_OF_VIEW_OFFSET_Y)
		{
			new_npc.SendMessage("StampCurrentPosition");	// stamp new NPCs at their position
		}
		
		return new_npc;
	}
	
	public static void TeleportNPCToObject(GameObject inNPC, GameObject inObject, bool withEffect)
	{
		Vector3	was_pos		= inNPC.transform.position;
		
		inNPC.transform.position	= inObject.transform.position;
		inNPC.transform.rotation	= inObject.transform.rotation;
		
		// The stamp rule follows the new position: an NPC arriving at a real spot is stamped
		// there, including one coming in from the off-screen spot.
		if (inNPC.transform.position.y != NPC_OUT_OF_VIEW_OFFSET_Y)
		{
			inNPC.SendMessage("StampCurrentPosition");	// stamp NPC at its new position
		}
		
		if (withEffect)
		{
			float	teleport_dist	= (was_pos - inNPC.transform.position).sqrMagnitude;
			// Squared distance, so 0.2 is about 0.45 units; a smaller move, or one starting off
			// screen, plays the effect only at the arrival point.
			if (was_pos.y	!= NPC_OUT_OF_VIEW_OFFSET_Y && teleport_dist > 0.2)
				TeleportFx.PlayAt(was_pos);

			TeleportFx.PlayAt(inNPC.transform.position);
		}
		
	}
	
	public static void	TeleportNPCOffscreen(GameObject inNPC, bool withEffect)
	{
		Vector3	current_pos	= inNPC.transform.position;
		inNPC.transform.position	= new Vector3(0.0f, NPCManager.NPC_OUT_OF_VIEW_OFFSET_Y, 0.0f);
		
		// An NPC already off screen has no stamp to remove and plays no effect, so calling this
		// twice is harmless.
		if (current_pos.y	!= NPC_OUT_OF_VIEW_OFFSET_Y)
		{
			inNPC.SendMessage("RemoveStamp");	// remove the position stamp
			if (withEffect)
			{
				TeleportFx.PlayAt(current_pos);
			}
		}
	}
	
	public static GameObject FindNPC(String inNPCName)
	{
		// grab bundle name from the key
		String[]	split_n	= inNPCName.Split('/');
		if (split_n.Length > 1)
		{
			UtDebug.Assert(mBundleName.Contains(split_n[0]));
		}
		String	name	= split_n[split_n.Length - 1];		
		return GameObject.Find(name);
	}
	
	public static String	GetNPCNameKey(GameObject inNPC)
	{
		// mBundleName splits into "RS_DATA" and "NPCs.unity3d", so the key is e.g.
		// "NPCs.unity3d/Bob", which AddNPC and FindNPC accept.
		String[]	prefix	= mBundleName.Split('/');
		return prefix[1] + "/" + inNPC.name;
	}
	
	public static void RemoveNPC(String inNPCName)
	{
		GameObject npc = FindNPC(inNPCName);
		if ( npc != null )
		{
			RemoveNPC(npc);
		}
	}
	
	// cleanly remove an NPC gameobject
	public static void RemoveNPC(GameObject inNPC)
	{
		// The stamp is removed before Destroy so nothing keeps a stamp for a gone object.
		inNPC.SendMessage("RemoveStamp");	// remove the position stamp
		Destroy(inNPC);
	}
	
	// get a voice DLG clip for NPCs, null if not found
	public static AudioClip GetNPCGeneralDialog(String inDialogName)
	{
		if (! pIsReady)
			return null;
		
		// grab bundle name from the key
		String[]	split_n	= inDialogName.Split('/');
		if (split_n.Length > 1)
		{
			UtDebug.Assert(mDlgBundleName.Contains(split_n[0]));
		}
		String	name	= split_n[split_n.Length - 1];
		
		AudioClip res_clip = NPCManager.pInstance.GetAudioClip(name);
		// Null here and null from a not-ready manager look the same to callers.
		if (res_clip == null)
		{
			return null;
		}
		
		return res_clip;
	}
	
	// get a 128x128 2D icon for NPCs, null if not found
	public static Texture GetNPCIcon(String inNPCName)
	{
		if (! pIsReady)
			return null;
		
		// grab bundle name from the key
		String[]	split_n	= inNPCName.Split('/');
		if (split_n.Length > 1)
		{
			UtDebug.Assert(mBundleName.Contains(split_n[0]));
		}
		String	name	= split_n[split_n.Length - 1];
		
		Texture res_tex = NPCManager.pInstance.GetIcon(name);
		if (res_tex == null)
		{
			return null;
		}
		
		return res_tex;
	}
	
}
