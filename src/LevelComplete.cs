/*
 * Win screen: plays the win sound on enable. Each button slides the panel away before going to the
 * menu, the next level or a replay. Levels above 20 use StartGameOnLevelPressed and the gameplay
 * scene; the rest use the easy-level calls.
 */
using System;

using UnityEngine;

using DG.Tweening;

using GameAnalyticsSDK;

public class LevelComplete : MonoBehaviour
{
	void OnEnable()
	{
		if (SoundController.IsSoundActive ()) {
			SoundController.SharedController().PlayGameWonSound();
		}
	}

	public void OnClickMainMenuButton ()
	{


		//Sound Controller
		if (SoundController.IsSoundActive ()) {
			SoundController.SharedController ().ButtonClickSound ();
		}

		// The screen to remove is the one of the level just played.
		HideLevelCompleteUI (delegate {

			int currlvl = GamePlayController.SharedController().CurrentLevel;

			if(currlvl>20){
				GamePlayController.SharedController().RemoveGamePlayScene();

			}else{
				GamePlayController.SharedController().RemoveGamePlayEasyLevels();
			}
			GamePlayController.SharedController().CreateLevelSelectionScreen();
		});

	}

	public void OnClickNextButton ()
	{	  



		//Sound Controller
		if (SoundController.IsSoundActive ()) {
			SoundController.SharedController ().ButtonClickSound ();
		}

		HideLevelCompleteUI (delegate {
			// Next starts the level after the one just played, the last level again past the end.
			int currlvl = Math.Min(GamePlayController.SharedController().CurrentLevel + 1, GamePlayController.SharedController().GetLastUnlockLevel());
			// Example: after level 20 with level 25 unlocked, currlvl is 21 and
			// StartGameOnLevelPressed runs; after level 7 with 7 as the last unlocked level,
			// StartEasyLevel(7) runs.
			if(currlvl>20){
				GamePlayController.SharedController().StartGameOnLevelPressed(currlvl);
			}else{
				GamePlayController.SharedController().StartEasyLevel(currlvl);
			}
		});

	}

	public void RestartLevel()
	{
		//Sound Controller
		if (SoundController.IsSoundActive ()) {
			SoundController.SharedController ().ButtonClickSound ();
		}

		HideLevelCompleteUI (delegate {
			// Restart replays the level just played.
			int currlvl = GamePlayController.SharedController().CurrentLevel;
			if(currlvl>20){
				GamePlayController.SharedController().StartGameOnLevelPressed(currlvl);
			}else{
				GamePlayController.SharedController().StartEasyLevel(currlvl);
			}
		});
	}

	/// <summary>
	/// Slides the "Placeholder" child 1100 units right in local space over 0.2 s, for example from
	/// (0, 0) to (1100, 0). It then deactivates this screen and only afterwards runs Callback, so
	/// the next screen starts once this one is hidden.
	/// </summary>
	void HideLevelCompleteUI (Action Callback)
	{
		Vector3 pos = FindDeepChildTransform.FindChildTransform (transform, "Placeholder").localPosition;
		pos = new Vector3 (pos.x + 1100, pos.y, 0);
		FindDeepChildTransform.FindChildTransform (transform, "Placeholder").DOLocalMove (pos, 0.2f).OnComplete (delegate {
			gameObject.SetActive (false);
			if (Callback != null)
				Callback ();
		});
	}

	/// <summary>
	/// The deactivation ending HideLevelCompleteUI lands here and snaps the panel back to the local
	/// origin, so the next enable shows it in place.
	/// </summary>
	void OnDisable()
	{
		FindDeepChildTransform.FindChildTransform (transform, "Placeholder").localPosition = Vector3.zero;
	}
}
