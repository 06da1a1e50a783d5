/*
 * A lesson list entry that holds two captions, the kid text from the constructor and a parent text
 * set later, and switches between them on request. It also carries a packet id, a rollover voice
 * clip and a lock flag that menus check on selection.
 */
using UnityEngine;

/// <summary>
/// Derived UiText class used by Lesson List scroller to provide additional functionality for showing/hiding certain packets.
/// </summary>
public class UiLessonPacketText : UiText
{
	protected AudioClip	mRolloverVo;
	protected bool		mPacketLocked			= false;
	int					mPacketId				= -1;
	string				mKidText				= "";
	string				mParentText				= "";

	public UiLessonPacketText(GUISkin iskin, string inText, float px, float py, Rect inRect, int priority, int packetId)
		: base(iskin, inText, px, py, inRect, priority)
	{
		mKidText		= inText;
		mPacketId		= packetId;
		
		SetName("DefaultStickerName");		
	}

	public int pPacketId
	{
		get { return mPacketId; }
		set { mPacketId = value; }
	}

	public AudioClip pRolloverVo
	{
		get { return mRolloverVo; }
		set { mRolloverVo = value; }
	}
	
	public string pParentText
	{
		// Parent text stays "" until set, so ShowParentText before then shows an empty caption.
		set { mParentText = value; }
	}

	public bool pPacketLocked
	{
		get { return mPacketLocked; }
	}

	public void ShowParentText()
	{
		SetText(mParentText);
	}

	public void ShowKidText()
	{
		SetText(mKidText);
	}

	/// <summary>
	/// Nothing in this class clears the flag again.
	/// </summary>
	public void LockPacket()
	{
		mPacketLocked = true;
	}
}
