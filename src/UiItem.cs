using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// One thing on a screen: a texture and/or a text in a rectangle, with child items placed relative to
/// its position. A UiInterface or a UiMenu holds it; the level file fills the _ fields. The position is
/// relative to the parent item's position, else to the interface (or the menu's cell). Priority is a
/// depth: lower is drawn in front and takes the pointer first. Hidden or disabled items, with their
/// children, take no pointer; a non-interactive one lets it through to what lies under it.
/// </summary>
[Serializable]
public class UiItem
{
	public string _Name = "";
	public Texture _Texture;
	public string _Text = "";
	/// <summary>Position (x, y) and size; a zero size takes the texture's.</summary>
	public Rect _Rect;
	public Vector2 _Scale = new Vector2(1f, 1f);
	/// <summary>Whether the position is the centre of the item rather than its top left corner.</summary>
	public bool _CenterReg;
	public bool _Visible = true;
	public bool _Disabled;
	public bool _Interactive = true;
	public int _Priority;
	public List<UiItem> _ChildItems = new List<UiItem>();

	protected UiItemState mState = UiItemState.NORMAL;
	private UiItem mParentItem;
	private UiInterface mInterface;
	private UiMenu mMenu;
	private UiItemUserData mUserData;
	private Color mBlendColor = Color.white;
	private Color mBlendFrom;
	private Color mBlendTo;
	private float mBlendStart;
	private float mBlendTime = -1f;
	private string mToolTip = "";
	private GUISkin mToolTipSkin;
	private Vector2 mToolTipOffset;
	private AudioClip mToolTipClip;
	private string mToolTipPool = "VO_Pool";
	private int mToolTipPriority;

	/// <summary>An empty item (the level reader fills it).</summary>
	public UiItem()
	{
	}

	/// <summary>An item showing the texture at its own size.</summary>
	public UiItem(Texture inTexture, float inX, float inY, int inPriority)
	{
		_Texture = inTexture;
		_Rect = new Rect(inX, inY, 0f, 0f);
		_Priority = inPriority;
	}

	public string GetName() { return _Name; }
	public void SetName(string inName) { _Name = inName; }
	public string GetText() { return _Text; }
	public void SetText(string inText) { _Text = inText; }
	public Texture GetTexture() { return _Texture; }
	public void SetTexture(Texture inTexture) { _Texture = inTexture; }
	public Vector2 GetPosition() { return new Vector2(_Rect.x, _Rect.y); }
	public void SetPosition(float inX, float inY) { _Rect.x = inX; _Rect.y = inY; }
	public void SetScale(float inX, float inY) { _Scale = new Vector2(inX, inY); }
	public void SetCenterReg(bool inCenter) { _CenterReg = inCenter; }
	public bool IsVisible() { return _Visible; }
	public void SetVisibility(bool inVisible) { _Visible = inVisible; }
	public void SetInteractive(bool inInteractive) { _Interactive = inInteractive; }
	public void SetPriority(int inPriority) { _Priority = inPriority; }
	public void SetState(UiItemState inState) { mState = inState; }
	public UiItemUserData GetUserData() { return mUserData; }
	public void SetUserData(UiItemUserData inData) { mUserData = inData; }
	public UiItem GetParentItem() { return mParentItem; }
	public int GetNumChildren() { return _ChildItems.Count; }
	public Color GetBlendColor() { return mBlendColor; }

	/// <summary>Shows the item at that size in pixels, whatever its texture's size.</summary>
	public void SetScaleInPixels(float inWidth, float inHeight)
	{
		_Rect.width = inWidth;
		_Rect.height = inHeight;
		_Scale = new Vector2(1f, 1f);
	}

	/// <summary>A disabled item is shown in its disabled state and takes no pointer.</summary>
	public void SetDisabled(bool inDisabled)
	{
		_Disabled = inDisabled;
		mState = inDisabled ? UiItemState.DISABLED : UiItemState.NORMAL;
	}

	public void Enable() { SetDisabled(false); }
	public void Disable() { SetDisabled(true); }

	public void AddChildItem(UiItem inItem)
	{
		_ChildItems.Add(inItem);
		inItem.Attach(null, null, this);
	}

