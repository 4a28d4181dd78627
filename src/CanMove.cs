/*
 * Runs the same tap-or-drag move as BallsMovement for pieces placed by PlaceCars, with two
 * differences: the vacated slot is always found as index minus one, and a win needs every slot to
 * hold its own car rather than a TargetBalls count. CheckToMoveBalls picks a free neighbouring
 * slot, MoveCarTowardsTarget tweens the piece there after a 0.1 second delay and updates slot
 * occupancy, and CheckWinLose sets the game state. GamePlayController.IsAnyBallMoving is shared
 * with every piece, so one move runs at a time.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using SampleClassLibrary;
using UnityEngine.EventSystems;
using DG.Tweening;

public class CanMove : MonoBehaviour
{
    /// <summary>
    /// A separate static event from BallsMovement.OnBallPressed; it fires only when a move starts
    /// and the tutorial has not been shown.
    /// </summary>
    public static Action OnBallPressed;
    public void OnClickCar()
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
    /// Kept between calls and reused by the delayed move and the win check until ResetStates clears
    /// them.
    /// </summary>
    public GameObject targetGameObject; 
	public int index;
	public int[] indexesNeedToCheck;
	public List<string> paths = new List<string>(); 
	public GameObject[] gObjects;


    void CheckToMoveBalls()
	{
		// The same search as in BallsMovement. If no slot holds this car before the first move,
		// indexesNeedToCheck is null and nothing moves.
		targetGameObject = null;
		gObjects = PlaceCars.SharedInstance().GetCarsPlaceholder();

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
		if (indexesNeedToCheck == null) { return; }
		for (int i = 0; i < indexesNeedToCheck.Length; i++)
		{
			indexesNeedToCheck[i] = getIndex(paths[i], index);
		}

		// The last free neighbour in path order wins, an empty CarNameAtMyLoc meaning free.
		// Example: at index 3 with paths "3-1" and "3-4", if both slots are free the piece goes to
		// slot 4.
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
			// Taking the flag before the delayed Invoke blocks other taps and drags during the 0.1
			// second wait.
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
										// Removes the first four characters of the object's name
										// and appends "LightBall" to form the prefab name; the
										// effect is parented at the piece's centre and destroyed
										// when the tween ends.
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
                                       // Frees the slot at array position index minus one; index 0
                                       // wraps to the last slot, so index 1 clears gObjects[0].
                                       if (index == 0)
                                       {
                                           gObjects[gObjects.Length - 1].GetComponent<MyPaths>().CarNameAtMyLoc = string.Empty;
                                       }
								       else
                                       {
                                           gObjects[index - 1].GetComponent<MyPaths>().CarNameAtMyLoc = string.Empty;
                                       }

                                       targetGameObject.transform.GetComponent<MyPaths>().CarNameAtMyLoc = this.gameObject.name;

									   if (GamePlayController.SharedController().OnTurnComplete != null)
                                       {
										   GamePlayController.SharedController().OnTurnComplete();
									   }

										// Runs after occupancy is updated so the count sees the
										// new layout; the moving flag is cleared only afterwards.
										this.CheckWinLose();
										this.targetGameObject = null;

										GamePlayController.IsAnyBallMoving = false;
										Destroy(particleEffect);
								   });
		}
	}

	/// <summary>
	/// Unlike BallsMovement, slot 0 counts at every level and the target is the slot count.
	/// Example: with 6 slots, 6 matches and 0 moves left, the state goes END and then Win; 5
	/// matches give Lose.
	/// </summary>
	void CheckWinLose()
	{
        int count = 0;
		for (int i = 0; i < gObjects.Length; i++)
		{
			gObjects[i].GetComponent<ImageController>().CheckImage();

			if (gObjects[i].GetComponent<MyPaths>().CarNameAtMyLoc.Equals(gObjects[i].GetComponent<MyPaths>().MyCarName))
			{
				count++;
			}
		}

		int numberOfMovesleft = GamePlayController.SharedController().NumberOfMoves;
        
        if (numberOfMovesleft <= 0)
		{
			GamePlayController.gameStatus = GameState.END;
		}

		if(numberOfMovesleft <= 0 && count != gObjects.Length)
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
		
		if (count == gObjects.Length && numberOfMovesleft >= 0)
		{
			GamePlayController.gameStatus = GameState.Win;
			
			if (GamePlayController.SharedController().OnLevelComplete != null)
			{
				GamePlayController.SharedController().OnLevelComplete();
			}
		}
    }

	/// <summary>
	/// Returns the last digit in path that is not myIndex, or 0 if there is none. Example: "3-1"
	/// with myIndex 3 gives 1.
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
	/// Clearing indexesNeedToCheck makes the next CheckToMoveBalls return early unless a slot holds
	/// this piece.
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
