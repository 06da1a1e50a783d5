using UnityEngine;

/// <summary>
/// Shows the frame rate in the top left corner of the screen while _Display is set (the console's
/// FrameRate command sets it).
/// </summary>
public class GrFPS : MonoBehaviour
{
	public static bool	_Display	= false;

	void OnGUI()
	{
		if (_Display && Time.deltaTime > 0f)
			GUI.Label(new Rect(10, 10, 200, 20), "FPS " + Mathf.FloorToInt(1f / Time.deltaTime + 0.5f));
	}
}
