using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The push game (Pearl Push, Dodo Egg Push) on the repo's own levels: start dialog, level select, a level
/// played through contacts, results, game over, completion dialog and the way back.</summary>
public class PushGameTests
{
	private static void Click(float inX, float inY)
	{
		TestGame.Click(inX, inY);
		Driver.Step(1);
	}

	private static bool Shown(string inText) { return Driver.pScreen.Any(d => d.mText == inText); }

	private static bool Drawn(string inTexture, float inX, float inY)
	{
		return Driver.pScreen.Any(d => d.mTexture == inTexture && d.mRect.x == inX && d.mRect.y == inY);
	}

	/// <summary>The text of the named item of the screen on that object.</summary>
	private static string Text(string inObject, string inItem)
	{
		return GameObject.Find(inObject).GetComponent<UiInterface>().FindItem(inItem).GetText();
	}

	private static UiPushToolbar Toolbar { get { return UiPushToolbar.pInstance; } }

	/// <summary>Drill Mode, the game, then Start on its start dialog: the level select.</summary>
	private static void ToSelect(float inGameY, string inLevel)
	{
		Click(320, 200);
		Click(180, inGameY);
		Driver.Run(3f);
		Assert.Equal(inLevel, Application.loadedLevelName);
		Assert.True(Shown("Start"));
		Click(320, 360);
		Assert.False(Shown("Start"));
		Assert.True(Shown("1 to 10"));
	}

	/// <summary>Level 01 from the select: the navigation tutorial (A ends it), then the seconds given; the
	/// default lets the game's own tutorial, two steps of a 3 s voice each, end, the 3 s countdown run and
	/// the clock run a second.</summary>
	private static void PlayFirstLevel(float inSeconds = 10f)
	{
		Click(190, 120);
		Click(530, 420);
		Driver.Step(3);
		Assert.True(Shown("Getting around"));
		TestGame.Tap("A");
		Driver.Run(inSeconds);
	}

	/// <summary>Straight into the level, as the engine loads it, and through its first level's tutorials.</summary>
	private static void StartAt(string inLevel, float inSeconds = 10f)
	{
		TestGame.Start(null, TestGame.pRepo);
		Application.LoadLevel(inLevel);
		Driver.Step(2);
		Click(320, 360);
		PlayFirstLevel(inSeconds);
	}

	private static void PressUp(int inFrames)
	{
		Driver.SetButton("UP", true);
		Driver.Step(inFrames);
		Driver.SetButton("UP", false);
		Driver.Step(1);
	}

	[Fact]
	public void PearlPushFromDrillModeToTheResultsSavesBothSandDollarsWhichTheSelectShowsOnTheNextStart()
	{
		string save = TestGame.Start(null, TestGame.pRepo);
		TestGame.ToMainMenu();
		Assert.True(Shown("Drill Mode"));
		ToSelect(140, "PearlPush");
		// Ten levels a page, two a row; the scroll buttons page through the 30.
		Assert.True(Shown("Level 10"));
		Assert.False(Shown("Level 11"));
		Click(580, 225);
		Assert.True(Shown("11 to 20"));
		Assert.True(Shown("Level 11"));
		Click(60, 225);
		Assert.True(Shown("Level 01"));

		PlayFirstLevel();
		// The radar: the goal under the avatar at its centre, the hard pearl 1.5 m ahead 4 pixels above it.
		Assert.True(Drawn("IcoRadarGoal", 571, 411));
		Assert.True(Drawn("IcoRadarHard", 571, 406.875f));
		Driver.Run(4f);
		Assert.Equal("3", Text("PfUiToolbar", "Count"));
		Assert.Equal("00:55", Text("PfUiToolbar", "Time"));
		foreach (string pearl in new[] { "PearlEasy01", "PearlMedium01", "PearlHard01" })
			Driver.Touch(pearl, "GoalPlane");
		Driver.Step(2);
		Assert.Equal("3", Text("PfUiNextLevel", "NumPearlsPts"));
		Assert.Equal("15", Text("PfUiNextLevel", "NumBonusPts"));
		Assert.Equal("45", Text("PfUiNextLevel", "NumTotalPts"));
		Assert.Equal("1", Text("PfUiNextLevel", "NumLevel"));
		Assert.Equal("Next Level is", Text("PfUiNextLevel", "TxtNextLevel"));
		Assert.Equal("2", Text("PfUiNextLevel", "LevelNum"));
		Assert.True(Shown("Well done! You earned both sand dollars!"));

		// A: the select, with the level's two sand dollars on.
		Driver.SetPointer(20, 460);
		TestGame.Tap("A");
		Assert.True(Drawn("IcoSandDollarWhite", 245, 113));
		Assert.True(Drawn("IcoSandDollarGold", 280, 113));
		Assert.True(Drawn("IcoSandDollarOff", 485, 113));
		// Back: the hub that the game is in, at its exit.
		Click(110, 420);
		Assert.Equal("PfMarker_SbPearlPushExit", AvAvatar.pStartLocation);
		Driver.Run(3f);
		Assert.True(TestGame.Logged("TRANSITION FROM: PearlPush, TO: ScubaHub"));

		// The next start reads the slot back: the select shows the dollars earned.
		TestGame.Start(null, TestGame.pRepo, save);
		TestGame.ToMainMenu();
		Assert.True(Shown("Drill Mode"));
		ToSelect(140, "PearlPush");
		Assert.True(Drawn("IcoSandDollarWhite", 245, 113));
		Assert.True(Drawn("IcoSandDollarGold", 280, 113));

		// Quit Game from the pause menu restarts the game, with time running.
		TestGame.Tap("PLUS");
		Click(320, 310);
		Click(230, 300);
		Driver.Step(2);
		Assert.Equal("Startup", Application.loadedLevelName);
		float time = Time.time;
		Driver.Run(1f);
		Assert.Equal(1f, Time.timeScale);
		Assert.True(Time.time > time + 0.9f);
	}

