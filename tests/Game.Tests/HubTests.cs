/*
 * Tests the hub levels and the dialogs of the HubDialogs level, and defines HubGame, a
 * MonoBehaviour that counts OnWiiTutorialDone messages. Most hub tests go through ToHub, which
 * makes the save data and sets the slot's dollars and gold before the hub loads, so the toolbar
 * shows those counts. Voice returns the clip playing on the VO_Pool VOChannel, or null when that
 * channel is silent; the tests use it to tell which line played. The dialog tests call
 * UiTutorialDB and UiCompletionDialog directly and answer them with A taps.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>A game that shows its tutorial dialog and hears when it is done.</summary>
public class HubGame : MonoBehaviour
{
	public GameObject _TutorialDB;
	public int mDone;
	/// <summary>
	/// Counts every call, whatever inDone holds.
	/// </summary>
	private void OnWiiTutorialDone(bool inDone) { mDone++; }
}

/// <summary>The hubs' parts on the repo's own levels (toolbar, NPCs, telescope, exit markers, slide, respawn), and
/// the tutorial and completion dialogs that each game level holds.</summary>
public class HubTests
{
	/// <summary>A story game's slot with ProductData read in; then the hub, as the engine loads it.</summary>
	private static void ToHub(string inHub, int inDollars, int inGold)
	{
		TestGame.Start(null, TestGame.pRepo);
		WsWebService.InitGameSaveData();
		ProductData.Init();
		// Set after Init and before the level loads, so the hub reads these values on its first
		// frames.
		ProductData.pInstance.Dollars = inDollars;
		ProductData.pInstance.Gold = inGold;
		Application.LoadLevel(inHub);
		Driver.Step(2);
	}

	private static string Voice()
	{
		SnChannel vo = (SnChannel)SnChannel.FindChannel("VO_Pool", "VOChannel");
		// Null means nothing is playing, which is what Assert.Null checks for a click that should
		// stay silent.
		return vo.pIsPlaying ? vo.pAudioSource.clip.name : null;
	}

	private static Vector3 At(string inName) { return GameObject.Find(inName).transform.position; }

	[Fact]
	public void TheToolbarCountsFromProductDataAndHelpPlaysTheNextLine()
	{
		ToHub("IslandHub", 120, 7);
		Driver.Run(2.5f);
		// The text and its x position together tell the dollar field (x 20) from the gold field (x
		// 90).
		Assert.Contains(Driver.pScreen, d => d.mText == "120" && d.mRect.x == 20f);
		Assert.Contains(Driver.pScreen, d => d.mText == "7" && d.mRect.x == 90f);
		Assert.Equal(2, Driver.pScreen.Count(d => d.mTexture == "HubTankFull"));
		Assert.Equal(8, Driver.pScreen.Count(d => d.mTexture == "HubTankEmpty"));
		TestGame.Click(605, 35);
		Assert.Equal("VoIhHelp01", Voice());
		// Each help click moves on to the next line: 01, then 02.
		TestGame.Click(605, 35);
		Assert.Equal("VoIhHelp02", Voice());
	}

	[Fact]
	public void NpcsComeToTheirMarkersWithTheEffectAndANearClickPlaysALineOfAGameNotYetRewarded()
	{
		TestGame.Start(null, TestGame.pRepo);
		WsWebService.InitGameSaveData();
		ProductData.Init();
		// Egg Push and Rubble Trouble get reward status and Jetpack does not, so Frankie's line is
		// the jetpack one.
		ProductData.SetGameRewardStatus((int)GameID.EGG_PUSH, 1, 5, 0);
		ProductData.SetGameRewardStatus((int)GameID.RUBBLE_TROUBLE, 2, 5, 0);
		Application.LoadLevel("IslandHub");
		Driver.Step(2);
		// The level's NPC moves from where it stood (an effect there and at the marker); the other comes from its
		// prefab, from out of view (an effect at the marker only).
		Assert.Equal(At("PfMarker_NpcFrankie"), At("NpcFrankie"));
		Assert.Equal(At("PfMarker_NpcCoco"), At("NpcCoco"));
		// Three effects: two for the NPC that moved (its old spot and its marker) and one for the
		// NPC from the prefab.
		Assert.Equal(3, Object.FindObjectsOfType(typeof(Transform)).Count(t => t.name.StartsWith("PfTeleportFx")));

		AvAvatar.TeleportTo(new Vector3(0f, 0f, 20f));
		Driver.Pick("NpcFrankie");
		Assert.Null(Voice());
		// From 20 away the pick plays nothing; from 2 away it plays Frankie's line.
		AvAvatar.TeleportTo(new Vector3(0f, 0f, 2f));
		Driver.Pick("NpcFrankie");
		Assert.Equal("VoFrJetpack01", Voice());
	}

	[Fact]
	public void TheTelescopeHidesTheAvatarAndToolbarZoomsWhileHeldAndBackGivesThemBack()
	{
		ToHub("IslandHub", 0, 0);
		Driver.Pick("PfTelescope");
		GameObject screen = GameObject.Find("PfUiTelescope");
		Camera cam = GameObject.Find("PfTelescopeCamera").camera;
		Assert.False(AvAvatar.pObject.active);
		// GameObject.Find returns null for an inactive or missing object, and the null converts to
		// false.
		Assert.False(GameObject.Find("PfUiToolbar"));
		Assert.Contains("tnCamFirst", ProductData.pTutorialsList);
		Assert.Equal("VoTelescopeFrankie", Voice());

		Driver.SetPointer(50, 430);
		Driver.SetPointerButton(true);
		Driver.Run(1f);
		Driver.SetPointerButton(false);
		Driver.Step(1);
		// Holding the pointer for one second zooms the field of view from 60 to about 57; the
		// range allows for frame timing.
		Assert.InRange(cam.fieldOfView, 56.9f, 57.1f);
		TestGame.Click(590, 430);
		Assert.False(screen.active);
		Assert.True(AvAvatar.pObject.active);
		Assert.True(GameObject.Find("PfUiToolbar").active);
		Assert.Equal(60f, cam.fieldOfView);

		// The tutorial plays the first time only.
		Driver.Pick("PfTelescope");
		// The tnCamFirst entry recorded on the first visit stops the tutorial from playing again.
		Assert.False(TutorialManager.IsTutorialPlaying());
	}

	[Fact]
	public void EachGamesExitMarkerIsWhereTheHubPutsTheAvatar()
	{
		ToHub("IslandHub", 0, 0);
		foreach (string exit in new[] { "IhTreeHouse", "IhEggPush", "IhRubbleTrouble", "IhMtnJetPack", "SbPearlPush", "SbBubbleTrouble", "SbMantaRay", "SbFashionShow" })
		{
			// The start location is set before the load, so the hub puts the avatar at the marker
			// as it loads. Names starting with Ih load IslandHub; the rest load ScubaHub.
			AvAvatar.pStartLocation = "PfMarker_" + exit + "Exit";
			Application.LoadLevel(exit.StartsWith("Ih") ? "IslandHub" : "ScubaHub");
			Driver.Step(2);
			Assert.Equal(At("PfMarker_" + exit + "Exit"), AvAvatar.GetPosition());
		}
	}

	[Fact]
	public void TheSlideTakesTheAvatarDownItsPathAndAFallPutsItBackAtTheLastRespawnMarker()
	{
		ToHub("IslandHub", 0, 0);
		AvAvatar.TeleportTo(new Vector3(20f, 0f, 1f));
		Driver.Step(2);
		// The slide pauses the avatar and removes the toolbar while it rides; after three seconds
		// it ends at (20, -3, 12) with input and toolbar back.
		Assert.Equal(AvAvatarState.PAUSED, AvAvatar.pState);
		Assert.False(GameObject.Find("PfUiToolbar"));
		Driver.Run(3f);
		Assert.Equal(new Vector3(20f, -3f, 12f), AvAvatar.GetPosition());
		Assert.Equal(AvAvatarState.IDLE, AvAvatar.pState);
		Assert.True(AvAvatar.pInputEnabled);
		Assert.True(GameObject.Find("PfUiToolbar").active);

		// Touching the marker records it as the respawn point; the later fall touch sends the
		// avatar back there.
		Driver.Touch("PfAvatar", "PfRespawnMarker01");
		AvAvatar.TeleportTo(new Vector3(0f, -30f, 0f));
		Driver.Touch("PfAvatar", "PfRespawnFall");
		Assert.Equal(At("PfRespawnMarker01"), AvAvatar.GetPosition());
	}

	[Fact]
	public void TheTutorialDialogStepsWithAThenTellsTheGame()
	{
		TestGame.Start("HubDialogs");
		Driver.Step(1);
		HubGame game = GameObject.Find("PfHubGame").GetComponent<HubGame>();
		UiTutorialDB db = game._TutorialDB.GetComponent<UiTutorialDB>();
		// The game object is the receiver of OnWiiTutorialDone, which increments mDone.
		db.PlayTutorial(TutorialType.GeneralNavigation, game.gameObject);
		Driver.Step(2);
		Assert.True(game._TutorialDB.active);
		Assert.True(UiPauseMenu.pDisablePause);
		Assert.Equal("Push", ((UiText)db.FindItem("TxtTitle")).GetText());
		Assert.Equal("VoTutPush", Voice());

		// The first A turns from the Push page to the Steer page with its movie; the second closes
		// the dialog, tells the game once and turns pause back on.
		TestGame.Tap("A");
		Assert.Equal("Steer", ((UiText)db.FindItem("TxtTitle")).GetText());
		Assert.True(WiiMoviePlayer.IsPlaying());
		Assert.Equal(0, game.mDone);
		TestGame.Tap("A");
		Assert.False(game._TutorialDB.active);
		Assert.Equal(1, game.mDone);
		Assert.False(UiPauseMenu.pDisablePause);
	}

	[Fact]
	public void ACompletionShowsItsMessageOnceAndCallsBackOnceOnA()
	{
		TestGame.Start("HubDialogs");
		WsWebService.InitGameSaveData();
		ProductData.Init();
		ProductData.SetGameRewardStatus((int)GameID.PEARL_PUSH, 0, 10, 0);
		Driver.Step(1);
		UiCompletionDialog dialog = GameObject.Find("PfCompletionDialog").GetComponent<UiCompletionDialog>();
		int calls = 0;
		dialog.SetCompletion(true, false, () => calls++);
		Driver.Step(1);
		Assert.True(dialog.enabled);
		Assert.Equal("All the white sand dollars!", ((UiText)dialog.FindItem("TxtRewardMsg")).GetText());
		Assert.Equal("On", ((UiAnim2D)dialog.FindItem("AniSandDollarWhite")).GetCurrAnimName());
		Assert.Equal("VoAllWhite", Voice());
		TestGame.Tap("A");
		// Two taps still give only one callback.
		TestGame.Tap("A");
		Assert.Equal(1, calls);
		Assert.False(dialog.enabled);

		// Shown once: the next completion goes straight on.
		dialog.SetCompletion(true, false, () => calls++);
		Assert.Equal(2, calls);
		Assert.False(dialog.enabled);
	}
}
