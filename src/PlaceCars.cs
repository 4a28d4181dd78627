using UnityEngine;

/// <summary>
/// Lays out a hard level (21 and up) on the GamePlayScene board from its Levels data: car j starts on
/// circle startingBallPosition[j-1] and is at home on circle j; the last circle is nobody's home.
/// Circle k stands at position k-1 of the placeholders.
/// </summary>
public class PlaceCars : MonoBehaviour
{
	static PlaceCars sharedInstance;

	public GameObject[] placeholders;
	public GameObject[] cars;

	GameObject[] levelPlaceholders = new GameObject[0];

	void Awake()
	{
		sharedInstance = this;
	}

	public static PlaceCars SharedInstance()
	{
		return sharedInstance;
	}

	public GameObject[] GetCarsPlaceholder()
	{
		return levelPlaceholders;
	}

	public void PlaceCarsOnLevel(Levels data)
	{
		int carCount = data.startingBallPosition.Length;
		levelPlaceholders = new GameObject[carCount + 1];
		for (int i = 0; i < placeholders.Length; i++)
		{
			placeholders[i].SetActive(i < levelPlaceholders.Length);
		}
		for (int i = 0; i < cars.Length; i++)
		{
			cars[i].SetActive(i < carCount);
		}

		for (int k = 1; k <= levelPlaceholders.Length; k++)
		{
			levelPlaceholders[k - 1] = placeholders[k - 1];
			int carHere = System.Array.IndexOf(data.startingBallPosition, k);
			string myCar = k <= carCount ? cars[k - 1].name : string.Empty;
			placeholders[k - 1].GetComponent<MyPaths>().SetUp(k, data.paths, myCar, carHere >= 0 ? cars[carHere].name : string.Empty);
		}
		for (int j = 0; j < carCount; j++)
		{
			cars[j].transform.position = placeholders[data.startingBallPosition[j] - 1].transform.position;
			cars[j].GetComponent<CanMove>().ResetStates();
		}
	}
}
