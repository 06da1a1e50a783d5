using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The object that opened a dialog: it records the messages the dialog sends it.</summary>
public class UiReceiver : MonoBehaviour
{
	/// <summary>
	/// Messages are appended in arrival order, so comparing the whole list checks both which
	/// callbacks ran and that each ran once.
	/// </summary>
	public List<string> mHeard = new List<string>();
	private void OnChestClosed() { mHeard.Add("OnChestClosed"); }
	private void OnYes() { mHeard.Add("OnYes"); }
}

/// <summary>A script that handles the click before the screens do, as the game's skip checks do.</summary>
public class UiClickClaimer : MonoBehaviour
{
	private void Update()
	{
		// Once enabled, on the frame the button is released it marks the input processed, so
		// screens that check that flag leave the click alone.
		if (Input.GetMouseButtonUp(0))
			UiInterface.MarkInputProcessed();
	}
}

public class UiTests
{
	private static void Start(string inLevel)
	{
		TestGame.Start(inLevel);
		// One extra frame runs on the loaded level before the test looks up its objects.
		Driver.Step(1);
	}

	private static List<string> Heard() { return GameObject.Find("Opener").GetComponent<UiReceiver>().mHeard; }

	[Fact]
	public void ClickOnTheOKButtonReachesTheChestDialogWhichTellsItsOpener()
	{
		Start("UiDialogs");
		UiTreasureChestDB chest = GameObject.Find("PfUiTreasureChestDB").GetComponent<UiTreasureChestDB>();
		chest.SetText("You found a shell!");
		// (150, 300) is off the OK button, so nothing is heard yet; (320, 340) lies within the
		// button drawn at (280, 320).
		TestGame.Click(150, 300);
		Assert.Empty(Heard());
		TestGame.Click(320, 340);
		Assert.Equal(new[] { "OnChestClosed" }, Heard());
		Assert.Contains(Driver.pScreen, d => d.mKind == "Label" && d.mText == "You found a shell!");
		Assert.Contains(Driver.pScreen, d => d.mTexture == "OKBtn" && d.mRect.x == 280 && d.mRect.y == 320);
		Assert.Contains(Driver.pScreen, d => d.mTexture == "ChestReward" && d.mRect.x == 288 && d.mRect.y == 208);
	}

	[Fact]
	public void AClickIsTakenOnceAFrameByTheFrontScreenOnly()
	{
		Start("UiDialogs");
		GameObject.Find("PfUiYesNoDB").GetComponent<UiYesNoDB>().SetVisibility(true);
		TestGame.Click(320, 340);
		Assert.Equal(new[] { "OnYes" }, Heard());
		GameObject.Find("Claimer").GetComponent<UiClickClaimer>().enabled = true;
		// The claimer now takes the same click first, so the list stays at a single OnYes.
		TestGame.Click(320, 340);
		Assert.Equal(new[] { "OnYes" }, Heard());
	}

	[Fact]
	public void WhileAScreenIsExclusiveOnlyItTakesThePointerInFrontOfItsMask()
	{
		Start("UiDialogs");
		UiTreasureChestDB chest = GameObject.Find("PfUiTreasureChestDB").GetComponent<UiTreasureChestDB>();
		GameObject.Find("PfUiYesNoDB").GetComponent<UiYesNoDB>().SetVisibility(true);
		// With the chest exclusive, the click at the Yes button's spot reaches the chest only, and
		// the mask is drawn full width at depth 5.
		UiInterface.SetExclusive(chest, new Texture2D { name = "Mask" });
		TestGame.Click(320, 340);
		Assert.Equal(new[] { "OnChestClosed" }, Heard());
		Assert.Contains(Driver.pScreen, d => d.mTexture == "Mask" && d.mRect.width == 640 && d.mDepth == 5);
		// Clearing exclusivity lets the yes/no dialog take that click again.
		UiInterface.SetExclusive(null, null);
		TestGame.Click(320, 340);
		Assert.Equal(new[] { "OnChestClosed", "OnYes" }, Heard());
	}

	[Fact]
	public void ClickingAListItemSelectsItAndTheScreensScrollItemsPageTheList()
	{
		Start("UiList");
		GameObject list = GameObject.Find("PfUiList");
		UiMenu menu = list.GetComponent<UiMenu>();
		for (int i = 0; i < 5; i++)
		{
			UiItem row = menu.AddItem(menu.DuplicateItem("TxtRow"));
			row.SetText("Row " + i);
			row.SetVisibility(true);
		}
		TestGame.Click(140, 130);
		Assert.Same(menu.FindItemAt(1), menu.GetSelectedItem());
		// After this page turn only Row 3 and Row 4 are drawn, so y = 110 then hits Row 3.
		TestGame.Click(276, 176);
		Assert.Equal(1, menu.GetCurPageNo());
		Assert.Equal(new[] { "Row 3", "Row 4" }, Driver.pScreen.Where(d => d.mText != null && d.mText.StartsWith("Row")).Select(d => d.mText));
		TestGame.Click(140, 110);
		Assert.Same(menu.FindItemAt(3), menu.GetSelectedItem());
	}

	[Fact]
	public void TheConsoleOpensOnBackQuoteAndRunsTheTypedCommandWithItsArguments()
	{
		Start("UiConsole");
		Driver.TypeText("FrameRate on\n");
		Driver.Step(1);
		// Typed while the console is closed, the line is not run.
		Assert.False(GrFPS._Display);
		Driver.SetKey("`", true);
		Driver.Step(1);
		Driver.SetKey("`", false);
		Driver.TypeText("Nothing\n");
		Driver.Step(1);
		// The unknown command leaves the usage lines, FrameRate's among them, on screen.
		Assert.Contains(Driver.pScreen, d => d.mText == "FrameRate <on/off>");
		Driver.TypeText("FrameRate on\n");
		Driver.Step(2);
		try
		{
			Assert.True(GrFPS._Display);
			Assert.Contains(Driver.pScreen, d => d.mText == "framerate display ON");
			Assert.Contains(Driver.pScreen, d => d.mText != null && d.mText.StartsWith("FPS"));
		}
		finally
		{
			// The flag is static and would carry into later tests, so it is cleared even when an
			// assertion fails.
			GrFPS._Display = false;
		}
	}
}
