using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The dance game on the repo's DanceScene: the song list from the charts, the levels, the tutorial,
/// the swings graded on the beat, the round screen, the sand dollars saved, the completion dialog and Back.</summary>
public class DanceTests
{
	/// <summary>A new run from Startup with slot 1 loaded, as Story Mode leaves it, then DanceScene (the host's
	/// level; through the loading screen when asked) until its song list is up.</summary>
	private static string Enter(bool inThroughLoadScreen = false)
	{
		string save = TestGame.Start("Startup", TestGame.pRepo);
		for (int i = 0; i < 120 && !WiiFrameUpdate.pStartComplete; i++) Driver.Step(1);
		WiiFrameUpdate.LoadUserDataBySlot(1);
		for (int i = 0; i < 120 && !WiiFrameUpdate.pIsLoaded; i++) Driver.Step(1);
		Assert.True(WiiFrameUpdate.pIsLoaded);
		if (inThroughLoadScreen)
			RsResourceManager.LoadLevel("DanceScene");
		else
			Application.LoadLevel("DanceScene");
		Driver.Run(2f);
		Assert.Equal("DanceScene", Application.loadedLevelName);
		return save;
	}

	private static bool Shown(string inText) { return Driver.pScreen.Any(d => d.mText == inText); }

	private static bool Drawn(string inTexture, float inX, float inY)
	{
		return Driver.pScreen.Any(d => d.mTexture == inTexture && d.mRect.x == inX && d.mRect.y == inY);
	}

	/// <summary>BigBand on Easy, Start; A closes the tutorial of the first Start after a load.</summary>
	private static void PlayBigBand(bool inTutorial)
	{
		TestGame.Click(150, 80);
		TestGame.Click(380, 80);
		TestGame.Click(380, 260);
		Driver.Step(1);
		Assert.Equal(inTutorial, Shown("Dance!"));
		if (inTutorial)
			TestGame.Tap("A");
		Assert.True(Shown("3"));
	}

	/// <summary>Left, up, right, down: a swing of one frame each, on the chart's beats (1000 … 2500 ms).</summary>
	private static void SwingTheChart()
	{
		Vector3[] swings = { new Vector3(3f, 0f, 0f), new Vector3(0f, 2f, 0f), new Vector3(-3f, 0f, 0f), new Vector3(0f, -3f, 0f) };
		for (int i = 0; i < swings.Length; i++)
		{
			Driver.Run(i == 0 ? 4f - 1f / 60f : 0.48f);
			Driver.SetAcceleration(swings[i]);
			Driver.Step(1);
			Driver.SetAcceleration(Vector3.zero);
		}
	}

	private static float Meter()
	{
		return ((LightFollowRobot)GameObject.Find("SpotlightTop").GetComponent(typeof(LightFollowRobot))).performance;
	}

	[Fact]
	public void TheChartsFillTheSongListAndALockedSongLeavesTheLevelsOff()
	{
		Enter();
		Assert.Equal(2, NS_Dance.GetDanceCount());
		Assert.Equal("BigBand", NS_Dance.GetDanceDisplayName(0));
		Assert.False(NS_Dance.GetUnlock(1));
		int[] chart = NS_Dance.GetDanceData(0, NS_Dance.dance_level_easy);
		Assert.Equal(NS_Dance.DanceAnimID("DanceTwist"), NS_Dance.DanceMoveAnim(chart[0]));
		Assert.Equal(NS_Dance.dance_key_marker_down, NS_Dance.DanceMoveKey(chart[4]));
		Assert.True(NS_Dance.DanceMoveIsEnd(chart[5]));
		Assert.Equal(6500, NS_Dance.DanceMoveTime(chart[5]));
		Assert.Null(GameObject.Find("DanceTableInfo"));
		Assert.True(Shown("BigBand") && Shown("Pop"));

		// Pop is locked: its voice only, and Easy stays off (no gold score).
		TestGame.Click(150, 104);
		TestGame.Click(380, 80);
		Assert.False(Shown("150"));
	}

	[Fact]
	public void EasyShowsTheGoldScoreAndOnlyTheFirstStartAfterALoadPlaysTheTutorial()
	{
		Enter();
		TestGame.Click(150, 80);
		TestGame.Click(380, 80);
		Assert.True(Shown("150"));
		PlayBigBand(true);
		Driver.Run(2f);

		// Back in the song leaves it for the song list; Start again counts down at once.
		TestGame.Click(70, 440);
		Driver.Step(2);
		Assert.True(Shown("BigBand"));
		PlayBigBand(false);
	}

	[Fact]
	public void SwingsOnTheBeatArePerfectAndASongWithoutSwingsIsMissedAndLost()
	{
		Enter();
		PlayBigBand(true);
		SwingTheChart();
		Assert.Equal(4, Driver.pScreen.Count(d => d.mText == "perfect"));
		Assert.True(Shown("200"));
		Assert.Equal(0.7f, Meter(), 3);
		Driver.Run(5f);
		Assert.True(Shown("Song Complete!"));

		Enter();
		PlayBigBand(true);
		Driver.Run(6.2f);
		Assert.Equal(3, Driver.pScreen.Count(d => d.mText == "miss"));
		Driver.Run(5f);
		// The last arrow's miss would come in the step that meets the end marker, which ends the song first.
		Assert.Equal(0.35f, Meter(), 3);
		Assert.True(Shown("Song Incomplete!"));
		Assert.True(Shown("You didn't earn sand dollars."));
	}

	[Fact]
	public void AWinShowsTheCompletionDialogAfterTheRoundScreenAndBackSavesItsSandDollarsOnTheWayToTheLastLevel()
	{
		string save = Enter(true);
		Assert.Equal("Startup", RsResourceManager.pLastLevel);
		PlayBigBand(true);
		SwingTheChart();
		Driver.Run(5f);
		Assert.True(Shown("Song Complete!"));
		Assert.True(Shown("Well done! You earned both sand dollars!"));

		// The round screen waits for A, the pointer's button: a click on Back (off) closes it for the dialog.
		Assert.False(Shown("You have every gold sand dollar!"));
		TestGame.Click(70, 440);
		Driver.Run(1f);
		Assert.Equal("DanceScene", Application.loadedLevelName);
		Assert.True(Shown("You have every gold sand dollar!"));
		Assert.False(Shown("Song Complete!"));
		TestGame.Tap("A");
		Assert.True(Drawn("IcoSandDollarWhite", 180, 66) && Drawn("IcoSandDollarGold", 225, 66));

		TestGame.Click(70, 440);
		Driver.Run(3f);
		Assert.Equal("Startup", Application.loadedLevelName);
		// The loading screen kept from the first Startup stays the only one: no copy draws black over the splash.
		Driver.Run(1f);
		Assert.Single(Driver.pScreen, d => d.mTexture == "FadeBlack");
		NewGameSaveData game = (NewGameSaveData)new NewGameSaveData().LoadGameSaveData(File.ReadAllBytes(Path.Combine(save, "S1data.bin")));
		ProductDataGameSatatus dance = game.pProductData.GameSatatusArray.Single(g => g.GameName == (int)GameID.DANCE_SCENE && g.GameLevel == 0);
		Assert.Equal(10, dance.DollarReward);
		Assert.Equal(1, dance.GoldReward);
		Assert.Equal(2, dance.DollarsCompletion);
	}
}
