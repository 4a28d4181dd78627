// The host's scene: what the Unity editor's scene and prefabs would hold for the game's scripts,
// built in code. Only the objects that the scripts look up or bind, with the buttons and toggles
// wired to the scripts' handlers as the editor would; the art is blank.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Objects are named as the scripts and the host's commands look them up. The screen factories
/// registered in Build must carry their class's name, because GamePlayController loads each screen
/// with Resources.Load(typeof(T).Name).
/// </summary>
public static class SceneBuilder
{
	/// <summary>
	/// The order matters: PlaceBalls makes circle i the home of balls[i-1], so BallRed belongs on
	/// Placeholder1 and BallCyan on Placeholder9. The hard board takes the first eight as cars, and
	/// the main menu takes the first five.
	/// </summary>
	public static readonly string[] Colours = { "Red", "Blue", "Green", "Yellow", "Purple", "Orange", "Pink", "White", "Cyan" };

	/// <summary>
	/// Registers the prefabs and builds the scene's root, awake; its Start opens the main menu on the
	/// first frame.
	/// </summary>
	public static GameObject Build()
	{
		Resources.Register("MainMenuScene", MainMenuScene);
		Resources.Register("LevelSelectionScreen", LevelSelectionScreen);
		Resources.Register("GamePlayEasyLevels", GamePlayEasyLevels);
		Resources.Register("GamePlayScene", GamePlayScene);
		Resources.Register("Hint", () => Image(Node("Hint", null)).gameObject);
		foreach (string colour in Colours)
		{
			// The foreach variable is fresh on each pass, so each factory builds the LightBall of
			// its own colour, not the last one.
			Resources.Register(colour + "LightBall", () => Add<ParticleSystem>(Node(colour + "LightBall", null)).gameObject);
		}

		GameObject root = Node("Game", null);
		GamePlayController controller = Add<GamePlayController>(root);
		SoundController sound = Add<SoundController>(root);
		sound.musicSource = Add<AudioSource>(root);
		sound.soundSource = Add<AudioSource>(root);
		sound.MainMenuClip = new AudioClip("MainMenuMusic");
		sound.GamePlayClip = new AudioClip("GamePlayMusic");
		sound.LevelSelectionClip = new AudioClip("LevelSelectionMusic");
		sound.buttonClickClip = new AudioClip("ButtonClick");
		sound.ballMoveClip = new AudioClip("BallMove");
		sound.gameWonClip = new AudioClip("GameWon");
		sound.gameLoseClip = new AudioClip("GameLose");
		sound.sparklesBurstClip = new AudioClip("SparklesBurst");
		Add<LevelsData>(root);
		Add<LevelController>(root);
		Add<CreatePath>(root);
		Add<UnityInAppsIntegration>(root);

		// The panels start inactive until GamePlayController's handlers activate them. Names like
		// Restart and MainMenu repeat across panels, and Commands picks the last active match.
		LevelComplete complete = Add<LevelComplete>(Node("LevelComplete", root, false));
		GameObject box = Node("Placeholder", complete.gameObject);
		Label("Title", box, "Level Complete");
		Button("Next", box, complete.OnClickNextButton);
		Button("Restart", box, complete.RestartLevel);
		Button("MainMenu", box, complete.OnClickMainMenuButton);
		controller.levelCompletePanel = complete.gameObject;

		LevelFail fail = Add<LevelFail>(Node("LevelFail", root, false));
		box = Node("Placeholder", fail.gameObject);
		Label("Title", box, "Level Failed");
		Button("Restart", box, fail.OnClickRestartButton);
		Button("MainMenu", box, fail.OnClickMainMenuButton);
		controller.levelFailPanel = fail.gameObject;

		controller.moreMovesPanel = Node("MoreMoves", root, false);
		box = Node("Placeholder", controller.moreMovesPanel);
		// The text is fixed here from extraMoves' initial value, giving "Out of moves: buy 5
		// more?". A later change to extraMoves does not reach it.
		Label("Title", box, "Out of moves: buy " + controller.extraMoves + " more?");
		Button("BuyMoves", box, controller.OnBuyMoreMovesPressed);
		Button("NoThanks", box, controller.OnDeclineMoreMovesPressed);

		// Woken last, once every component, field and panel is set, because the Awake methods
		// register the shared instances that other scripts reach through static accessors.
		root.Wake();
		return root;
	}

