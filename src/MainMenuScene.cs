/*
 * Runs the main menu: an intro animation, play and settings buttons, music and sound toggles, a
 * tutorial popup, rating, and the no-ads purchase and restore flows. Init hides the overlays,
 * records the title's resting position, moves elements off-screen or to zero scale, and then
 * replays the intro with DOTween. Purchases go through UnityInAppsIntegration, which initializes
 * the store on demand and takes assigned completion callbacks, while a loading panel covers the
 * menu until a result arrives. Button handlers play the click sound first when sound is enabled.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;
using DG.Tweening;
using UnityEngine.Purchasing;
using DG.Tweening.Core;

public class MainMenuScene : MonoBehaviour {

    public LoadingPanel loadingPanel;

    public Transform titleTrans;

    /// <summary>
    /// Written into the TutorialText label each time the tutorial popup opens.
    /// </summary>
    const string tutorialsLines =
            "Place each ball to its own colored circle.\n" +
            "Tap on a ball to make it follow the path to the empty circle.\n" +
            "You can not move the ball that is not connected to the circle.";
    
    private Vector3 initialPos;
   
    /// <summary>
    /// PlayerPrefs key set to 1 after a successful restore; HasRestorePurchased reads it.
    /// </summary>
    const string RestorePurchasedPref = "rpp!@#*&^%$";


    public Transform playBtnTrans;
    public Transform settingsBtnTrans;
    public Transform[] ballsTrans;

    public Transform menuButtonsTrans;

    public Toggle musicToggle;
    public Toggle soundToggle;
    public GameObject TutorialInfoGObj;
    GameObject tutorialVideo;
    public Transform NoAdsBtnTrans;
    public Transform RestorebtnTrans;

    /// <summary>
    /// Starts false, so the first press of the settings button expands the menu.
    /// </summary>
    bool isMenuExpanded;

    public void Init()
    {
        SetLoadingPanel(false);                
        TutorialInfoGObj.SetActive(false);
        // Captured before ResetAnimation raises the title 300 units, so StartAnimation can move it
        // back to where the layout placed it; if the two calls were swapped, the raised spot would
        // become the target.
        initialPos = titleTrans.localPosition;
        ResetAnimation();
        StartAnimation();

        // Toggles are synced to saved settings.
        musicToggle.isOn = SoundController.IsMusicActive();
        soundToggle.isOn = SoundController.IsSoundActive();
        if (SoundController.IsMusicActive())
        {
            SoundController.SharedController().PlayMusic(SoundController.SharedController().MainMenuClip);
        }
    }

    private void ShowVideoTutorial()
    {
        // The null check blocks a second copy while one is playing; after Destroy, Unity's
        // overloaded null test lets the video be created again.
        if (tutorialVideo == null)
        {
            tutorialVideo = Instantiate(Resources.Load<GameObject>("VideoTutorial"), Vector3.zero, Quaternion.identity);
            tutorialVideo.transform.SetParent(transform.parent.transform);
            tutorialVideo.transform.localPosition = Vector3.zero;
            tutorialVideo.transform.localScale = Vector3.one;
            // Offsets of 2 on each side place the rectangle's edges 2 units beyond its anchors in
            // every direction.
            tutorialVideo.GetComponent<RectTransform>().offsetMax = Vector2.one * 2;
            tutorialVideo.GetComponent<RectTransform>().offsetMin = Vector2.one * - 2;
            tutorialVideo.GetComponent<VideoPlayer>().targetCamera = Camera.main;
            tutorialVideo.GetComponent<VideoPlayer>().Play();
            // Hides the video after the clip's length in seconds, so a 12.5-second clip is removed
            // 12.5 seconds after Play; Invoke takes the method name as a string, so renaming the
            // method means updating this call.
            Invoke("HideVideoTutorial", (float)tutorialVideo.GetComponent<VideoPlayer>().clip.length);
        }
    }

    private void HideVideoTutorial()
    {
        tutorialVideo.SetActive(false);
        Destroy(tutorialVideo);
    }

    /// <summary>
    /// Two DOTween chains start together. The title drops in after a one-second delay and then
    /// brings in the play, settings and restore buttons, while the balls pop in one after another
    /// after their own one-second delay.
    /// </summary>
    void StartAnimation()
    {
        float duration = 0.25f;
        titleTrans.DOLocalMove(initialPos, duration).SetEase(Ease.InOutBack).OnStart(() =>
        {

        }).OnComplete(() =>
        {
            playBtnTrans.DOScale(Vector3.one, 0.15f).SetEase(Ease.Linear).OnStart(() =>
            {
                playBtnTrans.gameObject.SetActive(true);
            }).OnComplete(() =>
            {
                 
                // The play button then pulses between full scale and 0.9 scale forever, and each
                // half-cycle takes 0.8 seconds.
                playBtnTrans.DOScale(new Vector3(0.9f, 0.9f, 0.9f), 0.8f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.Linear);
                settingsBtnTrans.DOScale(1, duration).SetEase(Ease.OutBack);
                RestorebtnTrans.DOScale(1, duration).SetEase(Ease.OutBack);
            });

        }).SetDelay(1);

        float delay = 1.0f;
        float secDuration = 0.35f;
       
        // Each ball shrinks from the scale of 2 set in ResetAnimation to 0.7 over 0.35 seconds
        // before the next one starts, so five balls take 1.75 seconds; ballsTrans must hold at
        // least five entries.
        ballsTrans[0].DOScale(new Vector3(0.7f, 0.7f, 0.7f), secDuration).SetEase(Ease.Linear).OnStart(() =>
        {
            ballsTrans[0].gameObject.SetActive(true);
        }).OnComplete(() =>
        {
            ballsTrans[1].DOScale(new Vector3(0.7f, 0.7f, 0.7f), secDuration).SetEase(Ease.Linear).OnStart(() =>
            {
                ballsTrans[1].gameObject.SetActive(true);
            }).OnComplete(() =>
            {
                ballsTrans[2].DOScale(new Vector3(0.7f, 0.7f, 0.7f), secDuration).SetEase(Ease.Linear).OnStart(() =>
                {
                    ballsTrans[2].gameObject.SetActive(true);
                }).OnComplete(() =>
                {
                    ballsTrans[3].DOScale(new Vector3(0.7f, 0.7f, 0.7f), secDuration).SetEase(Ease.Linear).OnStart(() =>
                    {
                        ballsTrans[3].gameObject.SetActive(true);
                    }).OnComplete(() =>
                    {
                        ballsTrans[4].DOScale(new Vector3(0.7f, 0.7f, 0.7f), secDuration).SetEase(Ease.Linear).OnStart(() =>
                        {
                            ballsTrans[4].gameObject.SetActive(true);
                        }).OnComplete(() =>
                        {
                            // Ball movement starts only after the last ball has appeared, and
                            // every entry needs a MoveMe component.
                            for (int i = 0; i < ballsTrans.Length; i++)
                            {
                                ballsTrans[i].GetComponent<MoveMe>().Init();
                            }


                            int levelNumber = GamePlayController.SharedController().GetLastUnlockLevel();
                            // The no-ads offer appears only if ads are not yet removed, the player
                            // has unlocked past level 20, and a connection is available.
                            if (!GamePlayController.HasRemoveAds() && levelNumber > 20 && GamePlayController.IsInternetAvailable())
                            { 
                                NoAdsBtnTrans.DOScale(1, 0.15f).SetEase(Ease.OutBack).OnStart(() =>
                                {
                                    NoAdsBtnTrans.gameObject.SetActive(true);
                                }).OnComplete(() =>
                                {
                                    NoAdsBtnTrans.DOScale(new Vector3(.9f, .9f, .9f), 1).SetLoops(-1 , LoopType.Yoyo);
                                });
                            }
                        });
                    });
                });
            });
        }).SetDelay(delay);        
    }

    void ResetAnimation()
    {
        // Raises the title by 300 units so StartAnimation can drop it back to initialPos.
        titleTrans.localPosition = new Vector3 (titleTrans.localPosition.x, titleTrans.localPosition.y + 300, 0);
        playBtnTrans.localScale = Vector3.zero;
        playBtnTrans.gameObject.SetActive(false);

        for (int i = 0; i < ballsTrans.Length; i++)
        {
            // Balls start large and hidden; the OnStart callback of each ball's tween shows it.
            ballsTrans[i].localScale = new Vector3(2, 2, 2);
            ballsTrans[i].gameObject.SetActive(false);
        }

        // The expandable menu stays collapsed at zero scale until the settings button opens it.
        menuButtonsTrans.localScale = Vector3.zero;
        settingsBtnTrans.localScale = Vector3.zero;
        NoAdsBtnTrans.localScale = Vector3.zero;
        RestorebtnTrans.localScale = Vector3.zero;
    }

    public void OnPlayButtonPreesed()
    {
        if (SoundController.IsSoundActive())
        {
            SoundController.SharedController().ButtonClickSound();
        }
        
        GamePlayController.SharedController().RemoveMainMenuScene();
        GamePlayController.SharedController().CreateLevelSelectionScreen();
    }

    public void OnSettingsButtonPressed()
    {
        if (SoundController.IsSoundActive())
        {
            SoundController.SharedController().ButtonClickSound();
        }
        isMenuExpanded = !isMenuExpanded;
        if (isMenuExpanded)
        {
            ShowMenuButtons();
        }
        else
        {
            HideMenuButtons();
        }
    }

    private void ShowMenuButtons()
    {
        float duration = 0.3f;
        float scale = 1f;
        Ease easeType = Ease.OutBack;
        // Expanding uses an OutBack overshoot over 0.3 seconds; collapsing in HideMenuButtons uses
        // a bounce down to zero.
        menuButtonsTrans.DOScale(scale, duration).SetEase(easeType).OnStart(() =>
        {

        }).OnComplete(() =>
        {

        });
    }

    private void HideMenuButtons()
    {
        float duration = 0.3f;
        float scale = 0f;
        Ease easeType = Ease.OutBounce;
        menuButtonsTrans.DOScale(scale, duration).SetEase(easeType).OnStart(() =>
        {

        }).OnComplete(() =>
        {

        });
    }

    #region --> Music/Sound Tab
    public void OnMusicButtonPressed()
    {
        if (SoundController.IsSoundActive())
        {
            SoundController.SharedController().ButtonClickSound();
        }

        // Reads the toggle's current state: on restarts the main menu clip, and off stops the
        // music.
        if (musicToggle.isOn)
        {
            SoundController.SharedController().PlayMusic(SoundController.SharedController().MainMenuClip);
        }
        else
        {
            SoundController.SharedController().StopMusic();
        }
    }

    public void OnSoundMusicPressed()
    {
        if (SoundController.IsSoundActive())
        {
            SoundController.SharedController().ButtonClickSound();
        }

        // Works the same way for effects: the toggle's current state mutes or unmutes them.
        if(soundToggle.isOn)
        {
            SoundController.SharedController().UnMuteSound();
        }
        else
        {
            SoundController.SharedController().MuteSound();
        }
    }
    #endregion --> Music/Sound Tab

    public void OnHelpButtonPressed()
    {
        if (SoundController.IsSoundActive())
        {
            SoundController.SharedController().ButtonClickSound();
        }
        
        ShowTutorialInfo();
   
    }

    public void OnCrossPressedTutorialInfo()
    {
        if (SoundController.IsSoundActive())
        {
            SoundController.SharedController().ButtonClickSound();
        }
        
        // Shrinks the popup's Placeholder to zero and only then deactivates the whole popup, so
        // the close animation stays visible.
        FindDeepChildTransform.FindChildTransform(TutorialInfoGObj.transform, "Placeholder").DOScale(0, 0.2f).SetEase(Ease.OutBack).OnComplete(() =>
        {
            TutorialInfoGObj.SetActive(false);
        });
    }

    public void ShowTutorialInfo()
    {
        TutorialInfoGObj.SetActive(true);

        // Placeholder scale is 0 after a close, so reopening grows it back to 1; the label text
        // and activation are set when the tween starts.
        FindDeepChildTransform.FindChildTransform(TutorialInfoGObj.transform, "Placeholder").DOScale(1, 0.2f).OnStart(() =>
        {
            FindDeepChildTransform.FindChildTransform(TutorialInfoGObj.transform, "TutorialText").GetComponent<Text>().text = tutorialsLines;
            FindDeepChildTransform.FindChildTransform(TutorialInfoGObj.transform, "Placeholder").gameObject.SetActive(true);
        }).SetEase(Ease.OutBack);
    }

    public void OnNoAdsPressed()
    {
        if (SoundController.IsSoundActive())
        {
            SoundController.SharedController().ButtonClickSound();
        }

        // The panel stays up after a successful buy call; HideNoAdsButtonOnRemoveAds is what
        // lowers it, together with the button.
        SetLoadingPanel(true);
        // Buys at once when store is ready; else it buys once initialization completes.
        if (UnityInAppsIntegration.isInitialized)
        {
            loadingPanel.ShowLoadingPanelMessage("Processing...");
            // The product bought here is at index 1 of GameIDs.IN_APP_IDs.
            UnityInAppsIntegration.THIS.BuyProductID(GameIDs.IN_APP_IDs[1]);
        }
        else
        {
            loadingPanel.ShowLoadingPanelMessage("Initializing...");
            // InitializePurchasing is skipped when an initialization is already running. The
            // callback below is assigned, not added, so it replaces any handler set earlier, such
            // as the one from OnRestorePressed.
            if (!UnityInAppsIntegration.isInitializing)
            {
                UnityInAppsIntegration.THIS.InitializePurchasing();
            }
            UnityInAppsIntegration.InAppInitializationComplete = (result) =>
            {
                if (result == true)
                {
                    UnityInAppsIntegration.THIS.BuyProductID(GameIDs.IN_APP_IDs[1]);
                }
                else
                {
                    // A failed initialization hides the panel so the menu can be used again.
                    SetLoadingPanel(false);
                }
            };
        }
    }

    public void SetLoadingPanel(bool val)
    {
        loadingPanel.gameObject.SetActive(val);
    }

    /// <summary>
    /// Closes the loading overlay and hides the offer, which ends the wait started in
    /// OnNoAdsPressed.
    /// </summary>
    public void HideNoAdsButtonOnRemoveAds()
    {
        SetLoadingPanel(false);
        NoAdsBtnTrans.gameObject.SetActive(false);
    }

    void HideRestoreButton()
    {
        SetLoadingPanel(false);
        RestorebtnTrans.gameObject.SetActive(false);
    }

    public void OnRateUsPressed()
    {
        if (SoundController.IsSoundActive())
        {
            SoundController.SharedController().ButtonClickSound();
        }
        
        GamePlayController.SharedController().ShowNewRate();
    }

    public void OnRestorePressed()
    {
        if (SoundController.IsSoundActive())
        {
            SoundController.SharedController().ButtonClickSound();
        }
        
        SetLoadingPanel(true);
        // The handler is assigned before restoring or initializing, so it is in place on both
        // paths. On success it stores the flag, hides the restore button and grants no-ads, and
        // the panel closes whatever the status.
        UnityInAppsIntegration.OnRestorePurchaseComplete = (status, inAppID) =>
        {
            if (status == true)
            {
                PlayerPrefs.SetInt(RestorePurchasedPref, 1);
                PlayerPrefs.Save();
                HideRestoreButton();
                GamePlayController.SharedController().OnNoAdsInAppCompleted();
            }
            SetLoadingPanel(false);

        };
        if (UnityInAppsIntegration.isInitialized)
        {
            UnityInAppsIntegration.THIS.RestorePurchases();
            loadingPanel.ShowLoadingPanelMessage("Processing...");
        }
        else
        {
            // After a late init the restore runs with the handler set above.
            if (!UnityInAppsIntegration.isInitializing)
            {
                UnityInAppsIntegration.THIS.InitializePurchasing();
            }
            loadingPanel.ShowLoadingPanelMessage("Initializing...");
            UnityInAppsIntegration.InAppInitializationComplete = (result) =>
                {
                    if (result == true)
                    {
                        UnityInAppsIntegration.THIS.RestorePurchases();
                    }
                    else
                    {
                        // As with buying, a failed initialization just closes the panel.
                        SetLoadingPanel(false);
                    }
                };
        }
    }

    bool HasRestorePurchased()
    {
        // A missing key reads as 0, so this returns false until a restore has succeeded.
        int val = PlayerPrefs.GetInt(RestorePurchasedPref);
        return val == 1 ? true: false;
    }
}
