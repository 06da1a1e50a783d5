/*
 * Base menu that lists a part type's variations and applies the selected one to the avatar.
 * OnSelect loads the part data once, adds an item per variation and subscribes to the part's
 * events so that later variations are added as they arrive. Selecting an item records the
 * variation, resets its style to the default, swaps or instantiates each geometry under its parent
 * bone and writes geometry, texture and offset names into the saved avatar data. Child style menus
 * read the current variation and current style name from here, and the style button is enabled
 * only when the current variation has styles.
 */
using System;
using UnityEngine;

public class UiAVPartMenu : UiAVMenu
{
	public GUISkin _StyleButtonSkin = null;
	
	/// <summary>
	/// Guards the one-time load in OnSelect. It is set even when no part data is found, so a failed
	/// load is not retried.
	/// </summary>
	protected bool mInitialized = false;

	protected AvPart mPartData = null;

	protected AvPart.Variation mCurrentVariation = null;
	/// <summary>
	/// Holds a style name rather than a style object. It is empty until a variation is chosen or a
	/// style menu sets one.
	/// </summary>
	protected string mCurrentStyle = "";
	
	public UiAVPartMenu()
    {
    }

	// Returning current variation is needed to support app swapping
	public AvPart.Variation GetCurrentVariation()
	{
		return mCurrentVariation;
	}
	
	public AvPart GetPartData()
	{
		return mPartData;
	}

	public virtual string GetPartType()
	{
		// Subclasses return their part type key; this empty default is passed unchanged to
		// AvPartAssets.GetPartData.
		return "";
	}
	
	// Local current style record is needed as the styles are unloaded on menu muting
	public string GetCurrentStyle()
	{
		return mCurrentStyle;
	}
	
	// Set the current style record. Called by child UiAVStyleMenus
	public void SetCurrentStyle(string inStyleName)
	{
		mCurrentStyle = inStyleName;
	}

	public void AddVariationMenuItem(AvPart.Variation inVariation)
	{
        // In Aurora, don't show locked items.
        if (!AvPartAssets.mUseDB && inVariation.pLocked)
        {
            return;
        }

        UiItem uiItem = null;
        // When a loading item name is set, the item is a copy of that template placed at the item
        // rect; otherwise it is a plain button with no texture.
        if (_LoadingItemName != "")
        {
            uiItem = UiCursorManager.pCursorManager.DuplicateItem(_LoadingItemName);
            uiItem.SetVisibility(true);
            uiItem.SetPosition(_ItemRect.x, _ItemRect.y);
            uiItem.SetPriority(_Priority);
        }
        else
        {
            uiItem = new UiButton((Texture)null, _ItemRect.x, _ItemRect.y, _Priority);
        }

		if( UiAVCreator._IDSkinStatic != null )
		{
			uiItem.SetToolTip( inVariation.pVariationItem.ItemId.ToString( ), UiAVCreator._IDSkinStatic, 30, -50);
		}

        uiItem.SetScaleInPixels(_IconSize.x, _IconSize.y);

		if( UiAVCreator._IDSkinStatic != null )
		{
			uiItem.SetToolTip( inVariation.pVariationItem.ItemId.ToString( ), UiAVCreator._IDSkinStatic, 30, -50);
		}

        AddItem(uiItem);

        UiAVVariationItem uiVariationItem = new UiAVVariationItem(inVariation);
        uiItem.SetUserData(uiVariationItem);
        uiItem.SetCenterReg(true);
        // Items whose variation assets are not yet created stay non-interactive and mark the menu
        // as having pending assets; their icon is not set in this call.
        if (uiVariationItem.pAssetsPending)
        {
            mAssetsPending = true;
            uiItem.SetInteractive(false);
        }
        else
        {
            uiItem.SetTexture(inVariation.pIcon);
            uiItem.ClearChildItems();
            uiItem.SetInteractive(true);
        }
    }

