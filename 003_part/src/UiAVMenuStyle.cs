/*
 * Style menu for the part menu's current variation: it offers that variation's styles and applies
 * the selected one to the avatar. On selection it sets each geometry instance's diffuse texture.
 * On the head it also applies hair offsets and the eye, mouth and skin presets, clearing the
 * selections of the sibling eye, mouth and skin menus found on the same GameObject. It then writes
 * the chosen textures, offsets and presets into the saved avatar data, either from the style
 * record's fields or through the style's own save methods. InitializeStyles must run first, since
 * it stores the part menu that ProcessSelected and OnAddStyleItem read.
 */
using UnityEngine;

public class UiAVMenuStyle : UiAVStyleMenu
{
    /// <summary>
    /// Both are set by InitializeStyles and read by OnAddStyleItem and ProcessSelected, which
    /// expect them to be set already.
    /// </summary>
    AvPart.Variation mCurrentVariation;
    UiAVPartMenu mCurrentPartMenu;

    /// <summary>
    /// Sibling menus are looked up lazily on the same GameObject. Any of them may stay null, in
    /// which case its selection is simply not cleared.
    /// </summary>
    UiAVMenuEyes mEyesMenu = null;
    UiAVMenuMouths mMouthsMenu = null;
    UiAVMenuSkin mSkinMenu = null;

	public UiAVMenuStyle()
	{
	}
	
	public override AvPart.StyleContainer InitializeStyles(UiAVPartMenu inPartMenu)
	{
        if (mEyesMenu == null)
        {
            mEyesMenu = (UiAVMenuEyes)base.gameObject.GetComponent(typeof(UiAVMenuEyes));
        }

        if (mMouthsMenu == null)
        {
            mMouthsMenu = (UiAVMenuMouths)base.gameObject.GetComponent(typeof(UiAVMenuMouths));
        }

        if (mSkinMenu == null)
        {
            mSkinMenu = (UiAVMenuSkin)base.gameObject.GetComponent(typeof(UiAVMenuSkin));
        }

		this.mCurrentPartMenu = inPartMenu;
        // The variation itself serves as the style container, so the menu's items are that
        // variation's styles; this is null when no variation is selected yet.
        mCurrentVariation = inPartMenu.GetCurrentVariation();
        if (mCurrentVariation != null)
        {
            return mCurrentVariation;
        }
		
        return null;
	}

    public override void OnAddStyleItem(UiItem inItem, AvPart.Style inStyle)
    {
        base.OnAddStyleItem(inItem, inStyle);
        // Highlights the item whose style matches, by name, the style the part menu remembers as
        // current, so the highlight survives a rebuild of the menu.
        if (mCurrentPartMenu.GetCurrentStyle() == inStyle._Name)
        {
            SetSelectedItem(inItem);
        }
    }
    
