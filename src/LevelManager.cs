/*
 * Ends a gameplay round. On completion or failure it stops the gameplay music, plays the result
 * sound, freezes time with Time.timeScale 0, shows the matching panel, and logs GameAnalytics
 * completed or failed events that pair with the started events from GameManager.Start. On Android
 * and iOS it also tells AdsManager which screen is showing, sends a stat text and requests an ad.
 * The rate-us panel sits in front of the completion flow, and closing it runs the same completion
 * step directly. Levels and LevelColors hold per-level lock and selection objects and colours for
 * level selection.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using GameAnalyticsSDK;
using DG.Tweening;
using UnityEngine.UI;

public class LevelManager : MonoBehaviour
{
    #region Fill in the Inspector

    public SoundManager soundManager;
    public GameObject rateUsPanal;
    public GameObject leveCompletePanal;
    public GameObject leveFailedPanal;
    public GameObject nextLevelImage;
    public GameObject gameOverPanel;
    #endregion

    /// <summary>
    /// Uses the same cached FindObjectOfType lookup as GameManager.instance, and returns null while
    /// no LevelManager is in the scene.
    /// </summary>
    static public LevelManager instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<LevelManager>();
            }
            return _instance;
        }
    }
    static LevelManager _instance;

    /// <summary>
    /// Hides the rate-us panel, then runs the full completion step, so the level-complete sound,
    /// panel, ad request and analytics all follow from this call. The playButtonSound flag lets a
    /// caller close the panel without the click sound.
    /// </summary>
    public void DisableRateUsPanal(bool playButtonSound)
    {
        rateUsPanal.SetActive(false);
        LevelCompleteAction();

        if (playButtonSound)
        {
            soundManager.playButtonSound();
        }

        // As a static, this flag keeps its value until the app restarts, so other code can tell
        // the rate-us panel was already shown in this session.
        GameConstants.rateUsPanelShowed = true;

        GameAnalytics.NewDesignEvent("UI_Navigation:RateUs_Panel:Later_BtnClick:", GameConstants.selectedLevel);
        GameAnalytics.NewDesignEvent("UI_Navigation:RateUs_Panel:Panel_Closed:", GameConstants.selectedLevel);
    }

    public void EnableRateUsPanal()
    {
        rateUsPanal.SetActive(true);
        soundManager.StopGamePlaySound();
        soundManager.PlayLevelCompleteSound();

        // Time stays at 0 while the panel is open and through LevelCompleteAction, until a restart
        // or next-level button restores 1.
        Time.timeScale = 0;

        GameAnalytics.NewDesignEvent("UI_Navigation:RateUs_Panel:Panel_Opened:", GameConstants.selectedLevel);
    }

    public void LevelComplete()
    {
        // Invoke looks the method up by name at runtime, so renaming LevelCompleteAction breaks
        // this call without a compile error.
        Invoke("LevelCompleteAction", 0f);
    }

    public void GameOver()
    {
        gameOverPanel.SetActive(true);
    }

    public void HideGameOver()
    {
        gameOverPanel.SetActive(false);

    }

    void LevelCompleteAction()
    {
        soundManager.StopGamePlaySound();
        soundManager.PlayLevelCompleteSound();

        // Frozen before the panel appears. GameManager's restart and next-level buttons set it
        // back to 1.
        Time.timeScale = 0;

        // Level 10 shows nextLevelImage instead of the usual complete panel. Any other level,
        // including values above 10, gets leveCompletePanal.
        if (GameConstants.selectedLevel == 10)
        {
            nextLevelImage.SetActive(true);
        }
        else
        {
            leveCompletePanal.SetActive(true);
        }
        // The ads code runs only in Android and iOS builds. In the editor and on desktop the round
        // ends without touching AdsManager.
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            if (AdsManager.Instance)
            {
                AdsManager.Instance.screen = CurrentScreen.LevelComplete;
                // The stat text joins the sport, the difficulty level and Completed with spaces;
                // the failed path uses the same format ending in Failed.
                AdsManager.Instance.ShowStat(PlayerPrefsDataHandler.Instance.currentSports + " " +
                    PlayerPrefsDataHandler.Instance.currentDifficultyLevel + " Completed");
                AdsManager.Instance.ShowAdd(3);
            }
        }

        switch (GameConstants.sportsNo)
        {
            case (int)SportsName.Basketball:
                {
                    GameAnalytics.NewDesignEvent("Progression_Normal:Level_" + GameConstants.selectedLevel + ":Basketball_" + GameConstants.currentDifficulty.ToString() + "_Completed:", GameConstants.selectedLevel);
                }
                break;

            case (int)SportsName.Archery:
                {
                    GameAnalytics.NewDesignEvent("Progression_Normal:Level_" + GameConstants.selectedLevel + ":Archery_" + GameConstants.currentDifficulty.ToString() + "_Completed:", GameConstants.selectedLevel);
                }
                break;

            case (int)SportsName.SackRace:
                {
                    GameAnalytics.NewDesignEvent("Progression_Normal:Level_" + GameConstants.selectedLevel + ":SackRace_" + GameConstants.currentDifficulty.ToString() + "_Completed:", GameConstants.selectedLevel);
                }
                break;

            case (int)SportsName.HurdleRace:
                {
                    GameAnalytics.NewDesignEvent("Progression_Normal:Level_" + GameConstants.selectedLevel + ":HurdleRace_" + GameConstants.currentDifficulty.ToString() + "_Completed:", GameConstants.selectedLevel);
                }
                break;

            case (int)SportsName.RopeClimbing:
                {
                    GameAnalytics.NewDesignEvent("Progression_Normal:Level_" + GameConstants.selectedLevel + ":RopeClimbing_" + GameConstants.currentDifficulty.ToString() + "_Completed:", GameConstants.selectedLevel);
                }
                break;
        }

        GameAnalytics.NewDesignEvent("UI_Navigation:LevelComplete_Panel:Panel_Opened:", GameConstants.selectedLevel);
    }

    public void LevelFailed()
    {
        // Deferred by name in the same way as LevelComplete, so LevelFailedAction must keep that
        // exact name.
        Invoke("LevelFailedAction", 0f);
    }

    void LevelFailedAction()
    {
        soundManager.StopGamePlaySound();
        soundManager.PlayLevelFailedSound();


        Time.timeScale = 0;

        // Unlike completion, failure shows the same panel whatever the level number.
        leveFailedPanal.SetActive(true);

        if (AdsManager.Instance)
        {

        }


        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            if (AdsManager.Instance)
            {
                AdsManager.Instance.screen = CurrentScreen.LevelFailed;
                AdsManager.Instance.ShowStat(PlayerPrefsDataHandler.Instance.currentSports + " " +
                    PlayerPrefsDataHandler.Instance.currentDifficultyLevel + " Failed");
                AdsManager.Instance.ShowAdd(4);
            }
        }

        // Uses the same event pattern as completion but ends in _Failed:, for example
        // Progression_Normal:Level_4:HurdleRace_Easy_Failed: for level 4, sportsNo 3 and Easy.
        switch (GameConstants.sportsNo)
        {
            case (int)SportsName.Basketball:
                {
                    GameAnalytics.NewDesignEvent("Progression_Normal:Level_" + GameConstants.selectedLevel + ":Basketball_" + GameConstants.currentDifficulty.ToString() + "_Failed:", GameConstants.selectedLevel);
                }
                break;

            case (int)SportsName.Archery:
                {
                    GameAnalytics.NewDesignEvent("Progression_Normal:Level_" + GameConstants.selectedLevel + ":Archery_" + GameConstants.currentDifficulty.ToString() + "_Failed:", GameConstants.selectedLevel);
                }
                break;

            case (int)SportsName.SackRace:
                {
                    GameAnalytics.NewDesignEvent("Progression_Normal:Level_" + GameConstants.selectedLevel + ":SackRace_" + GameConstants.currentDifficulty.ToString() + "_Failed:", GameConstants.selectedLevel);
                }
                break;

            case (int)SportsName.HurdleRace:
                {
                    GameAnalytics.NewDesignEvent("Progression_Normal:Level_" + GameConstants.selectedLevel + ":HurdleRace_" + GameConstants.currentDifficulty.ToString() + "_Failed:", GameConstants.selectedLevel);
                }
                break;

            case (int)SportsName.RopeClimbing:
                {
                    GameAnalytics.NewDesignEvent("Progression_Normal:Level_" + GameConstants.selectedLevel + ":RopeClimbing_" + GameConstants.currentDifficulty.ToString() + "_Failed:", GameConstants.selectedLevel);
                }
                break;

        }


        GameAnalytics.NewDesignEvent("UI_Navigation:LevelFailed_Panel:Panel_Opened:", GameConstants.selectedLevel);
    }
}

//for Levels setup in levelselection
#region Levels

[System.Serializable]
public class Levels
{
    public GameObject locked;
    public GameObject selected;
    /// <summary>
    /// Only hides the lock overlay. Nothing here turns it back on, so relocking means activating
    /// locked directly.
    /// </summary>
    public void MakeUnlocked()
    {
        locked.SetActive(false);
    }

    /// <summary>
    /// Selecting one level does not unselect the others, so a caller moving the selection must call
    /// MakeUnSelected on the previous entry.
    /// </summary>
    public void MakeSelected()
    {
        selected.SetActive(true);
    }

    public void MakeUnSelected()
    {
        selected.SetActive(false);
    }

    public void SetTextColor(Color color)
    {
    }
}


[System.Serializable]
public class LevelColors
{
    public Color unselected;
    public Color selected;
}

#endregion
