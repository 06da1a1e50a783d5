using UnityEngine;

/// <summary>
/// The lesson menu of the jetpack quiz: it starts and leaves the jetpack game that activated it.
/// Starting a lesson readies the level's reward system for the menu's lessons and makes the chosen
/// one, at its gameplay level, the one rewarded.
/// </summary>
public class UiMtnJetpackLesson : UiLesson
{
	[System.NonSerialized]
	public JetpackGame	mJetpackGame;
	
	protected override void StartLesson()
	{
		RewardSystem rewardSystem = (RewardSystem)GameObject.Find("PfRewardSystem").GetComponent("RewardSystem");
		rewardSystem.Initialize(mPacketMenu.GetNumItems());
		rewardSystem.pCurrentActiveLesson = ((UiLessonPacketText)mPacketMenu.GetSelectedItem()).pPacketId;
		rewardSystem.pCurrentDifficulty = CmLessonData.pGamePlayLevel;
		mJetpackGame.LessonMenuDone();
	}
	
	protected override void EndLessonActivity()
	{
		mJetpackGame.EndActivity();
	}
}