	static GameObject MainMenuScene()
	{
		GameObject screen = Node("MainMenuScene", null);
		MainMenuScene menu = Add<MainMenuScene>(screen);
		Add<MainMenuController>(screen);
		menu.titleTrans = Label("Title", screen, "Main Menu").transform;
		menu.playBtnTrans = Button("Play", screen, menu.OnPlayButtonPreesed).transform;
		menu.settingsBtnTrans = Button("Settings", screen, menu.OnSettingsButtonPressed).transform;
		menu.ballsTrans = Colours.Take(5).Select(c => Add<MoveMe>(Image(Node("MenuBall" + c, screen)).gameObject).transform).ToArray();
		GameObject buttons = Node("MenuButtons", screen);
		menu.menuButtonsTrans = buttons.transform;
		menu.musicToggle = Toggle("Music", buttons, menu.OnMusicButtonPressed);
		menu.soundToggle = Toggle("Sound", buttons, menu.OnSoundMusicPressed);
		Button("Help", buttons, menu.OnHelpButtonPressed);
		Button("Rate", buttons, menu.OnRateUsPressed);
		menu.RestorebtnTrans = Button("Restore", buttons, menu.OnRestorePressed).transform;
		menu.NoAdsBtnTrans = Button("NoAds", screen, menu.OnNoAdsPressed, false).transform;
		menu.TutorialInfoGObj = Node("TutorialInfo", screen);
		GameObject box = Node("Placeholder", menu.TutorialInfoGObj);
		Label("TutorialText", box, "");
		Button("Close", box, menu.OnCrossPressedTutorialInfo);
		menu.loadingPanel = LoadingPanel(screen);
		return screen;
	}

	static GameObject LevelSelectionScreen()
	{
		GameObject screen = Node("LevelSelectionScreen", null);
		LevelSelectionScreen levels = Add<LevelSelectionScreen>(screen);
		Button("Back", screen, levels.OnBackButtonPressed);
		GameObject grid = Node("Grid", screen);
		levels.gridTransfrom = (RectTransform)grid.transform;
		var unlockSprite = new Sprite { name = "Unlocked" };
		var lockSprite = new Sprite { name = "Locked" };
		// Twenty-four cells, Level1 to Level24, one per entry of GamePlayController.movesPerLevel.
		// Each cell shares the two sprites above and has a Lock image and an empty Text child.
		for (int level = 1; level <= 24; level++)
		{
			GameObject cell = Image(Node("Level" + level, grid)).gameObject;
			Add<Button>(cell);
			LevelInfo info = Add<LevelInfo>(cell);
			info.unlockSprite = unlockSprite;
			info.lockSprite = lockSprite;
			Image(Node("Lock", cell));
			Label("Text", cell, "");
		}
		return screen;
	}

	static GameObject GamePlayEasyLevels()
	{
		// First circle 0, so the easy board has ten circles, Placeholder0 to Placeholder9, and
		// position i of placeholders is circle i, as PlaceBalls indexes them.
		GamePlayEasyLevels play = LevelScreen<GamePlayEasyLevels>(0);
		PlaceBalls board = Add<PlaceBalls>(play.gameObject);
		board.placeholders = Circles(play.BallsPathTrans.gameObject, 0, 9);
		// The factory adds BallsMovement to the ball it is given and returns that component's
		// OnBallTapped, so each click listener is bound to its own ball's component.
		board.balls = Colours.Select(c => Ball(play.BallsPathTrans.gameObject, c, b => Add<BallsMovement>(b).OnBallTapped)).ToArray();
		// These names must match nodes built here: Placeholder0 and Placeholder1 from Circles,
		// Path0-1 from LevelScreen, and BallRed from Ball.
		var step = new TutorialsSteps.Steps { objectsName = new[] { "Placeholder0", "Placeholder1", "Path0-1", "BallRed" } };
		play.stepsList.Add(new TutorialsSteps { steps = { step } });
		play.ObjectsNameSetAsFirstSibling = new List<string> { "Placeholder1", "Placeholder0" };
		play.ObjectsNameSetAsLastSibling = new List<string> { "BallRed" };
		return play.gameObject;
	}

	static GameObject GamePlayScene()
	{
		GamePlayScene play = LevelScreen<GamePlayScene>(1);
		PlaceCars board = Add<PlaceCars>(play.gameObject);
		// Starting from circle 1 puts Placeholder1 to Placeholder9 at positions 0 to 8, which
		// matches PlaceCars' rule of circle k at position k-1. With at most eight cars, at least
		// one circle stays free.
		board.placeholders = Circles(play.BallsPathTrans.gameObject, 1, 9);
		board.cars = Colours.Take(8).Select(c => Ball(play.BallsPathTrans.gameObject, c, b => Add<CanMove>(b).OnClickCar)).ToArray();
		return play.gameObject;
	}

