/*
 * Settings toggles are tapped, then Restart checks through SoundController that the setting was
 * saved, and the printed "Audio:" lines show what played or stopped.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Music and sound settings, saved across runs, and the main menu's ball motion.
/// </summary>
public class SoundTests : GameTest
{
	[Fact]
	public void MusicToggleStopsAndRestartsTheMusicForGood()
	{
		Tap("Settings", "Music");
		Assert.Contains("Audio: stop MainMenuMusic", Printed());
		Restart();
		// The saved off setting holds after a restart, and entering the grid prints no music line.
		Assert.False(SoundController.IsMusicActive());
		Tap("Play");
		Assert.DoesNotContain(Printed(), l => l.Contains("Music"));

		Tap("Back", "Settings", "Music");
		Assert.Contains("Audio: play MainMenuMusic (loop)", Printed());
		Restart();
		Assert.True(SoundController.IsMusicActive());
	}

	[Fact]
	public void NoSoundPlaysWhileSoundIsOff()
	{
		Tap("Settings", "Sound");
		Restart();
		Assert.False(SoundController.IsSoundActive());
		Printed();
		Tap("Play", "Level1", "BallRed");
		Assert.True(Shown("LevelComplete"));
		// While sound is off, winning level 1 may print only looping plays, never a one-shot
		// sound.
		Assert.DoesNotContain(Printed(), l => l.StartsWith("Audio: play") && !l.EndsWith("(loop)"));

		Tap("Next", "Settings", "Sound");
		Assert.True(SoundController.IsSoundActive());
		Tap("BallBlue");
		// Once sound is back on, a blue tap prints BallMove.
		Assert.Contains("Audio: play BallMove", Printed());
	}

	[Fact]
	public void MenuBallsMoveOnceTheyHavePoppedIn()
	{
		Transform ball = Commands.Find("MenuBallRed").transform;
		Vector3 before = ball.localPosition;
		// Half a second of simulated time after the intro is enough for the red menu ball to
		// change position.
		Loop.Run(0.5f);
		Assert.NotEqual(before, ball.localPosition);
	}
}
