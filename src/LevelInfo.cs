/*
 * Sets up one level button in the level-selection grid. Whether the level is unlocked comes from a
 * PlayerPrefs flag, and the lock icon, number label and sprite are set to match. Unlocked buttons
 * get a click that plays the click sound and starts the level through GamePlayController. Callers
 * write the flag with SetLevelStatus before calling Init, so the button shows the state that was
 * just saved.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public class LevelInfo : MonoBehaviour
{
    public Sprite unlockSprite;
    public Sprite lockSprite;

    /// <summary>
    /// Key prefix; the level number is appended to it, so each level has its own int entry.
    /// </summary>
    const string lvlPrefs = "lvlInfo_)(+_)*&!@#_)($%^";

    public int lvlNumber { get; set; }

    public void Init(int lvlNumber)
    {
        bool isUnlock = IsUnlock(lvlNumber);
         
        
        // The Lock child is optional and checked for null; the Text child below is not, so every
        // button needs one.
        if (FindDeepChildTransform.FindChildTransform(transform, "Lock") != null )
        {
            FindDeepChildTransform.FindChildTransform(transform, "Lock").gameObject.SetActive(!isUnlock);
        }
        FindDeepChildTransform.FindChildTransform(transform, "Text").gameObject.SetActive(isUnlock);
        GetComponent<Image>().sprite = isUnlock ? unlockSprite : lockSprite;
        
        if (isUnlock)
        {
            FindDeepChildTransform.FindChildTransform(transform, "Text").gameObject.SetActive(isUnlock);
            FindDeepChildTransform.FindChildTransform(transform, "Text").GetComponent<Text>().text = lvlNumber.ToString();
            GetComponent<Button>().onClick.AddListener(() =>
            {
                if (SoundController.IsSoundActive())
                {
                    SoundController.SharedController().ButtonClickSound();
                }
                
                // Levels 1 to 20 go to StartEasyLevel and 21 and up go to StartGameOnLevelPressed,
                // which matches the level-21 offset in LevelsData.GetLevelData.
                if (lvlNumber <= 20)
                { 
                     GamePlayController.SharedController().StartEasyLevel(lvlNumber);
                }
                else if (lvlNumber >= 21)
                {
                    GamePlayController.SharedController().StartGameOnLevelPressed(lvlNumber);
                }
               
                
            });
        }
    }

    bool IsUnlock(int levelNumber)
    {
        // Level 1 is always playable; other levels need a stored value of exactly 1, and a missing
        // key reads as 0, which means locked.
        if (levelNumber == 1)
        {
            return true;
        }

        int val = PlayerPrefs.GetInt(lvlPrefs + levelNumber);
        return val == 1 ? true : false;
    }

    public void SetLevelStatus(int levelNumber, int status)
    {
        PlayerPrefs.SetInt(lvlPrefs + levelNumber, status);
        PlayerPrefs.Save();
    }
}
