using UnityEngine;

/// <summary>
/// The shared dialog box (PfUiGenericDB): the text TxtDialog and the buttons YesBtn, NoBtn, OKBtn and
/// CloseBtn. A click on Yes, No or OK sends its message to _MessageObject; Close closes the dialog.
/// </summary>
public class UiGenericDB : UiInterface
{
	public GameObject _MessageObject;
	public string _YesMessage = "OnYesButton";
	public string _NoMessage = "OnNoButton";
	public string _OKMessage = "OnOKButton";

	public override void ProcessClicked(UiItem item)
	{
		base.ProcessClicked(item);

		string message = null;
		if (item.GetName() == "YesBtn")
			message = _YesMessage;
		else if (item.GetName() == "NoBtn")
			message = _NoMessage;
		else if (item.GetName() == "OKBtn")
			message = _OKMessage;
		else if (item.GetName() == "CloseBtn")
			enabled = false;

		if (message != null && _MessageObject != null)
			_MessageObject.SendMessage(message, null, SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>Shows the text, or adds it as a new line to the text shown.</summary>
	public void SetText(string inText, bool inAppend)
	{
		UiItem text = FindItem("TxtDialog");
		text.SetText(inAppend ? text.GetText() + "\n" + inText : inText);
	}

	public void SetButtonVisibility(bool inYesBtn, bool inNoBtn, bool inOKBtn, bool inCloseBtn)
	{
		FindItem("YesBtn").SetVisibility(inYesBtn);
		FindItem("NoBtn").SetVisibility(inNoBtn);
		FindItem("OKBtn").SetVisibility(inOKBtn);
		FindItem("CloseBtn").SetVisibility(inCloseBtn);
	}
}