	public void OnSelect()
	{
		if( !mInitialized )
		{
			mAssetsPending = true;
			mInitialized = true;

			mPartData = AvPartAssets.GetPartData(GetPartType());
			if( mPartData != null )
			{
				// ClearItems and the event subscription happen only on the first OnSelect, so
				// items and handlers are not duplicated.
				ClearItems();	// Only add variations once
				mPartData.mEventDelegate.Add(OnPartEvent);	
		
				if( mPartData.VariationCount() > 0 )
				{
					foreach( AvPart.Variation variation in mPartData._Variations )
					{
						AddVariationMenuItem(variation);
					}
				}
			}
			else
			{
				Debug.Log("ERROR: NO PART DATA FOR MENU!");
			}
		}
		
		// Always process tab sync
		OnSyncDependentMenuTabs();
	}

	/// <summary>
	/// Variations added to the part after the first load arrive here and get their own item; style
	/// events are only logged.
	/// </summary>
	public void OnPartEvent(AvPart.EventType inType, string inName, object inData)
    {
        switch (inType)
        {
        case AvPart.EventType.epeAddVariation:
            AddVariationMenuItem((AvPart.Variation)inData);
            break;
        case AvPart.EventType.epeStyleAdded:
            Debug.Log("MENU PART STYLE UPDATE EVENT: " + inName);
            break;
        }
    }

    public virtual void OnSyncDependentMenuTabs( )
    {
		OnSyncStyleButton();
    }

	public virtual void OnSyncStyleButton( )
    {
        // The style button is looked up by name in the parent interface; without it, nothing
        // changes.
        UiItem item = this.mParentInterface.FindItem("BtnAmStyle");
        if (item != null)
        {
            UiButton style = (UiButton)item;
			
			if( _StyleButtonSkin != null )
			{
				style.SetSkin(_StyleButtonSkin);
			}
			
            // The button stays disabled unless the current variation has at least one style in
            // _Styles or, when _Styles is null, a style list table with at least one record.
            bool disable = true;
            if (mCurrentVariation != null)
            {
                if (mCurrentVariation._Styles != null)
                {
                    if (mCurrentVariation._Styles.Length > 0)
                    {
                        bool isTutorialActive = false;
                        foreach (string name in mMainUI._FormTutorialNames)
                        {
                            // The loop stops at the first name for which StartTutorial returns
                            // true; the button flashes only when no name does.
                            if (TutorialManager.StartTutorial(AvAvatarCreator.GetTutorialTable(), name, true) == true)
                            {
                                isTutorialActive = true;
                                break;
                            }
                        }

                        disable = false;

                        // Flash the style button if tutorial is off.
                        if (!isTutorialActive)
                        {
                            style.StartFlashing(0.4f, 3, true);
                        }
                    }
                }
                else if (mCurrentVariation.pStyleListRec != null)
                {
                    if (mCurrentVariation.pStyleListRec.pTable.GetRecordCount() > 0)
                    {
                        disable = false;
                    }
                }
            }

            // A disabled button stops any flashing left over from an earlier variation.
            if (disable && style.IsFlashing())
            {
                style.StopFlashing();
            }

            item.SetDisabled(disable);
        }
    }

	public virtual void OnSelectItem(UiItem inItem)
	{
		UiAVVariationItem uiVariationItem = inItem.GetUserData() as UiAVVariationItem;
		AvPart.Variation variation = uiVariationItem.mVariation;

		// Order matters here: the variation is stored before the geometry is set, and the tab sync
		// afterwards reads it to decide whether to enable the style button.
		mCurrentVariation = variation;
		OnSetGeometry(variation);
		OnSyncDependentMenuTabs();
	}
	
