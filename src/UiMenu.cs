using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// A scrolling list of items inside a screen, its parent interface (at Start, the first UiInterface on
/// the same object, unless Initialize was given one). Items sit in cells of _ItemSize, _Columns to a
/// row, from the top left of _Rect (in the parent's coordinates); a page is the rows that _Rect shows,
/// and only the page in view is drawn and takes the pointer. The parent handles the pointer over the
/// items: a click calls ProcessSelected; the parent's items named _ScrollBackItem and _ScrollForwardItem
/// scroll the list a page while it is the parent's menu. Templates for the items are hidden items of the
/// parent (DuplicateItem).
/// </summary>
public class UiMenu : MonoBehaviour
{
	public bool _Visible = true;
	public Rect _Rect;
	public Vector2 _ItemSize;
	public int _Columns = 1;
	public string _ScrollBackItem = "";
	public string _ScrollForwardItem = "";

	[NonSerialized]
	public List<UiItem> mItems = new List<UiItem>();
	[NonSerialized]
	public UiInterface mParentInterface;
	/// <summary>How far the list is scrolled, in pixels.</summary>
	[NonSerialized]
	public Vector2 mScrollPos;
	[NonSerialized]
	public UiItem mSelectedItem;

	private bool mDisabled;
	private bool mInteractive = true;

	/// <summary>Initializes the menu in its screen, if that is not done yet.</summary>
	public virtual void Start()
	{
		if (mParentInterface == null)
			Initialize((UiInterface)GetComponent(typeof(UiInterface)));
	}

	/// <summary>Puts the menu in its screen and makes it the screen's menu.</summary>
	public virtual void Initialize(UiInterface parentInt)
	{
		mParentInterface = parentInt;
		parentInt.SelectMenu(this);
	}

	private void Update()
	{
		MenuUpdate();
	}

	private void OnGUI()
	{
		MenuOnGUI();
	}

	/// <summary>Moves the items on in time.</summary>
	public virtual void MenuUpdate()
	{
		foreach (UiItem item in mItems.ToArray())
			item.Update();
	}

	/// <summary>Draws the page in view, at the screen's depth, while the menu and its screen are shown.</summary>
	public virtual void MenuOnGUI()
	{
		if (!_Visible || mParentInterface == null || !mParentInterface._Visible || !mParentInterface.enabled)
			return;
		GUI.depth = mParentInterface._Priority;
		foreach (UiItem item in UiItem.InDrawOrder(GetPageItems()))
			if (item._Visible)
				item.Draw();
	}

	/// <summary>The item was clicked: it becomes the selected item.</summary>
	public virtual void ProcessSelected(UiItem item, int idx) { mSelectedItem = item; }

	/// <summary>The list is scrolled by the player: a page back (dir &gt; 0) or forward (dir &lt; 0).</summary>
	public virtual void OnScrolled(float dir) { Scroll(dir); }

	/// <summary>Scrolls by that many pages: back to the start for more than 0, on for less; it stops at the first and last pages.</summary>
	public void Scroll(float page)
	{
		int perPage = GetNumItemsPerPage();
		float pageHeight = perPage / Mathf.Max(1, _Columns) * _ItemSize.y;
		int lastPage = Mathf.Max(0, (mItems.Count - 1) / perPage);
		mScrollPos.y = Mathf.Clamp(mScrollPos.y - page * pageHeight, 0f, lastPage * pageHeight);
	}

	public virtual void SetVisibility(bool t) { _Visible = t; }
	/// <summary>A disabled menu takes no pointer.</summary>
	public void SetDisabled(bool t) { mDisabled = t; }
	public void SetInteractive(bool t) { mInteractive = t; }

	public UiItem AddItem(UiItem item)
	{
		mItems.Add(item);
		item.Attach(null, this, null);
		return item;
	}

	public UiButton AddButton(Texture tex, int x, int y, int priority) { return (UiButton)AddItem(new UiButton(tex, x, y, priority)); }

	/// <summary>A copy of the parent screen's item of that name (a template for the list).</summary>
	public UiItem DuplicateItem(string name) { return mParentInterface.DuplicateItem(name); }

	/// <summary>Empties the list, back at its top with nothing selected.</summary>
	public virtual void ClearItems()
	{
		mItems.Clear();
		mScrollPos = new Vector2(0f, 0f);
		mSelectedItem = null;
	}

	public UiItem FindItemAt(int idx) { return idx >= 0 && idx < mItems.Count ? mItems[idx] : null; }
	public int GetNumItems() { return mItems.Count; }
	public UiItem GetSelectedItem() { return mSelectedItem; }
	public void SetSelectedItem(UiItem item) { mSelectedItem = item; }

	/// <summary>The number of items a page shows: the rows that fit in _Rect times the columns.</summary>
	public int GetNumItemsPerPage()
	{
		int rows = _ItemSize.y > 0f ? (int)(_Rect.height / _ItemSize.y) : 1;
		return Mathf.Max(1, _Columns) * Mathf.Max(1, rows);
	}

	/// <summary>The index of the first item in view.</summary>
	public int GetTopItemIdx() { return _ItemSize.y > 0f ? (int)(mScrollPos.y / _ItemSize.y) * Mathf.Max(1, _Columns) : 0; }

	public int GetCurPageNo() { return GetTopItemIdx() / GetNumItemsPerPage(); }

	/// <summary>Where the item's cell starts on the screen.</summary>
	internal Vector2 GetItemOrigin(UiItem inItem)
	{
		int idx = mItems.IndexOf(inItem);
		int columns = Mathf.Max(1, _Columns);
		Vector2 origin = mParentInterface != null ? mParentInterface._Pos : new Vector2(0f, 0f);
		return origin + new Vector2(_Rect.x + idx % columns * _ItemSize.x, _Rect.y + idx / columns * _ItemSize.y - mScrollPos.y);
	}

	/// <summary>The front-most item of the page in view at the point, while the menu takes the pointer.</summary>
	internal UiItem ItemAt(Vector2 inPoint)
	{
		if (!enabled || !_Visible || mDisabled || !mInteractive)
			return null;
		return UiItem.ItemAt(GetPageItems(), inPoint);
	}

	private IEnumerable<UiItem> GetPageItems() { return mItems.Skip(GetTopItemIdx()).Take(GetNumItemsPerPage()); }
}
