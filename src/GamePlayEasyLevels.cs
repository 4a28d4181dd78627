/*
 * Runs the in-level UI for the screen used at level 20 and below: music on enable, the settings
 * menu, music and sound toggles, rating, the remove-ads purchase and a step-by-step tutorial. The
 * tutorial is chained through GamePlayController's OnTurnComplete delegate. Each step moves named
 * objects under TutorialPanel. The next completed turn moves them back and installs the handler
 * for the following step. When the steps run out, sibling order under BallsPathTrans is restored
 * and RegisterForTurnComplete is called on GamePlayController.
 */
using System.Collections.Generic;
using System.Linq;
using System.Collections;

using UnityEngine;
using UnityEngine.UI;

using DG.Tweening;

using GameAnalyticsSDK;

public class GamePlayEasyLevels : MonoBehaviour {


	bool				isMenuExpanded;

	//Loading Panel
	public LoadingPanel loadingPanel;


	public Transform	menuButtonsTrans;
	public Toggle		musicToggle;
	public Toggle		soundToggle;

	public Transform	NoAdsBtnTrans;

	/// <summary>
	/// Holds the hint instance from ShowHint, which assigns it only after its 0.15 s delay;
	/// HideHint destroys it.
	/// </summary>
	GameObject HintGObjct;
	//Tutorial

	public List<TutorialsSteps> stepsList = new List<TutorialsSteps>();

	public GameObject TutorialPanel;
	public Transform BallsPathTrans;
	/// <summary>
	/// Names whose transforms are moved to the front of their parent after the tutorial. Names in
	/// ObjectsNameSetAsLastSibling are also the ones that get a hint marker when a step moves them.
	/// </summary>
	public List<string> ObjectsNameSetAsFirstSibling;
	public List<string> ObjectsNameSetAsLastSibling;

	/// <summary>
	/// Also hides the loading panel on every enable, so the screen always opens without it.
	/// </summary>
	void OnEnable(){
		//Checking sound/music
		if (SoundController.IsMusicActive ()) {
			SoundController.SharedController ().PlayMusic (SoundController.SharedController ().GamePlayClip);
		}

		ShowNoAdsBtn ();

		SetLoadingPanel (false);

	}

	/// <summary>
	/// Public entry point; starts the tutorial at step 0 of the entry for the current level.
	/// </summary>
	public void ShowTutorialOnLevel(){
		ShowTutorial ();

	}

	void ShowTutorial(){
		TutorialPanel.SetActive (true);
		SetObjectsAsChildOfTutorialPanel (0);
	}

	/// <summary>
	/// Each call puts its object first, so the last name in the list ends up frontmost; names A
	/// then B give order B, A. The restore is needed because reparenting appends objects at the
	/// end.
	/// </summary>
	void ResetPlaceHolderOrderAsFirstSibling(){
		for (int i = 0; i < ObjectsNameSetAsFirstSibling.Count; i++) {
			FindDeepChildTransform.FindChildTransform (BallsPathTrans, ObjectsNameSetAsFirstSibling [i]).SetAsFirstSibling ();
		}
	}

	/// <summary>
	/// Listed objects end up last in list order, so the final name is the last child, which is
	/// drawn on top for UI elements.
	/// </summary>
	void ResetBallsOrderAsLastSibling(){
		for (int i = 0; i < ObjectsNameSetAsLastSibling.Count; i++) {
			FindDeepChildTransform.FindChildTransform (BallsPathTrans, ObjectsNameSetAsLastSibling [i]).SetAsLastSibling ();
		}

	}

	/// <summary>
	/// The handler assigned here captures index. On each completed turn it takes back one move,
	/// returns this step's objects and either calls itself for the next step or ends the tutorial.
	/// stepsList is indexed by level minus one, so level 1 reads stepsList[0]; with two steps,
	/// index goes 0, then 1, and reaching 2 ends the tutorial.
	/// </summary>
	void SetObjectsAsChildOfTutorialPanel(int index){
		GamePlayController.SharedController().OnTurnComplete = delegate {
			// The decrement lives here because this assignment replaces whatever handler
			// OnTurnComplete held until RegisterForTurnComplete runs.
			GamePlayController.SharedController ().NumberOfMoves -= 1;
			GamePlayController.SharedController ().SetMovesText ();

			int levelNum = GamePlayController.SharedController ().CurrentLevel-1;


			SetBackObjects (index,levelNum);
			index++;

			if (index < stepsList[levelNum].steps.Count) {
				SetObjectsAsChildOfTutorialPanel (index);
			} else {
				// The order restore must come after SetBackObjects, since returned objects were
				// appended at the end of BallsPathTrans.
				TutorialPanel.SetActive (false);
				ResetBallsOrderAsLastSibling ();
				ResetPlaceHolderOrderAsFirstSibling ();
				GamePlayController.SetTutorialShown ();
				GamePlayController.SharedController ().RegisterForTurnComplete ();



			}
			// Runs after every step, so a hint from the finished step is removed even if the
			// ball-press callback never fired.
			if(HintGObjct!=null){
				HideHint ();
			}


		};

		SetChildOfTutorialPanel(index,GamePlayController.SharedController().CurrentLevel-1);
	}

