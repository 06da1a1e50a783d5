/*
 * Keeps two versions of a label's content, the constructor's text and a parent text assigned
 * later, and swaps the displayed text between them with SetText. It also carries a packet id, set
 * at construction and changeable later, and a lock flag that starts false.
 */
using UnityEngine;

public class MtPacketText : UiText
{
	private AudioClip mRolloverVo;
	
	// Audioclip that will play when rolled over
	public AudioClip pRolloverVo
	{
		set
		{
			mRolloverVo = value;
		}
		
		get
		{
			return mRolloverVo;
		}
	}
	
	private bool mPacketLocked = false;
	public bool pPacketLocked
	{
		get
		{
			return mPacketLocked;
		}
	}
	private int mPacketId = -1;
	public int pPacketId 
	{
		set
		{
			mPacketId = value;
		}
		
		get
		{
			return mPacketId;
		}
	}
	
	private string mKidText  = "";
	private string mParentText = "";
	
	public string pParentText
	{
		set
		{
			mParentText = value;
		}
	}
	
	public MtPacketText(GUISkin iskin, string inText, 
						float px, float py, 
						Rect inRect, 
						int priority, int packetId): base(iskin, inText, px, py, inRect, priority)
	{
		mKidText = inText;
		mPacketId = packetId;
		SetName ("DefaultStickerName");
	}
	
	public void ShowParentText()
	{
		// Until pParentText has been assigned, this shows the field's initial value rather than
		// anything passed in.
		SetText(mParentText);
	}
	
	public void ShowKidText()
	{
		SetText(mKidText);
	}
	public void LockPacket()
	{
		// There is no matching unlock, so once set the flag stays true for the life of the object.
		mPacketLocked = true;
	}

}
