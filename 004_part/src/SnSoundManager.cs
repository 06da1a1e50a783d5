/*
 * Holds one sound event's type with its pool, channel and trigger names and its clip.
 */
using System;
using UnityEngine;

public enum SnEventType
{
	NONE				= 0,
	PLAY,
	PAUSE,
	STOP, 
	END,
	END_QUEUE,
	TRIGGER,
};

public struct SnEvent
{
	public SnEventType		mType;
	public String			mPool;
	public String			mChannel;
	public String			mTrigger;
	public AudioClip		mClip;
};
