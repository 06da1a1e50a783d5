using UnityEngine;

/// <summary>
/// A debug display: while mEnabled is set, shows how many game objects and components the level
/// holds.
/// </summary>
public class ShowObjectStats : MonoBehaviour
{
	public static bool	mEnabled	= false;

	void OnGUI()
	{
		if (mEnabled)
			GUI.Label(new Rect(10, 30, 300, 20), "Objects " + FindObjectsOfType(typeof(GameObject)).Length
				+ "  Components " + FindObjectsOfType(typeof(Component)).Length);
	}
}
