using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The start on the repo's own levels: logo, splash, the menu's title, the save slots with their icons, the main menu.</summary>
public class StartTests
{
	private static void Click(float inX, float inY)
	{
		TestGame.Click(inX, inY);
		Driver.Step(1);
	}

	/// <summary>From the boot to the menu's title: the logo movie skipped with A, the splash, the loading screen.</summary>
	private static void ToTitle()
	{
		Driver.LoadLevel("Startup");
		Driver.Run(1f);
		Assert.True(TestGame.Logged("Intro movie started"));
		TestGame.Tap("A");
		Driver.Run(5f);
		Assert.Equal("GameMenu", Application.loadedLevelName);
	}

	private static bool Drawn(string inTexture, float inX, float inY)
	{
		return Driver.pScreen.Any(d => d.mTexture == inTexture && d.mRect.x == inX && d.mRect.y == inY);
	}

	private static bool MainMenuShown() { return Driver.pScreen.Any(d => d.mText == "Story Mode") && Driver.pScreen.Any(d => d.mText == "Credits"); }

	[Fact]
	public void AnEmptySlotTakesAnIconWhichIsSavedAndShownOnTheNextStart()
	{
		string save = TestGame.Start(null, TestGame.pRepo);
		ToTitle();
		foreach (string file in new[] { "Icondata.bin", "S1data.bin", "S2data.bin", "S3data.bin" })
			Assert.True(File.Exists(Path.Combine(save, file)), file);
		TestGame.Tap("A");
		Assert.True(Drawn("IcoSaveEmpty", 20, 92));
		Click(300, 130);
		Assert.True(Drawn("IcoProfile0", 145, 145));
		Click(417, 177);
		Assert.True(Drawn("IcoProfile2", 20, 92));
		Assert.False(TestGame.Logged("SaveWiiUserIconData"));
		Click(320, 350);
		Assert.True(MainMenuShown());
		Assert.True(TestGame.Logged("SaveWiiUserIconData"));

		// The next start reads the icon file: slot 1 shows its icon, and a used slot goes straight to the main menu.
		TestGame.Start(null, TestGame.pRepo, save);
		ToTitle();
		Assert.True(TestGame.Logged("play1 icon = 2"));
		TestGame.Tap("A");
		Assert.True(Drawn("IcoProfile2", 20, 92));
		Assert.True(Drawn("IcoSaveEmpty", 20, 192));
		Click(300, 130);
		Assert.True(MainMenuShown());
	}
}
