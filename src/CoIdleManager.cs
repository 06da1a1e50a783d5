using UnityEngine;

/// <summary>
/// Plays a help voice when the player has been idle for _IdleTime seconds while idles run: the
/// voices of _VOs one after the other, in the _Pool sound pool at _Priority. The owner starts and
/// stops the idles and resets them on the player's activity.
/// </summary>
public class CoIdleManager : MonoBehaviour
{
	public float		_IdleTime	= 20.0f;
	public AudioClip[]	_VOs		= new AudioClip[0];
	public string		_Pool		= "VO_Pool";
	public int			_Priority	= 0;

	protected int		mNextPlayIdx	= 0;
	private bool		mRunning		= false;
	private float		mIdleTime		= 0.0f;

	public void StartIdles()
	{
		mRunning = true;
		mIdleTime = 0.0f;
	}

	public void StopIdles()
	{
		mRunning = false;
	}

	/// <summary>
	/// The idle time starts again from 0.
	/// </summary>
	public void ResetIdles()
	{
		mIdleTime = 0.0f;
	}

	/// <summary>
	/// Plays the next help voice (also called for the help button).
	/// </summary>
	public virtual void OnIdlePlay()
	{
		if (_VOs.Length == 0)
			return;
		SnChannel.Play(_VOs[mNextPlayIdx], _Pool, _Priority, false);
		ResetIdles();
		mNextPlayIdx = (mNextPlayIdx + 1) % _VOs.Length;
	}

	void Update()
	{
		if (!mRunning)
			return;
		mIdleTime += Time.deltaTime;
		if (mIdleTime >= _IdleTime)
			OnIdlePlay();
	}
}