	public override void ProcessSelected(UiItem item, int idx)
    {
 		base.ProcessSelected(item, idx);
 		
	    UiAVCreator uiAVCreator = mParentInterface as UiAVCreator;
 
	    UiIAVItem uiIAVItem = item.GetUserData() as UiIAVItem;
	    if (IsLocked(uiIAVItem))
		{
			uiAVCreator.ProcessLockedFeedback();
			return;
		}
		
		UiAVStyleItem style = item.GetUserData() as UiAVStyleItem;
        if (style != null)
        {
			string inPartType = mCurrentPartMenu.GetPartType();
            AvPart.Style avStyle = style.mStyle;

			// The style is recorded on the part menu by name before any textures are applied.
			mCurrentPartMenu.SetCurrentStyle(avStyle._Name);

            int i = 0;
            int j = 0;
            if (mGeometryInstanceList != null)
            {
				// tex is declared outside the loop, so a geometry index past the end of the
				// texture array reuses the last texture found. For example, with three instances
				// and one texture, all three get texture 0. If pTextures is null, every instance
				// gets null.
				Texture tex = null;
				Texture[] texs = avStyle.pTextures;

                // Set the Diffuse texture
				for( i = 0; i < mGeometryInstanceList.Length; i++ )
				{
                    Transform t = mGeometryInstanceList[i];
                    if (t != null)
					{
                        Renderer r = AvPart.Geometry.FindRenderer(t);
                        if (r == null)
                        {
                            // A missing renderer ends the whole selection: later instances and all
                            // saving to avatar data are skipped.
                            Debug.LogError("ERROR: UNABLE TO FIND MESH RENDERER: " + t.name);
                            return;
                        }

                        if (texs != null && i < texs.Length)
                        {
                            tex = texs[i];
                        }
                        
                        foreach (Material mat in r.materials)
                        {
                            mat.SetTexture("_MainTex", tex);
                        }
                        
                        // Only a transform named exactly "Head" receives offsets and presets.
                        if (t.name == "Head")
                        {
							// Apply texture offsets						
							Vector3[] hairOffsets = avStyle.pxOffsets;
							if( hairOffsets != null )
							{
								// Offset 0 moves the _MainTex2 layer and offset 1 moves the
								// _MainTex3 layer; only x and y are used, and any further offsets
								// are ignored.
								for( j = 0; j < hairOffsets.Length; j++ )
								{
	                                int presetIdx = j;
	                                switch (presetIdx)
	                                {
	                                case 0:
	                                    {
	                                        r.material.SetTextureOffset("_MainTex2", new Vector2(hairOffsets[j].x, hairOffsets[j].y));
	                                        break;
	                                    }
	                                case 1:
	                                    {
	                                        r.material.SetTextureOffset("_MainTex3", new Vector2(hairOffsets[j].x, hairOffsets[j].y));
	                                        break;
	                                    }
	                                }
								}
							}
                            
                            // Apply presets
                            Texture[] presets = avStyle.pPresets;
                            if (presets != null)
                            {
								// Blink and eye anim swap
								AvAvatarBlink blink = (AvAvatarBlink)t.gameObject.GetComponent(typeof(AvAvatarBlink));

								// Preset slots are as follows: 0 is the open-eyes texture and also
								// the _MainTex2 layer, 1 is the closed-eyes blink texture, 2 is
								// not applied here, 3 is the mouth layer _MainTex3 and 4 is the
								// global skin texture. Indices past 4 match no case.
								for( j = 0; j < presets.Length; j++ )
								{
									int presetIdx = j;
									switch (presetIdx)
									{
									case 0:
									{
										r.material.SetTexture("_MainTex2", presets[j]);

										if (blink != null)
                                        {
											blink._EyesOpen = presets[j];
                                        }

                                        // Clear the eye menu item selection.
                                        if (mEyesMenu != null)
                                        {
                                            mEyesMenu.SetSelectedItem(null);
                                        }
										break;
									}
									case 1:
									{
										if (blink != null)
                                        {
											blink._EyesClosed = presets[j];
                                        }
										break;
									}
									case 2:
									{
										break;
									}
									case 3:
									{
										r.material.SetTexture("_MainTex3", presets[j]);
										
										// Clear the mouth menu item selection.
										if( mMouthsMenu != null )
										{
											mMouthsMenu.SetSelectedItem(null);
										}
										break;
									}
									case 4:
									{
										// This sets the same global texture and default skin that
										// the skin menu sets, so a style preset overrides the skin
										// choice and clears that menu's highlight.
										Shader.SetGlobalTexture("_MultiLayerGlobal", presets[j]);
										
										// Clear the skin menu item selection.
										if (mSkinMenu != null)
										{
											mSkinMenu.SetSelectedItem(null);
										}

										// Update default skin in avatar properties
										// This is used when eyes fade back on after restore from a closet
										if (AvAvatarCreator.mInstance != null)
										{
											AvAvatarProperties properties = (AvAvatarProperties)AvAvatarCreator.mInstance.GetComponent(typeof(AvAvatarProperties));
											if (properties != null)
											{
												properties._DefaultSkin = presets[j];
											}
										}
										break;
									}
									}
								}
                            }
                        }
					}
				}
				
				// Saving to avatar data happens after all instances are textured, and only when
				// the geometry list exists.
				if( avStyle.pStyleRecord != null )
				{
					int fieldTex = avStyle.pStyleRecord.pTable.GetFieldIndex("tfTexture");
					// A field index of -1 means the record's table lacks the field, and that kind
					// of data is then not saved.
					if( fieldTex != -1 )
					{
						for( i = 0; i < avStyle.pStyleRecord.GetArraySize(fieldTex); i++ )
						{
							string texName = avStyle.pStyleRecord.GetArrayElementValue<string>(fieldTex, i);
							// Texture element i goes to texture slot i of this part type, the same
							// index used for the geometry instances above.
							AvatarData.SetStyleTexture(inPartType, texName, i);
						}
					}

					fieldTex = avStyle.pStyleRecord.pTable.GetFieldIndex("tfOffset");
					if( fieldTex != -1 )
					{
						for( i = 0; i < avStyle.pStyleRecord.GetArraySize(fieldTex); i++ )
						{
							Vector3 offset = avStyle.pStyleRecord.GetArrayElementValue<Vector3>(fieldTex, i);
							AvatarData.SetStyleOffset(inPartType, offset, i);
						}
					}
					
					// Eye Skin Mouth Presets
					fieldTex = avStyle.pStyleRecord.pTable.GetFieldIndex("tfPreset");
					// Record presets use the same slot order as the texture presets above: slots 0
					// and 1 become the eyes' slots 0 and 1, slots 2 and 3 become the mouth's slots
					// 0 and 1, and slot 4 becomes the skin.
					if( fieldTex != -1 )
					{
						for( i = 0; i < avStyle.pStyleRecord.GetArraySize(fieldTex); i++ )
						{
							string texName = avStyle.pStyleRecord.GetArrayElementValue<string>(fieldTex, i);
							int presetIdx = i;
							switch (presetIdx)
							{
							case 0:
							{
								AvatarData.SetStyleTexture("Eyes", texName, 0);
								break;
							}
							case 1:
							{
								AvatarData.SetStyleTexture("Eyes", texName, 1);
								break;
							}
							case 2:
							{
								AvatarData.SetStyleTexture("Mouth", texName, 0);
								break;
							}
							case 3:
							{
								AvatarData.SetStyleTexture("Mouth", texName, 1);
								break;
							}
							case 4:
							{
								AvatarData.SetStyleTexture("Skin", texName, 0);
								break;
							}
							}
						}
					}
				}
				else
				{
					// Without a style record, the style saves its own textures, offsets and
					// presets.
					avStyle.SaveStyleToAvatar(inPartType);
					avStyle.SaveOffsetToAvatar(inPartType);
					avStyle.SavePresetToAvatar();
				}
            }
        }
    }
}
