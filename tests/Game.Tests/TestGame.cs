using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts a run of the engine stand-in on the test data's levels, as the host does.</summary>
public static class TestGame
{
	/// <summary>The test data folder (levels and resources of the tests).</summary>
	public static string pData { get { return Path.Combine(AppContext.BaseDirectory, "Data"); } }

	/// <summary>The repository's own Levels/ and Resources/.</summary>
	public static string pRepo
	{
		get
		{
			string dir = AppContext.BaseDirectory;
			while (dir != null && !File.Exists(Path.Combine(dir, "Game.csproj"))) dir = Path.GetDirectoryName(dir);
			// Built outside the tree (--artifacts-path), the search starts again from this source file.
			for (dir = dir ?? SourceDir(); dir != null && !File.Exists(Path.Combine(dir, "Game.csproj")); ) dir = Path.GetDirectoryName(dir);
			return dir;
		}
	}

	private static string SourceDir([System.Runtime.CompilerServices.CallerFilePath] string inPath = "") { return Path.GetDirectoryName(inPath); }

	/// <summary>A new run with an empty save folder, or on the save folder given (the next start of the
	/// console); loads the level if one is named.</summary>
	public static string Start(string inLevel, string inRoot = null, string inSave = null)
	{
		Assembly.Load("Game");
		Driver.RefreshTypes();
		string root = inRoot ?? pData;
		string save = inSave ?? Path.Combine(Path.GetTempPath(), "gametest-" + Guid.NewGuid().ToString("N"));
		Driver.Setup(Path.Combine(root, "Levels"), Path.Combine(root, "Resources"), save);
		if (inLevel != null) Driver.LoadLevel(inLevel);
		return save;
	}

	/// <summary>Points there and taps the pointer's button, as the host's click does.</summary>
	public static void Click(float inX, float inY)
	{
		Driver.SetPointer(inX, inY);
		Driver.SetPointerButton(true);
		Driver.Step(1);
		Driver.SetPointerButton(false);
		Driver.Step(1);
	}

	/// <summary>Presses a remote button for one frame, as the host's tap does, then lets a frame more run.</summary>
	public static void Tap(string inButton)
	{
		Driver.SetButton(inButton, true);
		Driver.Step(1);
		Driver.SetButton(inButton, false);
		Driver.Step(2);
	}

	/// <summary>A keyboard key for one frame, as the host's key does, then a frame more.</summary>
	public static void Key(string inKey)
	{
		Driver.SetKey(inKey, true);
		Driver.Step(1);
		Driver.SetKey(inKey, false);
		Driver.Step(1);
	}

	/// <summary>From the boot to the save slots (the README's start): the logo skipped with A, the splash, the
	/// loading screen into GameMenu, its title.</summary>
	public static void ToSlots()
	{
		Driver.LoadLevel("Startup");
		Driver.Run(1f);
		Tap("A");
		Driver.Run(5f);
		Tap("A");
	}

	/// <summary>On to the main menu of save slot 1; an empty slot first takes the third icon.</summary>
	public static void ToMainMenu()
	{
		ToSlots();
		Click(300, 130);
		Driver.Step(1);
		if (!Driver.pScreen.Any(d => d.mText == "Story Mode"))
		{
			Click(417, 177);
			Click(320, 350);
			Driver.Step(1);
		}
	}

	/// <summary>Whether a log line contains the text.</summary>
	public static bool Logged(string inText) { return Driver.pLog.Any(l => l.Contains(inText)); }
}
