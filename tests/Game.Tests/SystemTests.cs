using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The console's system jobs on the repo's own levels: the developer console, pause and quit with save,
/// the autosave, HOME, reset and power, the NAND and remote error windows, and the profiles' delete.</summary>
public class SystemTests
{
	private static void Click(float inX, float inY)
	{
		TestGame.Click(inX, inY);
		Driver.Step(1);
	}

	/// <summary>A console line, typed and entered.</summary>
	private static void Type(string inLine)
	{
		Driver.TypeText(inLine + "\n");
		TestGame.Key("return");
	}

	private static bool Shown(string inText) { return Driver.pScreen.Any(d => d.mText != null && d.mText.Contains(inText)); }

	private static int Writes(string inFile) { return Driver.pLog.Count(l => l == "NAND: wrote " + inFile + " (131072 bytes)."); }

	/// <summary>The README's start on an empty save folder, to the main menu with slot 1 chosen.</summary>
	private static string ToMainMenu()
	{
		string save = TestGame.Start(null, TestGame.pRepo);
		TestGame.ToMainMenu();
		Assert.True(Shown("Story Mode"));
		return save;
	}

	[Fact]
	public void TheConsoleKeptFromStartupAnswersEachCommand()
	{
		ToMainMenu();
		TestGame.Key("`");
		Type("FrameRate on");
		Assert.True(Shown("framerate display ON"));
		Assert.True(Shown("FPS"));
		Type("Unlock Menu");
		Assert.True(Shown("- Menu Res UnLocked."));
		Assert.True(CoBundleLoader._ForceUnlockAll);
		Type("House");
		Assert.True(Shown("- House failed."));
		Type("Get Avatar Position");
		Assert.True(Shown("ERROR: Avatar not found"));
		Type("Clear Avatar Parts");
		Assert.True(Shown("Avatar parts cleared"));
		TestGame.Key("`");
		// One console, kept across the level changes; in a hub the avatar is set up.
		Click(320, 140);
		Driver.Run(3f);
		Application.LoadLevel("IslandHub");
		Driver.Run(2f);
		Assert.Single(Object.FindObjectsOfType(typeof(UiConsole)));
		TestGame.Key("`");
		Assert.True(Shown("Avatar parts cleared"));
		Type("Teleport Avatar To NPC Nobody");
		Assert.True(Shown("ERROR: Can't find Nobody"));
		Type("Teleport Avatar To Position 1,0,2");
		Type("Get Avatar Position");
		Assert.True(Shown("Avatar position (1.0, 0.0, 2.0)"));
		int written = Writes("S1data.bin");
		Type("Save Avatar Data");
		Assert.True(Shown("Save avatar data request posted."));
		Driver.Run(121f);
		Assert.Equal(written + 1, Writes("S1data.bin"));
	}

	[Fact]
	public void PauseResumesAndQuitSavesTheSlotAndRestartsToTheMainMenuWithTimeRunning()
	{
		string save = ToMainMenu();
		Click(320, 140);
		Driver.Run(3f);
		Assert.Equal("AvatarCreator", Application.loadedLevelName);
		TestGame.Tap("PLUS");
		Assert.True(Shown("Quit Game"));
		Assert.Equal(0f, Time.timeScale);
		Click(320, 170);
		Assert.False(Shown("Quit Game"));
		Assert.Equal(1f, Time.timeScale);
		TestGame.Tap("PLUS");
		Click(320, 310);
		Assert.True(Shown("Do you want to quit?"));
		int written = Writes("S1data.bin");
		Click(230, 300);
		Driver.Run(8f);
		Assert.Equal(written + 1, Writes("S1data.bin"));
		Assert.True(TestGame.Logged("The console restarts the game."));
		Assert.True(Shown("Story Mode"));
		Assert.Equal(1f, Time.timeScale);
		float time = Time.time;
		Driver.Step(2);
		Assert.True(Time.time > time);
		Assert.True(File.Exists(Path.Combine(save, "S1data.bin")));
	}

	[Fact]
	public void DoneSavesTheSlotInTheFadeAndALaterChangeWaitsForTheAutosave()
	{
		ToMainMenu();
		Click(320, 140);
		Driver.Run(3f);
		int written = Writes("S1data.bin");
		Click(570, 422);
		Driver.Step(5);
		Assert.True(Writes("S1data.bin") > written);
		// The intro, then IslandHub: its fade leaves the autosave timer run out, so a change then is written at once.
		Driver.Run(12f);
		WiiFrameUpdate.ForcedSaveRecord();
		Driver.Step(2);
		written = Writes("S1data.bin");
		WiiFrameUpdate.ForcedSaveRecord();
		Driver.Run(110f);
		Assert.Equal(written, Writes("S1data.bin"));
		Driver.Run(12f);
		Assert.Equal(written + 1, Writes("S1data.bin"));
	}

