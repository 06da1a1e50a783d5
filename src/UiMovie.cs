using System;
using UnityEngine;

/// <summary>
/// An item that shows a movie: while it is visible the console's movie player plays _MoviePath in the
/// item's rectangle; Stop stops it.
/// </summary>
[Serializable]
public class UiMovie : UiItem
{
	public string _MoviePath = "";
	public bool _Loop;

	private bool mStarted;

	public void Stop() { WiiMoviePlayer.Stop(); }

	/// <summary>Starts the movie when the item is shown; it plays again each time the item is shown anew.</summary>
	public override void Update()
	{
		if (!_Visible)
			mStarted = false;
		else if (!mStarted)
		{
			mStarted = true;
			Rect r = GetRenderRectOnScreen();
			WiiMoviePlayer.Prepare(_MoviePath, _Loop, 0);
			WiiMoviePlayer.Play((int)r.x, (int)r.y, (int)r.width, (int)r.height);
		}
		base.Update();
	}
}
