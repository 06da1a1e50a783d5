/*
 * Keeps a capped list of log lines and draws them in a scrollable on-screen view while visible.
 * The L key toggles the view. The J key sends the NetworkClient object a resend request with an id
 * that rises on each press.
 */
using System;
using UnityEngine;
using UnityScript.Lang;
[System.Serializable]
public class ConsoleObj : MonoBehaviour {
	public int resendMessageId;
	private UnityScript.Lang.Array logData;
	private bool isVisible;
	private int logLineHeight;
	private int logMaxLength;
	private Vector2 scrollPos;
	 
	public ConsoleObj () {
		resendMessageId = 0;
		logData = new UnityScript.Lang.Array();
		isVisible = false;
		logLineHeight = 20;
		logMaxLength = 500;
		scrollPos = new Vector2(0, 0);
	}
	
	public void SetVisibility ( bool visible ) {
		isVisible = visible;
	}
	 
	public void LogMessage ( string message ) {
		// The check runs before Push, so the log can hold up to 501 lines: at 501 the oldest is
		// dropped, at 500 nothing is dropped.
		if (logMaxLength < logData.length) {
			logData.Shift();
		}
		logData.Push(message);
	}
	 
	public void ClearLog () {
		logData.Clear();
	}
	 
	public void Awake () {
		DontDestroyOnLoad(this);
	}
	 
	public void Update () {
		if (Input.GetKeyDown("l")) {
			isVisible = !isVisible;
		}
		if (Input.GetKeyDown("j")) {
			GameObject gameObject2;
			gameObject2 = GameObject.Find("NetworkClient");
			if (gameObject2) {
				gameObject2.SendMessage("ResendMessage", resendMessageId);
				checked {
					++resendMessageId;
				}
			}
		}
	}
	 
	public void OnGUI () {
		if (isVisible) {
			GUI.depth = -1;
			int num;
			num = checked(Screen.width - 20);
			int num2;
			// Rounds the height down to whole lines, e.g. 768 with 20-pixel lines gives 760.
			num2 = checked(Screen.height - checked(Screen.height % logLineHeight));
			// The content is one line height per entry and 20 pixels narrower than the view.
			scrollPos = checked(GUI.BeginScrollView(new Rect(0, 0, checked(num + 20), num2), scrollPos, new Rect(0, 0, num, checked(logData.length * logLineHeight))));
			GUI.skin = null;
			int i;
			i = 0;
			for (; i < logData.length; i = checked(i + 1)) {
				GUI.Label(new Rect(0, checked(i * logLineHeight), num, logLineHeight), (string) logData[i]);
			}
			GUI.EndScrollView();
		}
	}
	 
	public void Main () {}
}
