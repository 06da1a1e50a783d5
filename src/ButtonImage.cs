using UnityEngine;

/// <summary>
/// The picture of one remote button, by the button's name, as WiiFrameUpdate shows it in messages.
/// </summary>
[System.Serializable]
public class ButtonImage
{
	public string		_ButtonName;
	public Texture2D	_ButtonTexture;
}
