using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The jetpack quiz: Mountain Jetpack and Manta Ray, from the lesson menu to the rewards and out.</summary>
public class JetpackTests
{
	/// <summary>Loads the level, picks the lesson packet at that row of its menu, ends the tutorial with A and lets the intro play.</summary>
	private static JetpackGame Play(string inLevel, int inRow)
	{
		UiInterface.mClickProcessedFrame = -1;
		AvAvatar.pObject = null;
		TestGame.Start(null, TestGame.pRepo);
		Application.LoadLevel(inLevel);
		Driver.Step(3);
		PickPacket(inRow);
		return GameObject.Find("PfJetpackGame").GetComponent<JetpackGame>();
	}

	private static void PickPacket(int inRow)
	{
		TestGame.Click(250, 110 + 30 * inRow);
		Driver.Step(3);
		Driver.SetPointer(320, 470);
		TestGame.Tap("A");
		Driver.Run(6f);
	}

	/// <summary>The stage's answer boxes of the game's kind.</summary>
	private static List<JetPackAnswerItem> Boxes(string inPrefix = "PfMtnJet")
	{
		return Enumerable.Range(1, 10).Select(i => GameObject.Find(inPrefix + "Answer" + i.ToString("D2")).GetComponent<JetPackAnswerItem>()).ToList();
	}

	private static UiInterface Screen(string inType)
	{
		return (UiInterface)GameObject.Find("PfUiJetpackGame").GetComponent(inType);
	}

	private static string Text(UiInterface inScreen, string inItem, string inChild = null)
	{
		UiItem item = inScreen.FindItem(inItem);
		return (inChild == null ? item : item.FindChildItem(inChild)).GetText();
	}

	private static int Lives()
	{
		UiItem life = Screen("UiJetpackGame").FindItem("Life");
		return Enumerable.Range(0, 3).Count(i => life.FindChildItemAt(i).IsVisible());
	}

	/// <summary>Fires with B and lets the shot touch the object.</summary>
	private static void Shoot(string inName)
	{
		TestGame.Tap("B");
		Driver.Touch("PfJetProjectile(Clone)", inName);
		Driver.Step(20);
	}

	/// <summary>Flies through each right box and shoots each distractor: a stage without a mistake.</summary>
	private static void WinStage()
	{
		foreach (JetPackAnswerItem box in Boxes())
		{
			if (box.mbIsCorrectAnswer)
			{
				Driver.Touch("PfAvatar", box.name);
				Driver.Step(20);
			}
			else
			{
				Shoot(box.name);
			}
		}
		Driver.Run(1f);
	}

	[Fact]
	public void APacketsBoxesHoldItsQuestionsRightAnswersAndDistractorsByItsGameplayLevel()
	{
		Play("MountainJetPack", 0);
		// Easy: 8 multiples of the question's number and 2 others, written on the boxes.
		int n = int.Parse(Text(Screen("UiJetpackGame"), "TxtQuestion").Substring("Multiples of ".Length));
		List<JetPackAnswerItem> boxes = Boxes();
		Assert.Equal(8, boxes.Count(b => b.mbIsCorrectAnswer));
		foreach (JetPackAnswerItem box in boxes)
		{
			int written = int.Parse(box.renderer.sharedMaterials[2].mainTexture.name);
			Assert.Equal(box.mbIsCorrectAnswer, written % n == 0);
		}
		// The content's voice clips come out of the bundle as placeholders.
		Assert.False(TestGame.Logged("not in bundle"));

		Play("MantaRay", 1);
		Assert.Equal(5, Boxes("PfMantaRay").Count(b => b.mbIsCorrectAnswer));
		Assert.Equal(AvAvatarSubState.UNDERWATER, AvAvatar.pSubState);
	}

