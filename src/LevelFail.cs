/*
 * Lose screen: plays the lose sound on enable. Its restart and menu buttons slide the panel out
 * and hide it, then restart the current level or return to level selection. They split on level 20
 * as the win screen does.
 */
using System;

using UnityEngine;

using DG.Tweening;

public class LevelFail : MonoBehaviour
{
	void OnEnable()
	{
		if (SoundController.IsSoundActive ()) {
			SoundController.SharedController().PlayGameLoseSound();
		}
	}

	public void OnClickRestartButton ()
	{
		//Sound Controller
		if (SoundController.IsSoundActive ()) {
			SoundController.SharedController ().ButtonClickSound ();
		}

		HideLevelFailedUI (delegate {
			
			// Restart and menu use CurrentLevel, as LevelComplete's do.
			int currlvl = GamePlayController.SharedController().CurrentLevel;

			//Start Same Level
			if(currlvl>20){
				GamePlayController.SharedController().StartGameOnLevelPressed(currlvl);

			}else{
				GamePlayController.SharedController().StartEasyLevel(currlvl);
			}

		});
	}

	public void OnClickMainMenuButton ()
	{
		//Sound Controller
		if (SoundController.IsSoundActive ()) {
			SoundController.SharedController ().ButtonClickSound ();
		}

		HideLevelFailedUI (delegate {

			int currlvl = GamePlayController.SharedController().CurrentLevel;


			// The screen removed is the one serving the current level, before level selection is
			// built.
			if(currlvl>20){
				GamePlayController.SharedController().RemoveGamePlayScene();

			}else{
				GamePlayController.SharedController().RemoveGamePlayEasyLevels();
			}
			GamePlayController.SharedController().CreateLevelSelectionScreen();

		});
	}

	/// <summary>
	/// Same slide as the win screen: 1100 units right in 0.2 s, then hide, then Callback. OnDisable
	/// puts the panel back at the local origin for its next show.
	/// </summary>
	void HideLevelFailedUI (Action Callback)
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
	/// Runs on any deactivation, including the one that ends the slide.
	/// </summary>
	void OnDisable()
	{
		FindDeepChildTransform.FindChildTransform (transform, "Placeholder").localPosition = Vector3.zero;
	}
}
