using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// An object the player clicks in the world. It takes the pointer while it is _Active, the avatar
/// is within _Range and, with _UseGlobalActive, while pGlobalActive lets world objects be clicked
/// (menus turn that off). The pointer over it highlights all its renderers with _HighlightMaterial,
/// or their own materials with _HighlightShader; a click activates _ActivateObject (such as the
/// screen the object opens). With _FirstOnly only the first click counts.
/// </summary>
public class ObClickable : MonoBehaviour
{
	private static bool		mGlobalActive		= true;
	
	public bool				_Active				= true;
	public bool				_UseGlobalActive	= false;
	public bool				_FirstOnly			= false;
	public float			_Range				= 10f;
	public Shader			_HighlightShader;
	public Material			_HighlightMaterial;
	public GameObject		_ActivateObject;
	
	[System.NonSerialized]
	public bool				mMouseOver			= false;
	
	private bool			mClicked			= false;
	private List<Renderer>	mHighlighted		= new List<Renderer>();
	private List<Material[]>	mOriginals		= new List<Material[]>();
	
	/// <summary>
	/// Whether world objects that use it may be clicked.
	/// </summary>
	public static bool pGlobalActive
	{
		get { return mGlobalActive; }
		set { mGlobalActive = value; }
	}
	
	/// <summary>
	/// Whether the avatar is close enough to click this; without an avatar it is.
	/// </summary>
	public bool WithinRange()
	{
		if (AvAvatar.pObject == null)
		{
			return true;
		}
		return (AvAvatar.GetPosition() - transform.position).magnitude <= _Range;
	}
	
	private bool TakesPointer()
	{
		return enabled && _Active && (!_UseGlobalActive || pGlobalActive) && WithinRange();
	}
	
	public virtual void OnMouseEnter()
	{
		if (TakesPointer())
		{
			mMouseOver = true;
			SetHighlight(true);
		}
	}
	
	/// <summary>
	/// A pointer that stays while the object comes into range highlights it then.
	/// </summary>
	public virtual void OnMouseOver()
	{
		if (!mMouseOver)
		{
			OnMouseEnter();
		}
	}
	
	public virtual void OnMouseExit()
	{
		mMouseOver = false;
		SetHighlight(false);
	}
	
	public virtual void OnMouseUp()
	{
		if (!mMouseOver || !TakesPointer() || (_FirstOnly && mClicked))
		{
			return;
		}
		mClicked = true;
		if (_ActivateObject != null)
		{
			_ActivateObject.active = true;
		}
	}
	
	/// <summary>
	/// Its renderers changed: a highlight moves on to the new ones.
	/// </summary>
	public void GeometryUpdated()
	{
		if (mHighlighted.Count > 0)
		{
			SetHighlight(false);
			SetHighlight(true);
		}
	}
	
	private void SetHighlight(bool inOn)
	{
		// Renderers destroyed since the highlight have nothing to give back.
		for (int i = 0; i < mHighlighted.Count; i++)
		{
			if (mHighlighted[i] != null)
			{
				mHighlighted[i].sharedMaterials = mOriginals[i];
			}
		}
		mHighlighted.Clear();
		mOriginals.Clear();
		
		if (!inOn || (_HighlightMaterial == null && _HighlightShader == null))
		{
			return;
		}
		foreach (Component c in GetComponentsInChildren(typeof(Renderer)))
		{
			Renderer r = (Renderer)c;
			Material[] originals = r.sharedMaterials;
			Material[] lit = new Material[originals.Length];
			for (int m = 0; m < lit.Length; m++)
			{
				if (_HighlightMaterial != null)
				{
					lit[m] = _HighlightMaterial;
				}
				else if (originals[m] != null)
				{
					lit[m] = new Material(originals[m]);
					lit[m].shader = _HighlightShader;
				}
			}
			mHighlighted.Add(r);
			mOriginals.Add(originals);
			r.sharedMaterials = lit;
		}
	}
}
