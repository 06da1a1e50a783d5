using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Story mode on the repo's own levels: the creator, the intro cut scene, the hubs and their reward
/// sequences, the end game and the outro; Continue.</summary>
public class StoryTests
{
	/// <summary>Runs until the level is loaded (at most that many seconds).</summary>
	private static void RunTo(string inLevel, float inSeconds)
	{
		for (float t = 0f; t < inSeconds && Application.loadedLevelName != inLevel; t += 0.1f)
			Driver.Run(0.1f);
		Assert.Equal(inLevel, Application.loadedLevelName);
	}

	/// <summary>The clip that the voice pool plays, or null.</summary>
	private static string Voice()
	{
		SnChannel vo = (SnChannel)SnChannel.FindChannel("VO_Pool", "VOChannel");
		return vo.pIsPlaying ? vo.pAudioSource.clip.name : null;
	}

	private static string Mesh(string inPath)
	{
		return GameObject.Find("PfAvatar").transform.Find(inPath).GetComponent<SkinnedMeshRenderer>().sharedMesh.name;
	}

	/// <summary>A new game on a fresh save record, as the main menu starts it; ProductData read in.</summary>
	private static void NewGame()
	{
		TestGame.Start(null, TestGame.pRepo);
		WsWebService.InitGameSaveData();
		ProductData.Init();
	}

	/// <summary>A game's reward: its RewardSystem saves a lesson's sand dollars (50 make a helium tank).</summary>
	private static void EarnInAGame(int inDollars)
	{
		RewardSystem rewards = new GameObject("PfRewardSystem").AddComponent<RewardSystem>();
		rewards._RewardLevelInfo = new RewardLevelInfo[] { new RewardLevelInfo() };
		rewards.Initialize(1);
		rewards.GetLevelInfo().mNumWD = inDollars;
		rewards.SetRewardStatus();
	}

	[Fact]
	public void DoneInTheCreatorPlaysTheIntroOnTheBoatThenTheHubGreetsAndTheNextStartContinuesThere()
	{
		TestGame.Start(null, TestGame.pRepo);
		TestGame.ToMainMenu();
		TestGame.Click(320, 140);
		RunTo("AvatarCreator", 3f);
		TestGame.Click(380, 50);
		TestGame.Click(485, 180);
		string top = Mesh("Legs/Root_J/Top");
		Assert.NotEqual("HawaiianShirt", top);
		TestGame.Click(590, 50);
		TestGame.Click(485, 180);

		TestGame.Click(570, 422);
		RunTo("AdvWii_Intro", 2f);
		Driver.Step(2);
		Assert.Equal("BoatAttach", AvAvatar.pObject.transform.parent.name);
		Assert.Equal(AvAvatarState.LIMBO, AvAvatar.pState);
		Assert.Equal(top, Mesh("Legs/Root_J/Top"));
		TestGame.Tap("PLUS");
		Assert.False(WiiFrameUpdate.pIsGamePaused);

		// The hub: the avatar made again, dressed from the save; the NPC's intro voices in turn, the avatar still.
		RunTo("IslandHub", 8f);
		Driver.Run(1f);
		Assert.Equal(top, Mesh("Legs/Root_J/Top"));
		Assert.Equal("TopHat", Mesh("Legs/Root_J/Top/Root_Con/Spine01_J/Spine02_J/Spine03_J/Neck_J/Head_Con/Hat"));
		Assert.Equal("IslandHub", ProductData.pInstance.LastScene);
		Assert.Equal("VoIhIntro01", Voice());
		Assert.False(AvAvatar.pInputEnabled);
		Driver.Run(1.5f);
		Assert.Equal("VoIhIntro02", Voice());
		Driver.Run(3f);
		Assert.True(TestGame.Logged("CALLING THE END SEQUENCE"));
		Assert.True(AvAvatar.pInputEnabled);
		Vector3 was = AvAvatar.GetPosition();
		Driver.SetButton("UP", true);
		Driver.Run(1f);
		Driver.SetButton("UP", false);
		Assert.True((AvAvatar.GetPosition() - was).magnitude > 1f);

		// Quit with save (the pause menu), then Story Mode on that slot continues at the hub, without the intro.
		TestGame.Tap("PLUS");
		TestGame.Click(320, 310);
		TestGame.Click(230, 300);
		RunTo("GameMenu", 4f);
		Driver.Step(2);
		TestGame.Tap("A");
		TestGame.Click(300, 130);
		TestGame.Click(320, 140);
		RunTo("IslandHub", 3f);
		Assert.True(TestGame.Logged("Load lastscene : IslandHub"));
		Driver.Run(2f);
		Assert.Null(Voice());
		Assert.True(AvAvatar.pInputEnabled);
	}

