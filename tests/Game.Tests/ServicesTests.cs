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
	public void AJudgesVoiceEndReachesTheObjectThatPlayedIt()
	{
		TestGame.Start(null);
		GameObject judge = new GameObject("Judge");
		SvcSoundLog log = judge.AddComponent<SvcSoundLog>();
		JudgeReactions reactions = new JudgeReactions();
		reactions._VO_Positive = Clip("Bravo:1");
		reactions._Emoticon_Positive = new GameObject("Smile");
		reactions.PlayJudgeFeedback(70f, Vector3.zero, Quaternion.identity, judge);
		Assert.True(SnChannel.FindChannel("VO_Pool", "VOChannel").pIsPlaying);
		Driver.Run(0.9f);
		Assert.Equal("PLAY:Bravo", log.pTrace);
		Driver.Run(0.2f);
		Assert.Equal("PLAY:Bravo END:Bravo END_QUEUE:Bravo", log.pTrace);
		Assert.True(log.mEvents[1].mClip == reactions.pCurrentJudgeVO);
		Assert.Equal("VO_Pool", log.mEvents[1].mPool);
	}

	[Fact]
	public void APoolGivesItsChannelByPriorityPlaysQueuesAndHoldsWhilePaused()
	{
		TestGame.Start(null);
		SvcSoundLog first = new GameObject("First").AddComponent<SvcSoundLog>();
		SvcSoundLog question = new GameObject("Question").AddComponent<SvcSoundLog>();
		SnIChannel voice = SnChannel.Play(Clip("Intro:1"), "VO_Pool", 0, true, first.gameObject);
		// A lower priority voice is not played over it; a higher one takes the channel.
		Assert.Null(SnChannel.Play(Clip("Help:1"), "VO_Pool", -3, false));
		Assert.Same(voice, SnChannel.Play(new AudioClip[] { Clip("Q1:0.5"), Clip("Q2:0.5") }, "VO_Pool", 30, false, question.gameObject));
		Assert.Equal("PLAY:Intro STOP:Intro", first.pTrace);
		Assert.Null(SnChannel.Play(Clip("Other:1"), "VO_Pool", 0, false));
		Driver.Run(0.6f);
		SnChannel.PauseAll();
		Driver.Run(2f);
		Assert.Equal("PLAY:Q1 END:Q1 PLAY:Q2", question.pTrace);
		SnChannel.ResumeAll();
		Driver.Run(0.6f);
		Assert.Equal("PLAY:Q1 END:Q1 PLAY:Q2 END:Q2 END_QUEUE:Q2", question.pTrace);
		// A forced sound takes a channel of any priority.
		SnChannel.Play(Clip("Loud:1"), "VO_Pool", 30, false, question.gameObject);
		Assert.NotNull(SnChannel.Play(Clip("Alarm:1"), "VO_Pool", 0, true));
		Assert.EndsWith("PLAY:Loud STOP:Loud", question.pTrace);
	}

	[Fact]
	public void APersistentValueOutlivesAConsoleRestartUntilClearAll()
	{
		TestGame.Start(null);
		PersistInt slot = new PersistInt("Svc_mSlot", -1);
		slot.pValue = 2;
		WiiOS.Restart(0);
		Driver.Step(2);
		Assert.Equal(2, (int)new PersistInt("Svc_mSlot", -1));
		WiiPersistentTypes.ClearAll();
		Assert.Equal(-1, (int)slot);
	}
}
