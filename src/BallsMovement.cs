/*
 * Moves a ball one step when the player taps or drags it during play. CheckToMoveBalls finds the
 * slot holding this ball by name, turns that slot's path strings into neighbour indexes with
 * getIndex, and picks a free neighbour as the target. MoveCarTowardsTarget tweens the ball there
 * after a 0.1 second delay, updates which ball each slot holds, then calls CheckWinLose.
 * GamePlayController.IsAnyBallMoving is shared by every ball, so only one move runs at a time.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using UnityEngine.EventSystems;
using DG.Tweening;

public class BallsMovement : MonoBehaviour
{
	/// <summary>
	/// Static, so one subscriber list serves every ball; raised only when a move starts and the
	/// tutorial has not been shown.
	/// </summary>
	public static Action OnBallPressed;

	public void OnBallTapped()
	{
		if (GamePlayController.gameStatus != GameState.Playing) { return; }
		CheckToMoveBalls();
	}

	public void OnBeginDrag(BaseEventData data)
	{
		if (GamePlayController.gameStatus != GameState.Playing) { return; }
	}
	public void OnDrag(BaseEventData data)
	{
		if (GamePlayController.gameStatus != GameState.Playing) { return; }
		CheckToMoveBalls();
	}

	/// <summary>
	/// Filled by CheckToMoveBalls and read by the delayed move and the win check; they keep their
	/// values between taps until ResetStates.
	/// </summary>
	public GameObject targetGameObject;
	public int index;
	public int[] indexesNeedToCheck;
	public List<string> paths = new List<string>();
	public GameObject[] gObjects;


	void CheckToMoveBalls()
	{
		targetGameObject = null;
		gObjects = PlaceBalls.SharedInstance().GetBallsPlaceholder();

		for (int i = 0; i < gObjects.Length; i++)
		{
			string carNameAtMyLoc = gObjects[i].GetComponent<MyPaths>().CarNameAtMyLoc;

			if (this.name.Equals(carNameAtMyLoc))
			{
				paths = gObjects[i].GetComponent<MyPaths>().myPaths;
				index = gObjects[i].GetComponent<MyPaths>().myIndex;
				indexesNeedToCheck = new int[paths.Count]; 
			}
		}

		if (indexesNeedToCheck != null)
		{
			for (int i = 0; i < indexesNeedToCheck.Length; i++)
			{
				indexesNeedToCheck[i] = getIndex(paths[i], index);
			}
		}
		if (indexesNeedToCheck == null) { return; }

		// An empty CarNameAtMyLoc marks a free slot, and the last free neighbour found becomes the
		// target. Example: paths "2-5" and "2-7" at index 2 give neighbours 5 and 7; if both slots
		// are free, slot 7 is chosen.
		for (int iNeed = 0; iNeed < indexesNeedToCheck.Length; iNeed++)
		{
			for (int iAll = 0; iAll < gObjects.Length; iAll++)
			{
				if (indexesNeedToCheck[iNeed] == gObjects[iAll].GetComponent<MyPaths>().myIndex)
				{
					string carNameAtMyLoc = gObjects[iAll].GetComponent<MyPaths>().CarNameAtMyLoc;
					if (carNameAtMyLoc.Length <= 0)
					{
						targetGameObject = gObjects[iAll];
					}
				}
			}
		}

		if (targetGameObject != null && !GamePlayController.IsAnyBallMoving)
		{
            // Set before the 0.1 second delay so another tap or drag in that window cannot start a
            // second move.
            GamePlayController.IsAnyBallMoving = true;
			Invoke("MoveCarTowardsTarget", 0.1f);
			if (OnBallPressed != null)
            {
				if (!GamePlayController.HasTutorialShown())
				{
					OnBallPressed();
				}					
			}
		}
    }

	void MoveCarTowardsTarget()
	{
		if (targetGameObject != null)
		{
			GameObject particleEffect = null;
			transform.DOMove(targetGameObject.transform.position, 0.35f, false)
								.OnStart(() =>
								{
									if (SoundController.IsSoundActive())
									{
										SoundController.SharedController().PlayBallMoveSound();
									}
									
									if (particleEffect == null)
									{
										// Drops the first four characters of the name, so a ball
										// named "BallRed" loads "RedLightBall"; the effect is
										// destroyed when the tween ends.
										string prefabName = this.name.Remove(0, 4) + "LightBall";
										particleEffect = Instantiate(Resources.Load<GameObject>(prefabName), Vector3.zero, Quaternion.identity);
										particleEffect.transform.SetParent(this.transform);
										particleEffect.transform.localScale = Vector3.one;
										particleEffect.transform.localPosition = Vector3.zero;
										particleEffect.GetComponent<ParticleSystem>().Play();
									}
								})
								   .SetEase(Ease.Linear)
								   .OnComplete(() =>
								   {
										// Above level 20 the vacated slot is at array position
										// index minus one, with 0 wrapping to the last slot, so
										// index 3 clears gObjects[2]; otherwise index is the
										// position itself.
										if (GamePlayController.SharedController().CurrentLevel > 20)
										{
											if (index == 0)
											{
												gObjects[gObjects.Length - 1].GetComponent<MyPaths>().CarNameAtMyLoc = string.Empty;
											}
											else
											{
												gObjects[index - 1].GetComponent<MyPaths>().CarNameAtMyLoc = string.Empty;
											}
										}
										else
										{
											gObjects[index].GetComponent<MyPaths>().CarNameAtMyLoc = string.Empty;
										}
								
										targetGameObject.transform.GetComponent<MyPaths>().CarNameAtMyLoc = this.gameObject.name;

										if (GamePlayController.SharedController().OnTurnComplete != null)
										{
											GamePlayController.SharedController().OnTurnComplete();
										}

										// Runs after occupancy is updated so the count sees the
										// new layout; the moving flag is released only after the
										// state is decided.
										this.CheckWinLose();
										this.targetGameObject = null;

										GamePlayController.IsAnyBallMoving = false;		
										Destroy(particleEffect);		
								   });
		}
    }

	/// <summary>
	/// Refreshes each slot's image and counts slots holding their own ball, skipping slot 0 at
	/// level 20 and below. With no moves left the state becomes END, then Lose if the count is
	/// short of TargetBalls; a full count then sets Win, so a match on the final move still wins.
	/// </summary>
	void CheckWinLose()
	{
		int count = 0;
		for (int i = 0; i < gObjects.Length; i++)
		{
			gObjects[i].GetComponent<ImageController>().CheckImage();

			if (i > 0 && GamePlayController.SharedController().CurrentLevel <= 20)
			{
				string carNameAtMyLoc = gObjects[i].GetComponent<MyPaths>().CarNameAtMyLoc;
				string myCarName = gObjects[i].GetComponent<MyPaths>().MyCarName;

				if (carNameAtMyLoc.Equals(myCarName))
				{
					count++;
				}
			}
			else if (GamePlayController.SharedController().CurrentLevel > 20)
			{
				string carNameAtMyLoc = gObjects[i].GetComponent<MyPaths>().CarNameAtMyLoc;
				string myCarName = gObjects[i].GetComponent<MyPaths>().MyCarName;

				if (carNameAtMyLoc.Equals(myCarName))
				{
					count++;
				}
			}
		}

		int numberOfMovesleft = GamePlayController.SharedController().NumberOfMoves;

		if (numberOfMovesleft <= 0)
		{
			GamePlayController.gameStatus = GameState.END;
		}

		if (numberOfMovesleft <= 0 && count != PlaceBalls.SharedInstance().TargetBalls)
		{
			GamePlayController.gameStatus = GameState.Lose;
		
			if (GamePlayController.SharedController().CurrentLevel > 5)
			{
				if (GamePlayController.SharedController().OnShowMoreUI != null)
				{
					GamePlayController.SharedController().OnShowMoreUI();
				}
			}
			else
			{
				if (GamePlayController.SharedController().OnLevelFail != null)
				{
					GamePlayController.SharedController().OnLevelFail();
				}
            }
		}
		
		if (count == PlaceBalls.SharedInstance().TargetBalls && numberOfMovesleft >= 0)
		{
			GamePlayController.gameStatus = GameState.Win;

			if (GamePlayController.SharedController().OnLevelComplete != null)
			{
				GamePlayController.SharedController().OnLevelComplete();
			}
		}

    }

	/// <summary>
	/// Returns the last single digit in path that is not myIndex, and 0 if there is none. Example:
	/// "2-5" with myIndex 2 gives 5.
	/// </summary>
	int getIndex(string path, int myIndex)
    { 
		int otherIndex = 0;
        for (int i = 0; i < path.Length; i++)
        {
			int digit = path[i] - '0';
			if (digit >= 0 && digit <= 9 && digit != myIndex)
			{
				otherIndex = digit;
			}
		}
		return otherIndex;
    }

	/// <summary>
	/// Returns the fields to their start values so the next CheckToMoveBalls reuses no slots or
	/// neighbour indexes from earlier.
	/// </summary>
	public void ResetStates()
	{
		targetGameObject = null;
		paths = new List<string>();
		indexesNeedToCheck = null;
		gObjects = null;
		index = 0;
    }
}
