// The host: does the engine's part of starting the game. It loads the first level and runs the
// commands read from standard input (see README.md), printing the game's log as it comes.
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using UnityEngine;

/// <summary>Starts the game and drives it from standard input.</summary>
public static class Program
{
	/// <summary>Runs the game: `--save DIR` picks the save folder (default save/), `--root DIR` the folder holding Levels/ and Resources/.</summary>
	public static int Main(string[] inArgs)
	{
		// Arguments are read in pairs, and an unknown flag is skipped together with its value. For
		// example, "--root game --save s" gives Levels at game/Levels and saves in s; a lone
		// trailing argument is ignored.
		string root = ".", save = null;
		for (int i = 0; i + 1 < inArgs.Length; i += 2)
		{
			if (inArgs[i] == "--save") save = inArgs[i + 1];
			else if (inArgs[i] == "--root") root = inArgs[i + 1];
		}
		// The Game assembly is loaded before Driver.RefreshTypes runs.
		Assembly.Load("Game");
		Driver.RefreshTypes();
		// Subscribed before Setup and LoadLevel, so lines logged during start-up are printed too.
		Driver.LogWritten += line => Console.WriteLine(line);
		Driver.Setup(Path.Combine(root, "Levels"), Path.Combine(root, "Resources"), save ?? Path.Combine(root, "save"));
		Driver.LoadLevel(Driver.pFirstLevel);
		string line2;
		// The loop stops when the game ends, when input runs out, or when Run returns false on
		// "quit".
		while (!Driver.pEnded && (line2 = Console.ReadLine()) != null)
		{
			// Text after '#' is dropped, so "tap A # test" runs "tap A"; blank or comment-only
			// lines are skipped.
			string command = line2.Split('#')[0].Trim();
			if (command.Length == 0) continue;
			Console.WriteLine("> " + command);
			try
			{
				if (!Run(command)) break;
			}
			catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
			{
				Console.WriteLine("? " + command + ": " + e.Message);
			}
		}
		// The message appears only when the game itself ended, not after "quit" or end of input.
		if (Driver.pEnded) Console.WriteLine("The console has shut down.");
		return 0;
	}

	/// <summary>
	/// The invariant culture makes "0.5" parse the same way whatever the machine's locale is.
	/// </summary>
	private static float Number(string inText) { return float.Parse(inText, CultureInfo.InvariantCulture); }

	/// <summary>Runs one command; false to stop.</summary>
	private static bool Run(string inCommand)
	{
		// Repeated spaces give no empty words. w[0] always exists, because Main passes only
		// non-empty trimmed commands.
		string[] w = inCommand.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		switch (w[0])
		{
			case "frames": Driver.Step(int.Parse(w[1], CultureInfo.InvariantCulture)); break;
			case "seconds": Driver.Run(Number(w[1])); break;
			case "press": Driver.SetButton(w[1], true); break;
			case "release": Driver.SetButton(w[1], false); break;
			// Press and release fall in separate frames, so the game sees the button down for
			// exactly one frame.
			case "tap": Driver.SetButton(w[1], true); Driver.Step(1); Driver.SetButton(w[1], false); Driver.Step(1); break;
			case "point": Driver.SetPointer(Number(w[1]), Number(w[2])); break;
			case "click":
				Driver.SetPointer(Number(w[1]), Number(w[2]));
				Driver.SetPointerButton(true); Driver.Step(1);
				Driver.SetPointerButton(false); Driver.Step(1);
				break;
			case "tilt": Driver.SetAcceleration(new Vector3(Number(w[1]), Number(w[2]), Number(w[3]))); break;
			case "key": Driver.SetKey(w[1], true); Driver.Step(1); Driver.SetKey(w[1], false); Driver.Step(1); break;
			case "type":
				// Everything after the first space is typed as-is, inner spaces included, followed
				// by a newline; then return is tapped.
				Driver.TypeText(inCommand.Substring(inCommand.IndexOf(' ') + 1) + "\n");
				Driver.SetKey("return", true); Driver.Step(1); Driver.SetKey("return", false); Driver.Step(1);
				break;
			case "level": Application.LoadLevel(w[1]); Driver.Step(1); break;
			case "touch": Driver.Touch(w[1], w[2]); break;
			case "untouch": Driver.Untouch(w[1], w[2]); break;
			case "pick": Driver.Pick(w[1]); break;
			case "screen": Console.WriteLine(Driver.DescribeScreen()); break;
			// Enum names match without regard to case.
			case "remote": Driver.SetRemoteError((WiiErrorStatus)Enum.Parse(typeof(WiiErrorStatus), w[1], true)); break;
			case "drive": Driver.SetDriveState((WiiDrive.State)Enum.Parse(typeof(WiiDrive.State), w[1], true)); break;
			case "reset": Driver.SetResetButton(true); Driver.Step(1); Driver.SetResetButton(false); Driver.Step(1); break;
			case "power": Driver.SetPowerButton(true); Driver.Step(1); Driver.SetPowerButton(false); Driver.Step(1); break;
			case "quit": return false;
			default: Console.WriteLine("? unknown command: " + w[0]); break;
		}
		return true;
	}
}
