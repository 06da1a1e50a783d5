using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>A bundle loader that counts the times all its menu's resources came in.</summary>
public class GamesMenuLoader : CoBundleLoader
{
	public int mAllLoaded;
	public override void OnAllBundlesLoaded() { mAllLoaded++; }
}

public class GamesTests
{
	private static void Near(Vector3 inExpected, Vector3 inActual)
	{
		Assert.True((inExpected - inActual).magnitude < 0.05f, "expected " + inExpected + ", got " + inActual.ToString("F3"));
	}

	[Fact]
	public void SplineControlMovesItsObjectAlongThePathAndStopsAtTheEnd()
	{
		TestGame.Start("GamesSpline");
		SplineControl walker = GameObject.Find("Walker").GetComponent<SplineControl>();
		Driver.Run(2.5f);
		// 5 units along: past the 3-unit first leg, 2 units into the second, facing along it.
		Near(new Vector3(2f, 0f, 3f), walker.transform.position);
		Near(new Vector3(1f, 0f, 0f), walker.transform.forward);
		Assert.False(walker.mEndReached);
		Driver.Run(2f);
		Near(new Vector3(4f, 0f, 3f), walker.transform.position);
		Assert.True(walker.mEndReached);
		Assert.Equal(7f, walker.CurrentPos);
	}

	[Fact]
	public void CoBundleLoaderFillsItsMenuFromItsTableAndLoadsTheItemsInView()
	{
		CoBundleLoader._ForceUnlockAll = false;
		TestGame.Start("GamesMenu");
		Driver.Step(1);
		try
		{
			UiMenu menu = GameObject.Find("PfMenu").GetComponent<UiMenu>();
			GamesMenuLoader loader = new GamesMenuLoader();
			loader.mMenu = menu;
			loader.SetLocked(true);
			loader.LoadMainTable("RS_SHARED/GamesIcons/TbGamesMenu.xml", "tnGamesMenu");
			// The locked record is left out; the one item a page shows has its icon, the next still loads.
			Assert.Equal(2, menu.GetNumItems());
			Assert.Equal("RS_SHARED/GamesIcons/IcoShell", menu.FindItemAt(0).GetTexture().name);
			Assert.Equal("Loading", menu.FindItemAt(1).GetTexture().name);
			Assert.Equal(0, loader.mAllLoaded);
			Driver.Step(1);
			Assert.Contains(Driver.pScreen, d => d.mTexture == "RS_SHARED/GamesIcons/IcoShell" && d.mRect.x == 100 && d.mRect.y == 100);
			loader.SetVisibleRange(menu, 1, 1);
			Assert.Equal("RS_SHARED/GamesIcons/IcoFish", menu.FindItemAt(1).GetTexture().name);
			Assert.Equal(1, loader.mAllLoaded);

			// The console's Unlock Menu is also the switch that unlocks the house items.
			Driver.SetKey("`", true);
			Driver.Step(1);
			Driver.SetKey("`", false);
			Driver.TypeText("Unlock Menu\n");
			Driver.Step(1);
			Assert.True(HouseItemData._UnlockAll);
			menu.ClearItems();
			loader.CreateAndLoadBundleList();
			Assert.Equal(3, menu.GetNumItems());
		}
		finally
		{
			CoBundleLoader._ForceUnlockAll = false;
		}
	}

	/// <summary>Starts the roller quiz and picks the lesson packet at that row of the lesson menu.</summary>
	private static BtRollerSquash StartBubbleQuiz(int inRow)
	{
		UiInterface.mClickProcessedFrame = -1;
		AvAvatar.pObject = null;
		TestGame.Start("GamesBubble");
		Driver.Step(2);
		TestGame.Click(250, 110 + 30 * inRow);
		Driver.Step(3);
		return GameObject.Find("PfBtGame").GetComponent<BtRollerSquash>();
	}

	/// <summary>The four answer items of the question shown, by the text written on them.</summary>
	private static Dictionary<string, BtAnswerItem> Answers()
	{
		Dictionary<string, BtAnswerItem> answers = new Dictionary<string, BtAnswerItem>();
		for (int i = 1; i <= 4; i++)
		{
			GameObject item = GameObject.Find("GamesBubbleGroup/Answers/PfAnswer" + i);
			answers[item.renderer.sharedMaterial.mainTexture.name] = item.GetComponent<BtAnswerItem>();
		}
		return answers;
	}

	private static void RollBallInto(Component inItem)
	{
		inItem.SendMessage("OnTriggerEnter", GameObject.Find("RollerSquashBall").GetComponent<Collider>());
	}

	[Fact]
	public void TheLessonsQuestionAndAnswersComeFromItsContentFileAndTheRightAnswerFinishesTheQuestion()
	{
		StartBubbleQuiz(0);
		UiToolbarHUD hud = GameObject.Find("PfHUD").GetComponent<UiToolbarHUD>();
		Assert.Equal("GamesSums", CmLessonData.pLessonID);
		// The first question drawn of the content table tnGamesSums: its text, its right answer and
		// three of its distractors on the four answer items.
		string question = hud.FindItem("TxtQuestion").GetText();
		Dictionary<string, BtAnswerItem> answers = Answers();
		string right = question == "1 + 1" ? "2" : "4";
		string[] distractors = question == "1 + 1" ? new[] { "3", "4", "5", "6" } : new[] { "5", "6", "7" };
		Assert.Contains(question, new[] { "1 + 1", "2 + 2" });
		Assert.True(answers[right].mbIsCorrectAnswer);
		Assert.Equal(3, answers.Keys.Count(a => distractors.Contains(a) && !answers[a].mbIsCorrectAnswer));

		RollBallInto(answers[right]);
		UiRoundIndicator meter = GameObject.Find("PfRoundIndicator").GetComponent<UiRoundIndicator>();
		Assert.Equal(RoundStatus.FINISHED, meter.GetRoundStatus(0));
		Assert.Equal("50", hud.FindItem("ScoreBkg").FindChildItemAt(2).GetText());
		// Only the first answer of a question counts.
		RollBallInto(answers.Values.First(a => !a.mbIsCorrectAnswer));
		Assert.Equal(RoundStatus.FINISHED, meter.GetRoundStatus(0));
	}

	[Fact]
	public void ALockedPacketStartsNothingAndAWrongAnswerFailsTheQuestionAndCostsHealth()
	{
		BtRollerSquash game = StartBubbleQuiz(1);
		Assert.False(GameObject.Find("PfUiLesson").GetComponent<UiLesson>().FindItem("LoadMenu").IsVisible());
		Assert.Null(GameObject.Find("GamesBubbleGroup"));
		TestGame.Click(250, 110);
		Driver.Step(3);

		RollBallInto(Answers().Values.First(a => !a.mbIsCorrectAnswer));
		UiRoundIndicator meter = GameObject.Find("PfRoundIndicator").GetComponent<UiRoundIndicator>();
		Assert.Equal(RoundStatus.FAILED, meter.GetRoundStatus(0));
		UiItem health = GameObject.Find("PfHUD").GetComponent<UiToolbarHUD>().FindItem("AniHealth");
		Assert.Equal(2, Enumerable.Range(0, 3).Count(i => health.FindChildItemAt(i).IsVisible()));
		Assert.True(game.mAnsReached);
	}
}
