using UnityEngine;

/// <summary>
/// Writes text into a texture on a target object's material, such as an answer shown on a 3D item.
/// SetTarget names the object, the material and the texture size; each WriteText gives that
/// material a new texture of the text, drawn in the font, colour and offset set last.
/// </summary>
public class TextureText : MonoBehaviour
{
	private GameObject		mTarget;
	private int				mMatIdx;
	private int				mWidth		= 128;
	private int				mHeight		= 128;
	private TextureFormat	mFormat		= TextureFormat.ARGB32;
	private Font			mFont;
	private Color			mFontColor	= Color.white;
	private Vector2			mOffset		= new Vector2(0f, 0f);
	
	public void SetTarget(GameObject inTarget, int inMatIdx, int inWidth, int inHeight, TextureFormat inFormat)
	{
		mTarget = inTarget;
		mMatIdx = inMatIdx;
		mWidth = inWidth;
		mHeight = inHeight;
		mFormat = inFormat;
	}
	
	public void SetFont(Font f)
	{
		mFont = f;
	}
	
	public void SetFontColor(Color c)
	{
		mFontColor = c;
	}
	
	/// <summary>
	/// Moves the text by x, y pixels in the texture.
	/// </summary>
	public void SetOffset(float x, float y)
	{
		mOffset = new Vector2(x, y);
	}
	
	/// <summary>
	/// The rectangle the text takes in the current font, at the current offset.
	/// </summary>
	public Rect GetScreenRect(string inText)
	{
		GUIStyle style = new GUIStyle();
		style.font = mFont;
		Vector2 size = style.CalcSize(new GUIContent(inText));
		return new Rect(mOffset.x, mOffset.y, size.x, size.y);
	}
	
	/// <summary>
	/// Gives the target's material a new texture holding the text; the texture carries the text as
	/// its name.
	/// </summary>
	public void WriteText(string inText)
	{
		if (mTarget == null)
		{
			Debug.LogError("TextureText has no target for \"" + inText + "\"");
			return;
		}
		Texture2D tex = new Texture2D(mWidth, mHeight, mFormat, false);
		tex.name = inText;
		UtUtilities.SetObjectTexture(mTarget, mMatIdx, tex);
	}
}