	[Fact]
	public void ARightBoxScoresAndAWrongOrShotRightBoxCostsALifeUntilTheThirdLosesTheRound()
	{
		Play("MountainJetPack", 0);
		UiInterface hud = Screen("UiJetpackGame");
		List<JetPackAnswerItem> right = Boxes().Where(b => b.mbIsCorrectAnswer).ToList();
		List<JetPackAnswerItem> wrong = Boxes().Where(b => !b.mbIsCorrectAnswer).ToList();
		// A shot mine scores 5, a right box 25.
		Shoot("PfMtnJetMine01");
		Driver.Touch("PfAvatar", right[0].name);
		Driver.Step(20);
		Assert.Equal("30", Text(hud, "TxtPointCounter"));
		Assert.Equal("Right", ((UiAnim2D)hud.FindItem("Answers").FindChildItemAt(0)).GetCurrAnimName());
		Assert.False(right[0].gameObject.active);
		// Shooting a right box and flying through a distractor are mistakes.
		Shoot(right[1].name);
		Assert.Equal(2, Lives());
		Driver.Touch("PfAvatar", wrong[0].name);
		Driver.Step(20);
		Assert.Equal(1, Lives());
		Assert.Equal("Wrong", ((UiAnim2D)hud.FindItem("Answers").FindChildItemAt(2)).GetCurrAnimName());
		Driver.Touch("PfAvatar", wrong[1].name);
		Driver.Step(2);
		UiInterface stage = Screen("UiJetpackGameStage");
		Assert.True(stage.enabled);
		Assert.Equal("Incomplete!", Text(stage, "TxtComplete"));
		Assert.Equal("1", Text(stage, "TxtMineBonus", "TxtMineBonusNum"));
		// The lost stage ends the round with nothing earned.
		TestGame.Tap("A");
		UiInterface round = Screen("UiJetpackGameRound");
		Assert.True(round.enabled);
		Assert.Equal("Round Incomplete!", Text(round, "TxtRound"));
		Assert.Equal("No sand dollars this time.", Text(round, "TxtRewardMsg"));
	}

	[Fact]
	public void ABonusScoresAMineInRangeCostsALifeAndAFanOrTheCheatLiftsTheAvatarALevel()
	{
		Play("MountainJetPack", 0);
		Driver.Touch("PfAvatar", "PfMtnJetBonus01");
		Driver.Step(1);
		Assert.Equal("10", Text(Screen("UiJetpackGame"), "TxtPointCounter"));
		Assert.False(GameObject.Find("PfMtnJetBonus01"));
		// The mine is 40 ahead: it is quiet until the avatar is within 10 of it.
		Driver.Run(1f);
		Assert.Equal(3, Lives());
		AvAvatar.SetPosition(new Vector3(0f, 0f, 35f));
		Driver.Step(3);
		Assert.Equal(2, Lives());

		AvAvatar.SetPosition(Vector3.zero);
		Driver.Touch("PfAvatar", "PfMtnJetFanUp01");
		Assert.Equal(AvAvatarState.FNTS_IDLE, AvAvatar.pState);
		Driver.Run(1.5f);
		Assert.Equal(15f, AvAvatar.GetPosition().y, 3);
		Assert.Equal(AvAvatarState.IDLE, AvAvatar.pState);

		// With the cheats on, LeftAlt+1 and +2 put the avatar on the first and second level.
		JetpackGame.mCheatsEnabled = true;
		try
		{
			Driver.SetKey("left alt", true);
			Driver.SetKey("1", true);
			Driver.Step(1);
			Driver.SetKey("1", false);
			Assert.Equal(0f, AvAvatar.GetPosition().y, 3);
			Driver.SetKey("2", true);
			Driver.Step(1);
			Driver.SetKey("2", false);
			Driver.SetKey("left alt", false);
			Assert.Equal(JetpackGame.LEVEL_SPACING, AvAvatar.GetPosition().y, 3);
		}
		finally
		{
			JetpackGame.mCheatsEnabled = false;
		}
	}

