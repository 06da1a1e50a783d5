/*
 * Base menu that lists the styles of the part menu's current variation. OnSelect first finds the
 * avatar transforms for the variation's geometry, then asks the subclass for a style container. It
 * adds an item per style and subscribes to the container's events so that styles added later also
 * get items. Items whose style assets are still pending stay non-interactive, and a trailing
 * loading item is kept while the container reports pending styles. Subclasses apply a selected
 * style through mGeometryInstanceList, whose indices match the variation's geometry array.
 */
using System;
using UnityEngine;

public class UiAVStyleMenu : UiAVMenu
{
	public string _TutTableName = "";
	
	// Array of geometry parts (head, body, upper body, lower body, hair, etc.)
	protected AvPart.StyleContainer mStyleContainer = null;
	/// <summary>
	/// Holds one entry per geometry of the current variation, with null where no instance was found
	/// on the avatar.
	/// </summary>
	protected Transform[] mGeometryInstanceList = null;
	
	public UiAVStyleMenu()
	{
	}
	
	// Every variation has styles. We need to restore this method. We can't store it locally as it could change on each selection of the variation, replace
	// geometry, etc.
	// Same goes for any other variation data.
	public virtual AvPart.StyleContainer InitializeStyles(UiAVPartMenu inPartMenu)
	{
		return null;
	}

	// Set up geometry list as we need to restore this if we reselect a variation from the variation menu
	public virtual bool InitializeGeometryInstanceList(UiAVPartMenu inPartMenu)
	{
		// Cleared first so that a failed lookup never leaves behind the previous variation's
		// transforms.
		mGeometryInstanceList = null;

		AvPart.Variation part = inPartMenu.GetCurrentVariation();
		if (part != null && AvAvatarCreator.mInstance != null)
		{
			AvPart.Variation variation = inPartMenu.GetCurrentVariation();

			AvPart.Geometry[] partGeo = variation.pGeometry;
			if (partGeo != null)
			{
				mGeometryInstanceList = new Transform[partGeo.Length];
				
				for (int i = 0; i < partGeo.Length; i++)
				{
                    AvPart.Geometry geo = partGeo[i];
					
					string parentBone = (geo._ParentBone == "") ? geo._InstanceName : geo._ParentBone + "/" + geo._InstanceName;                  
                    Transform instancedGeo = AvAvatarCreator.mInstance.transform.Find(parentBone);
                    if (instancedGeo != null)
                    {
                        mGeometryInstanceList[i] = instancedGeo;
                    }
                    else
                    {
                        mGeometryInstanceList[i] = null;
                    }
				}
			}
		}

		// Returns false when there is no variation, no avatar, or a null or empty geometry array;
		// OnSelect then only logs an error.
		if (mGeometryInstanceList != null && mGeometryInstanceList.Length > 0)
		{
			return true;
		}
		
		return false;
	}

    public UiItem AddNewLoadingItem()
    {
        UiItem uiItem = null;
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

        uiItem.SetScaleInPixels(_IconSize.x, _IconSize.y);
        AddItem(uiItem);
        // Loading items never react to clicks; OnAddStyleItem may later turn one into a real style
        // item.
        uiItem.SetInteractive(false);
        return uiItem;
    }
    
