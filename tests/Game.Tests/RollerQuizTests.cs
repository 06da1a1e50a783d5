using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The roller quiz (Bubble Trouble, Rubble Trouble) on the repository's own levels, as Drill Mode loads them.</summary>
public class RollerQuizTests
{
	/// <summary>Loads the quiz level; its lesson menu lists the packets.</summary>
	private static BtRollerSquash Load(string inLevel)
	{
		Application.LoadLevel(inLevel);
		Driver.Step(2);
		return GameObject.Find("PfRollerSquash").GetComponent<BtRollerSquash>();
	}

	/// <summary>Picks the packet at that row of the lesson menu and lets its first question come in.</summary>
	private static void PickPacket(int inRow)
	{
		TestGame.Click(320, 140 + 40 * inRow);
		Driver.Step(5);
	}

	/// <summary>The number of the bubble of the group holding the right (or a wrong) answer.</summary>
	private static int Bubble(string inGroup, bool inRight)
	{
		return Enumerable.Range(1, 4).First(i => GameObject.Find(inGroup + "/Answers/PfAnswer" + i).GetComponent<BtAnswerItem>().mbIsCorrectAnswer == inRight);
	}

	/// <summary>Rolls the ball into a bubble, then into the goal, and takes the stage's end with A.</summary>
	private static void PlayStage(string inGroup, bool inRight)
	{
		Driver.Touch("RollerSquashBall", inGroup + "/Answers/PfAnswer" + Bubble(inGroup, inRight));
		Driver.Step(2);
		Driver.Touch("RollerSquashBall", inGroup + "/PfGoal");
		Driver.Step(2);
		TestGame.Tap("A");
		Driver.Step(3);
	}

	private static string Item(string inObject, string inItem, string inChild = null)
	{
		UiItem item = GameObject.Find(inObject).GetComponent<UiInterface>().FindItem(inItem);
		return (inChild == null ? item : item.FindChildItem(inChild)).GetText();
	}

	private static bool Drawn(string inText) { return Driver.pScreen.Any(d => d.mText == inText); }

	[Fact]
	public void BubbleTroubleGoesFromThePacketsThroughTenStagesToTheRewardsAndBackToTheHub()
	{
		TestGame.Start(null, TestGame.pRepo);
		Load("BubbleTrouble");
		// 40 dollars held: the won lesson adds its increment (the level's 10), and 50 make the first tank.
		ProductData.pInstance.Dollars = 40;
		Assert.True(Drawn("Multiply: easy") && Drawn("Multiply: hard"));
		PickPacket(0);
		TestGame.Tap("A");
		// The packet's tutorial, two 3 s voices, then the stage's prompt and its question.
		Driver.Run(12f);
		// The HUD: the question, the score and the gold target, three hearts.
		Assert.True(Driver.pScreen.Any(d => d.mText != null && d.mText.EndsWith(" = ?")));
		Assert.True(Drawn("0") && Drawn("500"));
		Assert.Equal(3, Driver.pScreen.Count(d => d.mTexture == "IcoBtHeart"));

		Driver.Touch("RollerSquashBall", "GrpBTEasy01/Answers/PfAnswer" + Bubble("GrpBTEasy01", true));
		// The right answer's voice waits half a second for its sound, then plays.
		SnIChannel voice = SnChannel.FindChannel("VO_Pool", "VOChannel");
		Driver.Step(1);
		Assert.DoesNotContain("VoBtRight", voice.pAudioSource.clip.name);
		Driver.Run(0.5f);
		Assert.StartsWith("VoBtRight", voice.pAudioSource.clip.name);
		UiRoundIndicator meter = GameObject.Find("PfRoundIndicator").GetComponent<UiRoundIndicator>();
		Assert.Equal(RoundStatus.FINISHED, meter.GetRoundStatus(0));
		Assert.Equal("50", Item("PfUiBtToolbar", "ScoreBkg", "TxtScore"));
		// 59.5 s left shows as a whole minute, not "0:60".
		Assert.Equal("1:00", Item("PfUiBtToolbar", "TimeBkg", "TxtTime"));
		Driver.Touch("RollerSquashBall", "GrpBTEasy01/PfGoal");
		Driver.Step(2);
		Assert.Equal("Stage  1 Complete!", Item("PfUiBtEndStage", "TxtStage"));
		Assert.Equal("75", Item("PfUiBtEndStage", "TxtTotal", "TxtTotalNum"));
		// A loads stage 2 in the layout kept from stage 1.
		TestGame.Tap("A");
		Driver.Step(3);
		Assert.Equal(RoundStatus.PROGRESS, meter.GetRoundStatus(1));
		Assert.False(TestGame.Logged("additive level still loading"));

		for (int i = 1; i < 10; i++)
		{
			PlayStage("GrpBTEasy01", true);
		}
		Assert.True(GameObject.Find("PfUiBtEndRound").GetComponent<UiBtEndRound>().enabled);
		Assert.Equal("750", Item("PfUiBtEndRound", "TxtTotal", "TxtTotalNum"));
		Assert.Equal("You won a blue and a gold sand dollar!", Item("PfUiBtEndRound", "TxtRewardMsg"));
		Assert.Equal("10", Item("PfUiBtEndRound", "AniSandDollarBlue", "TxtBlueNum"));
		Assert.Equal("1", Item("PfUiBtEndRound", "AniSandDollarGold", "TxtGoldNum"));
		Assert.Equal(10, ProductData.GetGameRewardDollars((int)GameID.BUBBLE_TROUBLE, 0));
		Assert.Equal(1, ProductData.GetGameRewardGold((int)GameID.BUBBLE_TROUBLE, 0));
		Assert.Equal(50, ProductData.pInstance.Dollars);
		Assert.Equal(1, ProductData.GetHeliumTanks());
		Assert.True(RewardSystem.mPlayRewardSequence);

		// A: the lesson menu again; a packet, then the HUD's Back and the lesson menu's Back leave for the hub.
		TestGame.Tap("A");
		Assert.True(GameObject.Find("PfUiLesson").GetComponent<UiLesson>().enabled);
		Driver.Step(3);
		PickPacket(0);
		Driver.Run(12f);
		Assert.True(Drawn("0") && Drawn("500"));
		TestGame.Click(605, 445);
		Assert.True(Drawn("Multiply: easy"));
		TestGame.Click(45, 445);
		Driver.Step(3);
		Assert.True(TestGame.Logged("TO: ScubaHub"));
	}