	public void ClearChildItems() { _ChildItems.Clear(); }

	/// <summary>The child (or a child's child) of that name, or null.</summary>
	public UiItem FindChildItem(string inName) { return Find(_ChildItems, inName); }

	/// <summary>The child at that index, or null.</summary>
	public UiItem FindChildItemAt(int inIndex)
	{
		return inIndex >= 0 && inIndex < _ChildItems.Count ? _ChildItems[inIndex] : null;
	}

	/// <summary>Stops any blend and tints the item with the colour.</summary>
	public void SetBlendColor(Color inColor)
	{
		mBlendTime = -1f;
		mBlendColor = inColor;
	}

	/// <summary>Blends the tint from one colour to another over that time; the owner's EndColorBlendTo is called at the end.</summary>
	public void ColorBlendTo(Color inFrom, Color inTo, float inTime)
	{
		mBlendFrom = inFrom;
		mBlendTo = inTo;
		mBlendColor = inFrom;
		mBlendStart = Time.time;
		mBlendTime = Mathf.Max(0f, inTime);
	}

	/// <summary>Text shown in the skin beside the item (offset from its top left corner) while the pointer is over it.</summary>
	public void SetToolTip(string inText, GUISkin inSkin, int inOffsetX, int inOffsetY)
	{
		mToolTip = inText;
		mToolTipSkin = inSkin;
		mToolTipOffset = new Vector2(inOffsetX, inOffsetY);
	}

	/// <summary>A tooltip with a voice played in the VO pool when the pointer comes over the item.</summary>
	public void SetToolTip(string inText, GUISkin inSkin, int inOffsetX, int inOffsetY, AudioClip inVO)
	{
		SetToolTip(inText, inSkin, inOffsetX, inOffsetY);
		SetToolTipSound(inVO, "VO_Pool", 0);
	}

	/// <summary>A sound played in that pool and priority when the pointer comes over the item.</summary>
	public void SetToolTipSound(AudioClip inClip, string inPool, int inPriority)
	{
		mToolTipClip = inClip;
		mToolTipPool = inPool;
		mToolTipPriority = inPriority;
	}

	/// <summary>Where the item is drawn on the screen, after its parents' positions, its scale and centring.</summary>
	public Rect GetRenderRectOnScreen()
	{
		Vector2 p = GetScreenPosition();
		float w = (_Rect.width > 0f ? _Rect.width : (_Texture != null ? _Texture.width : 0f)) * _Scale.x;
		float h = (_Rect.height > 0f ? _Rect.height : (_Texture != null ? _Texture.height : 0f)) * _Scale.y;
		if (_CenterReg)
		{
			p.x -= w * 0.5f;
			p.y -= h * 0.5f;
		}
		return new Rect(p.x, p.y, w, h);
	}

	/// <summary>Moves the item on in time (its tint blend, and its children); the screen calls it every frame.</summary>
	public virtual void Update()
	{
		if (mBlendTime >= 0f)
		{
			float t = mBlendTime > 0f ? (Time.time - mBlendStart) / mBlendTime : 1f;
			mBlendColor = Color.Lerp(mBlendFrom, mBlendTo, t);
			if (t >= 1f)
			{
				mBlendTime = -1f;
				UiInterface owner = GetInterface();
				if (owner != null)
					owner.EndColorBlendTo(this);
			}
		}
		foreach (UiItem child in _ChildItems.ToArray())
			child.Update();
	}

	/// <summary>Sets who holds the item: an interface, a menu or a parent item; the children follow.</summary>
	internal void Attach(UiInterface inInterface, UiMenu inMenu, UiItem inParent)
	{
		mInterface = inInterface;
		mMenu = inMenu;
		mParentItem = inParent;
		foreach (UiItem child in _ChildItems)
			child.Attach(null, null, this);
	}

	/// <summary>The screen the item is on.</summary>
	internal UiInterface GetInterface()
	{
		if (mParentItem != null)
			return mParentItem.GetInterface();
		return mMenu != null ? mMenu.mParentInterface : mInterface;
	}

	/// <summary>The menu that lists the item, for an item at the top of a menu's list.</summary>
	internal UiMenu GetMenu() { return mMenu; }

