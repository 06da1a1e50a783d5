using System;
using UnityEngine;

/// <summary>
/// A text item: the text is drawn in the label style of its skin, in the rectangle given at the
/// position.
/// </summary>
[Serializable]
public class UiText : UiItem
{
	public GUISkin _Skin;

	/// <summary>An empty text (the level reader fills it).</summary>
	public UiText()
	{
	}

	/// <summary>A text at the position, in the rectangle (offset from the position, and size).</summary>
	public UiText(GUISkin iskin, string inText, float px, float py, Rect inRect, int priority)
	{
		_Skin = iskin;
		_Text = inText;
		_Rect = new Rect(px + inRect.x, py + inRect.y, inRect.width, inRect.height);
		_Priority = priority;
	}

	public GUISkin GetSkin() { return _Skin; }

	protected override GUIStyle GetStyle() { return _Skin != null ? _Skin.label : base.GetStyle(); }
}
