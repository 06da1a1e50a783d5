using UnityEngine;

/// <summary>
/// UiYesNoDB class.
/// </summary>
public class UiYesNoDB : UiInterface
{
	// Object that will be notified when buttons are clicked.
	// If this object implements the YesNo() function, this function will be called.
	public	GameObject	_MessageObject		= null;
	/// <summary>
	/// Names of the methods sent to _MessageObject. A receiver without that method is ignored
	/// because DontRequireReceiver is used.
	/// </summary>
	public	string		_YesMessage			= "";
	public	string		_NoMessage			= "";
	
	/// <summary>
	/// Processes the clicked items.
	/// This is one of the functions implemented by the Base class, UiInterface.
	/// </summary>
	/// <param name='item'>
	/// Item.
	/// </param>
	public override void ProcessClicked(UiItem item)
	{
		// The base class handles the click before the Yes or No message is sent.
		base.ProcessClicked(item);

		if (item.GetName() == "YesBtn")
		{
			if (_MessageObject != null)
				_MessageObject.SendMessage(_YesMessage, null, SendMessageOptions.DontRequireReceiver);
		}
		else if (item.GetName() == "NoBtn")
		{
			if (_MessageObject != null)
				_MessageObject.SendMessage(_NoMessage, null, SendMessageOptions.DontRequireReceiver);
		}
	}
	
	/// <summary>
	/// Shows or hides the Yes and No buttons.
	/// </summary>
	public void	SetButtonVisibility(bool inYesBtn,
									bool inNoBtn,
									bool inOKBtn,
									bool inCloseBtn)
	{
		UiItem item;
		item = FindItem("YesBtn"); item.SetVisibility(inYesBtn);
		item = FindItem("NoBtn"); item.SetVisibility(inNoBtn);
	}
}
