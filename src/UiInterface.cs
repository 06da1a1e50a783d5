using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A screen: it holds UiItems (the level fills _Items), draws the visible ones through GUI and turns the
/// pointer into calls: ProcessHoverEnter/ProcessHoverExit, ProcessMouseDown while the button is held on
/// an item, and ProcessClicked when it comes up on the item it went down on (a click on an item of one
/// of its menus goes to that menu's ProcessSelected). Of all the screens the pointer reaches only the
/// front-most item, a click is taken once a frame (mClickProcessedFrame, MarkInputProcessed), and while
/// SetExclusive names a screen only that one takes the pointer. _Priority is the GUI depth: lower is in
/// front. Awake sets up the items and calls Initialize; the engine calls Start, Update and OnGUI by name,
/// so screens that hide them still get them.
/// </summary>
public class UiInterface : MonoBehaviour
{
	public UiItem[] _Items = new UiItem[0];
	/// <summary>Where the screen's items are placed from.</summary>
	public Vector2 _Pos;
	public bool _Visible = true;
	/// <summary>A disabled screen is drawn but its items take no pointer (its menus have their own switch).</summary>
	public bool _Disabled;
	public int _Priority;

	/// <summary>The frame whose click has been taken: whoever handles a click marks it (MarkInputProcessed).</summary>
	public static int mClickProcessedFrame = -1;

	private static UiInterface mExclusive;
	private static Texture2D mExclusiveMask;

	protected List<UiItem> mItems = new List<UiItem>();
	private bool mInteractive = true;
	private Vector2 mSize;
	private UiMenu mMenu;
	private UiItem mMouseOverItem;
	private UiItem mPressedItem;
	private UiItem mClickedItem;
	private int mClickedFrame = -1;

	/// <summary>Takes the level's items and initializes the screen.</summary>
	public virtual void Awake()
	{
		foreach (UiItem item in _Items)
			AddItem(item);
		Initialize();
	}

	/// <summary>The screens' hook at their start; the set-up is done in Awake.</summary>
	public virtual void Start()
	{
	}

	/// <summary>Forgets the pointer's state; screens add their own set-up.</summary>
	public virtual void Initialize()
	{
		mMouseOverItem = null;
		mPressedItem = null;
		mClickedItem = null;
	}

	/// <summary>Moves the items on in time and handles the pointer over them.</summary>
	public virtual void Update()
	{
		foreach (UiItem item in mItems.ToArray())
			item.Update();

		UiItem over = GetGlobalMouseOverItem();
		if (over != null && over.GetInterface() != this)
			over = null;
		if (over != mMouseOverItem)
		{
			UiItem old = mMouseOverItem;
			mMouseOverItem = over;
			if (old != null)
			{
				old.HoverExit();
				ProcessHoverExit(old);
			}
			if (over != null)
			{
				over.HoverEnter();
				ProcessHoverEnter(over);
			}
		}

		if (Input.GetMouseButtonDown(0))
		{
			mPressedItem = over;
			if (over != null)
				over.SetState(UiItemState.CLICKED);
		}
		if (over != null && over == mPressedItem)
		{
			if (Input.GetMouseButton(0))
				ProcessMouseDown(over);
			else if (Input.GetMouseButtonUp(0) && mClickProcessedFrame != Time.frameCount)
			{
				over.SetState(UiItemState.HIGHLIGHT);
				MarkInputProcessed();
				mClickedItem = over;
				mClickedFrame = Time.frameCount;
				UiMenu menu = over.GetMenu();
				if (menu != null)
					menu.ProcessSelected(over, menu.mItems.IndexOf(over));
				else
					ProcessClicked(over);
			}
		}
		if (!Input.GetMouseButton(0))
			mPressedItem = null;
	}

	/// <summary>Draws the visible items, back to front, and the tooltip of the item under the pointer; the exclusive screen draws its mask behind it.</summary>
	public virtual void OnGUI()
	{
		if (!_Visible)
			return;
		GUI.depth = _Priority;
		if (mExclusive == this && mExclusiveMask != null)
			GUI.DrawTexture(new Rect(0f, 0f, Screen.width, Screen.height), mExclusiveMask);
		foreach (UiItem item in UiItem.InDrawOrder(mItems))
			if (item._Visible && Inside(item))
				item.Draw();
		if (mMouseOverItem != null && mMouseOverItem._Visible)
			mMouseOverItem.DrawToolTip();
	}

	/// <summary>A click on an item; the base scrolls the screen's menu when the item is one of the menu's scroll items.</summary>
	public virtual void ProcessClicked(UiItem item)
	{
		if (mMenu == null)
			return;
		if (item.GetName() == mMenu._ScrollBackItem)
			mMenu.OnScrolled(1f);
		else if (item.GetName() == mMenu._ScrollForwardItem)
			mMenu.OnScrolled(-1f);
	}

