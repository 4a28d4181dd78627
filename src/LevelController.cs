/*
 * Keeps the current level number in PlayerPrefs, seeding 1 when the key is absent, and shares the
 * first created instance through SharedController.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelController : MonoBehaviour
{
	private const string currentLevelPrefs = "clp*(_%^&*()";

	static LevelController levelController;
	
	public GameObject Levels;

	/// <summary>
	/// Later instances leave the first one shared but still load prefs into their own CurrentLevel.
	/// </summary>
	void Awake(){
		if (levelController == null) {
			levelController = this;
		}

		SetCurrentLvLPrefs();
	}

	public static LevelController SharedController(){
		return levelController;
	}

	public int CurrentLevel { get; set; }

	/// <summary>
	/// Writes the loaded value straight back and saves, so the key is stored after the first run.
	/// </summary>
	void SetCurrentLvLPrefs() {
		if (!PlayerPrefs.HasKey(currentLevelPrefs))
		{
			PlayerPrefs.SetInt(currentLevelPrefs, 1);
		}

		CurrentLevel = PlayerPrefs.GetInt(currentLevelPrefs);

		SaveInPrefs (CurrentLevel);

		PlayerPrefs.Save ();

	}

	void SaveInPrefs(int cl) {
	
		PlayerPrefs.SetInt(currentLevelPrefs, cl);
		PlayerPrefs.Save();
	}

	public void IncreaseLevel() {
		CurrentLevel += 1;
		SaveInPrefs(CurrentLevel);
	}

	public void OnClickLevel (GameObject gObj)
	{
		// Drops the first five characters of the name and parses the rest: "Level12" gives 12. A
		// name shorter than five characters or a non-numeric remainder throws.
		int lvl = int.Parse (gObj.name.Remove (0, 5));
		StartLevel (lvl);
	}

	/// <summary>
	/// Changes the level only in memory and hides Levels; IncreaseLevel is what writes the level to
	/// PlayerPrefs.
	/// </summary>
	public void StartLevel (int lvl)
	{
		CurrentLevel = lvl;
		SetLevelsStatus(false);
	}

	public void SetLevelsStatus(bool flag ){
		Levels.SetActive(flag);
	}


}