	/// <summary>
	/// Moves each object named in the step under TutorialPanel and enables the first Image on it or
	/// its children. SetParent keeps world position, so the hint can use the position read
	/// afterwards from TutorialPanel. Names also in ObjectsNameSetAsLastSibling get a hint, and
	/// BallsMovement.OnBallPressed is set to hide it.
	/// </summary>
	void SetChildOfTutorialPanel(int index,int objectIndex){
		for (int i = 0; i < stepsList[objectIndex].steps[index].objectsName.Length; i++) {
			string objectName = stepsList[objectIndex].steps[index].objectsName [i];
			FindDeepChildTransform.FindChildTransform(BallsPathTrans,objectName).GetComponentInChildren<Image>().enabled = true;
			FindDeepChildTransform.FindChildTransform(BallsPathTrans,objectName).SetParent (TutorialPanel.transform);
			string objectToSetLast = ObjectsNameSetAsLastSibling.Find (x => x.Equals (objectName));
			if (!string.IsNullOrEmpty (objectToSetLast)) {
				StartCoroutine (ShowHint (FindDeepChildTransform.FindChildTransform (TutorialPanel.transform, objectName).position));
				BallsMovement.OnBallPressed = delegate {
					HideHint();
				};
			}

		}
	}

	/// <summary>
	/// Undoes SetChildOfTutorialPanel for the same step, looking names up under TutorialPanel where
	/// they now sit; each lands as the last child of BallsPathTrans.
	/// </summary>
	void SetBackObjects(int index, int objectIndex){
		for (int i = 0; i < stepsList[objectIndex].steps[index].objectsName.Length; i++) {
			string objectName = stepsList [objectIndex].steps [index].objectsName [i];
			FindDeepChildTransform.FindChildTransform (TutorialPanel.transform, objectName).SetParent (BallsPathTrans);
		}

	}

	/// <summary>
	/// Waits 0.15 s, then instantiates the "Hint" resource and places it at pos.
	/// </summary>
	IEnumerator ShowHint(Vector3 pos){
		yield return new WaitForSeconds (0.15f);
		HintGObjct = Instantiate (Resources.Load ("Hint"), Vector3.zero, Quaternion.identity) as GameObject;
		HintGObjct.transform.position = pos;
	}

	void HideHint(){
		Destroy (HintGObjct);
	}

	/// <summary>
	/// GetComponentsInChildren includes this object's own Path and skips inactive children by
	/// default.
	/// </summary>
	public Path[] GetAllPaths() {
		return GetComponentsInChildren<Path> ();
	}


	//Remove Ads
	public void ShowNoAdsBtn()
	{

		// Shown only past level 20, without the remove-ads purchase and with internet. The button
		// activates as the 0.15 s scale-up starts. It then pulses between scale 1 and 0.9 forever
		// (-1 loops, yoyo, 1 s each way).
		if (GamePlayController.SharedController ().CurrentLevel > 20 && !GamePlayController.HasRemoveAds () && GamePlayController.IsInternetAvailable ()) {
			if (NoAdsBtnTrans != null) {
				NoAdsBtnTrans.DOScale (1f, 0.15f).SetEase (Ease.OutBack).OnStart (delegate {

					NoAdsBtnTrans.gameObject.SetActive (true);

				}).OnComplete (delegate {
					NoAdsBtnTrans.DOScale (new Vector3 (0.9f, 0.9f, 0.9f), 1f).SetLoops (-1, LoopType.Yoyo);


				});
			}
		}
	}

	//Button Controls here
	//Back Button
	public void OnBackPressed()
	{
		//Sound Controller
		if (SoundController.IsSoundActive ()) {
			SoundController.SharedController ().ButtonClickSound ();
		}

		int currlvl = GamePlayController.SharedController ().CurrentLevel;

		// Levels above 20 play in GamePlayScene, so the matching screen is removed: level 21
		// removes GamePlayScene, level 20 removes this screen.
		if (currlvl > 20) {
			GamePlayController.SharedController ().RemoveGamePlayScene ();
		} else {
			GamePlayController.SharedController().RemoveGamePlayEasyLevels();
		}

		GamePlayController.SharedController ().CreateLevelSelectionScreen ();

		int level = GamePlayController.SharedController ().CurrentLevel;
		int moves = GamePlayController.SharedController ().NumberOfMoves;

		// Sends an Undefined progression event with the level as a string and the moves left, only
		// while gameStatus is Playing.
		if (GamePlayController.gameStatus == GameState.Playing && GamePlayController.gameStatus != GameState.Win && GamePlayController.gameStatus != GameState.Lose && GamePlayController.gameStatus != GameState.Menu ) {
			GameAnalytics.NewProgressionEvent(GAProgressionStatus.Undefined, level.ToString (), moves);
		}
	}