	[Fact]
	public void HomeShowsTheConsolesMenuResetRestartsAndPowerEndsTheRun()
	{
		ToMainMenu();
		TestGame.Tap("HOME");
		Assert.True(TestGame.Logged("HOME menu shown; closed."));
		Driver.SetResetButton(true);
		Driver.Step(1);
		Driver.SetResetButton(false);
		Driver.Step(2);
		Assert.Equal("Startup", Application.loadedLevelName);
		Driver.SetPowerButton(true);
		Driver.Step(2);
		Assert.True(Driver.pEnded);
	}

	[Fact]
	public void NandErrorsShowTheirWindowAndItsButtonsDoWhatTheySay()
	{
		string save = ToMainMenu();
		// A corrupted slot: NAND_07 when Story Mode loads it; A rewrites the slot.
		File.WriteAllBytes(Path.Combine(save, "S1data.bin"), new byte[200]);
		TestGame.Start(null, TestGame.pRepo, save);
		TestGame.ToSlots();
		Click(300, 130);
		Click(320, 140);
		Driver.Run(3f);
		Assert.True(Shown("The file cannot be used because the data is"));
		Driver.Run(2f);
		TestGame.Tap("A");
		Driver.Step(2);
		Assert.Equal(1, Writes("S1data.bin"));
		Assert.False(Shown("The file cannot be used"));


		// A corrupted icon file: NAND_07 over the splash; A writes the file anew and the game goes on.
		File.WriteAllBytes(Path.Combine(save, "Icondata.bin"), new byte[200]);
		TestGame.Start("Startup", TestGame.pRepo, save);
		Driver.Run(2f);
		Assert.True(Shown("The file cannot be used because the data is"));
		TestGame.Tap("A");
		Assert.Equal(1, Writes("Icondata.bin"));
		Assert.False(Shown("The file cannot be used"));
		Driver.Run(12f);
		Assert.Equal("GameMenu", Application.loadedLevelName);
		// B on the same window leaves for the console's menu.
		File.WriteAllBytes(Path.Combine(save, "Icondata.bin"), new byte[200]);
		TestGame.Start("Startup", TestGame.pRepo, save);
		Driver.Run(2f);
		TestGame.Tap("B");
		Assert.True(Driver.pEnded);

		// A full NAND: NAND_02; A goes to the data management.
		string full = TestGame.Start(null, TestGame.pRepo);
		using (FileStream f = File.Create(Path.Combine(full, "f.bin"))) f.SetLength(267780096);
		Driver.LoadLevel("Startup");
		Driver.Run(2f);
		Assert.True(Shown("There is not enough available space"));
		Driver.Run(2f);
		TestGame.Tap("A");
		Assert.True(TestGame.Logged("The console goes to its data management."));
		Assert.True(Driver.pEnded);
		File.Delete(Path.Combine(full, "f.bin"));
	}

	[Fact]
	public void ARemoteInCommunicationsErrorShowsItsWindowUntilCleared()
	{
		ToMainMenu();
		Driver.SetRemoteError(WiiErrorStatus.CommunicationsError);
		Driver.Step(20);
		Assert.True(Shown("Communications with the Wii Remote have"));
		Driver.SetRemoteError(WiiErrorStatus.None);
		Driver.Step(40);
		Assert.False(Shown("Communications with the Wii Remote have"));
	}

	[Fact]
	public void ADeleteEmptiesTheSlotAndMinusOverAnEmptySlotKeepsTheChosenOne()
	{
		ToMainMenu();
		Click(320, 260);
		Assert.True(Shown("Save slot 1"));
		// MINUS over empty slot 2: nothing to delete, slot 1 stays chosen.
		Driver.SetPointer(300, 230);
		Driver.Step(2);
		TestGame.Tap("MINUS");
		Assert.False(Shown("Delete this save?"));
		Assert.Equal(1, UiProfiles.pSlotIdx);
		// MINUS over slot 1, Yes: the slot and the icon file are written, the slot shows empty.
		Driver.SetPointer(300, 130);
		Driver.Step(2);
		TestGame.Tap("MINUS");
		Assert.True(Shown("Delete this save?"));
		Click(230, 300);
		Driver.Run(1f);
		Assert.True(TestGame.Logged("NAND: wrote S1data.bin"));
		Assert.Equal(-1, WsWebService.mWiiUserIcon.pPlayer1Icon);
		Assert.Contains(Driver.pScreen, d => d.mTexture == "IcoSaveEmpty" && d.mRect.y == 92);
	}
}
