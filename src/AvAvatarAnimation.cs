using UnityEngine;

/// <summary>
/// An animation request for an avatar, sent as the "Animate" message to the avatar's object: the
/// clip's name, how it wraps, how long it fades in, where it starts and how fast it plays.
/// </summary>
public class AvAvatarAnimation
{
	public string	mName;
	/// <summary>
	/// Default keeps the wrap mode that the clip has.
	/// </summary>
	public WrapMode	mWrapMode		= WrapMode.Default;
	/// <summary>
	/// Seconds of cross fade from the animation playing before; 0 switches at once.
	/// </summary>
	public float	mFadeLength		= 0.3f;
	public float	mStartTime		= 0f;
	public float	mSpeed			= 1f;

	public AvAvatarAnimation(string inName)
	{
		mName = inName;
	}
}
