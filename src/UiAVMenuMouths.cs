using UnityEngine;

/// <summary>
/// Style menu for the shared "Mouth" styles: a style's second texture is the mouth on the head's
/// mouth layer (_MainTex3), as the style presets (mouth slots 0 and 1) have it.
/// </summary>
public class UiAVMenuMouths : UiAVStyleMenu
{
	bool mInitialized = false;

	/// <summary>
	/// The shared styles are handed out once; later calls keep the items there are.
	/// </summary>
	public override AvPart.StyleContainer InitializeStyles(UiAVPartMenu inPartMenu)
	{
		if (!mInitialized)
		{
			AvPart.SharedStyle sharedStyle = AvPartAssets.GetSharedStyle("Mouth");
			if (sharedStyle != null)
			{
				mInitialized = true;
				return sharedStyle;
			}
		}
		return null;
	}

	/// <summary>
	/// The mouth goes on the avatar's "Head".
	/// </summary>
	public override bool InitializeGeometryInstanceList(UiAVPartMenu inPartMenu)
	{
		mGeometryInstanceList = null;
		if (AvAvatarCreator.mInstance != null)
		{
			foreach (Transform t in AvAvatarCreator.mInstance.GetComponentsInChildren(typeof(Transform)))
			{
				if (t.name == "Head")
				{
					mGeometryInstanceList = new Transform[] { t };
				}
			}
		}
		return mGeometryInstanceList != null;
	}

	public override void ProcessSelected(UiItem item, int idx)
	{
		base.ProcessSelected(item, idx);

		UiIAVItem uiIAVItem = item.GetUserData() as UiIAVItem;
		if (IsLocked(uiIAVItem))
		{
			mMainUI.ProcessLockedFeedback();
			return;
		}

		UiAVStyleItem styleItem = item.GetUserData() as UiAVStyleItem;
		if (styleItem == null || mGeometryInstanceList == null)
		{
			return;
		}
		Texture[] textures = styleItem.mStyle.pTextures;
		Renderer r = AvPart.Geometry.FindRenderer(mGeometryInstanceList[0]);
		if (r != null && textures.Length > 1)
		{
			r.material.SetTexture("_MainTex3", textures[1]);
		}
		styleItem.mStyle.SaveStyleToAvatar("Mouth");
	}
}
