/// <summary>
/// Where play stands: set by GamePlayController when a level starts and by the balls' win/lose check.
/// </summary>
public enum GameState
{
	Menu,
	Playing,
	Win,
	Lose,
	END
}
