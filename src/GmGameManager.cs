using UnityEngine;

/// <summary>
/// Base of a minigame's manager. The game waits paused from OnLevelReady until OnStartGame, which
/// the HUD sends when its countdown ends. _HUDObject is the game's HUD.
/// </summary>
public class GmGameManager : MonoBehaviour
{
	public GameObject	_HUDObject;
	public bool			_Paused		= false;
	
	/// <summary>
	/// The level is set up: the game waits, paused, for OnStartGame.
	/// </summary>
	public virtual void OnLevelReady()
	{
		PauseGame(true);
	}
	
	/// <summary>
	/// Play begins.
	/// </summary>
	public void OnStartGame()
	{
		PauseGame(false);
	}
	
	/// <summary>
	/// Starts the game over with full health on the HUD.
	/// </summary>
	public void ResetGame()
	{
		if (_HUDObject != null)
		{
			_HUDObject.SendMessage("ResetHealth", SendMessageOptions.DontRequireReceiver);
		}
	}
	
	public virtual void PauseGame(bool t)
	{
		_Paused = t;
	}
	
	/// <summary>
	/// The HUD's health count changed to hcount.
	/// </summary>
	public virtual void OnHealthUpdate(int hcount)
	{
	}
	
	/// <summary>
	/// The HUD's help button was pressed.
	/// </summary>
	public virtual void OnHelp()
	{
	}
}