	/// <summary>A copy of the item and its children, held by nothing yet.</summary>
	internal UiItem Duplicate()
	{
		UiItem copy = (UiItem)MemberwiseClone();
		copy._ChildItems = _ChildItems.Select(c => c.Duplicate()).ToList();
		copy.Attach(null, null, null);
		return copy;
	}

	private Vector2 GetScreenPosition()
	{
		Vector2 origin;
		if (mParentItem != null)
			origin = mParentItem.GetScreenPosition();
		else if (mMenu != null)
			origin = mMenu.GetItemOrigin(this);
		else
			origin = mInterface != null ? mInterface._Pos : new Vector2(0f, 0f);
		return origin + new Vector2(_Rect.x, _Rect.y);
	}

	/// <summary>Draws the item, then its visible children.</summary>
	internal void Draw()
	{
		Color color = GUI.color;
		GUI.color = mBlendColor;
		DrawContent(GetRenderRectOnScreen());
		GUI.color = color;
		foreach (UiItem child in InDrawOrder(_ChildItems))
			if (child._Visible)
				child.Draw();
	}

	/// <summary>The texture, then the text in the item's style.</summary>
	protected virtual void DrawContent(Rect inRect)
	{
		if (_Texture != null)
			GUI.DrawTexture(inRect, _Texture);
		if (!string.IsNullOrEmpty(_Text))
			GUI.Label(inRect, _Text, GetStyle());
	}

	/// <summary>The style the text is drawn in.</summary>
	protected virtual GUIStyle GetStyle() { return GUI.skin.label; }

	/// <summary>The pointer came over the item: it is highlighted and its tooltip sound plays.</summary>
	internal void HoverEnter()
	{
		if (mState == UiItemState.NORMAL)
			mState = UiItemState.HIGHLIGHT;
		if (mToolTipClip != null)
			SnChannel.Play(mToolTipClip, mToolTipPool, mToolTipPriority, false);
	}

	/// <summary>The pointer left the item.</summary>
	internal void HoverExit()
	{
		if (mState == UiItemState.HIGHLIGHT || mState == UiItemState.CLICKED)
			mState = UiItemState.NORMAL;
	}

	/// <summary>Draws the tooltip text, if any, beside the item.</summary>
	internal void DrawToolTip()
	{
		if (string.IsNullOrEmpty(mToolTip))
			return;
		GUIStyle style = mToolTipSkin != null ? mToolTipSkin.label : GUI.skin.label;
		Rect r = GetRenderRectOnScreen();
		Vector2 size = style.CalcSize(new GUIContent(mToolTip));
		GUI.Label(new Rect(r.x + mToolTipOffset.x, r.y + mToolTipOffset.y, size.x, size.y), mToolTip, style);
	}

	/// <summary>The front-most item here (or among the children) that takes the pointer at that screen point.</summary>
	internal UiItem ItemAt(Vector2 inPoint)
	{
		if (!_Visible || _Disabled)
			return null;
		UiItem found = ItemAt(_ChildItems, inPoint);
		if (found != null)
			return found;
		return _Interactive && GetRenderRectOnScreen().Contains(inPoint) ? this : null;
	}

	/// <summary>The front-most item of the list that takes the pointer at that screen point.</summary>
	internal static UiItem ItemAt(IEnumerable<UiItem> inItems, Vector2 inPoint)
	{
		foreach (UiItem item in InDrawOrder(inItems).Reverse())
		{
			UiItem found = item.ItemAt(inPoint);
			if (found != null)
				return found;
		}
		return null;
	}

	/// <summary>The items back to front: higher priority first, in list order among equals.</summary>
	internal static IEnumerable<UiItem> InDrawOrder(IEnumerable<UiItem> inItems)
	{
		return inItems.OrderByDescending(i => i._Priority);
	}

	/// <summary>The item of that name in the list or among their children (depth first).</summary>
	internal static UiItem Find(IEnumerable<UiItem> inItems, string inName)
	{
		foreach (UiItem item in inItems)
		{
			if (item._Name == inName)
				return item;
			UiItem found = Find(item._ChildItems, inName);
			if (found != null)
				return found;
		}
		return null;
	}
}
