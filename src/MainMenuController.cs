/*
 * Keeps a static reference to the first MainMenuController that wakes and returns it from
 * SharedController; later instances are not stored.
 */
using UnityEngine;

public class MainMenuController : MonoBehaviour {
    private static MainMenuController mainmenuController;

    void Awake()
    {
        if(mainmenuController == null)
        {
            mainmenuController = this;
        }
    }

    public static MainMenuController SharedController()
    {
        return mainmenuController;
    }
}
