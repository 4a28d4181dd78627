using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A circle of the board: its index, the level's paths that touch it ("2-5"), the ball whose home it
/// is and the ball standing on it ("" for none).
/// </summary>
public class MyPaths : MonoBehaviour
{
	public int myIndex;
	public List<string> myPaths = new List<string>();
	public string MyCarName = string.Empty;
	public string CarNameAtMyLoc = string.Empty;

	/// <summary>
	/// Sets the circle up for a level; levelPaths are all the level's paths, of which it keeps its own.
	/// </summary>
	public void SetUp(int index, IEnumerable<string> levelPaths, string myCarName, string carNameAtMyLoc)
	{
		myIndex = index;
		myPaths = new List<string>();
		foreach (string path in levelPaths)
		{
			if (System.Array.IndexOf(path.Split('-'), index.ToString()) >= 0)
			{
				myPaths.Add(path);
			}
		}
		MyCarName = myCarName;
		CarNameAtMyLoc = carNameAtMyLoc;
		GetComponent<ImageController>().Reset();
		GetComponent<ImageController>().CheckImage();
	}
}
