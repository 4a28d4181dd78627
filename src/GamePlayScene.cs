/*
 * Runs the in-level UI for levels above 20, with the same music, settings, rating and remove-ads
 * handling as GamePlayEasyLevels. It holds the same OnTurnComplete tutorial chain, with two
 * differences: the tutorial is recorded as shown only when the level index is 1, and
 * CanMove.OnBallPressed is hooked for hint removal.
 */
using System.Collections.Generic;
using System.Linq;
using System.Collections;

using UnityEngine;
using UnityEngine.UI;

using DG.Tweening;

using GameAnalyticsSDK;

public class GamePlayScene : MonoBehaviour
{
	/// <summary>
	/// Starts false; OnSettingPressed flips it, so the first press expands.
	/// </summary>
	bool				isMenuExpanded;

	//Loading Panel
	public LoadingPanel loadingPanel;


	public Transform	menuButtonsTrans;
	public Toggle		musicToggle;
	public Toggle		soundToggle;

	//Tutorial
	public List<TutorialsSteps> stepsList = new List<TutorialsSteps>();  

	public GameObject TutorialPanel;
	public Transform BallsPathTrans;
	public List<string> ObjectsNameSetAsFirstSibling;
	public List<string> ObjectsNameSetAsLastSibling;

	//Remove Ads
	public Transform NoAdsBtnTrans;

	/// <summary>
	/// Assigned by ShowHint after its delay; HideHint destroys it.
	/// </summary>
	GameObject HintGObjct;


	/// <summary>
	/// Returns this object's own Path and those of active children only.
	/// </summary>
	public Path[] GetAllPaths() {
		return GetComponentsInChildren<Path> ();
	}

	/// <summary>
	/// Hides the loading panel on each enable, after deciding whether to show the no-ads button.
	/// </summary>
	void OnEnable(){
		//Checking sound/music
		if (SoundController.IsMusicActive ()) {
			SoundController.SharedController ().PlayMusic (SoundController.SharedController ().GamePlayClip);
		}
		ShowNoAdsBtn ();
		SetLoadingPanel (false);
	}

