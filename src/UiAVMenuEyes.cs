using UnityEngine;

/// <summary>
/// Style menu for the shared "Eyes" styles: a style's first texture is the open eyes on the head's
/// eye layer (_MainTex2), its second the closed eyes that the head blinks with.
/// </summary>
public class UiAVMenuEyes : UiAVStyleMenu
{
	bool mInitialized = false;

	/// <summary>
	/// The shared styles are handed out once; later calls keep the items there are.
	/// </summary>
	public override AvPart.StyleContainer InitializeStyles(UiAVPartMenu inPartMenu)
	{
		if (!mInitialized)
		{
			AvPart.SharedStyle sharedStyle = AvPartAssets.GetSharedStyle("Eyes");
			if (sharedStyle != null)
			{
				mInitialized = true;
				return sharedStyle;
			}
		}
		return null;
	}

	/// <summary>
	/// The eyes go on the avatar's "Head".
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
		Transform head = mGeometryInstanceList[0];
		Renderer r = AvPart.Geometry.FindRenderer(head);
		if (r != null && textures.Length > 0)
		{
			r.material.SetTexture("_MainTex2", textures[0]);
		}
		AvAvatarBlink blink = (AvAvatarBlink)head.GetComponent(typeof(AvAvatarBlink));
		if (blink != null && textures.Length > 1)
		{
			blink._EyesOpen = textures[0];
			blink._EyesClosed = textures[1];
		}
		styleItem.mStyle.SaveStyleToAvatar("Eyes");
	}
}
