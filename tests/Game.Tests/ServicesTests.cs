/*
 * Checks the shared services on small test levels. The sound pool grants channels by priority,
 * plays clip queues in order and holds them while paused. A tutorial dialog moves on when its
 * voice ends. A level change passes through the loading screen and LoadTransition. A persistent
 * value survives a console restart, but the reset button clears it. SvcSoundLog records the sound
 * events sent to an object so their order can be compared as one string.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Keeps the sound events that reach its object.</summary>
public class SvcSoundLog : MonoBehaviour
{
	public List<SnEvent> mEvents = new List<SnEvent>();
	private void OnSnEvent(SnEvent inEvent) { mEvents.Add(inEvent); }

	public string pTrace
	{
		// Events read as "TYPE:clip" joined by spaces, with "-" for an event without a clip, e.g.
		// "PLAY:Intro STOP:Intro".
		get { return string.Join(" ", mEvents.Select(e => e.mType + ":" + (e.mClip != null ? e.mClip.name : "-"))); }
	}
}

public class ServicesTests
{
	private static AudioClip Clip(string inNameAndLength)
	{
		return (AudioClip)Resources.Load(inNameAndLength, typeof(AudioClip));
	}

	[Fact]
	public void ATutorialVoiceEndMovesItsDialogToTheNextScreen()
	{
		TestGame.Start("SvcTutorial");
		UiTutorialDB tutorial = GameObject.Find("PfUiTutorialDB").GetComponent<UiTutorialDB>();
		tutorial.PlayTutorial(TutorialType.GeneralNavigation, GameObject.Find("Dancer"));
		// Point's voice is still playing at 0.9 s; by 1.1 s its end has moved the dialog to Press.
		Driver.Run(0.9f);
		Assert.Equal("Point", tutorial.FindItem("TxtTitle").GetText());
		Assert.Equal("TutPointVO", SnChannel.FindChannel("VO_Pool", "VOChannel").pAudioSource.clip.name);
		Driver.Run(0.2f);
		Assert.Equal("Press", tutorial.FindItem("TxtTitle").GetText());
		Assert.Equal("TutPressVO", SnChannel.FindChannel("VO_Pool", "VOChannel").pAudioSource.clip.name);
	}

	[Fact]
	public void APoolGivesItsChannelByPriorityPlaysQueuesAndHoldsWhilePaused()
	{
		TestGame.Start(null);
		SvcSoundLog first = new GameObject("First").AddComponent<SvcSoundLog>();
		SvcSoundLog question = new GameObject("Question").AddComponent<SvcSoundLog>();
		// The fourth argument forces the play.
		SnIChannel voice = SnChannel.Play(Clip("Intro:1"), "VO_Pool", 0, true, first.gameObject);
		// A lower priority voice is not played over it; a higher one takes the channel.
		Assert.Null(SnChannel.Play(Clip("Help:1"), "VO_Pool", -3, false));
		Assert.Same(voice, SnChannel.Play(new AudioClip[] { Clip("Q1:0.5"), Clip("Q2:0.5") }, "VO_Pool", 30, false, question.gameObject));
		Assert.Equal("PLAY:Intro STOP:Intro", first.pTrace);
		// The channel is now held at priority 30, so an unforced priority 0 request gets nothing.
		Assert.Null(SnChannel.Play(Clip("Other:1"), "VO_Pool", 0, false));
		// After 0.6 s, Q1 (0.5 s) has ended and Q2 is playing; the two paused seconds must not
		// advance it.
		Driver.Run(0.6f);
		SnChannel.PauseAll();
		Driver.Run(2f);
		Assert.Equal("PLAY:Q1 END:Q1 PLAY:Q2", question.pTrace);
		SnChannel.ResumeAll();
		// Q2 had 0.1 s before the pause, and 0.6 s more carries it past its end, then END_QUEUE
		// follows.
		Driver.Run(0.6f);
		Assert.Equal("PLAY:Q1 END:Q1 PLAY:Q2 END:Q2 END_QUEUE:Q2", question.pTrace);
		// A forced sound takes a channel of any priority.
		SnChannel.Play(Clip("Loud:1"), "VO_Pool", 30, false, question.gameObject);
		Assert.NotNull(SnChannel.Play(Clip("Alarm:1"), "VO_Pool", 0, true));
		Assert.EndsWith("PLAY:Loud STOP:Loud", question.pTrace);
	}

	[Fact]
	public void ALevelChangeGoesThroughTheLoadingScreenAndLoadTransition()
	{
		TestGame.Start("SvcFrom");
		RsResourceManager.LoadLevel("SvcTo");
		Driver.Run(0.4f);
		Assert.Equal("SvcFrom", Application.loadedLevelName);
		Assert.True(WiiLoadingScreen.pActive);
		Driver.Run(0.3f);
		Assert.True(TestGame.Logged("Level loaded: LoadTransition"));
		Assert.Equal("SvcTo", Application.loadedLevelName);
		Assert.Equal("SvcFrom", RsResourceManager.pLastLevel);
		// The new screen takes the loading screen down: it fades in and goes.
		Driver.Run(1f);
		Assert.False(WiiLoadingScreen.pActive);
		Assert.Equal(1f, SnChannel.pGlobalVolume);
	}

	[Fact]
	public void APersistentValueOutlivesAConsoleRestartAndTheResetButtonClearsIt()
	{
		// pFirstLevel is changed for this test and restored in finally, even if an assert fails.
		string firstLevel = Driver.pFirstLevel;
		try
		{
			TestGame.Start(null);
			Driver.pFirstLevel = "SvcConsole";
			Driver.LoadLevel("SvcConsole");
			Driver.Run(0.5f);
			WiiFrameUpdate.pSlotIndex = 2;
			WiiOS.Restart(0);
			Driver.Run(0.5f);
			// The slot index survives the restart.
			Assert.Equal(2, WiiFrameUpdate.pSlotIndex);
			// The button is held for two frames and then released; this causes the second restart
			// in the log, after which the slot index is -1.
			Driver.SetResetButton(true);
			Driver.Step(2);
			Driver.SetResetButton(false);
			Driver.Run(0.5f);
			Assert.Equal(2, Driver.pLog.Count(l => l.Contains("The console restarts the game.")));
			Assert.Equal(-1, WiiFrameUpdate.pSlotIndex);
		}
		finally
		{
			Driver.pFirstLevel = firstLevel;
		}
	}
}