	/// <summary>
	/// What the two level screens share, bound by name as the editor does: the moves text, the
	/// buttons, the board with every path between its circles, the tutorial and loading panels.
	/// </summary>
	static T LevelScreen<T>(int firstCircle) where T : MonoBehaviour, new()
	{
		GameObject screen = Node(typeof(T).Name, null);
		// dynamic, because T is only known to be a MonoBehaviour. The fields and handlers below
		// are bound by name at run time, so both screen types must declare them. A missing member
		// throws when its line runs, or, inside a lambda, when the button is clicked.
		dynamic play = Add<T>(screen);
		Label("MovesText", screen, "");
		Button("Back", screen, () => play.OnBackPressed());
		Button("Settings", screen, () => play.OnSettingPressed());
		GameObject buttons = Node("MenuButtons", screen);
		play.menuButtonsTrans = buttons.transform;
		// Scaled to zero rather than deactivated, so its toggles and its Rate button stay active.
		// Commands.Show marks the node [scale 0], and Commands.Tap can still reach its buttons.
		buttons.transform.localScale = Vector3.zero;
		play.musicToggle = Toggle("Music", buttons, () => play.OnMusicButtonPressed());
		play.soundToggle = Toggle("Sound", buttons, () => play.OnSoundMusicPressed());
		Button("Rate", buttons, () => play.OnRateUsPressed());
		play.NoAdsBtnTrans = Button("NoAds", screen, () => play.OnNoAdsPressed(), false).transform;
		GameObject board = Node("Board", screen);
		play.BallsPathTrans = board.transform;
		// Every pair a < b gets one path: 45 paths for circles 0 to 9, 36 for circles 1 to 9. A
		// name like Path2-5 lists the lower circle first.
		for (int a = firstCircle; a <= 9; a++)
		{
			for (int b = a + 1; b <= 9; b++)
			{
				GameObject path = Node("Path" + a + "-" + b, board);
				// Disabled so that Commands.Show leaves the path out until CreatePath enables the
				// level's own paths.
				Image(path).enabled = false;
				Add<Path>(path);
			}
		}
		play.TutorialPanel = Node("TutorialPanel", screen, false);
		play.loadingPanel = LoadingPanel(screen);
		return play;
	}

	static GameObject[] Circles(GameObject board, int first, int last)
	{
		return Enumerable.Range(first, last - first + 1).Select(digit =>
		{
			GameObject circle = Image(Node("Placeholder" + digit, board)).gameObject;
			// Four circles per row, 150 apart: digit 5 gives (150, -150) and digit 9 gives (150,
			// -300).
			circle.transform.localPosition = new Vector3(150 * (digit % 4), -150 * (digit / 4), 0);
			Add<MyPaths>(circle);
			ImageController images = Add<ImageController>(circle);
			images.BigCircle = Node("BigCircle", circle, false);
			images.CirleSunParticle = Node("CircleSun", circle, false);
			images.sparkles = Node("Sparkles", circle, false);
			return circle;
		}).ToArray();
	}

	static GameObject Ball(GameObject board, string colour, System.Func<GameObject, UnityAction> script)
	{
		GameObject ball = Image(Node("Ball" + colour, board)).gameObject;
		Add<Button>(ball).onClick.AddListener(script(ball));
		return ball;
	}

	static LoadingPanel LoadingPanel(GameObject screen)
	{
		LoadingPanel panel = Add<LoadingPanel>(Node("LoadingPanel", screen, false));
		panel.messageText = Label("Message", panel.gameObject, "");
		return panel;
	}

	/// <summary>
	/// A null parent leaves the node at the root, as for the prefab roots and the Game object. Pass
	/// active as false for nodes that must start hidden.
	/// </summary>
	static GameObject Node(string name, GameObject parent, bool active = true)
	{
		var node = new GameObject(name);
		node.transform.SetParent(parent?.transform);
		node.SetActive(active);
		return node;
	}

	static T Add<T>(GameObject node) where T : Component, new() => node.AddComponent<T>();
	static Image Image(GameObject node) => Add<Image>(node);

	static Text Label(string name, GameObject parent, string text)
	{
		Text label = Add<Text>(Node(name, parent));
		label.text = text;
		return label;
	}

	static Button Button(string name, GameObject parent, UnityAction onClick, bool active = true)
	{
		Button button = Add<Button>(Node(name, parent, active));
		button.onClick.AddListener(onClick);
		return button;
	}

	static Toggle Toggle(string name, GameObject parent, UnityAction onValueChanged)
	{
		Toggle toggle = Add<Toggle>(Node(name, parent));
		// The bool is dropped so that the parameterless handlers can be wired. A handler that
		// needs the new state must read isOn itself.
		toggle.onValueChanged.AddListener(isOn => onValueChanged());
		return toggle;
	}
}