	//Setting Button
	public void OnSettingPressed()
	{
		//Sound Controller
		if (SoundController.IsSoundActive ()) {
			SoundController.SharedController ().ButtonClickSound ();
		}

		// The flag starts false, so the first press expands the menu and later presses alternate.
		isMenuExpanded = !isMenuExpanded;
		if (isMenuExpanded) {
			ShowMenuButtons ();
		} else {
			HideMenuButtons ();
		}
	}

	/// <summary>
	/// Grows the menu to full scale in 0.3 s with an overshoot ease; HideMenuButtons shrinks it to
	/// 0 with a bounce ease.
	/// </summary>
	void ShowMenuButtons()
	{
		float animTime = 0.3f;
		float size = 1f;
		Ease ease = Ease.OutBack;
		menuButtonsTrans.DOScale (size, animTime).SetEase (ease).OnStart (delegate
			{
			}).OnComplete (delegate
			{
			});
	}

	void HideMenuButtons()
	{
		float animTime = 0.3f;
		float size = 0f;
		Ease ease = Ease.OutBounce;
		menuButtonsTrans.DOScale (size, animTime).SetEase (ease).OnStart (delegate
			{
			}).OnComplete (delegate {
			});
	}

	//Music Button
	public void OnMusicButtonPressed()
	{
		//Sound Controller
		if (SoundController.IsSoundActive ()) {
			SoundController.SharedController ().ButtonClickSound ();
		}


		//Music Controller
		if (musicToggle.isOn) {
			// Follows the toggle's state at press time rather than a stored flag.
			SoundController.SharedController ().PlayMusic (SoundController.SharedController ().GamePlayClip);
		} else {
			SoundController.SharedController ().StopMusic ();
		}
	}



	//Sound Button
	public void OnSoundMusicPressed()
	{
		//Sound Controller
		if (SoundController.IsSoundActive ()) {
			SoundController.SharedController ().ButtonClickSound ();
		}

		//Mute / unmute sound
		if (soundToggle.isOn) {
			SoundController.SharedController ().UnMuteSound ();
		} else {
			SoundController.SharedController ().MuteSound ();
		}
	}

	//Rate button
	public void OnRateUsPressed()
	{
		//Sound Controller
		if (SoundController.IsSoundActive ()) {
			SoundController.SharedController ().ButtonClickSound ();
		}

		GamePlayController.SharedController ().ShowNewRate ();
	}

	//NoAds Button
	public void OnNoAdsPressed()
	{
		//Sound Controller
		if (SoundController.IsSoundActive ()) {
			SoundController.SharedController ().ButtonClickSound ();
		}

		// The loading panel closes when a purchase callback calls HideNoAdsButtonOnRemoveAds,
		// when the purchase fails, or when initialization fails.
		SetLoadingPanel (true);
		// Already initialized: buy the product at index 1 of GameIDs.IN_APP_IDs at once.
		if (UnityInAppsIntegration.isInitialized) {
			loadingPanel.ShowLoadingPanelMessage ("Processing...");
			UnityInAppsIntegration.THIS.BuyProductID (GameIDs.IN_APP_IDs [1]);
		} else
		{
			// Initialization starts only when none is in progress. The completion delegate is
			// assigned rather than added, so repeated presses leave a single pending purchase.
			if (!UnityInAppsIntegration.isInitializing) {
				UnityInAppsIntegration.THIS.InitializePurchasing ();
			}

			loadingPanel.ShowLoadingPanelMessage ("Initializing...");
			// On success the purchase starts; on failure only the loading panel is closed.
			UnityInAppsIntegration.InAppInitializationComplete = delegate(bool result) {
				if (result) {
					UnityInAppsIntegration.THIS.BuyProductID (GameIDs.IN_APP_IDs [1]);
				} else {
					SetLoadingPanel(false);
				}
			};
		}

	}


	public void SetLoadingPanel(bool val){
		loadingPanel.gameObject.SetActive (val);

	}

	/// <summary>
	/// Closes the loading panel and deactivates the no-ads button together.
	/// </summary>
	public void HideNoAdsButtonOnRemoveAds(){
		SetLoadingPanel (false);
		NoAdsBtnTrans.gameObject.SetActive (false);
	}
}

/// <summary>
/// Inspector-editable tutorial data: stepsList[level - 1].steps[i].objectsName lists the object
/// names moved in step i.
/// </summary>
[System.Serializable]
public class TutorialsSteps{

	public List<Steps> steps = new List<Steps>();
	[System.Serializable]
	public class Steps{
		public string[] objectsName;
	}
}
