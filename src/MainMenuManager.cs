/*
 * Drives the main menu. It seeds missing PlayerPrefs settings with defaults, applies quality,
 * resolution and volume, opens and closes panels, and starts play or level selection. Opening the
 * exit panel can also offer a rewarded video. When that video completes, Reward raises the saved
 * unLockLevels count, which LevelSelectionManager uses to hide locks. Ad calls usually check
 * AdsManager.Instance first.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using GameAnalyticsSDK;

public class MainMenuManager : MonoBehaviour
{
    public Button chaptersButton;

    public GameObject exitPanel;

    public GameObject infoPanel;

    public GameObject rateUsPanel;

    public GameObject optionsPanel;

    public Image[] qualityTicks;

    public RawImage[] qualityReference;

    public Image[] resoltionTicks;

    public GameObject removeAdsButton;

    public AudioSource buttonClick;

    public GameObject audioListner;

    public GameObject[] volumeImages;

    public GameObject offerDlg;
    public TweenPosition offerDlgTween;
    public TweenScale limitedOfferTween;

    public Image UnlockingRecipeImg;
    public Sprite[] recipes;
    public string[] recipeNames;
    public Text unlockTxt;

    public GameObject loading;

    /// <summary>
    /// Runs before Start, so GameConstants.adsRemoved is already set when Start decides whether to
    /// hide the remove-ads button.
    /// </summary>
    void Awake()
    {
        
        if (PlayerPrefs.GetInt("RemoveAds") == 1)
        {
            GameConstants.adsRemoved = true;
        }

    }
    public void _BuyProduct(string prod_name)
    {
        IAPPlugin.BuyProduct(prod_name);
        GameAnalytics.NewDesignEvent("UI_Navigation:Main_Menu_Screen:Remove_Ads_BtnClick:");
    }
    public void _RestorePurchases()
    {
        IAPPlugin.RestorePurchases();
        GameAnalytics.NewDesignEvent("UI_Navigation:Main_Menu_Screen:Restore_Purchase_BtnClick:");
    }
    public void ButtonClick()
    {
        buttonClick.Play();
    }
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            ShowExitPanel();
        }
    }
    void Start()
    {
        // Resets the time scale in case the menu was reached from a paused scene.
        Time.timeScale = 1;
        
        if (PlayerPrefs.GetInt("RemoveAds") == 1)
        {
            removeAdsButton.SetActive(false);
        }
        if (GameConstants.adsRemoved)
        {
            removeAdsButton.SetActive(false);
        }
        // MainMenuAddShowdOnce is static, so this ad is shown at most once per session, however
        // often the menu reloads.
        if(GameConstants.MainMenuAdd && !GameConstants.MainMenuAddShowdOnce)
        {
            GameConstants.MainMenuAddShowdOnce = true;
            if (AdsManager.Instance)
            {
                AdsManager.Instance.ShowAdd(0);
                
            }
        }
        // These defaults are written before they are read below. Volume defaults to 1 because
        // PlayerPrefs.GetInt returns 0 for a missing key, and 0 would start the game muted.
        if(!PlayerPrefs.HasKey("CompletedLevels")) {
            PlayerPrefs.SetInt("CompletedLevels",0);
        }
        if (!PlayerPrefs.HasKey(GameConstants.qualityLevel))
        {
            PlayerPrefs.SetInt(GameConstants.qualityLevel, 0);
        }
        if (!PlayerPrefs.HasKey(GameConstants.resolutionLevel))
        {
            PlayerPrefs.SetInt(GameConstants.resolutionLevel, 0);
        }
        if (!PlayerPrefs.HasKey(GameConstants.volume))
        {
            PlayerPrefs.SetInt(GameConstants.volume, 1);
        }

        SetQuality(PlayerPrefs.GetInt(GameConstants.qualityLevel));
        SetResolution(PlayerPrefs.GetInt(GameConstants.resolutionLevel));
        SetVolume();
        if (AdsManager.Instance)
        {
            AdsManager.Instance.screen = CurrentScreen.MainMenu;
            AdsManager.Instance.ShowStat("Main Menu");
            AdsManager.Instance.ShowBanner(0);
            // Preloads rewarded placement 6 so that the exit offer can play it later.
            ConsoliAds.Instance.LoadRewarded(6);
        }
        GameAnalytics.NewDesignEvent("UI_Navigation:Main_Menu_Screen:Sceen_Opened:");
    }
    public void HideOptionsPanel()
    {
        buttonClick.Play();
        optionsPanel.SetActive(false);
    }
    public void ShowOptionsPanel()
    {
        buttonClick.Play();
        optionsPanel.SetActive(true);
        if (AdsManager.Instance)
        {
            AdsManager.Instance.ShowStat("Options");
        }
    }
    /// <summary>
    /// quality must be a valid index into both qualityTicks and qualityReference. Only values 0 to
    /// 2 change the engine quality level. The choice is saved, so Start restores it next time.
    /// </summary>
    public void SetQuality(int quality)
    {
        DisableQualityTicks();
        switch (quality)
        {
            case 0:
                {
                    QualitySettings.SetQualityLevel(0, true);
                    break;
                }
            case 1:
                {
                    QualitySettings.SetQualityLevel(1, true);
                    break;
                }
            case 2:
                {
                    QualitySettings.SetQualityLevel(2, true);
                    break;
                }
        }
        qualityTicks[quality].enabled = true;
        qualityReference[quality].enabled = true;
        PlayerPrefs.SetInt(GameConstants.qualityLevel, quality);
    }
    /// <summary>
    /// 0 sets 854x480, 1 sets 1024x600 and 2 sets 1280x800, all full screen at 60 Hz. The index
    /// also selects which tick is shown and is saved.
    /// </summary>
    public void SetResolution(int resolution)
    {
        DisableResolutionTicks();
        switch (resolution)
        {
            case 0:
                {
                    Screen.SetResolution(854, 480, true, 60);
                    break;
                }
            case 1:
                {
                    Screen.SetResolution(1024, 600, true, 60);
                    break;
                }
            case 2:
                {
                    Screen.SetResolution(1280, 800, true, 60);
                    break;
                }
        }
        resoltionTicks[resolution].enabled = true;
        PlayerPrefs.SetInt(GameConstants.resolutionLevel, resolution);
    }
    /// <summary>
    /// Loops over the length of qualityTicks and uses it for qualityReference too, so
    /// qualityReference must be at least as long.
    /// </summary>
    private void DisableQualityTicks()
    {
        for (int i = 0; i < qualityTicks.Length; i++)
        {
            qualityTicks[i].enabled = false;
            qualityReference[i].enabled = false;
        }
    }
    private void DisableResolutionTicks()
    {
        for (int i = 0; i < resoltionTicks.Length; i++)
        {
            resoltionTicks[i].enabled = false;
        }
    }
    /// <summary>
    /// volumeImages[0] is the muted icon and volumeImages[1] is the sound-on icon. Any stored value
    /// other than 0 counts as on.
    /// </summary>
    private void SetVolume()
    {
        if (PlayerPrefs.GetInt(GameConstants.volume) == 0)
        {
            AudioListener.volume = 0;
            volumeImages[0].SetActive(true);
            volumeImages[1].SetActive(false);
        }
        else
        {
            AudioListener.volume = 1;
            volumeImages[0].SetActive(false);
            volumeImages[1].SetActive(true);
        }
    }
    /// <summary>
    /// Switches the stored value between 0 and 1 and updates the listener and icons to match.
    /// </summary>
    public void ToggleVolume()
    {
        buttonClick.Play();
        if (PlayerPrefs.GetInt(GameConstants.volume) == 0)
        {
            PlayerPrefs.SetInt(GameConstants.volume, 1);
            AudioListener.volume = 1;
            volumeImages[0].SetActive(false);
            volumeImages[1].SetActive(true);
        }
        else
        {
            PlayerPrefs.SetInt(GameConstants.volume, 0);
            AudioListener.volume = 0;
            volumeImages[0].SetActive(true);
            volumeImages[1].SetActive(false);
        }
    }
    public void HideExitPanel()
    {
        buttonClick.Play();
        exitPanel.SetActive(false);
        if (AdsManager.Instance)
        {
            AdsManager.Instance.screen = CurrentScreen.MainMenu;
        }
        GameAnalytics.NewDesignEvent("UI_Navigation:Exit_Panel:No_BtnClick:");
        GameAnalytics.NewDesignEvent("UI_Navigation:Exit_Panel:Panel_Closed:");
    }
    /// <summary>
    /// Every time the exit panel opens, PlaceAnOffer also runs.
    /// </summary>
    public void ShowExitPanel()
    {
        buttonClick.Play();
        exitPanel.SetActive(true);
        PlaceAnOffer();
        if (AdsManager.Instance)
        {
            AdsManager.Instance.screen = CurrentScreen.Exit;
            AdsManager.Instance.ShowStat("ExitCalled");
        }
        GameAnalytics.NewDesignEvent("UI_Navigation:Main_Menu_Screen:Exit_BtnClick:");
        GameAnalytics.NewDesignEvent("UI_Navigation:Exit_Panel:Panel_Opened:");
    }
    public void HideInfoPanel()
    {
        buttonClick.Play();
        infoPanel.SetActive(false);
    }
    public void ShowInfoPanel()
    {
        infoPanel.SetActive(true);
        // Sets a static flag that other code can read.
        GameConstants.infoPanalShowed = true;
    }
    public void HideWarningPanel()
    {
        buttonClick.Play();
        
    }
    public void ShowWarningPanel()
    {
        
    }
    public void HideRateUsPanel()
    {
        buttonClick.Play();
        rateUsPanel.SetActive(false);
    }
    public void ShowRateUsPanel()
    {
        buttonClick.Play();
        if (AdsManager.Instance)
        {
            AdsManager.Instance.OpenRateUsLink();
        }
        if (AdsManager.Instance)
        {
            AdsManager.Instance.ShowStat("Main Menu Rate Us");
        }
    }
    public void ExitGame()
    {
        buttonClick.Play();
        exitPanel.SetActive(false);
        Application.Quit();
    }
    /// <summary>
    /// If a story is already started, a warning is shown instead of starting play. Otherwise play
    /// starts at level 1.
    /// </summary>
    public void NewGame()
    {
        buttonClick.Play();
        if (PlayerPrefs.GetInt("StoryStarted") == 1)
        {
            ShowWarningPanel();
        }
        else
        {
            GameConstants.selectedLevel = 1;
            LoadGamePlay();
            if (AdsManager.Instance)
            {
                AdsManager.Instance.ShowStat("New Game");
            }
        }
    }
    public void AcceptNewGameWarning()
    {
        buttonClick.Play();
        HideWarningPanel();
        // Clears story and level progress before play is loaded.
        PlayerPrefs.SetInt("StoryStarted", 0);
        PlayerPrefs.SetInt("CompletedLevels", 0);
        GameConstants.selectedLevel = 1;
        if (AdsManager.Instance)
        {
            AdsManager.Instance.ShowAdd(0);
            AdsManager.Instance.ShowStat("New Game");
        }
        LoadGamePlay();
    }
    /// <summary>
    /// Only activates the loading object; no scene load is started in this class.
    /// </summary>
    private void LoadGamePlay()
    {
        loading.SetActive(true);
    }
    /// <summary>
    /// Resumes at the level after the last completed one, so 3 completed gives level 4. Exactly 10
    /// replays level 10. Above 10, selectedLevel is left unchanged.
    /// </summary>
    public void Continue()
    {
        if (PlayerPrefs.GetInt("CompletedLevels") < 10)
        {
            GameConstants.selectedLevel = PlayerPrefs.GetInt("CompletedLevels")+1;
        }
        else if (PlayerPrefs.GetInt("CompletedLevels") == 10)
        {
            GameConstants.selectedLevel = PlayerPrefs.GetInt("CompletedLevels");
        }

        if (AdsManager.Instance)
        {
            AdsManager.Instance.ShowAdd(0);
            AdsManager.Instance.ShowStat("Continue");
        }
        LoadGamePlay();
    }
    public void MoreApps()
    {
        buttonClick.Play();
        if (AdsManager.Instance)
        {
            AdsManager.Instance.OpenMoreAppsLink();
        }
        GameAnalytics.NewDesignEvent("UI_Navigation:Main_Menu_Screen:MoreApps_BtnClick:");
    }
    public void RateUs()
    {
        buttonClick.Play();
        rateUsPanel.SetActive(false);
        exitPanel.SetActive(false);
        if (AdsManager.Instance)
        {
            AdsManager.Instance.OpenRateUsLink();
        }
        GameAnalytics.NewDesignEvent("UI_Navigation:Main_Menu_Screen:RateUs_BtnClick:");
    }
    public void Chapters()
    {
        buttonClick.Play();
        PlayerPrefs.SetInt(GameConstants.gameStarted, 1);
        // Saves that the game has started, then loads scene build index 3 synchronously.
        SceneManager.LoadScene(3);
    }
    public void OpenFacebookLink()
    {
        Application.OpenURL("https://www.facebook.com/profile.php?id=100000000000000");
        
        GameAnalytics.NewDesignEvent("UI_Navigation:Main_Menu_Screen:Facebook_BtnClick:");
    }
    public void OpenGoogleLink()
    {
        Application.OpenURL("https://plus.google.com/u/0/100000000000000000000");

        GameAnalytics.NewDesignEvent("UI_Navigation:Main_Menu_Screen:Googleplus_BtnClick:");
    }
    public void OpenYoutubeLink()
    {
        Application.OpenURL("https://www.youtube.com/channel/UC0000000000000000000000");

        GameAnalytics.NewDesignEvent("UI_Navigation:Main_Menu_Screen:Youtube_BtnClick:");
    }

    /// <summary>
    /// Offered only while fewer than 4 levels have been unlocked by reward. The unlock count
    /// chooses the picture and name, so with 2 unlocks recipes[2] and recipeNames[2] are shown.
    /// Both arrays need at least 4 entries.
    /// </summary>
    public void PlaceAnOffer()
    {
        if (PlayerPrefs.GetInt("unLockLevels") < 4)
        {
            UnlockingRecipeImg.sprite = recipes[PlayerPrefs.GetInt("unLockLevels",0)];
            unlockTxt.text = "Watch Video To Unlock " + recipeNames[PlayerPrefs.GetInt("unLockLevels", 0)];
            offerDlg.SetActive(true);
            // Resetting the tween first makes the dialog animate from its start on every open.
            offerDlgTween.ResetToBeginning();
            offerDlgTween.PlayForward();

            GameAnalytics.NewDesignEvent("UI_Navigation:Main_Menu_Screen:Offer Placed To Play New Level");

        }
    }
    public void CencelOffer()
    {
        offerDlgTween.PlayReverse();
        offerDlg.SetActive(false);
        // Shows interstitial placement 1 unless ads were removed by purchase.
        if(PlayerPrefs.GetInt("RemoveAds") != 1)
        AdsManager.Instance.ShowAdd(1);

        GameAnalytics.NewDesignEvent("UI_Navigation:Main_Menu_Screen:Offer Cenceled To Play New Level");

    }
    public void WatchVideoToUnlockRecipe()
    {
        // Asks for the next rewarded video right after showing this one, so another is ready
        // later. The unlock itself arrives through Reward.
        ConsoliAds.Instance.ShowRewardedVideo(6);
        ConsoliAds.Instance.LoadRewarded(6);
        
        GameAnalytics.NewDesignEvent("UI_Navigation:Main_Menu_Screen:Watch Video To Unlock Recipe");

    }
    /// <summary>
    /// Called from the rewarded-video-completed event. It adds one unlock, then loads the scene
    /// named LevelSelection, whose Start hides the extra lock.
    /// </summary>
    public void Reward()
    {
        PlayerPrefs.SetInt("unLockLevels", PlayerPrefs.GetInt("unLockLevels", 0) + 1);
        Application.LoadLevel("LevelSelection");
        GameAnalytics.NewDesignEvent("UI_Navigation:Main_Menu_Screen:Offer Availed To Play New Level After Rewarded Video");

    }

    /// <summary>
    /// Reward is subscribed only while this menu is enabled and is removed in OnDisable, so a
    /// finished video grants an unlock only while the menu is active.
    /// </summary>
    void OnEnable()
    {
        ConsoliAds.onRewardedVideoAdCompletedEvent += Reward;
    }

    void OnDisable()
    {
        ConsoliAds.onRewardedVideoAdCompletedEvent -= Reward;
    }

}
