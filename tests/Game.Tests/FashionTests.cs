using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>The fashion show on the repo's own level: collection, dressing room, catwalk and posing, judges, results.</summary>
public class FashionTests
{
	/// <summary>A new game's slot, the avatar creator (its record made and its parts table read, as Story
	/// Mode leaves them), then the fashion show at its collection menu.</summary>
	private static void Start()
	{
		TestGame.Start(null, TestGame.pRepo);
		WsWebService.InitGameSaveData();
		Application.LoadLevel("AvatarCreator");
		Driver.Step(2);
		Application.LoadLevel("FashionShow");
		Driver.Run(1);
	}

	/// <summary>Picks the collection of that menu row and goes to its dressing room.</summary>
	private static void Go(int inRow)
	{
		TestGame.Click(300, 100 + inRow * 50);
		TestGame.Click(480, 400);
		Driver.Run(3);
	}

	/// <summary>The dressing room's Runway button.</summary>
	private static void Runway() { TestGame.Click(570, 422); }

	private static FashionShowAvatar Player() { return FashionShowMain.pInstance.pAvatar; }

	private static string Worn(string inPath)
	{
		return GameObject.Find("PfAvatar").transform.Find(inPath).GetComponent<SkinnedMeshRenderer>().sharedMesh.name;
	}

	private static string Saved(string inPartType)
	{
		return AvatarData.pInstance.Part.First(p => p.PartType == inPartType).Geometries[0];
	}

	private static bool Shown(string inTexture) { return Driver.pScreen.Any(d => d.mTexture == inTexture); }

	private static string[] Offered<T>() where T : UiAVMenu
	{
		UiAVMenu menu = (UiAVMenu)GameObject.Find("DressingRoom/PfUiDressingRoom").GetComponent(typeof(T));
		return menu.mItems.Select(i => ((UiAVVariationItem)i.GetUserData()).mVariation._Name).ToArray();
	}

	private static bool Posing(string inClip)
	{
		return GameObject.Find("PfAvatar").transform.Find("Legs").animation.IsPlaying(inClip);
	}

	[Fact]
	public void ACollectionGivesItsEasyAssignmentAndOnlyItsStoreItems()
	{
		Start();
		Assert.Equal(GameStates.CollectionMenu, FashionShowMain.pInstance.pGameState);
		// Go takes nothing until a collection is picked.
		TestGame.Click(480, 400);
		Assert.Equal(GameStates.CollectionMenu, FashionShowMain.pInstance.pGameState);

		Go(1);
		Assert.Equal(GameStates.DressingRoom, FashionShowMain.pInstance.pGameState);
		Assert.Equal("Sports Collection", FashionShowData.pInstance.pCurrentCollectionName);
		Assert.Equal(AssignmentType.Easy, FashionShowData.pInstance.pCurrentAssignmentType);
		Assert.Contains(Driver.pScreen, d => d.mText == "Game Day");
		// The menus list the collection's store, none of the avatar creator's parts.
		Assert.Equal(new[] { "Team Jersey" }, Offered<UiAVMenuTops>());
		Assert.Equal(new[] { "Track Pants" }, Offered<UiAVMenuLegs>());
		Assert.True(Shown("RS_SHARED/AvTops/IcoTeamJersey"));
	}

	[Fact]
	public void APickIsWornByTheAvatarAndInItsRecordAndScoredAtRunway()
	{
		Start();
		Go(0);
		// The round starts in the store's shirt, shorts and flip-flops: casual, 30 of the optimum 40.
		Assert.Contains(Driver.pScreen, d => d.mText == "Beach Day");
		Assert.Equal(75, Player()._OptimalScore);

		TestGame.Click(485, 180);
		Assert.Equal("TuxedoJacket", Worn("Legs/Root_J/Top"));
		Assert.Equal("AvTops/TuxedoJacket", Saved("Top"));
		Assert.False(TestGame.Logged("GET PARENT BONE FAILED"));
		Assert.Equal(10, Player()._ScoreTops);

		Runway();
		Assert.Equal(0, Player()._ScoreTops);
		Assert.Equal(20, Player()._NonOptimalScore);
		Assert.Equal(50, Player()._OptimalScore);
	}

	[Fact]
	public void TheWalkEndsInJudgingWhoseRevealReachesDoneAndBackReturnsToTheSameAssignment()
	{
		Start();
		Go(0);
		Runway();
		TestGame.Tap("A");
		Assert.Equal(GameStates.Catwalk, FashionShowMain.pInstance.pGameState);
		Driver.Run(2);

		// Back leaves the walk for the same assignment, which the next walk does not count again.
		TestGame.Click(70, 422);
		Driver.Run(1);
		Assert.Equal(GameStates.DressingRoom, FashionShowMain.pInstance.pGameState);
		Assert.Contains(Driver.pScreen, d => d.mText == "Beach Day");
		Runway();
		Assert.Equal(1, FashionShowMain.pInstance.pAssignmentIndex);
		Assert.Equal(AssignmentType.Easy, FashionShowData.pInstance.pCurrentAssignmentType);

		Driver.Run(22);
		Assert.Equal(GameStates.Judging, FashionShowMain.pInstance.pGameState);
		UiShowJudges judges = (UiShowJudges)GameObject.Find("Judges/PfUiShowJudges").GetComponent(typeof(UiShowJudges));
		FieldInfo state = typeof(UiShowJudges).GetField("mJudgeStates", BindingFlags.NonPublic | BindingFlags.Instance);
		Driver.Run(8);
		Assert.Equal(JudgeStates.Done, state.GetValue(judges));
		Assert.Contains(Driver.pScreen, d => d.mText == "30");
	}