	[Fact]
	public void ATankEarnedInAGameIsShownInTheHubByTheNpcAndTheDialogFlashesTheNewTankUntilA()
	{
		NewGame();
		ProductData.pInstance.Dollars = 100;
		EarnInAGame(50);
		Assert.True(RewardSystem.mPlayRewardSequence);
		Application.LoadLevel("IslandHub");
		Driver.Step(2);

		GameObject npc = GameObject.Find("NpcFrankie");
		Assert.True(npc.animation.IsPlaying("HeliumTank"));
		Assert.Equal("VoHeliumReward", Voice());
		Assert.True(GameObject.Find("PfHeliumTank").active);
		Driver.Run(3.1f);
		GameObject db = GameObject.Find("PfUiRewardHelium");
		Assert.True(db.active);
		// The third tank, the new one, flashes; the two held before stay as they were.
		UiItem tanks = db.GetComponent<UiRewardHelium>().FindItem("HeliumTanks");
		string seen = "";
		for (int i = 0; i < 12; i++, Driver.Step(1))
			seen += ((UiAnim2D)tanks.FindChildItemAt(2)).GetCurrAnimName() + ((UiAnim2D)tanks.FindChildItemAt(1)).GetCurrAnimName();
		Assert.Contains("Complete", seen);
		Assert.Contains("Empty", seen);
		Assert.Equal("", ((UiAnim2D)tanks.FindChildItemAt(1)).GetCurrAnimName());

		TestGame.Tap("A");
		Assert.False(db.active);
		Assert.False(RewardSystem.mPlayRewardSequence);
		Assert.Equal(0, ProductData.GetHeliumSequence());
		Assert.Equal("Complete", ((UiAnim2D)tanks.FindChildItemAt(2)).GetCurrAnimName());
	}

	[Fact]
	public void UnlockedClothesShowTheirIconAndHoldTheAvatarUntilA()
	{
		NewGame();
		RewardSystem.mPlayAvatarPartUnlockSequence.pValue = true;
		Application.LoadLevel("IslandHub");
		Driver.Step(2);
		GameObject db = GameObject.Find("PfUiRewardDB");
		Assert.True(db.active);
		UiRewardDB ui = db.GetComponent<UiRewardDB>();
		Assert.True(ui.FindItem("RewardClothes").IsVisible());
		Assert.False(ui.FindItem("RewardMyHouse").IsVisible());
		Assert.Equal(AvAvatarState.PAUSED, AvAvatar.pState);
		TestGame.Tap("A");
		Assert.False(db.active);
		Assert.False(RewardSystem.mPlayAvatarPartUnlockSequence);
		Assert.Equal(AvAvatarState.IDLE, AvAvatar.pState);
	}

	[Fact]
	public void TheTenthTankEndsTheGameFromScubaHubByWayOfIslandHubThenTheOutroAndTheCredits()
	{
		NewGame();
		ProductData.pInstance.Dollars = 450;
		EarnInAGame(50);
		Assert.True(RewardSystem.mPlayEndGameScene);
		Assert.Equal(1, ProductData.GetPlayThroughCount());
		WiiFrameUpdate.pSkipToGameMenu = true;
		Application.LoadLevel("ScubaHub");
		Driver.Step(2);
		Driver.Run(3.1f);
		Assert.True(TestGame.Logged("GOT THE TENTH TANK SO PLAY SPECIFIC VO"));
		Assert.Equal("VoHeliumDBScuba", Voice());
		TestGame.Tap("A");

		RunTo("IslandHub", 2f);
		Driver.Step(2);
		Assert.Equal("VoEndGame", Voice());
		Assert.True(GameObject.Find("NpcFrankie").animation.IsPlaying("Talk"));
		RunTo("AdvWii_Outro", 4f);
		Assert.Equal(2, ProductData.GetPlayThroughCount());
		Assert.False(RewardSystem.mPlayEndGameScene);
		RunTo("GameMenu", 6f);
		Driver.Step(3);
		Assert.True(GameObject.Find("PfUiCredits").GetComponent<UiAdventureLandCredits>().enabled);
	}
}
