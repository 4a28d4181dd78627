/*
 * Each test taps through the menu, the level grid and a level, then checks which named objects are
 * shown, the moves text and the game state. Unlock raises the saved progress before the taps.
 * Restart checks that progress survives a new run. Printed drops earlier output so a check sees
 * only the lines it expects.
 */
using System.Linq;
using Xunit;

/// <summary>
/// The screens and the level flow: menu, level grid, level screens, moves, win, loss, progress.
/// </summary>
public class ScreenTests : GameTest
{
	[Fact]
	public void StartsOnTheMainMenuAndPlayOpensTheGridThenLevelOne()
	{
		Assert.True(Shown("MainMenuScene"));
		Tap("Play");
		Assert.False(Shown("MainMenuScene"));
		// A fresh save shows the grid up to level 24 with at least one Lock cell.
		Assert.True(Shown("Level24") && Shown("Lock"));
		Tap("Level1");
		Assert.True(Shown("GamePlayEasyLevels"));
		Assert.False(Shown("LevelSelectionScreen"));
		// Level 1 starts with one move, and a single BallRed tap wins it.
		Assert.Equal("1", Text("MovesText"));
	}

	[Fact]
	public void LockedCellStartsNothing()
	{
		Tap("Play", "Level2");
		Assert.True(Shown("LevelSelectionScreen"));
		Assert.False(Shown("GamePlayEasyLevels"));
	}

	[Fact]
	public void BackButtonsReturnAndSendTheEventOnlyWhilePlaying()
	{
		Unlock(21);
		Tap("Play", "Back");
		Assert.True(Shown("MainMenuScene"));
		Tap("Play", "Level2");
		// Printed is called here to clear the buffer, so the next check sees only what the Back
		// tap prints.
		Printed();
		Tap("Back");
		Assert.True(Shown("LevelSelectionScreen"));
		Assert.False(Shown("GamePlayEasyLevels"));
		// The analytics line carries the level number and a score: 4 for level 2 and 9 for level
		// 21.
		Assert.Contains("GameAnalytics: progression Undefined 2 score 4", Printed());

		Tap("Level21", "Back");
		Assert.Contains("GameAnalytics: progression Undefined 21 score 9", Printed());
		Tap("Level2", "BallBlue", "BallRed", "Back");
		// BallBlue then BallRed wins level 2, so the game is no longer playing and Back sends no
		// analytics line.
		Assert.DoesNotContain(Printed(), l => l.StartsWith("GameAnalytics"));
	}

	[Fact]
	public void WinShowsLevelCompleteAndUnlocksTheNextLevelForGood()
	{
		Tap("Play", "Level1", "BallRed");
		Assert.Equal(GameState.Win, GamePlayController.gameStatus);
		Assert.True(Shown("LevelComplete"));
		// The last unlocked level goes from 1 to 2, and after Restart the grid's Text still reads
		// 2.
		Assert.Equal(2, Game.GetLastUnlockLevel());

		Restart();
		Tap("Play");
		Assert.Equal("2", Text("Text"));
	}

	[Fact]
	public void ReplayingAnOlderLevelUnlocksNothing()
	{
		Unlock(3);
		Tap("Play", "Level2", "BallBlue", "BallRed");
		Assert.True(Shown("LevelComplete"));
		// Winning level 2 while level 3 is already unlocked leaves the value at 3.
		Assert.Equal(3, Game.GetLastUnlockLevel());
	}

	[Fact]
	public void WinningTheLastLevelUnlocksNothingMore()
	{
		Unlock(24);
		// Level 24 is started directly and solved with its stored solution, and the last unlocked
		// level stays at 24.
		Game.StartGameOnLevelPressed(24);
		Tap(Solutions.Of(24));
		Assert.True(Shown("LevelComplete"));
		Assert.Equal(24, Game.GetLastUnlockLevel());
	}

	[Fact]
	public void LevelCompleteButtons()
	{
		Tap("Play", "Level1", "BallRed", "Next");
		Assert.Equal(2, Game.CurrentLevel);
		Assert.False(Shown("LevelComplete"));
		// Next opens level 2 with its 4 moves. Restart later resets the count to 4 after a win.
		Assert.Equal("4", Text("MovesText"));

		Tap("BallBlue", "BallRed", "Restart");
		Assert.Equal(2, Game.CurrentLevel);
		Assert.Equal("4", Text("MovesText"));

		Tap("BallBlue", "BallRed", "MainMenu");
		Assert.True(Shown("LevelSelectionScreen"));
		Assert.False(Shown("GamePlayEasyLevels"));
	}

	[Fact]
	public void OutOfMovesUpToLevelFiveFailsAndItsButtonsWork()
	{
		Unlock(2);
		// Four blue taps spend all four moves on level 2 without a win, so the state becomes Lose,
		// and at level five or below LevelFail shows instead of MoreMoves.
		Tap("Play", "Level2", "BallBlue", "BallBlue", "BallBlue", "BallBlue");
		Assert.Equal(GameState.Lose, GamePlayController.gameStatus);
		Assert.True(Shown("LevelFail"));
		Assert.False(Shown("MoreMoves"));

		Tap("Restart");
		Assert.False(Shown("LevelFail"));
		Assert.Equal(GameState.Playing, GamePlayController.gameStatus);
		Assert.Equal("4", Text("MovesText"));
		// After Restart, Placeholder0 holds BallRed again.
		Assert.Equal("BallRed", Commands.Find("Placeholder0").GetComponent<MyPaths>().CarNameAtMyLoc);

		Tap("BallBlue", "BallBlue", "BallBlue", "BallBlue", "MainMenu");
		Assert.True(Shown("LevelSelectionScreen"));
		Assert.False(Shown("GamePlayEasyLevels"));
	}

	[Fact]
	public void OutOfMovesAboveLevelFiveOffersMoreMoves()
	{
		Unlock(6);
		Tap("Play", "Level6");
		// Above level five, running out of moves offers MoreMoves instead of failing.
		Tap(Enumerable.Repeat("BallYellow", 9).ToArray());
		Assert.True(Shown("MoreMoves"));
		Assert.False(Shown("LevelFail"));
	}

	[Fact]
	public void RateOpensTheStorePage()
	{
		Tap("Settings", "Rate");
		// Rate prints an OpenURL line with GameIDs.RateURL.
		Assert.Contains("OpenURL: " + GameIDs.RateURL, Printed());
	}
}
