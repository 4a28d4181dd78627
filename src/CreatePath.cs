/*
 * Shows the path images for a level and hides them again. Both methods choose the board by level
 * number: above 20 the paths of gamePlayScene, otherwise those of gamePlayEasyLevels, with level
 * data read in the matching format. ResetPath hides every path on the board picked by that same
 * rule, so pass it the level GeneratePath used.
 */
using UnityEngine;
using UnityEngine.UI;

public class CreatePath : MonoBehaviour
{
	public void GeneratePath(int currentLevel)
	{
        if (currentLevel > 20)
        {
            Levels data = LevelsData.SharedInstance().GetLevelData(currentLevel);
            Path[] allPaths = GamePlayController.SharedController().gamePlayScene.GetAllPaths();
            for (int i = 0; i < data.paths.Length; i++)
            {
                for (int j = 0; j < allPaths.Length; j++)
                {
                    // Matching is by substring, so one data entry enables every Path whose name
                    // contains it; paths not named keep their current state.
                    if (allPaths[j].name.Contains(data.paths[i]))
                    {
                        allPaths[j].GetComponent<Image>().enabled = true;
                    }
                }
            }
        }
        else
        {
            LevelsDataNewFormat data = LevelsData.SharedInstance().GetLevelsDataNewFormat(currentLevel);
            Path[] allPaths = GamePlayController.SharedController().gamePlayEasyLevels.GetAllPaths();
            for (int i = 0; i < data.paths.Count; i++)
            {
                for (int j = 0; j < allPaths.Length; j++)
                {
                    if (allPaths[j].name.Contains(data.paths[i]))
                    {
                        allPaths[j].GetComponent<Image>().enabled = true;
                    }
                }
            }
        }
    }
	public void ResetPath(int currentLevel)
	{
        if (currentLevel > 20)
        {
            Path[] allPaths = GamePlayController.SharedController().gamePlayScene.GetAllPaths();
            for (int j = 0; j < allPaths.Length; j++)
            {
                allPaths[j].GetComponent<Image>().enabled = false;
            }
        }
        else
        {
            Path[] allPaths = GamePlayController.SharedController().gamePlayEasyLevels.GetAllPaths();
            for (int j = 0; j < allPaths.Length; j++)
            {
                allPaths[j].GetComponent<Image>().enabled = false;
            }
        }
    }
}
