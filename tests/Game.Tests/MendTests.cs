using UnityEngine;
using Xunit;

public class MendTests
{
	[Fact]
	public void PlusPausesUnderTheFlagThatTheGameReadsAndPlusAgainResumes()
	{
		TestGame.Start("MendPause");
		Driver.Run(1f);
		TestGame.Tap("PLUS");
		// The pause menu sets the flag that WiiFrameUpdate.pIsGamePaused reads: the game is paused.
		Assert.True(WiiFrameUpdate.pIsGamePaused);
		Assert.Equal(0f, Time.timeScale);
		Assert.Contains(Driver.pScreen, d => d.mText == "Resume");
		TestGame.Tap("PLUS");
		Assert.False(WiiFrameUpdate.pIsGamePaused);
		Assert.Equal(1f, Time.timeScale);
		Assert.DoesNotContain(Driver.pScreen, d => d.mText == "Resume");
	}
}