	[Fact]
	public void ContactsCountGoalsResetTheClockPushAndKickAndTheAvatarWalksAfterAKickAndOnTheNextLevel()
	{
		StartAt("PearlPush");
		Assert.Equal("3", Text("PfUiToolbar", "Count"));
		GameObject avatar = AvAvatar.pObject;

		// The avatar in the goal counts nothing; a pearl does.
		Driver.Touch("PfAvatar", "GoalPlane");
		Driver.Step(1);
		Assert.Equal("3", Text("PfUiToolbar", "Count"));
		Driver.Touch("PearlEasy01", "GoalPlane");
		Driver.Step(1);
		Assert.Equal("2", Text("PfUiToolbar", "Count"));

		// The timer reset fills the clock up to the level's time and spends the bonus.
		Driver.Run(5f);
		Assert.Equal("00:53", Text("PfUiToolbar", "Time"));
		Driver.Touch("PfAvatar", "TimerReset");
		Driver.Step(1);
		Assert.Equal("00:59", Text("PfUiToolbar", "Time"));
		Assert.True(PpPlayerInfo.pInstance.pScore.pIsTimeBonusUsed);

		// Walking into a pearl pushes it away from the avatar.
		Rigidbody medium = GameObject.Find("PearlMedium01").rigidbody;
		Assert.True(medium.isKinematic);
		Driver.Touch("PfAvatar", "PearlMedium01");
		Assert.False(medium.isKinematic);
		Assert.True(medium.velocity.x > 0f && medium.velocity.z > 0f);

		// A shake over 2 g kicks the pearl that the avatar faces at 15; then the avatar walks again.
		Rigidbody hard = GameObject.Find("PearlHard01").rigidbody;
		Driver.SetAcceleration(new Vector3(0f, 3f, 0f));
		Driver.Step(1);
		Driver.SetAcceleration(Vector3.zero);
		Assert.Equal(15f, hard.velocity.magnitude, 3);
		Assert.True(hard.velocity.z > 0f);
		float z = avatar.transform.position.z;
		PressUp(30);
		Assert.True(avatar.transform.position.z > z + 1f);

		// The level done with the bonus spent (3 pearls, no bonus), Go plays level 02, where the avatar walks.
		Driver.Touch("PearlMedium01", "GoalPlane");
		Driver.Touch("PearlHard01", "GoalPlane");
		Driver.Step(2);
		Assert.Equal("0", Text("PfUiNextLevel", "NumBonusPts"));
		Assert.Equal("30", Text("PfUiNextLevel", "NumTotalPts"));
		Click(530, 420);
		Assert.True(Shown("Level 02"));
		Click(530, 420);
		Driver.Step(3);
		Assert.Equal(1, Toolbar._CurrentLevel);
		Assert.Equal(Vector3.zero, avatar.transform.position);
		// After the level's countdown.
		Driver.Run(3f);
		PressUp(30);
		Assert.True(avatar.transform.position.z > 1f);
	}

