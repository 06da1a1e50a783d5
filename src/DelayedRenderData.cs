using UnityEngine;

/// <summary>
/// One text that GrTextDelayRenderer renders into a texture before its camera draws: the camera
/// renders the GUIText (and the background, if any) with this text, font, colour and alignment
/// into the texture.
/// </summary>
public class DelayedRenderData
{
	public Camera			mCam;
	public GUIText			mGuitext;
	public RenderTexture	mInTexture;
	public GUITexture		mBkgTexture;
	public string			mText;
	public TextAlignment	mTextAlignment;
	public Color			mColor;
	public Font				mFont;

	public void DoRender()
	{
		mGuitext.text = mText;
		mGuitext.alignment = mTextAlignment;
		mGuitext.font = mFont;
		mGuitext.material.color = mColor;
		mGuitext.enabled = true;
		if (mBkgTexture != null)
			mBkgTexture.enabled = true;

		mCam.targetTexture = mInTexture;
		mCam.Render();
		mCam.targetTexture = null;

		mGuitext.enabled = false;
		if (mBkgTexture != null)
			mBkgTexture.enabled = false;
	}
}