	[Fact]
	public void RightGesturesScoreTwentyEachAndAMissPlaysABadPoseOfEitherKind()
	{
		Start();
		Go(0);
		Runway();
		TestGame.Tap("A");
		Driver.Run(1);
		Driver.Touch("PfAvatar", "PfFsMarker");
		for (int i = 0; i < 3; i++)
		{
			Driver.Run(0.6f);
			string arrow = Driver.pScreen.Select(d => d.mTexture).First(t => t != null && t.StartsWith("FsArrow"));
			Driver.SetAcceleration(arrow.Contains("Right") ? new Vector3(3f, 0f, 0f) : arrow.Contains("Left") ? new Vector3(-3f, 0f, 0f)
				: arrow.Contains("Up") ? new Vector3(0f, 2f, 0f) : new Vector3(0f, -3f, 0f));
			Driver.Step(1);
			Driver.SetAcceleration(Vector3.zero);
		}
		Assert.Equal(60, Player()._GesturePoints);
		Assert.Equal(90, Player()._NonOptimalScore);
		Assert.True(Posing("FashionPose01") || Posing("FashionPose02"));

		// Each miss, at the next marker, ends the posing in one of the bad poses; in time both come.
		string[] bad = { "FashionPoseBad01", "FashionPoseBad02" };
		bool[] seen = new bool[2];
		for (int i = 0; i < 8 && !(seen[0] && seen[1]); i++)
		{
			Driver.Run(4f);
			Driver.Untouch("PfAvatar", "PfFsMarker");
			Driver.Touch("PfAvatar", "PfFsMarker");
			Driver.Run(2.6f);
			Assert.True(Posing(bad[0]) || Posing(bad[1]));
			seen[Posing(bad[0]) ? 0 : 1] = true;
		}
		Assert.Equal(new[] { true, true }, seen);
		Assert.Equal(60, Player()._GesturePoints);
	}

	[Fact]
	public void ARoundPosedAtTheMarkerReachesTheJudgesAndSoDoesTheNext()
	{
		Start();
		Go(0);
		Runway();
		TestGame.Tap("A");
		for (int round = 0; round < 2; round++)
		{
			Driver.Run(1);
			Driver.Touch("PfAvatar", "PfFsMarker");
			Driver.Run(30);
			Assert.Equal(GameStates.Judging, FashionShowMain.pInstance.pGameState);
			TestGame.Tap("A");
			Driver.Untouch("PfAvatar", "PfFsMarker");
			Runway();
		}
	}

	[Fact]
	public void ThreeRoundsEarnTheWhiteSandDollarAndAClosesTheResults()
	{
		Start();
		Go(0);
		Runway();
		TestGame.Tap("A");
		for (int round = 0; round < 3; round++)
		{
			Driver.Run(30);
			Assert.Equal(GameStates.Judging, FashionShowMain.pInstance.pGameState);
			TestGame.Tap("A");
			if (round < 2)
				Runway();
		}
		Assert.Equal(GameStates.ResultsScreen, FashionShowMain.pInstance.pGameState);
		Assert.Equal(10, ProductData.GetGameRewardDollars((int)GameID.FASHION_SHOW, 0));
		Assert.Equal(0, ProductData.GetGameRewardGold((int)GameID.FASHION_SHOW, 0));
		Assert.True(Shown("IcoSandDollarWhite"));

		// HOME is the console's menu; A, as on the judges' screen, goes back to the collections.
		TestGame.Tap("HOME");
		Assert.True(Shown("FsResultsBkg"));
		TestGame.Tap("A");
		Assert.Equal(GameStates.CollectionMenu, FashionShowMain.pInstance.pGameState);
		Assert.Contains(Driver.pScreen, d => d.mTexture == "IcoSandDollarWhite" && d.mRect.y == 85f);
	}

	[Fact]
	public void BackLoadsTheScubaHubInTheAvatarsOwnClothes()
	{
		TestGame.Start(null, TestGame.pRepo);
		WsWebService.InitGameSaveData();
		Application.LoadLevel("AvatarCreator");
		Driver.Step(2);
		AvatarData.SetGeometry("Legs", "AvLegs/SuitPants", 0);
		Application.LoadLevel("FashionShow");
		Driver.Run(1);
		Go(0);
		TestGame.Click(485, 180);
		Assert.Equal("BoardShorts", Worn("Legs"));

		TestGame.Click(70, 422);
		Driver.Step(1);
		Assert.Equal(GameStates.CollectionMenu, FashionShowMain.pInstance.pGameState);
		// The record that the hub dresses the avatar from is the one it came in with.
		TestGame.Click(160, 400);
		Assert.Equal("AvLegs/SuitPants", Saved("Legs"));
		Assert.Equal("__EMPTY__", Saved("Top"));
		Assert.Equal("ScubaHub", WiiLoadTransition.mNextLevel);
		Assert.Equal("PfMarker_SbFashionShowExit", AvAvatar.pStartLocation);
	}
}
