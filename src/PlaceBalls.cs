using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Lays out an easy level (1 to 20) on the GamePlayEasyLevels board from its LevelsDataNewFormat:
/// circle i stands at position i of the placeholders, circle 0 is nobody's home and circle i (i from
/// 1) is the home of the i-th ball of the board.
/// </summary>
public class PlaceBalls : MonoBehaviour
{
	static PlaceBalls sharedInstance;

	public GameObject[] placeholders;
	public GameObject[] balls;
	public int TargetBalls;

	GameObject[] levelPlaceholders = new GameObject[0];

	void Awake()
	{
		sharedInstance = this;
	}

	public static PlaceBalls SharedInstance()
	{
		return sharedInstance;
	}

	public GameObject[] GetBallsPlaceholder()
	{
		return levelPlaceholders;
	}

	public void PlaceBallsOnLevel(LevelsDataNewFormat data)
	{
		levelPlaceholders = new GameObject[data.placeholdersDict.Count];
		TargetBalls = 0;
		for (int i = 0; i < placeholders.Length; i++)
		{
			placeholders[i].SetActive(i < levelPlaceholders.Length);
		}
		for (int i = 0; i < balls.Length; i++)
		{
			balls[i].SetActive(false);
		}

		foreach (KeyValuePair<string, string> circle in data.placeholdersDict)
		{
			int index = int.Parse(circle.Key);
			levelPlaceholders[index] = placeholders[index];
			string myBall = index > 0 ? balls[index - 1].name : string.Empty;
			placeholders[index].GetComponent<MyPaths>().SetUp(index, data.paths, myBall, circle.Value);

			if (circle.Value.Length > 0)
			{
				GameObject ball = System.Array.Find(balls, b => b.name == circle.Value);
				ball.SetActive(true);
				ball.transform.position = placeholders[index].transform.position;
				ball.GetComponent<BallsMovement>().ResetStates();
				TargetBalls++;
			}
		}
	}
}
