/*
 * Handles the in-game pause, resume, restart and navigation buttons, and reports each action to
 * GameAnalytics as a design event tagged with GameConstants.selectedLevel. Start logs a started
 * event for the sport in GameConstants.sportsNo, and LevelManager logs the matching completed and
 * failed events. The restart and next-level buttons load build index 4, and the main-menu buttons
 * load index 2. Pause sets Time.timeScale to 0, and every restart or next-level button sets it
 * back to 1 before loading, because the time scale carries into the next scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using GameAnalyticsSDK;

public class GameManager : MonoBehaviour
{

    #region Fill the Inspector

    public GameObject pausePanel;
    public SoundManager soundManager;
    public ControlsManager controlsManager;
    #endregion
    static public bool levelFailed = true;
    /// <summary>
    /// Finds the scene's GameManager on first use and caches it. If none exists, it returns null
    /// and searches again on the next access.
    /// </summary>
    static public GameManager instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<GameManager>();
            }
            return _instance;
        }
    }
    static GameManager _instance;
    // Use this for initialization
    void Start()
    {
        // For selectedLevel 2, sportsNo 1 and Hard difficulty this builds
        // Progression_Normal:Level_2:Archery_Hard_Started:. A sportsNo outside the five SportsName
        // values logs nothing.
        switch (GameConstants.sportsNo)
        {
            case (int)SportsName.Basketball:
                {
                    GameAnalytics.NewDesignEvent("Progression_Normal:Level_" + GameConstants.selectedLevel + ":Basketball_" + GameConstants.currentDifficulty.ToString() + "_Started:", GameConstants.selectedLevel);
                }
                break;

            case (int)SportsName.Archery:
                {
                    GameAnalytics.NewDesignEvent("Progression_Normal:Level_" + GameConstants.selectedLevel + ":Archery_" + GameConstants.currentDifficulty.ToString() + "_Started:", GameConstants.selectedLevel);
                }
                break;

            case (int)SportsName.SackRace:
                {
                    GameAnalytics.NewDesignEvent("Progression_Normal:Level_" + GameConstants.selectedLevel + ":SackRace_" + GameConstants.currentDifficulty.ToString() + "_Started:", GameConstants.selectedLevel);
                }
                break;

            case (int)SportsName.HurdleRace:
                {
                    GameAnalytics.NewDesignEvent("Progression_Normal:Level_" + GameConstants.selectedLevel + ":HurdleRace_" + GameConstants.currentDifficulty.ToString() + "_Started:", GameConstants.selectedLevel);
                }
                break;

            case (int)SportsName.RopeClimbing:
                {
                    GameAnalytics.NewDesignEvent("Progression_Normal:Level_" + GameConstants.selectedLevel + ":RopeClimbing_" + GameConstants.currentDifficulty.ToString() + "_Started:", GameConstants.selectedLevel);
                }
                break;

        }

    }

    #region Manage Buttion

    //LevelComplete Buttons
    public void LCLoadMainMenu()
    {
        soundManager.playButtonSound();
        // SceneManager.LoadScene completes on the next frame, so the analytics call after it still
        // runs in this scene.
        SceneManager.LoadScene(2);

        GameAnalytics.NewDesignEvent("UI_Navigation:LevelComplete_Panel:MainMenu_BtnClick:", GameConstants.selectedLevel);
    }

    public void LCLevelSelection()
    {
        soundManager.playButtonSound();

        // This is the only load by scene name instead of build index, so renaming that scene
        // breaks this button.
        SceneManager.LoadScene("LevelSelection");

        GameAnalytics.NewDesignEvent("UI_Navigation:LevelComplete_Panel:LevelSelection_BtnClick:", GameConstants.selectedLevel);
    }

    //LevelFailed Buttons
    public void LFLoadMainMenu()
    {
        soundManager.playButtonSound();
        SceneManager.LoadScene(2);

        GameAnalytics.NewDesignEvent("UI_Navigation:LevelFailed_Panel:MainMenu_BtnClick:", GameConstants.selectedLevel);
    }

    //Pause Buttons

    public void LoadMainMenuForPause()
    {
        soundManager.playButtonSound();
        SceneManager.LoadScene(2);

        GameAnalytics.NewDesignEvent("UI_Navigation:Pause_Panel:MainMenu_BtnClick:", GameConstants.selectedLevel);
    }
    public void Pause()
    {
        // A time scale of 0 stops scaled time and physics updates until Resume, a restart button
        // or hookNextLevel sets it back to 1.
        Time.timeScale = 0;
        soundManager.playButtonSound();
        soundManager.StopGamePlaySound();

        pausePanel.SetActive(true);


        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            if (AdsManager.Instance && !AdsManager.Instance.RewardedVideoAvaible(0))
            if (AdsManager.Instance.InterstitialAvaible(5))
            {

            }
        }
        else
        {
        }

        // Records the paused screen on the ads manager; Resume switches it back to GamePlay.
        if (AdsManager.Instance)
        {
            AdsManager.Instance.screen = CurrentScreen.LevelPaused;
        }

        GameAnalytics.NewDesignEvent("UI_Navigation:Gameplay_Screen:Pause_BtnClick:", GameConstants.selectedLevel);
        GameAnalytics.NewDesignEvent("UI_Navigation:Pause_Panel:Panel_Opened:", GameConstants.selectedLevel);
    }

    /// <summary>
    /// Lets UI events set any scale directly. A value of 0 freezes play without showing the pause
    /// panel or stopping the sound.
    /// </summary>
    public void SetTimeScale(float timeScale)
    {
        Time.timeScale = timeScale;
    }

    public void Resume()
    {
        // Pause set the time scale to 0, so resuming always restores it.
        Time.timeScale = 1;

        soundManager.playButtonSound();
        soundManager.PlayGamePlaySound();
        pausePanel.SetActive(false);
        if (AdsManager.Instance)
        {
            AdsManager.Instance.screen = CurrentScreen.GamePlay;
        }

        GameAnalytics.NewDesignEvent("UI_Navigation:Pause_Panel:Resume_BtnClick:", GameConstants.selectedLevel);
        GameAnalytics.NewDesignEvent("UI_Navigation:Pause_Panel:Panel_Closed:", GameConstants.selectedLevel);
    }

    public void RestartForPause()
    {
        // Restored before loading because the pause left it at 0, and the value would otherwise
        // carry into the reloaded scene.
        Time.timeScale = 1;
        soundManager.playButtonSound();

        SceneManager.LoadScene(4);

        if (AdsManager.Instance)
        {
            // Sends the current sport, difficulty level and the word Restarted joined by spaces,
            // then requests ad 5. Both happen only when an ads manager exists.
            AdsManager.Instance.ShowStat(PlayerPrefsDataHandler.Instance.currentSports + " " +
                PlayerPrefsDataHandler.Instance.currentDifficultyLevel + " Restarted");
            AdsManager.Instance.ShowAdd(5);
        }

        GameAnalytics.NewDesignEvent("UI_Navigation:Pause_Panel:Restart_BtnClick:", GameConstants.selectedLevel);
        GameAnalytics.NewDesignEvent("UI_Navigation:Pause_Panel:Panel_Closed:", GameConstants.selectedLevel);
    }
    #endregion


    #region Next Level Screen Buttons
    public void LCRestart()
    {
        Time.timeScale = 1;
        soundManager.playButtonSound();
        SceneManager.LoadScene(4);

        GameAnalytics.NewDesignEvent("UI_Navigation:LevelComplete_Panel:Restart_BtnClick:", GameConstants.selectedLevel);
        GameAnalytics.NewDesignEvent("UI_Navigation:LevelComplete_Panel:Panel_Closed:", GameConstants.selectedLevel);
    }

    public void LFRestart()
    {
        Time.timeScale = 1;
        soundManager.playButtonSound();
        SceneManager.LoadScene(4);

        GameAnalytics.NewDesignEvent("UI_Navigation:LevelFailed_Panel:Restart_BtnClick:", GameConstants.selectedLevel);
        GameAnalytics.NewDesignEvent("UI_Navigation:LevelFailed_Panel:Panel_Closed:", GameConstants.selectedLevel);
    }


    public void hookLoadRateUs()
    {
        soundManager.playButtonSound();
        if (AdsManager.Instance)
        {
            AdsManager.Instance.OpenRateUsLink();
        }


        GameAnalytics.NewDesignEvent("UI_Navigation:RateUs_Panel:Yes_BtnClick:", GameConstants.selectedLevel);
    }

    public void hookNextLevel()
    {
        soundManager.playButtonSound();

        Time.timeScale = 1;

        // Incremented before the reload so the new scene's Start logs the next level. The
        // Next_BtnClick event below already carries the new number, for example 3 after finishing
        // level 2.
        GameConstants.selectedLevel++;

        SceneManager.LoadScene(4);

        GameAnalytics.NewDesignEvent("UI_Navigation:LevelComplete_Panel:Next_BtnClick:", GameConstants.selectedLevel);
    }
    #endregion
}

/// <summary>
/// Member order fixes the integers compared with GameConstants.sportsNo, from Basketball 0 to
/// RopeClimbing 4.
/// </summary>
public enum SportsName { Basketball, Archery, SackRace, HurdleRace, RopeClimbing }
