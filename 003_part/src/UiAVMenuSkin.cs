/*
 * Skin style menu: on its first successful initialization it hands the shared "Skin" style
 * container to the base style menu. On selection it pushes the chosen skin texture to the global
 * multi-layer shader slot, the avatar's default skin and the saved avatar data. The texture is the
 * style's first texture when the style has a record, and its preset at index 4 when it does not.
 */
using UnityEngine;

public class UiAVMenuSkin : UiAVStyleMenu
{
    /// <summary>
    /// Set once the shared skin style is found. After that, InitializeStyles returns null, so the
    /// base OnSelect logs its warning and neither rebuilds nor re-subscribes the items.
    /// </summary>
    bool mInitialized = false;

	public UiAVMenuSkin()
	{
	}
	
	public override AvPart.StyleContainer InitializeStyles(UiAVPartMenu inPartMenu)
	{
        if( !mInitialized )
        {
            AvPart.SharedStyle sharedStyle = AvPartAssets.GetSharedStyle("Skin");
            if (sharedStyle != null)
            {
		        mInitialized = true;
                return sharedStyle;
            }
        }
		
        return null;
	}
	
	/// <summary>
	/// Skips the base geometry lookup and reports success, so the base OnSelect always goes on to
	/// InitializeStyles, even when the avatar has no skin geometry instance.
	/// </summary>
	public override bool InitializeGeometryInstanceList(UiAVPartMenu inPartMenu)
	{
		return true;
	}
	
	public override void ProcessSelected(UiItem item, int idx)
    {
 		base.ProcessSelected(item, idx);
 		
	    UiAVCreator uiAVCreator = mParentInterface as UiAVCreator;
 
	    UiIAVItem uiIAVItem = item.GetUserData() as UiIAVItem;
	    // A locked item only gives feedback; none of the texture updates below run.
	    if (IsLocked(uiIAVItem))
		{
			uiAVCreator.ProcessLockedFeedback();
			return;
		}
		
		// Old system
        UiAVStyleItem uiAVMenuItem = item.GetUserData() as UiAVStyleItem;
		AvPart.Style style = uiAVMenuItem.mStyle as AvPart.Style;
     
        // tex stays null when neither source has a texture. The global shader texture is then left
        // as it was, but the default skin below is still set to null.
        Texture tex = null;
        if (style.pStyleRecord != null)
        {
            if (style.pTextures.Length > 0)
            {
				tex = style.pTextures[0];
            }
        }
        else
        {
            // Legacy
			if (style.pPresets.Length > 4)
			{
				// Index 4 is read only when there are at least five presets.
				tex = style.pPresets[4];
			}
        }

        if (tex != null)
        {
            Shader.SetGlobalTexture("_MultiLayerGlobal", tex);
        }

		// Update default skin in avatar properties
		// This is used when eyes fade back on after restore from a closet
        if (AvAvatarCreator.mInstance != null)
        {
            AvAvatarProperties properties = (AvAvatarProperties)AvAvatarCreator.mInstance.GetComponent(typeof(AvAvatarProperties));
            if (properties != null)
            {
                properties._DefaultSkin = tex;
            }

            // Update Variation Data
            if (style.pStyleRecord != null)
            {
                string skinTex = "";
				int fieldTex = style.pStyleRecord.pTable.GetFieldIndex("tfTexture");
				// Only the first tfTexture element is saved, as texture slot 0 of the Skin part;
				// an empty array leaves the saved skin unchanged.
				if( 0 < style.pStyleRecord.GetArraySize(fieldTex) )
				{
					skinTex = style.pStyleRecord.GetArrayElementValue<string>(fieldTex, 0);
	                AvatarData.SetStyleTexture("Skin", skinTex, 0);
				}
            }
            else
            {
                // Without a style record, the name comes from the style item itself with its path
                // stripped.
                AvatarData.SetStyleTexture("Skin", style.pStyleItem.GetTextureNameNoPath("Skin"), 0);
            }
        }        
    }
}
