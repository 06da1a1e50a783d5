using UnityEngine;

/// <summary>
/// The lesson menu of the jetpack quiz: it starts and leaves the jetpack game that activated it.
/// </summary>
public class UiMtnJetpackLesson : UiLesson
{
	[System.NonSerialized]
	public JetpackGame	mJetpackGame;
	
	protected override void StartLesson()
	{
		mJetpackGame.LessonMenuDone();
	}
	
	protected override void EndLessonActivity()
	{
		mJetpackGame.EndActivity();
	}
}
