using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Sits on the scene's root: swaps the screens (each a fresh instance of its Resources prefab),
/// starts levels, counts the moves and answers a level won, lost or out of moves.
/// </summary>
public class GamePlayController : MonoBehaviour
{
	const string tutorialShownPrefs = "tutorial_shown";
	const string removeAdsPrefs = "remove_ads";

	static GamePlayController gamePlayController;

	public static GameState gameStatus;
	public static bool IsAnyBallMoving;

	public int CurrentLevel { get; set; }
	public int NumberOfMoves { get; set; }

	public Action OnTurnComplete;
	public Action OnLevelComplete;
	public Action OnLevelFail;
	public Action OnShowMoreUI;

	public GamePlayScene gamePlayScene;
	public GamePlayEasyLevels gamePlayEasyLevels;
	MainMenuScene mainMenuScene;
	LevelSelectionScreen levelSelectionScreen;

	public GameObject levelCompletePanel;
	public GameObject levelFailPanel;
	public GameObject moreMovesPanel;

	/// <summary>
	/// The moves each level allows, level 1 first.
	/// </summary>
	public int[] movesPerLevel = { 1, 4, 5, 7, 8, 9, 10, 11, 12, 14, 15, 16, 18, 19, 21, 22, 25, 28, 31, 34, 9, 19, 26, 38 };
	public int extraMoves = 5;

	void Awake()
	{
		gamePlayController = this;
		OnLevelComplete = LevelCompleted;
		OnLevelFail = delegate {
			levelFailPanel.SetActive (true);
		};
		OnShowMoreUI = delegate {
			moreMovesPanel.SetActive (true);
		};
	}

	void Start()
	{
		CreateMainMenuScene();
	}

	public static GamePlayController SharedController()
	{
		return gamePlayController;
	}

	public static bool HasTutorialShown()
	{
		return PlayerPrefs.GetInt(tutorialShownPrefs) == 1;
	}

	public static void SetTutorialShown()
	{
		PlayerPrefs.SetInt(tutorialShownPrefs, 1);
		PlayerPrefs.Save();
	}

	public static bool HasRemoveAds()
	{
		return PlayerPrefs.GetInt(removeAdsPrefs) == 1;
	}

	public static bool IsInternetAvailable()
	{
		return Application.internetReachability != NetworkReachability.NotReachable;
	}

	T CreateScreen<T>() where T : MonoBehaviour
	{
		GameObject screen = Instantiate(Resources.Load<GameObject>(typeof(T).Name), Vector3.zero, Quaternion.identity);
		screen.transform.SetParent(transform);
		// The panels stay above the screens.
		screen.transform.SetAsFirstSibling();
		return screen.GetComponent<T>();
	}

	void RemoveScreen<T>(ref T screen) where T : MonoBehaviour
	{
		if (screen != null)
		{
			Destroy(screen.gameObject);
		}
		screen = null;
	}

	public void CreateMainMenuScene()
	{
		mainMenuScene = CreateScreen<MainMenuScene>();
		mainMenuScene.Init();
	}

	public void RemoveMainMenuScene()
	{
		RemoveScreen(ref mainMenuScene);
	}

	public void CreateLevelSelectionScreen()
	{
		levelSelectionScreen = CreateScreen<LevelSelectionScreen>();
		levelSelectionScreen.Init();
	}

	public void RemoveLevelSelectionScreen()
	{
		RemoveScreen(ref levelSelectionScreen);
	}

	public void RemoveGamePlayEasyLevels()
	{
		RemoveScreen(ref gamePlayEasyLevels);
	}

	public void RemoveGamePlayScene()
	{
		RemoveScreen(ref gamePlayScene);
	}

	/// <summary>
	/// Levels 1 to 20, on the GamePlayEasyLevels screen; level 1 shows the tutorial until it has been
	/// shown once.
	/// </summary>
	public void StartEasyLevel(int level)
	{
		CurrentLevel = level;
		RemoveGamePlayScene();
		if (gamePlayEasyLevels == null)
		{
			gamePlayEasyLevels = CreateScreen<GamePlayEasyLevels>();
			SetToggles(gamePlayEasyLevels.musicToggle, gamePlayEasyLevels.soundToggle);
		}
		StartLevel();
		PlaceBalls.SharedInstance().PlaceBallsOnLevel(LevelsData.SharedInstance().GetLevelsDataNewFormat(level));

		if (level == 1 && !HasTutorialShown())
		{
			gamePlayEasyLevels.ShowTutorialOnLevel();
		}
		else
		{
			RegisterForTurnComplete();
		}
	}

