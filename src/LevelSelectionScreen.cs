/*
 * Builds the level-selection grid. Init syncs each child LevelInfo's unlock flag with the last
 * unlocked level from GamePlayController, lets each button redraw itself, and slides the grid so
 * later progress is in view. The back button returns to the main menu.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;
using DG.Tweening.Core;


public class LevelSelectionScreen : MonoBehaviour
{
    public RectTransform gridTransfrom;

    LevelInfo[] infos;

    const int Scroll_Y_Pos = 120;
    const int ColumnCount = 6;

    void OnEnable()
    {       
        if (SoundController.IsMusicActive())
        {
            SoundController.SharedController().PlayMusic(SoundController.SharedController().LevelSelectionClip);
        }
        
    }

    public void Init()
    {
        infos = GetComponentsInChildren<LevelInfo>();
        int lastUnlock = GamePlayController.SharedController().GetLastUnlockLevel();
        for (int i = 0; i < infos.Length; i++)
        { 
            // The level number is the object's name after its first five characters; a name like
            // Level12 gives 12, and a name without digits there makes int.Parse throw.
            int lvl = int.Parse(infos[i].gameObject.name.Remove(0, 5));

            // Every level up to lastUnlock is marked unlocked and every later one locked, which
            // overwrites any earlier flags.
            if (lvl <= lastUnlock)
            {
                infos[i].SetLevelStatus(lvl, 1);
            }
            else
            {
                infos[i].SetLevelStatus(lvl, 0);
            }
            infos[i].Init(lvl);
           
        }

        if (lastUnlock > 18)
        { 
            AutoScrollUptoCurrentLevel(lastUnlock);
        }

    }

    public void OnBackButtonPressed()
    {
        if (SoundController.IsSoundActive())
        {
            SoundController.SharedController().ButtonClickSound();
        }
        
        GamePlayController.SharedController().RemoveLevelSelectionScreen();
        GamePlayController.SharedController().CreateMainMenuScene();
        
    }

    private void AutoScrollUptoCurrentLevel(int lastUnlockedLevel)
    {
        // With six columns and a 120-unit row step, lastUnlock 25 gives row 25 / 6 = 4 and a
        // target y of 480; at 18 or below Init runs no scroll.
        int numRow = lastUnlockedLevel / ColumnCount;
        Vector3 pos = new Vector3(0, Scroll_Y_Pos * numRow, 0);

        gridTransfrom.DOLocalMove(pos, 1f, false).SetEase(Ease.Linear).SetDelay(0.2f).OnComplete(() =>
        {
        });
    }

}