	public virtual void OnSetGeometry(AvPart.Variation variation)
	{
		if (AvAvatarCreator.mInstance != null)
		{			
			// Reset all styles when a new variation is selected.
		    AvPart.Style defaultStyle = variation.GetDefaultStyle();
            // A variation without a default style still gets its geometry, but the current style
            // becomes empty and no style is applied or saved.
            if(defaultStyle == null)
            {
                Debug.LogError("No default style found");
            }
            SetCurrentStyle(defaultStyle == null ? "" : defaultStyle._Name);

			AvPart.Geometry[] geometry = variation.pGeometry;
			if (geometry != null)
			{
				for (int i = 0; i < geometry.Length; i++)
				{
					AvPart.Geometry geo = geometry[i];

					// This is the path of the existing instance under the avatar root. For
					// example, parent bone "A" and instance "B" give "A/B"; with no parent bone,
					// the instance is looked up directly under the root.
					string parentBone = (geo._ParentBone == "") ? geo._InstanceName : geo._ParentBone + "/" + geo._InstanceName;
					Transform instancedGeo = AvAvatarCreator.mInstance.transform.Find(parentBone);
                    Transform parentBoneTransform = AvAvatarCreator.mInstance.transform;
                    if (geo._ParentBone != "")
                    {
                        parentBoneTransform = AvAvatarCreator.mInstance.transform.Find(geo._ParentBone);
                    }

                    if (parentBoneTransform != null)
					{
						string inPartType = GetPartType();
                        bool isMeshSwapped = false;

                        // Only apply mesh when it is specified.
                        // This allows sharing of a mesh but different texture style
                        if (geo._Prefab != null)
                        {
                            // on the first go around, we want to see if we can use it exactly without instantiating a new transform.                        
                            if (instancedGeo != null)
                            {
                                // Tries to reuse the existing instance by swapping its mesh; the
                                // base OnMeshSwap hands this to the part data.
                                isMeshSwapped = OnMeshSwap(instancedGeo, geo);
                            }

                            if (isMeshSwapped)
                            {
                                if (defaultStyle != null)
                                {
                                    AvatarData.ApplyAvatarStyle(AvAvatarCreator.mInstance, inPartType, defaultStyle.pTextures, defaultStyle.pxOffsets, instancedGeo );
                                }
                            }
                            else
                            {
                                // ok, sorry. I have to destroy the old transform and have to instantiate a new one.
                                Transform newGeo = geo.Instantiate();
                                // The new instance is parented to the bone with zero position,
                                // zero rotation and unit scale, so it sits exactly on the bone.
                                if (newGeo != null)
                                {
									newGeo.name = geo._InstanceName;
                                    newGeo.parent = parentBoneTransform;
                                    newGeo.localPosition = Vector3.zero;
                                    newGeo.localEulerAngles = Vector3.zero;
                                    newGeo.localScale = Vector3.one;

                                    if (defaultStyle != null)
                                    {
                                        AvatarData.ApplyAvatarStyle(AvAvatarCreator.mInstance, inPartType, defaultStyle.pTextures, defaultStyle.pxOffsets, newGeo );
                                    }
                                }
                                else
                                {
                                    Debug.LogError("VARIATION CREATE FAILED!!!");
                                }
                            }
                        }

                        // The old instance is destroyed whenever its mesh was not swapped. This
                        // includes the case where the geometry has no prefab, and then no new
                        // instance replaces it.
                        if (instancedGeo != null && !isMeshSwapped)
                        {
                            GameObject.Destroy(instancedGeo.gameObject);
                        }

						// Load the newly formed object if one exists
						int fieldGeo = 0;

						// We may have no variation record, check fallback first
						if( variation.pVariationRecord != null )
						{
							// Geometry name i of the record's tfGeo array is saved to slot i; if
							// the array is shorter, slot i is left unchanged.
							fieldGeo = variation.pVariationRecord.pTable.GetFieldIndex("tfGeo");
							if (fieldGeo != -1 && i < variation.pVariationRecord.GetArraySize(fieldGeo))
							{
								string geoName = variation.pVariationRecord.GetArrayElementValue<string>(fieldGeo, i);
								AvatarData.SetGeometry(inPartType, geoName, i);
							}
						}
						else
						{
							// Fallback
							for (int j = 0; j < variation.pGeometry.Length; j++)
                            {
								// This fallback runs inside the per-geometry loop, so every slot
								// is saved again on each pass. A three-part name "A/B/C" is saved
								// as "B/C", the name NULL in any letter case is saved as it
								// stands, and any other name is skipped.
								string[] strArray = variation.pGeometry[j]._Name.Split('/');
								// HACK: Parse string, name is of format "ver03/<system name>/<geo name>". Get rid of the version prefix if present
								if( strArray.Length == 3 )
								{
	                                AvatarData.SetGeometry(inPartType, strArray[1] + "/" + strArray[2], j);
								}
								else if( variation.pGeometry[j]._Name.Equals("NULL", StringComparison.OrdinalIgnoreCase ) )
								{
									AvatarData.SetGeometry(inPartType, variation.pGeometry[j]._Name, j);
								}
                            }
						}

                        // The default style's textures and offsets are saved by index, as the
                        // style menu does for a chosen style; presets are not saved here.
                        if (defaultStyle != null)
                        {
                            if (defaultStyle.pStyleRecord != null)
                            {
                                fieldGeo = defaultStyle.pStyleRecord.pTable.GetFieldIndex("tfTexture");
                                if (fieldGeo != -1)
                                {
                                    for (int texIdx = 0; texIdx < defaultStyle.pStyleRecord.GetArraySize(fieldGeo); texIdx++)
                                    {
                                        string tex = defaultStyle.pStyleRecord.GetArrayElementValue<string>(fieldGeo, texIdx);
                                        AvatarData.SetStyleTexture(inPartType, tex, texIdx);
                                    }
                                }

                                fieldGeo = defaultStyle.pStyleRecord.pTable.GetFieldIndex("tfOffset");
                                if (fieldGeo != -1)
                                {
                                    for (int offsetIdx = 0; offsetIdx < defaultStyle.pStyleRecord.GetArraySize(fieldGeo); offsetIdx++)
                                    {
                                        Vector3 offset = defaultStyle.pStyleRecord.GetArrayElementValue<Vector3>(fieldGeo, offsetIdx);
                                        AvatarData.SetStyleOffset(inPartType, offset, offsetIdx);
                                    }
                                }
                            }
                            else
                            {
                                defaultStyle.SaveStyleToAvatar(inPartType);
                                defaultStyle.SaveOffsetToAvatar(inPartType);
                            }
                        }
					}
					else
					{
						Debug.Log("GET PARENT BONE FAILED!!");
					}
				}
			}
			else
			{
				Debug.Log("NO GEOMETRY LIST FOUND!!");
			}
		}
		else
		{
			Debug.LogError("NO AVATAR INSTANCE!!");
		}
	}


	// I suppose we can rename this to OnSetGeometry if we want to generalize it as are the exact order "Geometry then style". Just setting it up to follow similar patterns in the case something more complicated occurs
	// Base class will return false in case there is nothing more than dynamically bound meshes, but individual parts will handle this internally
	public virtual bool OnMeshSwap(Transform inPartInstance, AvPart.Geometry inGeometry)
	{
		// Returns the part data's result; true means the existing instance was kept, so
		// OnSetGeometry neither destroys nor replaces it.
		return mPartData.SwapMesh(inPartInstance, inGeometry);
	}

    public override void ProcessSelected(UiItem item, int idx)
    {
 		base.ProcessSelected(item, idx);
 		
	    UiAVCreator uiAVCreator = mParentInterface as UiAVCreator;
 
	    UiIAVItem uiIAVItem = item.GetUserData() as UiIAVItem;
	    // A locked item only triggers feedback, and the current variation does not change.
	    if (IsLocked(uiIAVItem))
		{
			uiAVCreator.ProcessLockedFeedback();
			return;
		}

		OnSelectItem(item);
    }
}