	/// <summary>
	/// Levels 21 and up, on the GamePlayScene screen.
	/// </summary>
	public void StartGameOnLevelPressed(int level)
	{
		CurrentLevel = level;
		RemoveGamePlayEasyLevels();
		if (gamePlayScene == null)
		{
			gamePlayScene = CreateScreen<GamePlayScene>();
			SetToggles(gamePlayScene.musicToggle, gamePlayScene.soundToggle);
		}
		StartLevel();
		PlaceCars.SharedInstance().PlaceCarsOnLevel(LevelsData.SharedInstance().GetLevelData(level));
		RegisterForTurnComplete();
	}

	void SetToggles(Toggle musicToggle, Toggle soundToggle)
	{
		musicToggle.isOn = SoundController.IsMusicActive();
		soundToggle.isOn = SoundController.IsSoundActive();
	}

	void StartLevel()
	{
		RemoveMainMenuScene();
		RemoveLevelSelectionScreen();
		CreatePath createPath = GetComponent<CreatePath>();
		createPath.ResetPath(CurrentLevel);
		createPath.GeneratePath(CurrentLevel);
		IsAnyBallMoving = false;
		NumberOfMoves = movesPerLevel[CurrentLevel - 1];
		SetMovesText();
		gameStatus = GameState.Playing;
	}

	public void SetMovesText()
	{
		Component screen = CurrentLevel > 20 ? gamePlayScene : gamePlayEasyLevels;
		FindDeepChildTransform.FindChildTransform(screen.transform, "MovesText").GetComponent<Text>().text = NumberOfMoves.ToString();
	}

	/// <summary>
	/// Each finished turn costs one move.
	/// </summary>
	public void RegisterForTurnComplete()
	{
		OnTurnComplete = delegate {
			NumberOfMoves -= 1;
			SetMovesText();
		};
	}

	public int GetLastUnlockLevel()
	{
		return LevelController.SharedController().CurrentLevel;
	}

	/// <summary>
	/// Unlocks the next level when the last unlocked one is won, then shows the sparkles and the
	/// LevelComplete panel.
	/// </summary>
	void LevelCompleted()
	{
		if (CurrentLevel == GetLastUnlockLevel() && CurrentLevel < LevelsData.SharedInstance().TotalLevels)
		{
			LevelController.SharedController().IncreaseLevel();
		}

		GameObject[] circles = CurrentLevel > 20 ? PlaceCars.SharedInstance().GetCarsPlaceholder() : PlaceBalls.SharedInstance().GetBallsPlaceholder();
		for (int i = 0; i < circles.Length; i++)
		{
			circles[i].GetComponent<ImageController>().PlaySparklesEffect();
		}
		levelCompletePanel.SetActive(true);
	}

	/// <summary>
	/// The more-moves offer's buy button.
	/// </summary>
	public void OnBuyMoreMovesPressed()
	{
		if (SoundController.IsSoundActive ()) {
			SoundController.SharedController ().ButtonClickSound ();
		}
		UnityInAppsIntegration.THIS.BuyProductID(GameIDs.IN_APP_IDs[0]);
	}

	/// <summary>
	/// The more-moves offer's decline button: the level is lost.
	/// </summary>
	public void OnDeclineMoreMovesPressed()
	{
		if (SoundController.IsSoundActive ()) {
			SoundController.SharedController ().ButtonClickSound ();
		}
		moreMovesPanel.SetActive(false);
		OnLevelFail();
	}

	public void OnExtraMovesInAppCompleted()
	{
		NumberOfMoves += extraMoves;
		SetMovesText();
		moreMovesPanel.SetActive(false);
		gameStatus = GameState.Playing;
	}

	public void OnNoAdsInAppCompleted()
	{
		PlayerPrefs.SetInt(removeAdsPrefs, 1);
		PlayerPrefs.Save();
		if (mainMenuScene != null)
		{
			mainMenuScene.HideNoAdsButtonOnRemoveAds();
		}
		if (gamePlayEasyLevels != null)
		{
			gamePlayEasyLevels.HideNoAdsButtonOnRemoveAds();
		}
		if (gamePlayScene != null)
		{
			gamePlayScene.HideNoAdsButtonOnRemoveAds();
		}
	}

	/// <summary>
	/// A purchase that failed closes the loading panel of the screen that is up.
	/// </summary>
	public void HideLoadingPanels()
	{
		if (mainMenuScene != null)
		{
			mainMenuScene.SetLoadingPanel(false);
		}
		if (gamePlayEasyLevels != null)
		{
			gamePlayEasyLevels.SetLoadingPanel(false);
		}
		if (gamePlayScene != null)
		{
			gamePlayScene.SetLoadingPanel(false);
		}
	}

	public void ShowNewRate()
	{
		Application.OpenURL(GameIDs.RateURL);
	}
}