	[Fact]
	public void TheClockRunningOutShowsTheGameOverWithoutADollarAndItsAReturnsToTheSelect()
	{
		StartAt("PearlPush");
		Driver.Run(60f);
		Assert.True(Shown("You didn't earn a sand dollar."));
		Assert.Equal("1", Text("PfUiGameOver", "LevelNum"));
		// Late goals count nothing once the game is over.
		Driver.Touch("PearlEasy01", "GoalPlane");
		Assert.Equal("3", Text("PfUiToolbar", "Count"));
		TestGame.Tap("A");
		Assert.False(Shown("You didn't earn a sand dollar."));
		Assert.True(Shown("Level 01"));
		Assert.Equal(0, ProductData.GetGameRewardDollars((int)GameID.PEARL_PUSH, 0));
	}

	[Fact]
	public void TheLastGoldSandDollarShowsTheCompletionDialogWhoseAOpensTheSelect()
	{
		StartAt("PearlPush");
		for (int level = 1; level < PpLevelInfo.pLevelCount; level++)
			ProductData.SetGameRewardStatus((int)GameID.PEARL_PUSH, level, 1, 1);
		foreach (string pearl in new[] { "PearlEasy01", "PearlMedium01", "PearlHard01" })
			Driver.Touch(pearl, "GoalPlane");
		Driver.Step(2);
		Assert.True(Shown("Well done! You earned both sand dollars!"));
		// A (with the pointer off the results' Go, whose click skips the dialog) shows the completion dialog.
		Driver.SetPointer(20, 460);
		TestGame.Tap("A");
		Assert.True(Shown("You earned every gold sand dollar of Pearl Push!"));
		Assert.True(Drawn("IcoSandDollarGold", 340, 240));
		Assert.Equal(1, ProductData.GetDollarCompletionStatus((int)GameID.PEARL_PUSH));
		Assert.False(Shown("Level 01"));
		TestGame.Tap("A");
		Assert.False(Shown("You earned every gold sand dollar of Pearl Push!"));
		Assert.True(Shown("Level 01"));
	}

	[Fact]
	public void TheHighScoreHooksPauseTheGameAndGiveItBack()
	{
		StartAt("PearlPush");
		Toolbar.LaunchHighScoreMenu();
		Assert.True(Toolbar.pIsGamePaused);
		Assert.False(Toolbar._Visible);
		Assert.False(AvAvatar.pObject.active);
		Assert.False(UiPpSelectLevel.pInstance.enabled);
		string time = Text("PfUiToolbar", "Time");
		Driver.Run(2f);
		Assert.Equal(time, Text("PfUiToolbar", "Time"));
		Toolbar.gameObject.SendMessage("OnHighScoresDone");
		Assert.False(Toolbar.pIsGamePaused);
		Assert.True(Toolbar._Visible);
		Assert.True(AvAvatar.pObject.active);
		Assert.True(UiPpSelectLevel.pInstance.enabled);
	}

	[Fact]
	public void DodoEggPushPlaysItsOwnTutorialsSoItsClockRunsAndBackGoesToTheIslandHub()
	{
		StartAt("EggPush", 1f);
		Assert.True(TestGame.Logged("mAdditiveLevelName: GrpEggPushEasy01"));
		Assert.True(ProductData.TutorialComplete("tnEggPushFirstTime"));
		// Each step's text is drawn while its voice plays; the clock waits for the last step's end.
		Assert.True(Shown("Push the dodo eggs into the nest."));
		Driver.Run(3f);
		Assert.False(Shown("Push the dodo eggs into the nest."));
		Assert.True(Shown("Watch the radar to find them."));
		Assert.Equal("01:00", Text("PfUiToolbar", "Time"));
		// Then a 3 s countdown, the avatar hidden and the clock still, before the clock runs.
		Driver.Run(2.5f);
		Assert.False(Shown("Watch the radar to find them."));
		Assert.True(Toolbar.FindItem("CountDown2").IsVisible());
		Assert.False(AvAvatar.pObject.active);
		string time = Text("PfUiToolbar", "Time");
		Driver.Run(2.5f);
		Assert.True(Toolbar.FindItem("CountDown0").IsVisible());
		Assert.Equal(time, Text("PfUiToolbar", "Time"));
		Driver.Run(2.5f);
		Assert.True(AvAvatar.pObject.active);
		Assert.Equal("00:57", Text("PfUiToolbar", "Time"));
		Click(50, 30);
		Assert.True(Shown("Level 01"));
		Click(110, 420);
		Assert.Equal("PfMarker_IhEggPushExit", AvAvatar.pStartLocation);
		Assert.True(TestGame.Logged("IslandHub"));
	}
}
