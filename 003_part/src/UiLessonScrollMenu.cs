/*
 * Registers itself as the packet menu of its UiLesson parent and routes each selection to that
 * parent by the packet's lock state. It switches all captions between kid and parent text, and it
 * can keep the vertical scroll offset when items are cleared.
 */
using UnityEngine;

/// <summary>
/// Derived UiMenu class for text lessons, with slightly different preserve scroll pos behaviour
/// </summary>
public class UiLessonScrollMenu : UiMenu
{
	UiLesson		mMainUI;
	public bool		_PreserveSliderPos = false;

	public override void Initialize(UiInterface parentInt)
	{
		// The parent must be a UiLesson. The menu registers itself with it before base
		// initialisation, then selects itself.
		mMainUI					= (UiLesson)parentInt;
		mMainUI.mPacketMenu		= this;
		
		base.Initialize(parentInt);
		parentInt.SelectMenu(this);
	}	
	
	public override void ProcessSelected(UiItem item, int idx)
	{
		// Every item must be a UiLessonPacketText. A locked packet bypasses base selection, so it
		// is never marked selected.
		UiLessonPacketText lessonPacket = (UiLessonPacketText)item;
		
		if (lessonPacket.pPacketLocked)
		{
			mMainUI.SelectedLockedPacket();
		}
		else
		{	
			base.ProcessSelected(item, idx);
			
			mMainUI.SelectedPacket(idx);
		}
	}

	public void DisplayParentText()
	{
		Debug.Log("UiLessonMenu::DisplayParentText");
		
		for(int i = 0; i < GetNumItems(); i++)
		{
			UiLessonPacketText uiText = (UiLessonPacketText)FindItemAt(i);
			uiText.ShowParentText();			
		}
	}
	
	public void DisplayKidText()
	{
		Debug.Log("UiLessonMenu::DisplayKidText");

		for(int i = 0; i < GetNumItems(); i++)
		{
			UiLessonPacketText uiText = (UiLessonPacketText)FindItemAt(i);
			uiText.ShowKidText();			
		}	
	}

	public override void ClearItems()
	{
		if (_PreserveSliderPos)
		{
			// The offset is saved before base.ClearItems and written back after, so any change to
			// mScrollPos.y there is undone. The x offset is not kept.
			float f = mScrollPos.y;			
			base.ClearItems();
			mScrollPos.y = f;			
		}
		else
		{
			base.ClearItems();
		}
	}
}
