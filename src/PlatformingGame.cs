using UnityEngine;

/// <summary>
/// The game of a platforming level: once the player closes the mission-end dialog, the level is
/// left for _ExitLevel.
/// </summary>
public class PlatformingGame : MonoBehaviour
{
	public string	_ExitLevel	= "";
	
	public void OnMissionEndClosed()
	{
		RsResourceManager.LoadLevel(_ExitLevel);
	}
}