	public virtual void ProcessHoverEnter(UiItem item) { }
	public virtual void ProcessHoverExit(UiItem item) { }
	/// <summary>Called every frame while the pointer's button is held on the item it went down on.</summary>
	public virtual void ProcessMouseDown(UiItem item) { }
	/// <summary>An item's colour blend (UiItem.ColorBlendTo) has ended.</summary>
	public virtual void EndColorBlendTo(UiItem item) { }
	/// <summary>An animation of a UiAnim2D item has played to its end.</summary>
	public virtual void OnAnimEnd(UiAnim2D item, int aidx) { }

	/// <summary>Makes the menu the screen's menu: the one its scroll items move.</summary>
	public virtual void SelectMenu(UiMenu menu) { mMenu = menu; }

	public virtual void SetVisibility(bool t) { _Visible = t; }
	public void SetDisabled(bool t) { _Disabled = t; }
	public void Enable() { SetDisabled(false); }
	public void Disable() { SetDisabled(true); }
	/// <summary>Shows and enables the screen, or hides and disables it.</summary>
	public void Show(bool t)
	{
		SetVisibility(t);
		SetDisabled(!t);
	}
	/// <summary>A screen that is not interactive is drawn as it is but takes no pointer.</summary>
	public void SetInteractive(bool t) { mInteractive = t; }
	public void SetPriority(int p) { _Priority = p; }
	public void SetPosition(float x, float y) { _Pos = new Vector2(x, y); }

	/// <summary>Gives the screen a size: items wholly outside it are not drawn and take no pointer; inCenter centres it on the screen.</summary>
	public void SetWidthHeight(int w, int h, bool inCenter)
	{
		mSize = new Vector2(w, h);
		if (inCenter)
			_Pos = new Vector2((Screen.width - w) * 0.5f, (Screen.height - h) * 0.5f);
	}

	/// <summary>The item of that name, children included, or null.</summary>
	public UiItem FindItem(string name) { return UiItem.Find(mItems, name); }

	/// <summary>A copy of the named item (with its children) that nothing holds yet, or null.</summary>
	public UiItem DuplicateItem(string name)
	{
		UiItem item = FindItem(name);
		return item != null ? item.Duplicate() : null;
	}

	public UiItem AddItem(UiItem item)
	{
		mItems.Add(item);
		item.Attach(this, null, null);
		return item;
	}

	public UiItem AddItem(Texture2D tex, float x, float y) { return AddItem(new UiItem(tex, x, y, 0)); }

	public void ClearItems()
	{
		mItems.Clear();
		mMouseOverItem = null;
		mPressedItem = null;
	}

	/// <summary>The item clicked this frame, or null.</summary>
	public UiItem GetClickedItem() { return mClickedFrame == Time.frameCount ? mClickedItem : null; }

	/// <summary>Marks this frame's click as taken, so no other screen or script handles it.</summary>
	public static void MarkInputProcessed() { mClickProcessedFrame = Time.frameCount; }

	/// <summary>Only that screen takes the pointer until SetExclusive(null, …); it draws the mask behind itself.</summary>
	public static void SetExclusive(UiInterface inInterface, Texture2D inMask)
	{
		mExclusive = inInterface;
		mExclusiveMask = inMask;
	}

	/// <summary>The item under the pointer on the front-most screen that takes the pointer, or null.</summary>
	public static UiItem GetGlobalMouseOverItem()
	{
		Vector3 m = Input.mousePosition;
		Vector2 point = new Vector2(m.x, Screen.height - m.y);
		UiItem found = null;
		int depth = int.MaxValue;
		foreach (UiInterface ui in FindObjectsOfType(typeof(UiInterface)))
		{
			if (ui._Priority >= depth || !ui.enabled || !ui._Visible || !ui.mInteractive
				|| (mExclusive != null && mExclusive != ui))
				continue;
			UiItem item = ui.ItemAt(point);
			if (item != null)
			{
				found = item;
				depth = ui._Priority;
			}
		}
		return found;
	}

	/// <summary>The front-most item of the screen's menus, or of the screen unless it is disabled, at the point.</summary>
	private UiItem ItemAt(Vector2 inPoint)
	{
		if (mSize.x > 0f && !new Rect(_Pos.x, _Pos.y, mSize.x, mSize.y).Contains(inPoint))
			return null;
		foreach (UiMenu menu in GetComponents(typeof(UiMenu)))
		{
			UiItem item = menu.mParentInterface == this ? menu.ItemAt(inPoint) : null;
			if (item != null)
				return item;
		}
		return _Disabled ? null : UiItem.ItemAt(mItems, inPoint);
	}

	/// <summary>Whether the item lies at least partly inside the screen's size, if it has one.</summary>
	private bool Inside(UiItem inItem)
	{
		if (mSize.x <= 0f)
			return true;
		Rect r = inItem.GetRenderRectOnScreen();
		return r.xMax > _Pos.x && r.x < _Pos.x + mSize.x && r.yMax > _Pos.y && r.y < _Pos.y + mSize.y;
	}
}
