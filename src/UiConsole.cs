using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The developer console. The back-quote key (`) opens and closes it; while it is open, typed characters
/// make a line that Enter runs: the command whose name the line starts with gets the rest of the line,
/// split at spaces, as its arguments. A line that names no command lists each command's help. Commands
/// register through AddCommand (a command of the same name is replaced); WriteLine adds a line to those
/// shown.
/// </summary>
public class UiConsole : MonoBehaviour
{
	/// <summary>A console command: its name, its syntax for the help list, and what it does.</summary>
	public abstract class Command
	{
		private string mName;

		public Command(string inName)
		{
			mName = inName;
		}

		/// <summary>The command's syntax.</summary>
		public virtual string Help()
		{
			return mName;
		}

		/// <summary>Runs the command with the words that follow its name.</summary>
		public abstract void Execute(string[] args);

		/// <summary>Whether the line calls this command: it starts with the name, then a space or nothing.</summary>
		internal bool Matches(string inLine)
		{
			return inLine.StartsWith(mName, StringComparison.OrdinalIgnoreCase)
				&& (inLine.Length == mName.Length || inLine[mName.Length] == ' ');
		}

		internal string pName { get { return mName; } }
	}

	private const int kMaxLines = 12;
	private const float kLineHeight = 18f;

	private static List<Command> mCommands = new List<Command>();
	private static List<string> mLines = new List<string>();

	private static UiConsole mInstance;

	private bool mOpen;
	private string mInput = "";

	/// <summary>
	/// One console for the whole run: the first is kept across levels, a later copy goes.
	/// </summary>
	private void Awake()
	{
		if (mInstance != null && mInstance != this)
		{
			Destroy(gameObject);
			return;
		}
		mInstance = this;
		DontDestroyOnLoad(gameObject);
	}

	public static void AddCommand(Command c)
	{
		mCommands.RemoveAll(old => old.pName == c.pName);
		mCommands.Add(c);
	}

	public static void WriteLine(string line)
	{
		mLines.Add(line);
		if (mLines.Count > kMaxLines)
			mLines.RemoveAt(0);
	}

	private void Update()
	{
		if (Input.GetKeyDown(KeyCode.BackQuote))
		{
			mOpen = !mOpen;
			return;
		}
		if (!mOpen)
			return;
		foreach (char c in Input.inputString)
		{
			if (c == '\n' || c == '\r')
			{
				Run(mInput.Trim());
				mInput = "";
			}
			else if (c == '\b')
			{
				if (mInput.Length > 0)
					mInput = mInput.Substring(0, mInput.Length - 1);
			}
			else if (c != '`')
				mInput += c;
		}
	}

	/// <summary>Runs the command with the longest name that the line calls.</summary>
	private static void Run(string inLine)
	{
		WriteLine("> " + inLine);
		Command found = null;
		foreach (Command c in mCommands)
			if (c.Matches(inLine) && (found == null || c.pName.Length > found.pName.Length))
				found = c;
		if (found == null)
		{
			foreach (Command c in mCommands)
				WriteLine(c.Help());
			return;
		}
		found.Execute(inLine.Substring(found.pName.Length).Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries));
	}

	private void OnGUI()
	{
		if (!mOpen)
			return;
		GUI.depth = -100;
		GUI.Box(new Rect(0f, 0f, Screen.width, (mLines.Count + 1) * kLineHeight + 8f), "");
		for (int i = 0; i < mLines.Count; i++)
			GUI.Label(new Rect(4f, 4f + i * kLineHeight, Screen.width - 8f, kLineHeight), mLines[i]);
		GUI.Label(new Rect(4f, 4f + mLines.Count * kLineHeight, Screen.width - 8f, kLineHeight), "> " + mInput);
	}
}
