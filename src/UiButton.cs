using System;
using UnityEngine;

/// <summary>
/// A button item: with no texture of its own it shows its skin's button background for its state
/// (normal, highlighted under the pointer, pressed). It can flash (highlighted and normal in turn) to
/// draw the eye.
/// </summary>
[Serializable]
public class UiButton : UiItem
{
	public GUISkin _Skin;

	private float mFlashInterval = -1f;
	private float mFlashStart;
	private int mFlashCount;
	private bool mFlashEndOn;

	/// <summary>An empty button (the level reader fills it).</summary>
	public UiButton()
	{
	}

	/// <summary>A button showing the texture at its own size.</summary>
	public UiButton(Texture tex, float px, float py, int priority) : base(tex, px, py, priority)
	{
	}

	public void SetSkin(GUISkin skin) { _Skin = skin; }

	/// <summary>Flashes every interval, that many times (0: until StopFlashing); at the end it stays highlighted if inEndOn.</summary>
	public void StartFlashing(float inInterval, int inCount, bool inEndOn)
	{
		mFlashInterval = Mathf.Max(0.01f, inInterval);
		mFlashStart = Time.time;
		mFlashCount = inCount;
		mFlashEndOn = inEndOn;
	}

	public bool IsFlashing() { return mFlashInterval > 0f; }

	public void StopFlashing()
	{
		mFlashInterval = -1f;
		mState = _Disabled ? UiItemState.DISABLED : UiItemState.NORMAL;
	}

	public override void Update()
	{
		if (IsFlashing())
		{
			int step = (int)((Time.time - mFlashStart) / mFlashInterval);
			if (mFlashCount > 0 && step >= mFlashCount * 2)
			{
				StopFlashing();
				if (mFlashEndOn)
					mState = UiItemState.HIGHLIGHT;
			}
			else
				mState = step % 2 == 0 ? UiItemState.HIGHLIGHT : UiItemState.NORMAL;
		}
		base.Update();
	}

	protected override void DrawContent(Rect inRect)
	{
		if (_Texture == null && _Skin != null)
		{
			GUIStyleState look = mState == UiItemState.HIGHLIGHT ? _Skin.button.hover
				: mState == UiItemState.CLICKED ? _Skin.button.active : _Skin.button.normal;
			if (look.background != null)
				GUI.DrawTexture(inRect, look.background);
		}
		base.DrawContent(inRect);
	}

	protected override GUIStyle GetStyle() { return _Skin != null ? _Skin.button : base.GetStyle(); }
}
