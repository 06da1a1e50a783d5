using System;
using UnityEngine;

/// <summary>
/// An item that plays named animations: each shows its texture frames at its rate. Play starts one by
/// index or name, with a loop count (repeats after the first play; -1 loops for ever) and a speed; at
/// the end the last frame stays and the screen's OnAnimEnd is called.
/// </summary>
[Serializable]
public class UiAnim2D : UiItem
{
	/// <summary>One named animation: texture frames shown at a rate (frames a second).</summary>
	[Serializable]
	public class Anim
	{
		public string _Name = "";
		public Texture[] _Frames = new Texture[0];
		public float _Rate = 10f;
	}

	public Anim[] _Anims = new Anim[0];

	private int mAnim = -1;
	private int mLoops;
	private float mSpeed = 1f;
	private float mStartTime;
	private bool mPlaying;

	/// <summary>Plays the current animation (else the first) again from its start.</summary>
	public void Play() { Play(Mathf.Max(0, mAnim)); }

	/// <summary>Plays the animation once.</summary>
	public void Play(int inAnim) { Play(inAnim, 0, 1f); }

	/// <summary>Plays the animation of that name once.</summary>
	public void Play(string inAnim)
	{
		int idx = Array.FindIndex(_Anims, a => a._Name == inAnim);
		if (idx < 0)
			Debug.LogError("UiAnim2D " + _Name + " has no animation " + inAnim);
		else
			Play(idx);
	}

	/// <summary>Plays the animation, repeated inLoops times after the first (-1: for ever), at that speed (0 holds the first frame).</summary>
	public void Play(int inAnim, int inLoops, float inSpeed)
	{
		if (inAnim < 0 || inAnim >= _Anims.Length)
		{
			Debug.LogError("UiAnim2D " + _Name + " has no animation " + inAnim);
			return;
		}
		mAnim = inAnim;
		mLoops = inLoops;
		mSpeed = inSpeed;
		mStartTime = Time.time;
		mPlaying = true;
		Update();
	}

	public void Stop() { mPlaying = false; }

	public string GetCurrAnimName() { return mAnim >= 0 ? _Anims[mAnim]._Name : ""; }

	/// <summary>Shows the frame that the time since Play has reached; ends the animation after its last play.</summary>
	public override void Update()
	{
		if (mPlaying && _Anims[mAnim]._Frames.Length > 0)
		{
			Texture[] frames = _Anims[mAnim]._Frames;
			int frame = (int)((Time.time - mStartTime) * _Anims[mAnim]._Rate * mSpeed);
			if (mLoops >= 0 && frame >= frames.Length * (mLoops + 1))
			{
				SetTexture(frames[frames.Length - 1]);
				mPlaying = false;
				UiInterface owner = GetInterface();
				if (owner != null)
					owner.OnAnimEnd(this, mAnim);
			}
			else
				SetTexture(frames[frame % frames.Length]);
		}
		base.Update();
	}
}
