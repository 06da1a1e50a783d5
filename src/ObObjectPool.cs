using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A pool of copies of _Prefab. An inactive copy is free: GetObject activates one, making a new copy
/// when all are in use, and the user hands it back by deactivating it.
/// </summary>
public class ObObjectPool : MonoBehaviour
{
	public GameObject		_Prefab;
	
	private List<GameObject>	mObjects	= new List<GameObject>();
	
	public GameObject GetObject()
	{
		GameObject free = null;
		foreach (GameObject go in mObjects)
		{
			if (go != null && !go.active)
			{
				free = go;
				break;
			}
		}
		
		if (free == null)
		{
			if (_Prefab == null)
			{
				return null;
			}
			free = (GameObject)Instantiate(_Prefab);
			free.transform.parent = transform;
			mObjects.Add(free);
		}
		
		free.SetActiveRecursively(true);
		return free;
	}
}
