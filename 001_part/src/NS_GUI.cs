/*
 * Draws a modal-looking dialog with Unity's immediate-mode GUI: a box sized from the skin's box
 * background texture, a message label and a centred row of buttons. Dialog must run inside OnGUI
 * every frame. It returns 1 plus the index of the button clicked this frame, or 0. Each call sets
 * GUI.skin and leaves it changed for later drawing.
 */
using UnityEngine;
using System;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[Serializable]
public class NS_GUI : MonoBehaviour
{
	public NS_GUI() {
	}
	public static GUISkin dialog_skin;
	/// <summary>
	/// Screen position of the dialog group; dialog_button_y and dialog_text_rect are relative to
	/// that group.
	/// </summary>
	public static float dialog_x = 224;

	public static float dialog_y = 176;

	public static float dialog_button_y = 147;

	public static Rect dialog_text_rect = new Rect((float)39, (float)18, (float)250, (float)120);

	/// <summary>
	/// dialog_skin must have box and button background textures, because the dialog and button
	/// sizes come from them.
	/// </summary>
	public static int Dialog(string messageText, string[] buttonText) {
		int dialog_result = 0;
		GUI.skin = (GUISkin)dialog_skin;
		int dialog_width = GUI.skin.box.normal.background.width;
		int dialog_height = GUI.skin.box.normal.background.height;
		GUI.BeginGroup(new Rect(dialog_x, dialog_y, (float)dialog_width, (float)dialog_height));
		GUI.Box(new Rect((float)0, (float)0, (float)dialog_width, (float)dialog_height), string.Empty);
		GUI.Label(dialog_text_rect, messageText);
		if (!RuntimeServices.EqualityOperator(buttonText, null) && buttonText.Length != 0) {
			int dialog_button_x = 30;
			int dialog_button_width = GUI.skin.button.normal.background.width;
			int dialog_button_height = GUI.skin.button.normal.background.height;
			// Integer spacing between buttons inside 30-pixel side margins. For example, width
			// 300, button width 80 and two buttons give pad (300 - 60 - 160) / 3 = 26, so x0 is 56
			// and 162.
			int dialog_button_pad = (dialog_width - dialog_button_x * 2 - dialog_button_width * buttonText.Length) / (buttonText.Length + 1);
			for (int i = 0; i < buttonText.Length; i++) {
				int dialog_button_x0 = dialog_button_x + dialog_button_pad * (i + 1) + dialog_button_width * i;
				if (GUI.Button(new Rect((float)dialog_button_x0, dialog_button_y, (float)dialog_button_width, (float)dialog_button_height), buttonText[RuntimeServices.NormalizeArrayIndex(buttonText, i)])) dialog_result = i + 1;
			}
		}
		GUI.EndGroup();
		return dialog_result;
	}
	/// <summary>
	/// Same layout, but each button is drawn with its own skin and shows no text. GUI.skin is left
	/// set to the last button's skin.
	/// </summary>
	public static int Dialog(string messageText, GUISkin[] buttonSkin) {
		int dialog_result = 0;
		GUI.skin = (GUISkin)dialog_skin;
		int dialog_width = GUI.skin.box.normal.background.width;
		int dialog_height = GUI.skin.box.normal.background.height;
		GUI.BeginGroup(new Rect(dialog_x, dialog_y, (float)dialog_width, (float)dialog_height));
		GUI.Box(new Rect((float)0, (float)0, (float)dialog_width, (float)dialog_height), string.Empty);
		GUI.Label(dialog_text_rect, messageText);
		if (!RuntimeServices.EqualityOperator(buttonSkin, null) && buttonSkin.Length != 0) {
			int dialog_button_x = 30;
			for (int i = 0; i < buttonSkin.Length; i++) {
				GUI.skin = (GUISkin)buttonSkin[RuntimeServices.NormalizeArrayIndex(buttonSkin, i)];
				int dialog_button_width = GUI.skin.button.normal.background.width;
				int dialog_button_height = GUI.skin.button.normal.background.height;
				// Spacing is recomputed per button from that button's own width, so buttons of
				// different widths each get their own padding.
				int dialog_button_pad = (dialog_width - dialog_button_x * 2 - dialog_button_width * buttonSkin.Length) / (buttonSkin.Length + 1);
				int dialog_button_x0 = dialog_button_x + dialog_button_pad * (i + 1) + dialog_button_width * i;
				if (GUI.Button(new Rect((float)dialog_button_x0, dialog_button_y, (float)dialog_button_width, (float)dialog_button_height), string.Empty)) dialog_result = i + 1;
			}
		}
		GUI.EndGroup();
		return dialog_result;
	}
	public void Main() {
	}
}