	[Fact]
	public void RubbleTroubleTakesThePacketsDifficultyAndAPunksContactCostsAHeart()
	{
		TestGame.Start(null, TestGame.pRepo);
		BtRollerSquash game = Load("RubbleTrouble");
		PickPacket(1);
		TestGame.Tap("A");
		Driver.Run(12f);
		// The hard packet: its group, its lesson and difficulty in the reward system, and its gold target.
		Assert.NotNull(GameObject.Find("GrpRTHard01"));
		RewardSystem rewards = GameObject.Find("PfRewardSystem").GetComponent<RewardSystem>();
		Assert.Equal(1, rewards.pCurrentActiveLesson);
		Assert.Equal(2, rewards.pCurrentDifficulty);
		Assert.Equal("600", Item("PfUiBtToolbar", "ScoreBkg", "TxtGoldTarget"));

		// The punk hits on contact, once a contact; not while the game is paused.
		Driver.Touch("RollerSquashBall", "GrpRTHard01/PunkPunks/PfPunkNormalRubbleTrouble01");
		Driver.Step(1);
		Assert.Equal(2, Driver.pScreen.Count(d => d.mTexture == "IcoBtHeart"));
		game.PauseGame(true);
		GameObject.Find("RollerSquashBall").GetComponent<BtRollerSquashBall>().Respawn();
		Driver.Touch("RollerSquashBall", "GrpRTHard01/PunkPunks/PfPunkNormalRubbleTrouble01");
		Driver.Step(1);
		Assert.Equal(2, Driver.pScreen.Count(d => d.mTexture == "IcoBtHeart"));

		TestGame.Click(605, 445);
		TestGame.Click(45, 445);
		Driver.Step(3);
		Assert.True(TestGame.Logged("TO: IslandHub"));
	}

	[Fact]
	public void AGoldAloneIsNamedSoTheCompletionCountsOnceAndADollarSavedEarlierIsNotGivenAgain()
	{
		TestGame.Start(null, TestGame.pRepo);
		BtRollerSquash game = Load("BubbleTrouble");
		game._MaxGoldSandDollars = 1;
		PickPacket(0);
		TestGame.Tap("A");
		Driver.Run(12f);
		PlayStage("GrpBTEasy01", false);
		for (int i = 1; i < 10; i++)
		{
			PlayStage("GrpBTEasy01", true);
		}
		// 9 right of 10 and 700 points: the gold only.
		Assert.Equal("You won a gold sand dollar!", Item("PfUiBtEndRound", "TxtRewardMsg"));
		Assert.Equal(0, ProductData.GetGameRewardDollars((int)GameID.BUBBLE_TROUBLE, 0));

		// Every gold won: OK opens the completion dialog and the round's end goes; A closes the dialog.
		TestGame.Click(320, 360);
		Assert.False(GameObject.Find("PfUiBtEndRound").GetComponent<UiBtEndRound>().enabled);
		Assert.True(GameObject.Find("PfCompletionDialog").GetComponent<UiCompletionDialog>().enabled);
		TestGame.Tap("A");
		Assert.Equal(1, ProductData.GetDollarCompletionStatus((int)GameID.BUBBLE_TROUBLE));
		Assert.True(GameObject.Find("PfUiLesson").GetComponent<UiLesson>().enabled);

		// A later visit: the gold saved for the packet is not given again; the blue is new.
		Load("BubbleTrouble");
		PickPacket(0);
		Driver.Run(12f);
		for (int i = 0; i < 10; i++)
		{
			PlayStage("GrpBTEasy01", true);
		}
		Assert.Equal("You have this gold sand dollar already.", Item("PfUiBtEndRound", "TxtRewardMsg"));
		Assert.Equal(1, ProductData.GetGameRewardGold((int)GameID.BUBBLE_TROUBLE, 0));
		Assert.Equal(10, ProductData.GetGameRewardDollars((int)GameID.BUBBLE_TROUBLE, 0));
	}
}