	public void ShowNoAdsBtn()
	{
		// Requires level 21 or above, no remove-ads purchase and internet. The button activates as
		// its 0.15 s scale-up starts, then pulses to 0.9 and back endlessly.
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

	public void ShowTutorialOnLevel(){
	}

	//Button Controls here
	//Back Button
	public void OnBackPressed()
	{
		//Sound Controller
		if (SoundController.IsSoundActive ()) {
			SoundController.SharedController ().ButtonClickSound ();
		}
		// Always removes the gameplay scene, since this screen serves levels above 20.
		GamePlayController.SharedController ().RemoveGamePlayScene ();
		GamePlayController.SharedController ().CreateLevelSelectionScreen ();

		int level = GamePlayController.SharedController ().CurrentLevel;
		int moves = GamePlayController.SharedController ().NumberOfMoves;

		// An Undefined progression event with level and moves left is sent only when leaving while
		// gameStatus is Playing.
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
		isMenuExpanded = !isMenuExpanded;
		if (isMenuExpanded) {
			ShowMenuButtons ();
		} else {
			HideMenuButtons ();
		}
	}

	/// <summary>
	/// Scales to 1 in 0.3 s with overshoot; HideMenuButtons scales to 0 with a bounce.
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
			// Uses the toggle state after the press.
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

	/// <summary>
	/// Shows TutorialPanel and installs the step-0 handler.
	/// </summary>
	void ShowTutorial(){
		TutorialPanel.SetActive (true);
		SetObjectsAsChildOfTutorialPanel (0);
	}

	/// <summary>
	/// Each call moves its object to the front, so the last listed name ends frontmost; needed
	/// because returned objects were appended at the end.
	/// </summary>
	void ResetPlaceHolderOrderAsFirstSibling(){
		for (int i = 0; i < ObjectsNameSetAsFirstSibling.Count; i++) {
			FindDeepChildTransform.FindChildTransform (BallsPathTrans, ObjectsNameSetAsFirstSibling [i]).SetAsFirstSibling ();
		}
	}

	/// <summary>
	/// The last listed name becomes the final child, drawn on top for UI elements.
	/// </summary>
	void ResetBallsOrderAsLastSibling(){
		for (int i = 0; i < ObjectsNameSetAsLastSibling.Count; i++) {
			FindDeepChildTransform.FindChildTransform (BallsPathTrans, ObjectsNameSetAsLastSibling [i]).SetAsLastSibling ();
		}
	}

	/// <summary>
	/// The captured index advances once per completed turn. Each step's objects go back to
	/// BallsPathTrans, and each tutorial turn costs one move, because this assignment replaces any
	/// existing OnTurnComplete handler.
	/// </summary>
	void SetObjectsAsChildOfTutorialPanel(int index){
		GamePlayController.SharedController().OnTurnComplete = delegate {
			GamePlayController.SharedController ().NumberOfMoves -= 1;
			GamePlayController.SharedController ().SetMovesText ();

			int levelNum = GamePlayController.SharedController ().CurrentLevel-1;

			SetBackObjects (index,levelNum);
			index++;

			if (index < stepsList[levelNum].steps.Count) {
				SetObjectsAsChildOfTutorialPanel (index);
			} else {
				TutorialPanel.SetActive (false);
				ResetBallsOrderAsLastSibling ();
				ResetPlaceHolderOrderAsFirstSibling ();

				// levelNum is CurrentLevel - 1, so the tutorial is recorded as shown only when it
				// finishes on level 2; other levels just call RegisterForTurnComplete.
				if (levelNum == 1) {
					GamePlayController.SetTutorialShown ();
				}

				GamePlayController.SharedController ().RegisterForTurnComplete ();


			}

			// Removes any hint still showing at the end of each step.
			if(HintGObjct!=null){
				HideHint ();
			}
		};

		SetChildOfTutorialPanel(index,GamePlayController.SharedController().CurrentLevel-1);
	}

	/// <summary>
	/// Reparents the step's objects and enables the first Image on each. Objects also in the
	/// last-sibling list get a hint at their world position, kept by SetParent, and
	/// CanMove.OnBallPressed is pointed at HideHint.
	/// </summary>
	void SetChildOfTutorialPanel(int index,int objectIndex){
		for (int i = 0; i < stepsList[objectIndex].steps[index].objectsName.Length; i++) {
			string objectName = stepsList[objectIndex].steps[index].objectsName [i];
			FindDeepChildTransform.FindChildTransform(BallsPathTrans,objectName).GetComponentInChildren<Image>().enabled = true;
			FindDeepChildTransform.FindChildTransform(BallsPathTrans,objectName).SetParent (TutorialPanel.transform);
			string objectToSetLast = ObjectsNameSetAsLastSibling.Find (x => x.Equals (objectName));
			if (!string.IsNullOrEmpty (objectToSetLast)) {
				StartCoroutine (ShowHint (FindDeepChildTransform.FindChildTransform (TutorialPanel.transform, objectName).position));
				CanMove.OnBallPressed = delegate {
					HideHint();
				};
			}

		}
	}

	/// <summary>
	/// Looks names up under TutorialPanel, where SetChildOfTutorialPanel put them, and appends each
	/// back to BallsPathTrans.
	/// </summary>
	void SetBackObjects(int index, int objectIndex){
		for (int i = 0; i < stepsList[objectIndex].steps[index].objectsName.Length; i++) {
			string objectName = stepsList [objectIndex].steps [index].objectsName [i];
			FindDeepChildTransform.FindChildTransform (TutorialPanel.transform, objectName).SetParent (BallsPathTrans);
		}
	}

	/// <summary>
	/// Delays 0.15 s, then instantiates the "Hint" resource at pos.
	/// </summary>
	IEnumerator ShowHint(Vector3 pos){
		yield return new WaitForSeconds (0.15f);
		HintGObjct = Instantiate (Resources.Load ("Hint"), Vector3.zero, Quaternion.identity) as GameObject;
		HintGObjct.transform.position = pos;
	}

	void HideHint(){
		Destroy (HintGObjct);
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

		// The panel opens before either path, so both the purchase and the initialization wait
		// behind it.
		SetLoadingPanel (true);
		if (UnityInAppsIntegration.isInitialized) {
			loadingPanel.ShowLoadingPanelMessage ("Processing...");
			UnityInAppsIntegration.THIS.BuyProductID (GameIDs.IN_APP_IDs [1]);
		} else
		{
			// Initialization starts only if none is running. Assigning the delegate replaces any
			// earlier one, so repeated presses queue a single purchase.
			if (!UnityInAppsIntegration.isInitializing) {
				UnityInAppsIntegration.THIS.InitializePurchasing ();
			}

			loadingPanel.ShowLoadingPanelMessage ("Initializing...");
			// On success buys product index 1; on failure only the loading panel closes.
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
	/// Closes the loading panel and deactivates the no-ads button.
	/// </summary>
	public void HideNoAdsButtonOnRemoveAds(){
		SetLoadingPanel (false);
		NoAdsBtnTrans.gameObject.SetActive (false);
	}
}