	public void AddStyleMenuItem(AvPart.Style inStyle)
	{
        // In Aurora, don't show locked items.
        if (!AvPartAssets.mUseDB && inStyle.pLocked)
        {
            return;
        }

        if (inStyle._Name != null)
        {
            if (!inStyle._Name.Equals(""))
            {
                // Is this the first item that has not been loaded yet?
                // Should we add a new little "loading..." icon to the list?
                bool bShowLoadingIcon = true;
                // When the menu is empty or its last item holds style data, the style gets a new
                // item. When the last item has no user data, it is a loading placeholder that the
                // style takes over, and a fresh placeholder is appended only while the container
                // still has pending styles.
                UiItem lastItem = base.FindLastItem();
                if (lastItem != null)
                {
                    if ( ((UiItemUserData)lastItem.GetUserData()) == null )
                    {
                        if (mStyleContainer == null)
                        {
                            bShowLoadingIcon = false;
                        }
                        else if (mStyleContainer.pHasPendingStyles == false)
                        {
                            bShowLoadingIcon = false;
                        }
                    }
                    else
                    {
                        lastItem = null;
                    }
                }

                if( bShowLoadingIcon )
                {
                    UiItem loadingIconItem = AddNewLoadingItem();
                    
                    if (lastItem == null)
                    {
                        lastItem = loadingIconItem;
                    }
                }

                OnAddStyleItem(lastItem, inStyle);
            }
            else
            {
                Debug.Log("ERROR: STYLE DATA HAS NO NAME!");
            }
        }
        else
        {
            Debug.Log("ERROR: STYLE NAME IS NULL!");
        }
    }

	public virtual void OnAddStyleItem(UiItem inItem, AvPart.Style inStyle)
    {
        UiAVStyleItem uiStyleItem = new UiAVStyleItem(inStyle);
        inItem.SetUserData(uiStyleItem);
        inItem.SetCenterReg(true);

        // Pending items stay disabled and set mAssetsPending. The icon, tooltip and lock badge are
        // added only when the style's assets are ready in this call.
        if (uiStyleItem.pAssetsPending)
        {
            mAssetsPending = true;
            inItem.SetInteractive(false);
        }
        else
        {
            inItem.SetTexture(inStyle.pIcon);
            inItem.ClearChildItems();
            inItem.SetInteractive(true);

			if( UiAVCreator._IDSkinStatic != null )
			{
				inItem.SetToolTip( inStyle.pStyleItem.ItemId.ToString( ), UiAVCreator._IDSkinStatic, 30, -50);
			}

			Debug.LogError("Added" + inStyle.pStyleItem.ItemId.ToString());

            // Locked styles get a 20 by 20 lock icon as a child item but stay clickable, so that
            // ProcessSelected can give locked feedback.
            if (IsLocked(uiStyleItem))
            {
                UiItem li = new UiItem(mMainUI._LockTexture, 20f, 20f, 0);
                li.SetCenterReg(true);
                li.SetInteractive(false);
                inItem.AddChildItem(li);
                inItem.SetInteractive(true);
            }
        }
    }

	public void OnPartEvent(AvPart.EventType inType, string inName, object inData)
    {
        switch (inType)
        {
        case AvPart.EventType.epeAddVariation:
            Debug.Log("STYLE MENU VARIATION UPDATE EVENT: " + inName);
            break;
        case AvPart.EventType.epeStyleAdded:
            AddStyleMenuItem((AvPart.Style)inData);
            break;
        }
    }

	public void OnSelect(UiAVPartMenu inPartMenu)
	{
		if( InitializeGeometryInstanceList(inPartMenu) )
		{
            mStyleContainer = InitializeStyles(inPartMenu);
			if( mStyleContainer != null )
			{
				// This runs only when InitializeStyles returns a container; a subclass that
				// returns null on later calls keeps its existing items.
				ClearItems();	// Only add styles once
				mStyleContainer.mEventDelegate.Add(OnPartEvent);	

				if( mStyleContainer._Styles != null )
				{
					foreach( AvPart.Style style in mStyleContainer._Styles )
					{
						AddStyleMenuItem(style);
					}
				}

                // SetupStyles comes after the existing styles are added. If styles are still
                // pending, a loading item is appended so incoming styles can take it over.
                mStyleContainer.SetupStyles();
                if (mStyleContainer.pHasPendingStyles)
                {
                    UiItem loadingIconItem = AddNewLoadingItem();
                }
			}
			else
			{
				Debug.Log("WARNING: NO STYLE DATA FOR MENU OR STYLE WAS PREVIOUSLY INITIALIZED!");
			}
		}
		else
		{
			Debug.Log("ERROR: NO PART DATA FOR MENU!");
		}
	}
}
