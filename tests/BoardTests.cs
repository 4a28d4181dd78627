/*
 * Drives the game through the GameTest helpers and then checks the board: which ball sits on each
 * placeholder circle, which path images are enabled, and the count in MovesText. Where two balls
 * must be pressed before either move ends, the tests call Commands.Tap twice and only then play
 * frames with Loop.Run. The last test replays levels 1 to 24 with the taps stored in Solutions and
 * expects GamePlayController.gameStatus to be Win for each.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// Play on the boards: moves along paths, the tutorial, hard levels and every shipped level's win.
/// </summary>
public class BoardTests : GameTest
{
	/// <summary>
	/// A path counts as shown when its Image component is enabled.
	/// </summary>
	static bool PathOn(string name) => Commands.Find(name).GetComponent<UnityEngine.UI.Image>().enabled;
	/// <summary>
	/// Name of the ball on placeholder circle n, read from its MyPaths; an empty circle reads as an
	/// empty string, as the asserts below expect.
	/// </summary>
	static string At(int circle) => Commands.Find("Placeholder" + circle).GetComponent<MyPaths>().CarNameAtMyLoc;

	[Fact]
	public void BallFollowsItsPathIntoTheEmptyCircle()
	{
		Unlock(2);
		Tap("Play", "Level2");
		Assert.True(PathOn("Path1-2") && !PathOn("Path0-2"));
		Vector3 target = Commands.Find("Placeholder2").transform.position;
		Tap("BallBlue");
		Assert.Equal("BallBlue", At(2));
		Assert.Equal("", At(1));
		Assert.Equal(target, Commands.Find("BallBlue").transform.position);
		// Level 2 opens with 4 moves, as the next test shows, so one move leaves 3.
		Assert.Equal("3", Text("MovesText"));
	}

	[Fact]
	public void BallWithNoPathToTheEmptyCircleStays()
	{
		Unlock(2);
		Tap("Play", "Level2", "BallRed");
		Assert.Equal("BallRed", At(0));
		// The count stays at 4: a press that moves nothing spends no move.
		Assert.Equal("4", Text("MovesText"));
	}

	[Fact]
	public void OneBallMovesAtATime()
	{
		Unlock(6);
		Tap("Play", "Level6");
		Commands.Tap("BallBlue");
		Commands.Tap("BallGreen");
		Loop.Run(2);
		Assert.Equal("BallBlue", At(0));
		Assert.Equal("BallGreen", At(4));
		Assert.Equal("8", Text("MovesText"));

		// Blue took the circle Green was pressed for; Green has no empty circle in reach now.
		Tap("BallGreen");
		Assert.Equal(new[] { "BallBlue", "BallGreen" }, new[] { At(0), At(4) });
		Assert.Equal("8", Text("MovesText"));
	}

	[Fact]
	public void WinOnTheLastMoveCounts()
	{
		Unlock(2);
		// Four moves take the count from 4 to 0, and the win on that last move must show
		// LevelComplete, not LevelFail.
		Tap("Play", "Level2", "BallBlue", "BallBlue", "BallBlue", "BallRed");
		Assert.Equal("0", Text("MovesText"));
		Assert.True(Shown("LevelComplete"));
		Assert.False(Shown("LevelFail"));
	}

	[Fact]
	public void TutorialRaisesLevelOneShowsTheHintThenIsMarkedShown()
	{
		Tap("Play", "Level1");
		Assert.Equal("TutorialPanel", Commands.Find("BallRed").transform.parent.name);
		Assert.True(Shown("Hint"));
		Assert.False(GamePlayController.HasTutorialShown());

		Tap("BallRed");
		Assert.True(GamePlayController.HasTutorialShown());
		Assert.False(Shown("TutorialPanel") || Shown("Hint"));
		Assert.Equal("Board", Commands.Find("BallRed").transform.parent.name);
		Assert.True(Shown("LevelComplete"));

		Tap("Restart");
		Assert.False(Shown("TutorialPanel") || Shown("Hint"));
	}

	[Fact]
	public void HardLevelStartsAsItsFileSaysAndPlays()
	{
		Unlock(21);
		Tap("Play", "Level21");
		Assert.True(Shown("GamePlayScene") && !Shown("GamePlayEasyLevels"));
		Assert.Equal("9", Text("MovesText"));
		Assert.Equal(new[] { "BallRed", "", "BallGreen", "BallBlue" }, new[] { At(1), At(2), At(3), At(4) });
		Tap("BallRed");
		Assert.Equal(new[] { "", "BallRed" }, new[] { At(1), At(2) });
		Assert.Equal("8", Text("MovesText"));

		// One car at a time: Green, pressed while Yellow takes its circle, then has none in reach.
		Unlock(22);
		Tap("Back", "Level22");
		Commands.Tap("BallYellow");
		Commands.Tap("BallGreen");
		Loop.Run(2);
		Tap("BallGreen");
		Assert.Equal(new[] { "", "BallYellow", "BallGreen" }, new[] { At(3), At(4), At(5) });
		Assert.Equal("18", Text("MovesText"));
	}

	[Fact]
	public void EveryShippedLevelIsWonByItsStoredSolution()
	{
		for (int level = 1; level <= 24; level++)
		{
			// Levels above 20 start through StartGameOnLevelPressed and open GamePlayScene, as
			// level 21 does above; the rest start through StartEasyLevel.
			if (level > 20) Game.StartGameOnLevelPressed(level);
			else Game.StartEasyLevel(level);
			Loop.Run(1);
			Tap(Solutions.Of(level));
			Assert.True(GamePlayController.gameStatus == GameState.Win, "level " + level);
			Commands.Find("LevelComplete").SetActive(false);
		}
	}
}
