/*
 * Runs the sport selection screen, which has two steps: a grid of sports, then a panel for the
 * chosen sport. Start reads saved progress from PlayerPrefs and hides the lock over each sport
 * that is unlocked. LevelSelected, NextScreen, BackScreen and Escape move between the grid, the
 * panel and loading, using onSelectedSportPanel and levelBeingLoad to know where the screen is.
 * Rewarded videos bound through AdsManager come back through GetReward. GetReward raises a stored
 * player stat and saves it through PlayerPrefsDataHandler.
 */
using GameAnalyticsSDK;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class LevelSelectionManager : MonoBehaviour
{
    public AudioSource buttonClick;
    public GameObject loadingImage;
    public GameObject fbNativeAd;
    public GameObject audioListner;
    public GameObject playButton;
    public GameObject selectSportPanel;
    public GameObject selectedSportPanel;
    public GameObject[] rewardeVideoButtons;
    /// <summary>
    /// Amounts added to the player's stats for each rewarded video, set in the inspector.
    /// </summary>
    public RewardForRewardedVideos rewardedData;
    /// <summary>
    /// When set, Start overwrites the saved CompletedLevels with unlockedLevelsAre before it reads
    /// progress.
    /// </summary>
    public bool unlockLevelsHere;
    public int unlockedLevelsAre;
    /// <summary>
    /// How many of the first Locks are hidden no matter what other progress is saved.
    /// MainMenuManager.Reward raises the saved value.
    /// </summary>
    public int unLockLevels;
    private int lastSelectedLevel;
    private bool levelLocked;
    private bool levelBeingLoad;
    private int index;
    private bool onSelectedSportPanel;
    /// <summary>
    /// Indexed in step with AllSports, so it needs at least as many entries as AllSports.
    /// </summary>
    public GameObject[] Locks;
    public SportData[] AllSports;
    [Header("Tip To Unlock Level")]
    public Text tipTxt;
    public string[] levelNames;
    public TweenPosition tip;


    // Use this for initialization
    void Start()
    {
        if (unlockLevelsHere)
        {
            PlayerPrefs.SetInt("CompletedLevels", unlockedLevelsAre);
        }
        lastSelectedLevel = 1;
        index = PlayerPrefs.GetInt("CompletedLevels");
        if (PlayerPrefs.HasKey("unLockLevels"))
        {
            unLockLevels = PlayerPrefs.GetInt("unLockLevels");
        }
        else
        {
            // When the key is missing, 0 is stored, but the field keeps its inspector value for
            // this session.
            PlayerPrefs.SetInt("unLockLevels",0);
        }
        UnLockSports();
        SetVolume();
        GameConstants.selectedLevel = 1;
        if (AdsManager.Instance)
        {
            AdsManager.Instance.screen = CurrentScreen.SportsSelection;
            AdsManager.Instance.ShowStat("Sports Selection");
        }
        GameAnalytics.NewDesignEvent("UI_Navigation:Level_Selection_Screen:Screen_Open:");
    }

    void OnDisable()
    {
        GameAnalytics.NewDesignEvent("UI_Navigation:Level_Selection_Screen:Screen_Closed:");
    }
    /// <summary>
    /// Hides locks in two passes, and a lock stays hidden if either pass clears it. The first pass
    /// clears sport i when the key formed from its sportName plus "MediumPlayedLevel" holds 1. The
    /// second pass clears every lock below unLockLevels.
    /// </summary>
    private void UnLockSports()
    {
        bool canUnlock = true;
        string currentLevelName = "MediumPlayedLevel";
        for (int i = 0; i < AllSports.Length; i++)
        {
            canUnlock = true;
     
            if (PlayerPrefs.GetInt(AllSports[i].sportName + currentLevelName) == 1)
            {
                Debug.Log("UnLock Sport : " + i + " : " + canUnlock);
                if (canUnlock)
                {
                    Locks[i].SetActive(false);
                }
            }
            else
            {
                Debug.Log("Lock Sport " + i);
            }
        }
        for (int j = 0; j < Locks.Length; j++)
        {
            // For example, with unLockLevels = 2, Locks[0] and Locks[1] are hidden even if those
            // sports were never played.
            if (j < unLockLevels)
            {
                Locks[j].SetActive(false);
            }
        }

    }
    public void UpdateTipToUnlockLevel(int index)
    {
        // index selects the level name from levelNames, so it must lie inside that array.
        tipTxt.text = "Clear Medium Level " + levelNames[index] + " To Unlock This Level.";
        tip.PlayForward();
        // The tip slides back after 3 seconds through hideTip.
        Invoke("hideTip", 3);
    }

    void hideTip()
    {
        tip.PlayReverse();
    }

    // Update is called once per frame
    void Update()
    {

        
            // Escape does nothing once loading has begun. Otherwise it does the same as
            // BackScreen, without the ad state reset or the analytics event.
            if (Input.GetKeyDown(KeyCode.Escape) && levelBeingLoad == false)
            {
                if (!onSelectedSportPanel)
                {
                    // Scene build index 2 is the screen before this one.
                    SceneManager.LoadSceneAsync(2);
                }
                else
                {
                    onSelectedSportPanel = false;
                    selectedSportPanel.SetActive(false);
                }
                buttonClick.Play();
            }
    }

    /// <summary>
    /// Resets the two-step state each time the object is enabled, so it always starts on the sport
    /// grid.
    /// </summary>
    void OnEnable()
    {
        onSelectedSportPanel = false;
    }
    public void PlayButtonSound()
    {
        buttonClick.Play();
    }
    private void SetVolume()
    {
        if (PlayerPrefs.GetInt(GameConstants.volume) == 0)
        {
            AudioListener.volume = 0;
        }
        else
        {
            AudioListener.volume = 1;
        }
    }
    /// <summary>
    /// Leaves the scene when the grid is showing. Otherwise it closes the selected sport panel and
    /// puts the ad screen state back to sports selection.
    /// </summary>
    public void BackScreen()
    {
        if (!onSelectedSportPanel)
        {
            SceneManager.LoadSceneAsync(2);
        }
        else
        {
            onSelectedSportPanel = false;
            selectedSportPanel.SetActive(false);
            if (AdsManager.Instance)
            {
                AdsManager.Instance.screen = CurrentScreen.SportsSelection;
                AdsManager.Instance.ShowStat("Sports Selection");
            }
        }
        buttonClick.Play();
        GameAnalytics.NewDesignEvent("UI_Navigation:Level_Selection_Screen:Back_BtnClick:");
    }
    /// <summary>
    /// The first call opens the selected sport panel and offers ads. The second call, made while
    /// that panel is open, starts loading. It shows the loading image, blocks Escape through
    /// levelBeingLoad, and hides the banner ad.
    /// </summary>
    public void NextScreen()
    {
        buttonClick.Play();
        if (!onSelectedSportPanel)
        {
            onSelectedSportPanel = true;
            selectedSportPanel.SetActive(true);
            ActiveRewardedVideoButtons();
            if (AdsManager.Instance)
            {
                AdsManager.Instance.screen = CurrentScreen.SelectedSport;
                AdsManager.Instance.ShowAdd(2);
                AdsManager.Instance.ShowStat("Selected Sports " + PlayerPrefsDataHandler.Instance.currentSports);
            }
        }
        else
        {
            if (fbNativeAd != null)
            {
                fbNativeAd.SetActive(true);
            }
            loadingImage.SetActive(true);
            levelBeingLoad = true;
            // This method does not load the scene itself; it only activates playButton and the
            // loading visuals.
            playButton.SetActive(true);
            if (AdsManager.Instance)
            {
                AdsManager.Instance.HideBanner();
                AdsManager.Instance.ShowStat("Loading");
            }


        }
        GameAnalytics.NewDesignEvent("UI_Navigation:Level_Selection_Screen:Play_BtnClick:");
    }
    /// <summary>
    /// levelIndex is stored both as the sport number and as the selected level. NextScreen then
    /// opens the panel. If the panel is already open, this call moves on to the loading step
    /// instead.
    /// </summary>
    public void LevelSelected(int levelIndex)
    {
        buttonClick.Play();
        GameConstants.sportsNo = levelIndex;
        GameConstants.selectedLevel = levelIndex;
        NextScreen();
        // The cases compare against SportsName enum values. An index outside them sends no
        // analytics event.
        switch (levelIndex)
        {
            case (int)SportsName.Basketball: GameAnalytics.NewDesignEvent("UI_Navigation:Level_Selection_Screen:Level_1_BasketBall_BtnClick:"); break;
            case (int)SportsName.Archery: GameAnalytics.NewDesignEvent("UI_Navigation:Level_Selection_Screen:Level_2_Archery_BtnClick:"); break;
            case (int)SportsName.SackRace: GameAnalytics.NewDesignEvent("UI_Navigation:Level_Selection_Screen:Level_3_Sack_Race_BtnClick:"); break;
            case (int)SportsName.HurdleRace: GameAnalytics.NewDesignEvent("UI_Navigation:Level_Selection_Screen:Level_4_Hurdle_Race_BtnClick:"); break;
            case (int)SportsName.RopeClimbing: GameAnalytics.NewDesignEvent("UI_Navigation:Level_Selection_Screen:Level_5_Rope Climbing_BtnClick:"); break;
        }
    }
    #region Rewarded Video
    /// <summary>
    /// Shows or hides every reward button together, based on rewarded placement 0. If AdsManager is
    /// missing, the buttons are left as they are.
    /// </summary>
    public void ActiveRewardedVideoButtons()
    {
        if (AdsManager.Instance)
        {
            if (AdsManager.Instance.RewardedVideoAvaible(0))
            {
                for (int i = 0; i < rewardeVideoButtons.Length; i++)
                {
                    rewardeVideoButtons[i].SetActive(true);
                }
            }
            else
            {
                for (int i = 0; i < rewardeVideoButtons.Length; i++)
                {
                    rewardeVideoButtons[i].SetActive(false);
                }
            }
        }
    }
    /// <summary>
    /// Uses rewarded placement 6. BindRewards records rewardType, so that the result can later be
    /// delivered through GetReward. The analytics event is sent even when no video is available.
    /// </summary>
    public void ShowRewardedToGetReward(string rewardType)
    {
        if (AdsManager.Instance && AdsManager.Instance.RewardedVideoAvaible(6))
        {
            AdsManager.Instance.ShowRewardedVideo(6);
            AdsManager.Instance.BindRewards(rewardType);
        }
        GameAnalytics.NewDesignEvent("UI_Navigation:Level_Selection_Screen:Show Rewarded Video For Reward _ " + rewardType);
    }
    /// <summary>
    /// Picks the reward by exact string match. An unknown type grants nothing but is still unbound.
    /// AdsManager.Instance must exist here, because it is not checked.
    /// </summary>
    public void GetReward(string rewardType)
    {
        AdsManager adsManager = AdsManager.Instance;
        switch (rewardType)
        {
            case "XpLevel":
                GetXpLevelReward();
                break;
            case "Accuracy":
                GetAccuracyReward();
                break;
            case "Speed":
                GetSpeedReward();
                break;
            case "Stamina":
                GetStaminaReward();
                break;
        }
        adsManager.UnBindRewards(rewardType);
    }
    /// <summary>
    /// Adds the reward to the fractional progress. Each whole unit it reaches becomes a level. For
    /// example, value 0.7 plus reward 0.5 gives 1.2: the level number rises by 1 and the value
    /// becomes 0.2.
    /// </summary>
    public void GetXpLevelReward()
    {
        PlayerData data = PlayerPrefsDataHandler.Instance.playerData;
        data.playerXpLevelValue += rewardedData.xpLevel;
        int xpLevelNo = data.playerXpLevelNo;
        float xpLevelValue = data.playerXpLevelValue;

        if (data.playerXpLevelValue >= 1)
        {
            xpLevelNo = (int)data.playerXpLevelValue;
            xpLevelValue = data.playerXpLevelValue % 1;

            data.playerXpLevelNo += xpLevelNo;
            data.playerXpLevelValue = xpLevelValue;
        }
        // The rank is worked out after the level number changes and before the data is saved, so
        // the saved rank matches the new level.
        UpdatePlayerRank();
        PlayerPrefsDataHandler.Instance.SetPreferences();
        if (selectedSportPanel.GetComponent<SportDataHandler>())
        {
            // Disabling and then enabling the component makes Unity run its OnDisable and OnEnable
            // again.
            selectedSportPanel.GetComponent<SportDataHandler>().enabled = false;
            selectedSportPanel.GetComponent<SportDataHandler>().enabled = true;
        }
        GameAnalytics.NewDesignEvent("UI_Navigation:Level_Selection_Screen:XP Level Rewarde Given");
    }
    /// <summary>
    /// Level 1 gives rank 1, and an even level above 1 gives half its number, so level 6 gives rank
    /// 3. An odd level above 1, such as 7, keeps the previous rank. The caller saves the result.
    /// </summary>
    private void UpdatePlayerRank()
    {
        PlayerData data = PlayerPrefsDataHandler.Instance.playerData;
        int xpLevelNo = data.playerXpLevelNo;
        int rank = data.playerRank;
        if (xpLevelNo == 1) rank = 1;
        else if (xpLevelNo > 1 && xpLevelNo % 2 == 0) rank = xpLevelNo / 2;
        data.playerRank = rank;
        GameAnalytics.NewDesignEvent("UI_Navigation:Level_Selection_Screen:Update Player Rank Reward Given");
    }
    public void GetAccuracyReward()
    {
        PlayerData data = PlayerPrefsDataHandler.Instance.playerData;
        data.playerAccuracy += rewardedData.accuracy;
        // Clamp01 keeps accuracy between 0 and 1, so rewards stop having an effect once it reaches
        // 1. Speed and stamina below are handled the same way.
        data.playerAccuracy = Mathf.Clamp01(data.playerAccuracy);
        PlayerPrefsDataHandler.Instance.SetPreferences();
        if (selectedSportPanel.GetComponent<SportDataHandler>())
        {
            selectedSportPanel.GetComponent<SportDataHandler>().enabled = false;
            selectedSportPanel.GetComponent<SportDataHandler>().enabled = true;
        }
        GameAnalytics.NewDesignEvent("UI_Navigation:Level_Selection_Screen:Accuracy Rewarde Given");
    }
    public void GetSpeedReward()
    {
        PlayerData data = PlayerPrefsDataHandler.Instance.playerData;
        data.playerSpeed += rewardedData.speed;
        data.playerSpeed = Mathf.Clamp01(data.playerSpeed);
        PlayerPrefsDataHandler.Instance.SetPreferences();
        if (selectedSportPanel.GetComponent<SportDataHandler>())
        {
            selectedSportPanel.GetComponent<SportDataHandler>().enabled = false;
            selectedSportPanel.GetComponent<SportDataHandler>().enabled = true;
        }
        GameAnalytics.NewDesignEvent("UI_Navigation:Level_Selection_Screen:Speed Reward Given");
    }
    public void GetStaminaReward()
    {
        PlayerData data = PlayerPrefsDataHandler.Instance.playerData;
        data.playerStamina += rewardedData.stamina;
        data.playerStamina = Mathf.Clamp01(data.playerStamina);
        PlayerPrefsDataHandler.Instance.SetPreferences();
        if (selectedSportPanel.GetComponent<SportDataHandler>())
        {
            selectedSportPanel.GetComponent<SportDataHandler>().enabled = false;
            selectedSportPanel.GetComponent<SportDataHandler>().enabled = true;
        }
        GameAnalytics.NewDesignEvent("UI_Navigation:Level_Selection_Screen:Stamina Reward Given");
    }

    #endregion
}

/// <summary>
/// Serializable, so the reward amounts can be edited in the inspector on LevelSelectionManager.
/// </summary>
[System.Serializable]
public class RewardForRewardedVideos
{
    /// <summary>
    /// Fraction of an XP level granted for each reward. GetXpLevelReward turns whole units of it
    /// into levels.
    /// </summary>
    public float xpLevel;
    public float accuracy;
    public float speed;
    public float stamina;
}