	[Fact]
	public void HudBackGivesTheMenuAWonRoundSavesItsDollarsTwoWonLessonsCompleteAndBackLeavesForTheHub()
	{
		ProductData.InitDefault();
		Play("MountainJetPack", 0);
		UiMtnJetpackLesson menu = GameObject.Find("PfUiMtnJetpackLesson").GetComponent<UiMtnJetpackLesson>();
		TestGame.Click(600, 440);
		Assert.True(menu.enabled);
		Assert.False(Screen("UiJetpackGame").enabled);
		Assert.Null(GameObject.Find("GrpMjJetEa01"));

		// The easy lesson, three stages won: 750 points, a white and a gold sand dollar, saved.
		PickPacket(0);
		for (int stage = 0; stage < 3; stage++)
		{
			WinStage();
			Assert.Equal("Complete!", Text(Screen("UiJetpackGameStage"), "TxtComplete"));
			TestGame.Tap("A");
			Driver.Run(6f);
		}
		UiInterface round = Screen("UiJetpackGameRound");
		Assert.Equal("Round Complete!", Text(round, "TxtRound"));
		Assert.Equal("750", Text(round, "TxtCoinNum"));
		Assert.Equal("You earned a white and a gold sand dollar!", Text(round, "TxtRewardMsg"));
		Assert.Equal(10, ProductData.GetGameRewardDollars((int)GameID.JETPACK, 0));
		Assert.Equal(1, ProductData.GetGameRewardGold((int)GameID.JETPACK, 0));
		TestGame.Tap("A");
		Driver.Step(2);
		Assert.True(menu.enabled);

		// The hard lesson won too: every sand dollar of the game is earned, the completion dialog says so.
		PickPacket(1);
		for (int stage = 0; stage < 3; stage++)
		{
			WinStage();
			TestGame.Tap("A");
			Driver.Run(6f);
		}
		Assert.Equal(10, ProductData.GetGameRewardDollars((int)GameID.JETPACK, 1));
		TestGame.Tap("A");
		UiCompletionDialog done = GameObject.Find("PfCompletionDialog").GetComponent<UiCompletionDialog>();
		Assert.True(done.enabled);
		Assert.Equal("Every gold sand dollar is yours!", done.FindItem("TxtRewardMsg").GetText());
		TestGame.Tap("A");
		Driver.Step(2);
		Assert.False(done.enabled);
		Assert.True(menu.enabled);

		// The lesson menu's Back leaves for the hub, at the game's exit.
		TestGame.Click(40, 440);
		Assert.Equal("PfMarker_IhMtnJetPackExit", AvAvatar.pStartLocation);
		Assert.True(TestGame.Logged("TO: IslandHub"));
	}

	[Fact]
	public void PlusFreezesPlayAndQuitRestartsToTheTitle()
	{
		UiInterface.mClickProcessedFrame = -1;
		AvAvatar.pObject = null;
		TestGame.Start("Startup", TestGame.pRepo);
		Application.LoadLevel("MountainJetPack");
		Driver.Step(3);
		PickPacket(0);
		TestGame.Tap("PLUS");
		Assert.True(WiiFrameUpdate.pIsGamePaused);
		Assert.Equal(0f, Time.timeScale);
		TestGame.Tap("B");
		Assert.Null(GameObject.Find("PfJetProjectile(Clone)"));
		TestGame.Click(320, 310);
		TestGame.Click(230, 300);
		Driver.Run(8f);
		Assert.Equal("GameMenu", Application.loadedLevelName);
		Assert.Equal(1f, Time.timeScale);
		Assert.Contains(Driver.pScreen, d => d.mText == "Press A to start");
	}

	[Fact]
	public void EveryAnswerGroupOfTheLevelCanBeRolled()
	{
		HashSet<string> rolled = new HashSet<string>();
		for (int seed = 1; seed <= 6; seed++)
		{
			UiInterface.mClickProcessedFrame = -1;
			AvAvatar.pObject = null;
			TestGame.Start(null, TestGame.pRepo);
			Application.LoadLevel("MountainJetPack");
			Driver.Step(3);
			GameObject.Find("PfJetpackGame").GetComponent<JetpackGame>()._EasyLevelGroupNames = new[] { "JetpackGroupA", "JetpackGroupB" };
			Random.seed = seed;
			TestGame.Click(250, 110);
			Driver.Step(3);
			rolled.UnionWith(Driver.pLog.Where(l => l.StartsWith("mAdditiveLevelName: ")));
		}
		Assert.Equal(2, rolled.Count);
	}
}
