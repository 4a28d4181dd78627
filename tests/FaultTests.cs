/*
 * Each test plays a short route through the menus and a level with Tap, then checks the screen
 * shown, the current level, a toggle or what was printed.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Faults once seen in play: the panels' buttons, the lose sound, the toggles and the tutorial hint.
/// </summary>
public class FaultTests : GameTest
{
	[Fact]
	public void LevelCompleteMainMenuRemovesTheScreenOfTheLevelJustPlayed()
	{
		Unlock(20);
		Game.StartEasyLevel(20);
		Loop.Run(1);
		Tap(Solutions.Of(20));
		Tap("MainMenu");
		Assert.True(Shown("LevelSelectionScreen"));
		Assert.False(Shown("GamePlayEasyLevels"));
	}

	[Fact]
	public void LevelCompleteRestartReplaysTheLevelJustPlayed()
	{
		Unlock(6);
		Tap("Play", "Level2", "BallBlue", "BallRed", "Restart");
		Assert.Equal(2, Game.CurrentLevel);
		Assert.Equal("4", Text("MovesText"));
	}

	[Fact]
	public void LoseSoundFollowsTheSoundSetting()
	{
		Unlock(2);
		Tap("Settings", "Sound", "Play", "Level2");
		Printed();
		// Four presses of Blue in level 2 use up all 4 moves without a win, which brings up
		// LevelFail.
		Tap("BallBlue", "BallBlue", "BallBlue", "BallBlue");
		Assert.True(Shown("LevelFail"));
		Assert.DoesNotContain("Audio: play GameLose", Printed());
	}

	[Fact]
	public void TogglesShowTheSavedSettingsOnEveryScreen()
	{
		GamePlayController.SetTutorialShown();
		Restart();
		Tap("Play", "Level1", "Settings", "Music", "Back", "Back");
		Assert.True(Shown("MainMenuScene"));
		Assert.False(IsOn("Music"));

		Tap("Sound", "Play", "Level1");
		Assert.False(IsOn("Music"));
		Assert.False(IsOn("Sound"));
	}

	[Fact]
	public void PressingTheTutorialBallHidesTheHint()
	{
		Tap("Play", "Level1");
		Assert.True(Shown("Hint"));
		Commands.Tap("BallRed");
		// One frame after the bare press is enough for the hint to go.
		Loop.Run(Loop.FrameTime);
		Assert.False(Shown("Hint"));
	}
}
