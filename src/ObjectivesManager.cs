/*
 * Runs one sports level as a numbered sequence of steps. Start resets the static round state,
 * picks the active sport from GameConstants.sportsNo, enables the matching child of this object
 * and runs step 0 of that sport's handler. Each handler switches on the static objectiveCounter to
 * show dialogues, controls, timers and level props. The counter moves forward either through
 * Invoke timers the handlers schedule or through the public UpdateObjectiveCounter and
 * ObjectiveUpdater calls, and CheckForUpdatedObjective dispatches each new value once. A final
 * step marks the level complete, while GameOver, the reward methods and MakeLevelFail handle a
 * lost run by pausing time and then restoring play or ending the level through LevelManager.
 */
using UnityEngine;
using System.Collections;
using System;
using GameAnalyticsSDK;

/// <summary>
/// Kept as a single instance across scenes. Its references are wired in the Inspector, and player,
/// playerCam, fader and the level children must be in place before Start runs, because Start and
/// every step handler use them directly.
/// </summary>
public class ObjectivesManager : MonoBehaviour {
    
    /// <summary>
    /// The player object that the handlers move to each level's spawn child and switch on or off,
    /// and that completion and reward code deactivate or reposition.
    /// </summary>
    public GameObject player;
    /// <summary>
    /// A general camera object that is switched on at level complete, at level fail and in some
    /// steps, and switched off when a step gives the view to a level-specific or component camera.
    /// </summary>
    public GameObject playerCam;
    public GameObject playerOwnCam;
    
    /// <summary>
    /// Used only when selectLevelhere is true; its enum value then becomes GameConstants.sportsNo
    /// in Start.
    /// </summary>
    public LevelNo levelNO;
    public bool selectLevelhere;
    /// <summary>
    /// Indexed by GameConstants.sportsNo in the same order as this object's children; each entry's
    /// levelObjectives is compared with objectiveCounter to decide when completion fires.
    /// </summary>
    public LevelObject[] levelObjects;
    public int currentWave;

    //Manager References
    public ControlsManager controlsManager;
    /// <summary>
    /// Receives the LevelComplete, LevelFailed, GameOver and HideGameOver calls that show or hide
    /// the end-of-level screens.
    /// </summary>
    public LevelManager levelManager;
    public SoundManager soundManager;
    public Interior interior;
    public Fading fader;
    /// <summary>
    /// Activated at a sport's countdown or start step and deactivated at its final step; its
    /// QuizTimer is set with 100 when play begins, or with 70 in the sack race.
    /// </summary>
    public GameObject timerClock;

    //Game Modes Data
    public static int objectiveCounter = 0;
    /// <summary>
    /// objectiveCounter above and these flags are static, so every instance shares them and they
    /// survive scene loads until Start resets them.
    /// </summary>
    public static bool levelComplete = false;
    public static bool levelFailed = false;
    public static bool gameOver = false;

    /// <summary>
    /// Copied from levelObjects in Start for the active sport; CheckForUpdatedObjective compares
    /// the counter against it.
    /// </summary>
    private int currentLevelObjectives;
    /// <summary>
    /// The last step value that CheckForUpdatedObjective dispatched, so an unchanged counter never
    /// runs the same step handler twice.
    /// </summary>
    private int lastObjective;
    /// <summary>
    /// The child of this transform for the active sport. Its own child 0 is the spawn point, and
    /// its higher children are props the handlers switch on and off by index.
    /// </summary>
    private GameObject levelObject;
    private int start;
    private int end;

    //Instances
    private static ObjectivesManager _instance = null;
    /// <summary>
    /// Returns the registered instance, or searches the scene when none has registered yet;
    /// FindObjectOfType returns null when no ObjectivesManager exists, so callers can still get
    /// null.
    /// </summary>
    public static ObjectivesManager instance {
        get {
            if (_instance == null) {
                _instance = FindObjectOfType<ObjectivesManager>();
            }
            return _instance;
        }
    }

	// Use this for initialization
	void Awake () {
        // The first instance registers itself and is kept across scene loads, and any later one
        // destroys its own game object. Unity calls Start only once per object, so the kept
        // instance does not repeat the reset in Start on later scene loads.
        if (_instance == null) {
            _instance = this;
            DontDestroyOnLoad(gameObject);
        } else if (_instance != this) {
            Destroy(gameObject);
        }

    }

    void OnMap()
    {

    }

    void OffMap()
    {

    }

    //Level Complete Functions
    void LevelComplete()
    {
        
        // Runs one second after the final step through Invoke. The player is hidden and the
        // general camera brought back before LevelManager shows its screen, and this object is
        // disabled last.
        player.SetActive(false);
        playerCam.SetActive(true);
        levelManager.LevelComplete();
        gameObject.SetActive(false);
    }
    
    /// <summary>
    /// Acts only when levelFailed is true, and clears the flag before anything else so a second
    /// call does not repeat the failure handling.
    /// </summary>
    public void CheckForLevelFailed()
    {
        if (levelFailed == true)
        {
            levelFailed = false;
            
            controlsManager.HidePlayerControls();
            controlsManager.HideCurrentObjective();
            levelManager.LevelFailed();
            controlsManager.HidePause();
            gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Ignored once levelComplete is set, so a failure cannot replace a finished level. Time is set
    /// back to normal first because GameOverEffects may have stopped it, and levelFailed is left
    /// true for CheckForLevelFailed to see.
    /// </summary>
    public void MakeLevelFail()
    {
        if (!levelComplete)
        {
            // Without a prefs handler the result is not recorded, but the fail screen is still
            // shown.
            if (PlayerPrefsDataHandler.Instance)
            {
                PlayerPrefsDataHandler.Instance.UpdateLevelCompleteData(true);
            }
            MakeTimeScaleNormal();
            playerCam.SetActive(true);
            levelFailed = true;
            levelManager.LevelFailed();
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Offers at most one continue while GameConstants.rewardedVideo is false: the first call sets
    /// the flag, hides play controls and schedules GameOverEffects, and any call with the flag
    /// already set goes straight to MakeLevelFail. On iOS and Android the offer also needs a
    /// rewarded video in slot 0 or an interstitial in slot 5, or the run fails at once.
    /// </summary>
    public void GameOver()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
        {
            if (!GameConstants.rewardedVideo)
            {
                // Either ad type is enough, matching the two ad branches in
                // ShowRewardedVideoToGetReward.
                if (AdsManager.Instance.RewardedVideoAvaible(0) || AdsManager.Instance.InterstitialAvaible(5))
                {
                    GameConstants.rewardedVideo = true;
                    controlsManager.HidePlayerControls();
                    controlsManager.HideCurrentObjective();
                    controlsManager.HidePause();
                    // Scheduled through Invoke with no delay instead of being called directly, so
                    // the time stop happens in GameOverEffects after this method has returned.
                    Invoke("GameOverEffects", 0);
                }
                else
                {
                    MakeLevelFail();
                }
            }
            else
            {
                MakeLevelFail();
            }
        }
        else
        {
            // Other platforms skip the ad check, so the first game over always offers the
            // continue.
            if (!GameConstants.rewardedVideo)
            {
                GameConstants.rewardedVideo = true;
                controlsManager.HidePlayerControls();
                controlsManager.HideCurrentObjective();
                controlsManager.HidePause();
                Invoke("GameOverEffects", 0);
            }
            else
            {
                MakeLevelFail();
            }
        }
    }
    /// <summary>
    /// Stops scaled time by setting the time scale to 0 and shows LevelManager's game-over screen;
    /// GetReward and MakeLevelFail set the time scale back to 1.
    /// </summary>
    void GameOverEffects()
    {
        MakeTimeScaleStop();
        levelManager.GameOver();
    }
    
    public void ShowRewardedVideoToGetReward(int rewardType)
    {
        // On mobile with a rewarded video available, the reward is bound here, and GetReward or
        // GetRewardBullets runs when the video completes. With only an interstitial, the reward is
        // granted straight after ShowAdd1 is called, without waiting for the ad. With neither
        // available, nothing is granted. Other platforms grant at once.
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
        {

            // Without an AdsManager on mobile nothing is granted, and only the button sound below
            // plays.
            if (AdsManager.Instance)
            {
                if (AdsManager.Instance.RewardedVideoAvaible(0))
                {
                    AdsManager.Instance.ShowRewardedVideo(0);
                    // BindReward gets the same rewardType the button passed, after
                    // ShowRewardedVideo has been called.
                    AdsManager.Instance.BindReward(rewardType);
                }
                else if (AdsManager.Instance.InterstitialAvaible(5))
                {
                   
                    AdsManager.Instance.ShowAdd1(5);
                    // A rewardType of 0 means a continue through GetReward; any other value goes
                    // to GetRewardBullets.
                    if (rewardType == 0)
                    {
                        GetReward();
                    }
                    else
                    {
                        GetRewardBullets();
                    }
                   
                }
                else
                {
                }
            }
        }
        else
        {
            if (rewardType == 0)
            {
                GetReward();
            }
            else
            {
                GetRewardBullets();
            }

        }
        // The button sound plays on every path, including the one where no ad was available and
        // nothing was granted.
        soundManager.playButtonSound();
    }
    /// <summary>
    /// Restores a run after a game over: the player goes back to the level's spawn point, one unit
    /// higher, and is left kinematic; the game-over flags and time scale are restored, play
    /// controls and pause return, the game-over screen is hidden and reward slot 0 is unbound.
    /// </summary>
    public void GetReward()
    {
        gameOver = false;
        // The Rigidbody is made non-kinematic for the move and kinematic again afterwards, so the
        // player always ends up kinematic whatever its state was before.
        player.GetComponent<Rigidbody>().isKinematic = false;
        player.transform.position = levelObject.transform.GetChild(0).position;
        // Example: a spawn point at y = 0.5 puts the player at y = 1.5, with x and z unchanged.
        player.transform.position = new Vector3(player.transform.position.x, player.transform.position.y + 1f, player.transform.position.z);
        player.transform.rotation = levelObject.transform.GetChild(0).rotation;
        player.GetComponent<Rigidbody>().isKinematic = true;
        GameConstants.getRewardChecked = false;
        MakeTimeScaleNormal();
        controlsManager.UnHidePlayerControls();
        controlsManager.UnHidePause();
        levelManager.HideGameOver();
        if (AdsManager.Instance)
        {
            
            // Slot 0 is the continue reward that ShowRewardedVideoToGetReward binds for rewardType
            // 0.
            AdsManager.Instance.UnBindReward(0);
        }

    }
    /// <summary>
    /// Only unbinds reward slot 1; no state in this class changes for this reward type.
    /// </summary>
    public void GetRewardBullets()
    {
        if (AdsManager.Instance)
        {
            AdsManager.Instance.UnBindReward(1);
        }

    }



    //Updated Objective Handler Function
    public void CheckForUpdatedObjective()
    {
        // Called after each counter change. When the counter equals the level's objective count
        // and ObjectivesCompleted has set levelComplete, LevelComplete is scheduled for one second
        // later; otherwise a counter that differs from lastObjective runs the active sport's
        // handler once. Example: basketball step 7 calls ObjectivesCompleted; with levelObjectives
        // 7 the first branch fires, and with any other count the second branch finds 7 equal to
        // lastObjective and nothing else happens.
        if (objectiveCounter == currentLevelObjectives && levelComplete == true)
        {
            levelComplete = true;
            Invoke("LevelComplete", 1f);
        }
        else if(objectiveCounter != lastObjective)
        {
            // Recorded before the handler runs, so a call made from inside the handler, such as
            // the one in ObjectivesCompleted, sees no change and does not run the step again.
            lastObjective = objectiveCounter;

            // Only the five sports are dispatched here; a sportsNo with no matching case leaves
            // the counter change without a handler.
            switch (GameConstants.sportsNo)
            {
                case (int)SportsName.Basketball:
                    BasketBall();
                    break;
                case (int)SportsName.Archery:
                    Archery();
                    break;
                case (int)SportsName.SackRace:
                    SackRace();
                    break;
                case (int)SportsName.HurdleRace:
                    HurdleRace();
                    break;
                case (int)SportsName.RopeClimbing:
                    RopeClimbing();
                    break;
                default:

                    break;
            }
        }

    }

    //Level Handler Functions
    void Start () {

        // Resets the static round state left from any earlier round, including a normal time
        // scale, before any step handler reads it.
        levelFailed = false;
        objectiveCounter = 0;
        levelComplete = false;
        lastObjective = 0;
        Time.timeScale = 1f;
        GameConstants.inAction = false;
        GameConstants.MainMenuAdd = true;
        GameConstants.getRewardChecked = false;
        GameConstants.levelCompleted = false;
        GameConstants.raceStartedAI = false;
        

        if (PlayerPrefsDataHandler.Instance != null)
        {
            // Counts plays of one sport in a row: playing the sack race twice gives 1 and then 2,
            // and switching to archery starts again at 1. Both values live in static
            // GameConstants, so they carry over between scenes.
            if (GameConstants.lastSportName == PlayerPrefsDataHandler.Instance.currentSports)
            {
                GameConstants.consecutiveTries++;
            }
            else
            {
                GameConstants.consecutiveTries = 1;
                GameConstants.lastSportName = PlayerPrefsDataHandler.Instance.currentSports;
            }
        }

        // The gameplay music is skipped when no SoundManager is assigned.
        if (soundManager)
        {
            soundManager.PlayGamePlaySound();
        }

        // With selectLevelhere, the Inspector's levelNO replaces the sport chosen elsewhere, using
        // the enum order BasketBall 0, Archery 1, SackRace 2, HurdleRace 3 and RopeClimbing 4.
        if (selectLevelhere) {
            GameConstants.sportsNo = (int)levelNO;
        }
        // The sport number is both a child index of this transform and an index into levelObjects,
        // so both must list the sports in the same order and hold an entry for it, or these lines
        // throw.
        levelObject = transform.GetChild(GameConstants.sportsNo).gameObject;
        levelObject.SetActive(true);
        currentLevelObjectives = levelObjects[GameConstants.sportsNo].levelObjectives;
        // The objective dialogue index and tutorial flag are reset before step 0 runs, so the
        // handler starts from dialogue 0.
        GameConstants.levelObjectiveTextNo = 0;
        GameConstants.tutorialCompleted = false;
        

        // Step 0 is run directly because the counter and lastObjective are both 0 here, so
        // CheckForUpdatedObjective would not dispatch it.
        switch (GameConstants.sportsNo)
        {
            case (int)SportsName.Basketball:
                BasketBall();
                break;
            case (int)SportsName.Archery:
                Archery();
                break;
            case (int)SportsName.SackRace:
                SackRace();
                break;
            case (int)SportsName.HurdleRace:
                HurdleRace();
                break;
            case (int)SportsName.RopeClimbing:
                RopeClimbing();
                break;
            default:

                break;
        }

        // Ad screen tracking and play statistics run only on iOS and Android; the ShowStat label
        // joins the current sport and difficulty with the word Played.
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
        {
            if (AdsManager.Instance)
            {
                AdsManager.Instance.screen = CurrentScreen.GamePlay;
                AdsManager.Instance.ShowStat(PlayerPrefsDataHandler.Instance.currentSports + " " + PlayerPrefsDataHandler.Instance.currentDifficultyLevel + "Played");
            }
        }
	}

    /// <summary>
    /// Snaps the player to the active level's spawn point, child 0 of levelObject, in both position
    /// and rotation.
    /// </summary>
    void PlacePlayer()
    {
        player.transform.position = levelObject.transform.GetChild(0).position;
        player.transform.rotation = levelObject.transform.GetChild(0).rotation;
    }

    void MakeKienamatic()
    {
        player.GetComponent<Rigidbody>().isKinematic = true;
    }

    //Control Functions
    private void OffAllControls()
    {
        // Hides the pause, map and volume buttons, the player controls and the objective text
        // through the static ControlsManager.Instance rather than the controlsManager field.
        ControlsManager.Instance.HidePause();
        ControlsManager.Instance.HideMapButton();
        ControlsManager.Instance.HideVolumeButtons();
        ControlsManager.Instance.HidePlayerControls();
        ControlsManager.Instance.HideCurrentObjective();
    }
    /// <summary>
    /// The objective panel is hidden before GameConstants.objectiveTextNo changes and shown again
    /// afterwards, so the new index is in place when it reappears; UpdateCurrentObjective follows
    /// the same order.
    /// </summary>
    private void ShowCurrentObjective(int objectiveIndex)
    {
        ControlsManager.Instance.HideCurrentObjective();
        GameConstants.objectiveTextNo = objectiveIndex;
        ControlsManager.Instance.UnHideCurrentObjective();
    }
    private void SavePrefsData()
    {
        
    }
    //Level Handler Functions
    void BasketBall() {
        // Basketball runs steps 0 to 7. Steps 0, 4 and 6 advance themselves through Invoke, steps
        // 1, 2, 3 and 5 wait for another call to advance the counter, and step 7 ends the level.
        switch (objectiveCounter) {
            case 0:
                // The fade-out and the move to step 1 are both scheduled two seconds after the
                // fade-in starts, so the start dialogue appears as the fade-out begins.
                FadeIn();
                Invoke("FadeOut", 2f);
                player.transform.position = levelObject.transform.GetChild(0).position;
                player.transform.rotation = levelObject.transform.GetChild(0).rotation;
                Invoke("ObjectiveUpdater", 2f);
                break;
            case 1:
                GameConstants.levelObjectiveTextNo = 0; // Press start to start
                ControlsManager.Instance.UnHideObjectiveDialogue();
                break;
            case 2:
                // The countdown clock and level child 1 appear together, and the general camera is
                // switched off.
                timerClock.SetActive(true);
                ControlsManager.Instance.HideObjectiveDialogue();
                levelObject.transform.GetChild(1).gameObject.SetActive(true); // referee
                playerCam.SetActive(false);
                break;
            case 3:
                ControlsManager.Instance.UnHideTutorialPanel(0);// tutorial panel
                break;
            case 4:
                ControlsManager.Instance.UnHideCountingText(); // Counter
                Invoke("ObjectiveUpdater", 4f);//moving to next objective after some seconds
                break;
            case 5:
                timerClock.GetComponent<QuizTimer>().SetQuizTimer(100f);
                ControlsManager.Instance.UnHideControlPanel(0);// Player Control Panel
                // Level child 2 is switched on only after the timer and the control panel have
                // been set up.
                levelObject.transform.GetChild(2).gameObject.SetActive(true);// Bool Object
                break;
            case 6:
                playerCam.SetActive(false);
                // GameConstants.levelCompleted is raised one step, four seconds, ahead of the call
                // to ObjectivesCompleted.
                GameConstants.levelCompleted = true;
                Invoke("ObjectiveUpdater", 4f);//moving to next objective after some seconds
                break;
            case 7:
                ObjectivesCompleted();
                timerClock.SetActive(false);
                break;
            default:

                break;
        }
    }
    
    /// <summary>
    /// Archery runs steps 0 to 5. Step 0 hides the player and general camera and resets the
    /// finishing position; steps 0, 2 and 4 advance themselves, steps 1 and 3 wait for another
    /// call, and step 5 ends the level.
    /// </summary>
    void Archery() {
        switch (objectiveCounter) {
            case 0:
                FadeIn();
                Invoke("FadeOut", 2f);
                player.SetActive(false);
                playerCam.SetActive(false);
                Invoke("ObjectiveUpdater", 2f);
                GameConstants.position = 0;
                break;

            case 1:
                GameConstants.levelObjectiveTextNo = 1; // Press start to start
                ControlsManager.Instance.UnHideObjectiveDialogue();
                break;
            case 2:
                timerClock.SetActive(true);
                ControlsManager.Instance.HideObjectiveDialogue();
                levelObject.transform.GetChild(1).gameObject.SetActive(true);// Referee
                ControlsManager.Instance.UnHideCountingText(); // Counter
                Invoke("ObjectiveUpdater", 4f);//moving to next objective after some seconds
                break;
            case 3:
                ControlsManager.Instance.UnHideControlPanel(2);// Player Control Panel
                // Shooting is enabled on the first ArcherController found on this object or its
                // children, so one must be present there for this step.
                GetComponentInChildren<ArcherController>().EnableShooting();
                timerClock.GetComponent<QuizTimer>().SetQuizTimer(100f); 
                break;
            case 4:
                GameConstants.levelCompleted = true;
                Invoke("ObjectiveUpdater", 4f); //moving to next objective after some seconds
                break;
            case 5:
                // Finishing position 0, 1 and 2 map to gold, silver and bronze; any other position
                // leaves achievementStatus at whatever value it already held. The other race
                // handlers use the same mapping.
                if (GameConstants.position == 0)
                {
                    GameConstants.achievementStatus = AchievementStatus.Gold;
                }
                else if (GameConstants.position == 1)
                {
                    GameConstants.achievementStatus = AchievementStatus.Silver;
                }
                else if (GameConstants.position == 2)
                {
                    GameConstants.achievementStatus = AchievementStatus.Bronze;
                }
                ObjectivesCompleted();
                timerClock.SetActive(false);
                break;
            default:

                break;
        }
    }
    /// <summary>
    /// Sack race runs steps 0 to 6. Steps 0, 3 and 5 advance themselves; step 1 waits on the start
    /// dialogue, step 2 on a tutorial panel and step 4 on the end of the race, and step 6 records
    /// the medal and ends the level.
    /// </summary>
    void SackRace() {
        switch (objectiveCounter) {
            case 0:
                FadeIn();
                Invoke("FadeOut", 2f);
                player.transform.position = levelObject.transform.GetChild(0).position;
                player.transform.rotation = levelObject.transform.GetChild(0).rotation;
                Invoke("ObjectiveUpdater", 2f);
                player.SetActive(false);
                playerCam.SetActive(false);
                GameConstants.position = 0;
                break;
            case 1:
                GameConstants.levelObjectiveTextNo = 2; // Press start to start
                ControlsManager.Instance.UnHideObjectiveDialogue();
                break;
            case 2:
                ControlsManager.Instance.HideObjectiveDialogue();
                ControlsManager.Instance.UnHideTutorialPanel(1);// tutorial panel
                break;
            case 3:
                timerClock.SetActive(true);
                levelObject.transform.GetChild(1).gameObject.SetActive(true); // referee
                ControlsManager.Instance.UnHideCountingText(); // Counter
                Invoke("ObjectiveUpdater", 4f);//moving to next objective after some seconds
                break;
            case 4:
                // Both race flags are raised before StartRace is broadcast, so receivers see the
                // race as started. BroadcastMessage reaches this object and all of its children,
                // and DontRequireReceiver stops Unity from logging an error when none of them
                // handles the message.
                GameConstants.raceStarted = true;
                GameConstants.raceStartedAI = true;
                transform.BroadcastMessage("StartRace", SendMessageOptions.DontRequireReceiver);
                // The sack race timer is set with 70, where the other sports use 100.
                timerClock.GetComponent<QuizTimer>().SetQuizTimer(70f);
                ControlsManager.Instance.UnHideControlPanel(1);// Player Control Panel
                ControlsManager.Instance.HideCurrentObjective();
                // Objective text 29 is shown for the duration of the race and hidden again in step
                // 5.
                GameConstants.objectiveTextNo = 29;
                ControlsManager.Instance.UnHideCurrentObjective();
                break;
            case 5:
                ControlsManager.Instance.HideCurrentObjective();
                // Only raceStarted is cleared here; raceStartedAI stays true until Start resets it
                // for the next round.
                GameConstants.raceStarted = false;
                transform.BroadcastMessage("EndRace", SendMessageOptions.DontRequireReceiver);
                GameConstants.levelCompleted = true;
                Invoke("ObjectiveUpdater", 3f); //moving to next objective after some seconds
                break;
            case 6:
                if (GameConstants.position == 0)
                {
                    GameConstants.achievementStatus = AchievementStatus.Gold;
                }
                else if (GameConstants.position == 1)
                {
                    GameConstants.achievementStatus = AchievementStatus.Silver;
                }
                else if (GameConstants.position == 2)
                {
                    GameConstants.achievementStatus = AchievementStatus.Bronze;
                }
                // The design event name joins level, difficulty and medal, and GameAnalytics
                // treats the colons in it as separators between event id parts; the selected level
                // is also sent as the event's numeric value.
                GameAnalytics.NewDesignEvent("Progression_Normal:Level_" + GameConstants.selectedLevel + " : " + "Difficulty : " + GameConstants.currentDifficulty + " : Medal _ " + GameConstants.achievementStatus, GameConstants.selectedLevel);
            
                ObjectivesCompleted();
                timerClock.SetActive(false);
                break;
            default:

                break;
        }
    }
    /// <summary>
    /// Hurdle race runs steps 0 to 5. Steps 0, 2 and 4 advance themselves, steps 1 and 3 wait for
    /// another call, and step 5 records the medal, ends the level and sends the analytics event.
    /// </summary>
    void HurdleRace() {
        switch (objectiveCounter) {
            case 0:
                FadeIn();
                Invoke("FadeOut", 2f);
                player.transform.position = levelObject.transform.GetChild(0).position;
                player.transform.rotation = levelObject.transform.GetChild(0).rotation;
                Invoke("ObjectiveUpdater", 2f);
                GameConstants.position = 0;

                break;
            case 1:
                GameConstants.levelObjectiveTextNo = 3; // Press start to start
                ControlsManager.Instance.UnHideObjectiveDialogue();
                break;
            case 2:
                timerClock.SetActive(true);
                ControlsManager.Instance.HideObjectiveDialogue();
                levelObject.transform.GetChild(1).gameObject.SetActive(true);// Referee
                ControlsManager.Instance.UnHideCountingText(); // Counter
                // The general camera gets a fixed rotation of 23 degrees about x and 180 degrees
                // about y as the countdown starts.
                playerCam.transform.rotation = Quaternion.Euler(23f, 180f, 0f);
                Invoke("ObjectiveUpdater", 4f);//moving to next objective after some seconds
                break;
            case 3:
                timerClock.GetComponent<QuizTimer>().SetQuizTimer(100f); 
                ControlsManager.Instance.UnHidePlayerControls();// Player Control Panel
                ControlsManager.Instance.HideCurrentObjective();
                GameConstants.objectiveTextNo = 29;
                ControlsManager.Instance.UnHideCurrentObjective();
                break;
            case 4:
                ControlsManager.Instance.HideCurrentObjective();
                // Controls are hidden as soon as the race ends, three seconds before the medal
                // step.
                ControlsManager.Instance.HidePlayerControls();
                GameConstants.levelCompleted = true;
                Invoke("ObjectiveUpdater", 3f);//moving to next objective after some seconds

                break;
            case 5:
                if (GameConstants.position == 0)
                {
                    GameConstants.achievementStatus = AchievementStatus.Gold;
                }
                else if (GameConstants.position == 1)
                {
                    GameConstants.achievementStatus = AchievementStatus.Silver;
                }
                else if (GameConstants.position == 2)
                {
                    GameConstants.achievementStatus = AchievementStatus.Bronze;
                }
                ObjectivesCompleted();
                timerClock.SetActive(false);
                GameAnalytics.NewDesignEvent("Progression_Normal:Level_" + GameConstants.selectedLevel + " : " + "Difficulty _ " + GameConstants.currentDifficulty + " : Medal _ " + GameConstants.achievementStatus, GameConstants.selectedLevel);
                break;
            default:

                break;
        }
    }
    /// <summary>
    /// Rope climbing runs steps 0 to 7. Unlike the other sports, step 0 schedules no advance, so it
    /// waits for another call, as steps 1 and 3 do; steps 2, 4, 5 and 6 advance themselves, and
    /// step 7 ends the level.
    /// </summary>
    void RopeClimbing() {
        switch (objectiveCounter) {
            case 0:
                FadeIn();
                Invoke("FadeOut", 2f);
                player.transform.position = levelObject.transform.GetChild(0).position;
                player.transform.rotation = levelObject.transform.GetChild(0).rotation;
                // The Climbing component is enabled here, but the climb itself only starts in step
                // 2, on rope number 0.
                player.GetComponent<Climbing>().enabled = true;
                GameConstants.position = 0;
                levelObject.transform.GetChild(2).gameObject.SetActive(true);
                playerCam.SetActive(false);
                break;
            case 1:
                GameConstants.levelObjectiveTextNo = 4; // Press start to start
                ControlsManager.Instance.UnHideObjectiveDialogue();
                break;
            case 2:
                timerClock.SetActive(true);
                player.GetComponent<Climbing>().Kinematic = false;
                player.GetComponent<Climbing>().ClimbRope = true;
                player.GetComponent<Climbing>().ClimbRopeNo = 0;
                ControlsManager.Instance.HideObjectiveDialogue();
                levelObject.transform.GetChild(1).gameObject.SetActive(true);// Referee
                ControlsManager.Instance.UnHideCountingText(); // Counter
                Invoke("ObjectiveUpdater", 4f);//moving to next objective after some seconds
                break;
            case 3:
                timerClock.GetComponent<QuizTimer>().SetQuizTimer(100f);
                ControlsManager.Instance.HidePlayerControls();
                ControlsManager.Instance.UnHideActionButton();
                break;
            case 4:
                // Step 4 gives the view back to the general camera and switches off level child 2,
                // which step 0 switched on.
                playerCam.SetActive(true);
                levelObject.transform.GetChild(2).gameObject.SetActive(false);
                ControlsManager.Instance.HideActionButton();
                Invoke("ObjectiveUpdater", 1f);//moving to next objective after some seconds
                break;
            case 5:
                ControlsManager.Instance.HideCurrentObjective();
                // Objective text 31 stays up for four seconds before step 6 raises the completion
                // flag.
                GameConstants.objectiveTextNo = 31;
                ControlsManager.Instance.UnHideCurrentObjective();
                ControlsManager.Instance.UnHidePlayerControls();
                Invoke("ObjectiveUpdater", 4f);
                break;
            case 6:
                GameConstants.levelCompleted = true;
                Invoke("ObjectiveUpdater", 4f);//moving to next objective after some seconds
                break;
            case 7:
                if (GameConstants.position == 0)
                {
                    GameConstants.achievementStatus = AchievementStatus.Gold;
                }
                else if (GameConstants.position == 1)
                {
                    GameConstants.achievementStatus = AchievementStatus.Silver;
                }
                else if (GameConstants.position == 2)
                {
                    GameConstants.achievementStatus = AchievementStatus.Bronze;
                }
                ObjectivesCompleted();
                timerClock.SetActive(false);
                GameAnalytics.NewDesignEvent("Progression_Normal:Level_" + GameConstants.selectedLevel + " : " + "Difficulty : " + GameConstants.currentDifficulty + " : Medal _ "+GameConstants.achievementStatus, GameConstants.selectedLevel);
                break;
            default:

                break;
        }
    }
    
    /// <summary>
    /// Level1 runs steps 0 to 9. Steps 0, 2, 6 and 8 advance themselves and the rest wait for
    /// another call, with step 9 completing the level.
    /// </summary>
    void Level1()
    {
        switch (objectiveCounter)
        {
            case 0:
                FadeIn();
                Invoke("FadeOut", 2f);
                player.transform.position = levelObject.transform.GetChild(0).position;
                player.transform.rotation = levelObject.transform.GetChild(0).rotation;
                ControlsManager.Instance.HideMapButton();
                Invoke("ObjectiveUpdater", 2f);
                break;
            case 1:
                GameConstants.levelObjectiveTextNo = 0; // Play and Counting text intro
                ControlsManager.Instance.UnHideObjectiveDialogue();
                break;
            case 2:
                ControlsManager.Instance.HideObjectiveDialogue();
                ShowCurrentObjective(0);
                ControlsManager.Instance.UnHidePlayerControls();
                Invoke("ObjectiveUpdater", 2f);
                break;
            case 3:
                // The key is created with 0 when it is missing, and the camera instruction panel
                // shows only while the stored value is 0.
                if (!PlayerPrefs.HasKey("InstrctionsShowed"))
                {
                    PlayerPrefs.SetInt("InstrctionsShowed", 0);
                }
                if (PlayerPrefs.GetInt("InstrctionsShowed") == 0)
                {
                    ControlsManager.Instance.UnHideCameraInstructionPanel();
                }
                break;
            case 4:
                ControlsManager.Instance.HidePlayerControls();
                ControlsManager.Instance.UnHideMapButton();
                // ShowCurrentObjective hides the old text before setting the new index, so each of
                // these steps swaps the objective text in one call.
                ShowCurrentObjective(38);
                break;
            case 5:
                levelObject.transform.GetChild(2).gameObject.SetActive(true);
                ControlsManager.Instance.UnHidePlayerControls();
                ShowCurrentObjective(1);
                break;
            case 6:
                ControlsManager.Instance.HideCurrentObjective();
                ControlsManager.Instance.HidePlayerControls();
                ShowCurrentObjective(2);
                Invoke("ObjectiveUpdater", 8f);
                break;
            case 7:
                ControlsManager.Instance.UnHidePlayerControls();
                ShowCurrentObjective(3);
                levelObject.transform.GetChild(3).gameObject.SetActive(true);
                break;
            case 8:
                
                // All controls are hidden two seconds before the completion step.
                OffAllControls(); 
                Invoke("ObjectiveUpdater", 2f);
                break;
            case 9:
                ObjectivesCompleted();
                break;
            default:

                break;
        }
    }

    /// <summary>
    /// Level2 runs steps 0 to 9. Steps 0, 3, 5, 6 and 8 advance themselves and steps 1, 2, 4 and 7
    /// wait for another call, with step 9 completing the level.
    /// </summary>
    void Level2()
    {
        switch (objectiveCounter)
        {
            case 0:
                FadeIn();
                Invoke("FadeOut", 2f);
                player.transform.position = levelObject.transform.GetChild(0).position;
                player.transform.rotation = levelObject.transform.GetChild(0).rotation;
                Invoke("ObjectiveUpdater", 2f);

                break;
            case 1:
                GameConstants.levelObjectiveTextNo = 8;
                ControlsManager.Instance.UnHideObjectiveDialogue();
                break;
            case 2:
                ControlsManager.Instance.UnHidePlayerControls();
                ControlsManager.Instance.HideObjectiveDialogue();
                GameConstants.objectiveTextNo = 35;
                ControlsManager.Instance.UnHideCurrentObjective();
                player.GetComponent<Climbing>().enabled = true;
                // The Climbing component is enabled with makeKinematic set to true for this level.
                player.GetComponent<Climbing>().makeKinematic = true;
                break;
            case 3:
                ControlsManager.Instance.HidePlayerControls();
                Invoke("ObjectiveUpdater", 3f);
                break;
            case 4:
                ControlsManager.Instance.UnHideActionButton();
                ControlsManager.Instance.HideCurrentObjective();
                GameConstants.objectiveTextNo = 36;
                ControlsManager.Instance.UnHideCurrentObjective();
                break;
            case 5:
                player.GetComponent<Hang>().enabled = true;
                player.GetComponent<Hang>().makeKinematic = true;
                FadeIn();
                // The fade-out runs 4.5 seconds after the fade-in, while the next step comes after
                // 3 seconds, so steps 6 and 7 begin while the screen is still faded.
                Invoke("FadeOut", 4.5f);
                Invoke("ObjectiveUpdater", 3f);
                ControlsManager.Instance.HideActionButton();
                ControlsManager.Instance.HideCurrentObjective();
                break;
            case 6:
                // A zero-delay Invoke moves on to step 7 without re-entering
                // CheckForUpdatedObjective inside this call.
                Invoke("ObjectiveUpdater", 0f);
                break;
            case 7:
                playerCam.SetActive(false);
                // The view moves from the general camera to the camera that the Hang component
                // activates.
                player.GetComponent<Hang>().ActiveHangCamera();
                ControlsManager.Instance.UnHideActionButton();
                ControlsManager.Instance.HideCurrentObjective();
                GameConstants.objectiveTextNo = 37;
                ControlsManager.Instance.UnHideCurrentObjective();
                break;
            case 8:
                ControlsManager.Instance.HideMapButton();
                ControlsManager.Instance.HideCurrentObjective();
                ControlsManager.Instance.HidePlayerControls();
                ControlsManager.Instance.HideActionButton();
                Invoke("ObjectiveUpdater", 2f);
                break;
            case 9:
                ControlsManager.Instance.HideCurrentObjective();
                ObjectivesCompleted();
                break;
            default:
                
                break;
        }
    }

    /// <summary>
    /// Level3 runs steps 0 to 4 around swimming. Steps 0 and 3 advance themselves and steps 1 and 2
    /// wait for another call, with step 4 completing the level.
    /// </summary>
    void Level3()
    {
        switch (objectiveCounter)
        {
            case 0:
                FadeIn();
                Invoke("FadeOut", 2f);
                player.transform.position = levelObject.transform.GetChild(0).position;
                player.transform.rotation = levelObject.transform.GetChild(0).rotation;
                Invoke("ObjectiveUpdater", 2f);
                break;
            case 1:
                GameConstants.levelObjectiveTextNo = 9;
                ControlsManager.Instance.UnHideObjectiveDialogue();
                // The PlayerPT component is enabled and switched to swimming, and its camera
                // replaces the general camera before aligning starts.
                player.GetComponent<PlayerPT>().enabled = true;
                player.GetComponent<PlayerPT>().Swimming = true;
                player.GetComponent<PlayerPT>().ActiveSwimmingCamera();
                playerCam.SetActive(false);
                player.GetComponent<PlayerPT>().EnableAligning();
                break;
            case 2:
                ControlsManager.Instance.UnHideSwimmingControls();
                ControlsManager.Instance.HideCurrentObjective();
                GameConstants.objectiveTextNo = 34;
                ControlsManager.Instance.UnHideCurrentObjective();
                break;
            case 3:
                // The cheering sound started here is stopped in step 4, just before completion.
                SoundManager.instance.PlayCheeringSound();
                ControlsManager.Instance.HideSwimmingControls();
                ControlsManager.Instance.HideCurrentObjective();
                ControlsManager.Instance.HideActionButton();
                Invoke("ObjectiveUpdater", 1f);
                break;
            case 4:
                SoundManager.instance.StopCheeringSound();
                ObjectivesCompleted();
                break;
            default:

                break;
        }
    }
    
    /// <summary>
    /// Level4 runs steps 0 to 8. Steps 0, 3, 5 and 7 advance themselves, steps 1, 2, 4 and 6 wait
    /// for another call, and step 8 stops the cheering and completes the level.
    /// </summary>
    void Level4()
    {
        switch (objectiveCounter)
        {
            case 0:
                FadeIn();
                Invoke("FadeOut", 2f);
                player.transform.position = levelObject.transform.GetChild(0).position;
                player.transform.rotation = levelObject.transform.GetChild(0).rotation;
                Invoke("ObjectiveUpdater", 2f);
                break;
            case 1:
                GameConstants.levelObjectiveTextNo = 4;
                ControlsManager.Instance.UnHideObjectiveDialogue();
                break;
            case 2:
                ControlsManager.Instance.UnHidePlayerControls();
                ControlsManager.Instance.HideObjectiveDialogue();
                GameConstants.objectiveTextNo = 18;
                ControlsManager.Instance.UnHideCurrentObjective();
                player.GetComponent<Climbing>().enabled = true;
                player.GetComponent<Climbing>().makeKinematic = false;
                break;
            case 3:
                ControlsManager.Instance.HidePlayerControls();
                ControlsManager.Instance.HideCurrentObjective();
                GameConstants.objectiveTextNo = 19;
                ControlsManager.Instance.UnHideCurrentObjective();
                Invoke("ObjectiveUpdater", 3f);
                break;
            case 4:
                ControlsManager.Instance.UnHideActionButton();
                levelObject.transform.GetChild(2).gameObject.SetActive(true);
                break;
            case 5:
                Invoke("ObjectiveUpdater", 3f);
                ControlsManager.Instance.HideActionButton();
                SoundManager.instance.PlayCheeringSound();
                break;
            case 6:
                // Level children 3 and 4 are switched on together, and climbing is enabled again
                // with makeKinematic false.
                levelObject.transform.GetChild(3).gameObject.SetActive(true);
                levelObject.transform.GetChild(4).gameObject.SetActive(true);
                player.GetComponent<Climbing>().enabled = true;
                player.GetComponent<Climbing>().makeKinematic = false;
                ControlsManager.Instance.UnHidePlayerControls();
                ControlsManager.Instance.HideCurrentObjective();
                GameConstants.objectiveTextNo = 20;
                ControlsManager.Instance.UnHideCurrentObjective();
                break;
            case 7:
                ControlsManager.Instance.HideMapButton();
                ControlsManager.Instance.HideCurrentObjective();
                ControlsManager.Instance.HidePlayerControls();
                Invoke("ObjectiveUpdater", 2f);
                break;
            case 8:
                SoundManager.instance.StopCheeringSound();
                ControlsManager.Instance.HideCurrentObjective();
                ObjectivesCompleted();
                break;
            default:

                break;
        }
    }

    /// <summary>
    /// Level5 runs steps 0 to 9. Steps 0, 2, 4, 6 and 8 advance themselves, steps 1, 3, 5 and 7
    /// wait for another call, and step 9 stops the cheering and completes the level.
    /// </summary>
    void Level5()
    {
        switch (objectiveCounter)
        {
            case 0:
                FadeIn();
                Invoke("FadeOut", 2f);
                player.transform.position = levelObject.transform.GetChild(0).position;
                player.transform.rotation = levelObject.transform.GetChild(0).rotation;
                Invoke("ObjectiveUpdater", 2f);
                break;
            case 1:
                GameConstants.levelObjectiveTextNo = 6;
                ControlsManager.Instance.UnHideObjectiveDialogue();
                break;
            case 2:
                ControlsManager.Instance.UnHidePlayerControls();
                ControlsManager.Instance.HideObjectiveDialogue();
                GameConstants.objectiveTextNo = 26;
                ControlsManager.Instance.UnHideCurrentObjective();
                player.GetComponent<Climbing>().enabled = true;
                Invoke("ObjectiveUpdater", 1f);
                break;
            case 3:
                // The rope climb starts one second after the Climbing component is enabled in step
                // 2, on rope number 0.
                player.GetComponent<Climbing>().Kinematic = false;
                player.GetComponent<Climbing>().ClimbRope = true;
                player.GetComponent<Climbing>().ClimbRopeNo = 0;
                break;
            case 4:
                ControlsManager.Instance.HidePlayerControls();
                ControlsManager.Instance.HideCurrentObjective();
                GameConstants.objectiveTextNo = 27;
                ControlsManager.Instance.UnHideCurrentObjective();
                Invoke("ObjectiveUpdater", 3f);
                break;
            case 5:
                ControlsManager.Instance.UnHideActionButton();
                levelObject.transform.GetChild(2).gameObject.SetActive(true);
                break;
            case 6:
                ControlsManager.Instance.HideCurrentObjective();
                GameConstants.objectiveTextNo = 28;
                ControlsManager.Instance.UnHideCurrentObjective();
                Invoke("ObjectiveUpdater", 3f);
                ControlsManager.Instance.HideActionButton();
                SoundManager.instance.PlayCheeringSound();
                break;
            case 7:
                levelObject.transform.GetChild(3).gameObject.SetActive(true);
                levelObject.transform.GetChild(4).gameObject.SetActive(true);
                ControlsManager.Instance.UnHidePlayerControls();
                break;
            case 8:
                ControlsManager.Instance.HideMapButton();
                ControlsManager.Instance.HideCurrentObjective();
                ControlsManager.Instance.HidePlayerControls();
                Invoke("ObjectiveUpdater", 2f);
                break;
            case 9:
                SoundManager.instance.StopCheeringSound();
                ControlsManager.Instance.HideCurrentObjective();
                ObjectivesCompleted();
                break;
            default:

                break;
        }
    }

    /// <summary>
    /// Level6 runs steps 0 to 18. Its work is grouped under level child 5, whose children 0, 1 and
    /// 2 are switched on in steps 4 and 10 and child 3 in step 17, and step 18 completes the level.
    /// </summary>
    void Level6()
    {
        switch (objectiveCounter)
        {
            case 0:
                FadeIn();
                Invoke("FadeOut", 2f);
                player.transform.position = levelObject.transform.GetChild(0).position;
                player.transform.rotation = levelObject.transform.GetChild(0).rotation;
                Invoke("ObjectiveUpdater", 2f);
                break;
            case 1:
                GameConstants.levelObjectiveTextNo = 3;
                ControlsManager.Instance.UnHideObjectiveDialogue();
                break;
            case 2:
                ControlsManager.Instance.UnHidePlayerControls();
                ControlsManager.Instance.HideObjectiveDialogue();
                GameConstants.objectiveTextNo = 9;
                ControlsManager.Instance.UnHideCurrentObjective();
                break;
            case 3:
                ControlsManager.Instance.HidePlayerControls();
                ControlsManager.Instance.HideCurrentObjective();
                GameConstants.objectiveTextNo = 10;
                ControlsManager.Instance.UnHideCurrentObjective();
                Invoke("ObjectiveUpdater", 5f);
                break;
            case 4:
                ControlsManager.Instance.HideCurrentObjective();
                GameConstants.objectiveTextNo = 11;
                ControlsManager.Instance.UnHideCurrentObjective();
                ControlsManager.Instance.UnHidePlayerControls();
                levelObject.transform.GetChild(5).GetChild(0).gameObject.SetActive(true);
                // PickObject is enabled here and given a pick count one second later in the next
                // step; steps 7 and 8 and steps 11 and 12 repeat this with a count of 1 after this
                // first count of 5.
                player.GetComponent<PickObject>().enabled = true;
                // The Rigidbody is made non-kinematic here, so the player is under physics for the
                // picking part of this level.
                player.GetComponent<Rigidbody>().isKinematic = false;
                Invoke("ObjectiveUpdater", 1f);
                break;
            case 5:
                player.GetComponent<PickObject>().PickableObjectsAmount = 5;
                break;
            case 6:
                levelObject.transform.GetChild(2).gameObject.SetActive(true);
                ControlsManager.Instance.HideCurrentObjective();
                GameConstants.objectiveTextNo = 12;
                ControlsManager.Instance.UnHideCurrentObjective();
                Invoke("ObjectiveUpdater", 2.5f);
                break;
            case 7:
                player.GetComponent<PickObject>().enabled = true;
                Invoke("ObjectiveUpdater", 1f);
                break;
            case 8:
                player.GetComponent<PickObject>().PickableObjectsAmount = 1;
                break;
            case 9:
                ControlsManager.Instance.HideCurrentObjective();
                GameConstants.objectiveTextNo = 13;
                ControlsManager.Instance.UnHideCurrentObjective();
                break;
            case 10:
                levelObject.transform.GetChild(5).GetChild(1).gameObject.SetActive(true);
                levelObject.transform.GetChild(5).GetChild(2).gameObject.SetActive(true);
                ControlsManager.Instance.HideCurrentObjective();
                GameConstants.objectiveTextNo = 14;
                ControlsManager.Instance.UnHideCurrentObjective();
                Invoke("ObjectiveUpdater", 2.5f);
                break;
            case 11:
                player.GetComponent<PickObject>().enabled = true;
                Invoke("ObjectiveUpdater", 1f);
                break;
            case 12:
                player.GetComponent<PickObject>().PickableObjectsAmount = 1;
                break;
            case 13:
                ControlsManager.Instance.HideCurrentObjective();
                GameConstants.objectiveTextNo = 15;
                ControlsManager.Instance.UnHideCurrentObjective();
                break;
            case 14:
                
                ControlsManager.Instance.HideCurrentObjective();
                GameConstants.objectiveTextNo = 16;
                ControlsManager.Instance.UnHideCurrentObjective();
                levelObject.transform.GetChild(4).gameObject.SetActive(true);
                player.GetComponent<Climbing>().enabled = true;
                Invoke("ObjectiveUpdater", 1f);
                break;
            case 15:
                player.GetComponent<Climbing>().enabled = true;
                player.GetComponent<Climbing>().makeKinematic = false;
                // This second step of the climb turns on CollideStones after climbing was enabled
                // one second earlier in step 14.
                player.GetComponent<Climbing>().CollideStones = true;
                break;
            case 16:
                ControlsManager.Instance.HideCurrentObjective();
                GameConstants.objectiveTextNo = 17;
                ControlsManager.Instance.UnHideCurrentObjective();
                ControlsManager.Instance.HidePlayerControls();
                ControlsManager.Instance.UnHideActionButton();
                // The progress bar and action button come up together with objective text 17, and
                // step 17 hides both.
                ControlsManager.Instance.UnHideProgressBar();
                break;
            case 17:
                ControlsManager.Instance.HideProgressBar();
                ControlsManager.Instance.HideActionButton();
                ControlsManager.Instance.HideMapButton();
                ControlsManager.Instance.HideCurrentObjective();
                ControlsManager.Instance.HidePlayerControls();
                levelObject.transform.GetChild(5).GetChild(3).gameObject.SetActive(true);
                Invoke("ObjectiveUpdater", 3f);
                break;
            case 18:
                ControlsManager.Instance.HideCurrentObjective();
                ObjectivesCompleted();
                break;
            default:

                break;
        }
    }

    /// <summary>
    /// Level7 runs steps 0 to 11 with two progress-bar tasks, steps 4 and 9. Steps 0, 3, 5, 6, 8
    /// and 10 advance themselves, the rest wait for another call, and step 11 completes the level.
    /// </summary>
    void Level7()
    {
        switch (objectiveCounter)
        {
            case 0:
                FadeIn();
                Invoke("FadeOut", 2f);
                player.transform.position = levelObject.transform.GetChild(0).position;
                player.transform.rotation = levelObject.transform.GetChild(0).rotation;
                Invoke("ObjectiveUpdater", 2f);
                break;
            case 1:
                GameConstants.levelObjectiveTextNo = 2;
                ControlsManager.Instance.UnHideObjectiveDialogue();
                break;
            case 2:
                ControlsManager.Instance.UnHidePlayerControls();
                ControlsManager.Instance.HideCurrentObjective();
                GameConstants.objectiveTextNo = 5;
                ControlsManager.Instance.UnHideCurrentObjective();
                // The heal spray on the PlayerController is activated before climbing is enabled
                // for the first task.
                player.GetComponent<PlayerController>().ActiveHealSpray();
                player.GetComponent<Climbing>().enabled = true;
                player.GetComponent<Climbing>().makeKinematic = false;
                break;
            case 3:
                Invoke("ObjectiveUpdater", 1f);
                break;
            case 4:
                ControlsManager.Instance.UnHideActionButton();
                ControlsManager.Instance.UnHideProgressBar();
                ControlsManager.Instance.HidePlayerControls();
                ControlsManager.Instance.HideCurrentObjective();
                GameConstants.objectiveTextNo = 6;
                ControlsManager.Instance.UnHideCurrentObjective();
                ControlsManager.Instance.UnHideActionButton();
                break;
            case 5:
                ControlsManager.Instance.HideProgressBar();
                // ExitTriggerAction is sent to the components on the player object only, and
                // DontRequireReceiver means no error is logged when none handles it.
                player.transform.SendMessage("ExitTriggerAction", SendMessageOptions.DontRequireReceiver);
                Invoke("ObjectiveUpdater", 2f);
                break;
            case 6:
                FadeIn();
                Invoke("FadeOut", 2f);
                Invoke("ObjectiveUpdater", 2f);
                break;
            case 7:
                ControlsManager.Instance.UnHidePlayerControls();
                // Children 1 and 3 of level child 1 are switched off and child 2 switched on, and
                // children 0 and 4 of level child 2 are enabled for the second task.
                levelObject.transform.GetChild(1).GetChild(1).gameObject.SetActive(false);
                levelObject.transform.GetChild(1).GetChild(3).gameObject.SetActive(false);
                levelObject.transform.GetChild(1).GetChild(2).gameObject.SetActive(true);
                levelObject.transform.GetChild(2).GetChild(0).gameObject.SetActive(true);
                levelObject.transform.GetChild(2).GetChild(4).gameObject.SetActive(true);
                ControlsManager.Instance.HideCurrentObjective();
                GameConstants.objectiveTextNo = 7;
                ControlsManager.Instance.UnHideCurrentObjective();
                player.GetComponent<Climbing>().enabled = true;
                player.GetComponent<Climbing>().makeKinematic = false;
                break;
            case 8:
                Invoke("ObjectiveUpdater", 1f);
                break;
            case 9:
                ControlsManager.Instance.UnHideActionButton();
                ControlsManager.Instance.UnHideProgressBar();
                ControlsManager.Instance.HidePlayerControls();
                ControlsManager.Instance.HideCurrentObjective();
                GameConstants.objectiveTextNo = 8;
                ControlsManager.Instance.UnHideCurrentObjective();
                ControlsManager.Instance.UnHideActionButton();
                break;
            case 10:
                ControlsManager.Instance.HideProgressBar();
                player.transform.SendMessage("ExitTriggerAction", SendMessageOptions.DontRequireReceiver);
                ControlsManager.Instance.UnHidePlayerControls();
                ControlsManager.Instance.HideCurrentObjective();
                ControlsManager.Instance.HideActionButton();
                levelObject.transform.GetChild(2).GetChild(1).gameObject.SetActive(false);
                Invoke("ObjectiveUpdater", 3f);
                break;
            case 11:
                ObjectivesCompleted();
                break;
            default:

                break;
        }
    }
    
    /// <summary>
    /// Level8 runs steps 0 to 13 around training exercises. Step 1 hands the view to the PlayerPT
    /// component, steps 2 to 11 run five instruction rounds, step 12 hides all controls and step 13
    /// completes the level.
    /// </summary>
    void Level8()
    {
        switch (objectiveCounter)
        {
            case 0:
                FadeIn();
                Invoke("FadeOut", 2f);
                player.transform.position = levelObject.transform.GetChild(0).position;
                player.transform.rotation = levelObject.transform.GetChild(0).rotation;
                Invoke("ObjectiveUpdater", 2f);
                break;
            case 1:
                // ptIndex is set to -1 before the first instruction round.
                GameConstants.ptIndex = -1;
                GameConstants.levelObjectiveTextNo = 1;
                ControlsManager.Instance.UnHideObjectiveDialogue();
                ControlsManager.Instance.HideMapButton();
                player.GetComponent<PlayerPT>().enabled = true;
                playerCam.SetActive(false);
                levelObject.transform.GetChild(2).gameObject.SetActive(true);
                GameConstants.objectiveTextNo = 4;
                ControlsManager.Instance.UnHideCurrentObjective();
                ControlsManager.Instance.HidePlayerControls();
                break;
            case 2:
                ControlsManager.Instance.HideObjectiveDialogue();
                // Steps 2 to 11 alternate: even steps give instructions through the PTInstructor
                // found among this object's children and show the PT controls, then wait for
                // another call; odd steps reset the player's progress bar, hide the controls, give
                // the stop instruction and advance after four seconds.
                GetComponentInChildren<PTInstructor>().GivePtInstructions();
                ControlsManager.Instance.UnHidePTControls();
                break;
            case 3:
                player.GetComponent<PlayerPT>().ResetProgressBar();
                ControlsManager.Instance.HidePTControls();
                GetComponentInChildren<PTInstructor>().GiveStopPtInstructions();
                Invoke("ObjectiveUpdater", 4f);
                break;
            case 4:
                GetComponentInChildren<PTInstructor>().GivePtInstructions();
                ControlsManager.Instance.UnHidePTControls();
                break;
            case 5:
                player.GetComponent<PlayerPT>().ResetProgressBar();
                ControlsManager.Instance.HidePTControls();
                GetComponentInChildren<PTInstructor>().GiveStopPtInstructions();
                Invoke("ObjectiveUpdater", 4f);
                break;
            case 6:
                GetComponentInChildren<PTInstructor>().GivePtInstructions();
                ControlsManager.Instance.UnHidePTControls();
                break;
            case 7:
                player.GetComponent<PlayerPT>().ResetProgressBar();
                ControlsManager.Instance.HidePTControls();
                GetComponentInChildren<PTInstructor>().GiveStopPtInstructions();
                Invoke("ObjectiveUpdater", 4f);
                break;
            case 8:
                GetComponentInChildren<PTInstructor>().GivePtInstructions();
                ControlsManager.Instance.UnHidePTControls();
                break;
            case 9:
                player.GetComponent<PlayerPT>().ResetProgressBar();
                ControlsManager.Instance.HidePTControls();
                GetComponentInChildren<PTInstructor>().GiveStopPtInstructions();
                Invoke("ObjectiveUpdater", 4f);
                break;
            case 10:
                GetComponentInChildren<PTInstructor>().GivePtInstructions();
                ControlsManager.Instance.UnHidePTControls();
                break;
            case 11:
                player.GetComponent<PlayerPT>().ResetProgressBar();
                ControlsManager.Instance.HidePTControls();
                GetComponentInChildren<PTInstructor>().GiveStopPtInstructions();
                Invoke("ObjectiveUpdater", 4f);
                break;
            case 12:
                ControlsManager.Instance.HideProgressBar();
                ControlsManager.Instance.HideActionButton();
                ControlsManager.Instance.HideMapButton();
                ControlsManager.Instance.HideCurrentObjective();
                ControlsManager.Instance.HidePlayerControls();
                Invoke("ObjectiveUpdater", 1.5f);
                break;
            case 13:
                ControlsManager.Instance.HideCurrentObjective();
                ObjectivesCompleted();
                break;
            default:

                break;
        }
    }

    /// <summary>
    /// Level9 runs steps 0 to 18 with two rope climbs. Step 16 has no action and waits for another
    /// call, and step 17 raises levelCompleted four seconds before step 18 completes the level.
    /// </summary>
    void Level9()
    {
        switch (objectiveCounter)
        {
            case 0:
                FadeIn();
                Invoke("FadeOut", 2f);
                player.transform.position = levelObject.transform.GetChild(0).position;
                player.transform.rotation = levelObject.transform.GetChild(0).rotation;
                Invoke("ObjectiveUpdater", 2f);
                break;
            case 1:
                GameConstants.levelObjectiveTextNo = 7;
                ControlsManager.Instance.UnHideObjectiveDialogue();
                break;
            case 2:
                ControlsManager.Instance.HideObjectiveDialogue();
                levelObject.transform.GetChild(1).gameObject.SetActive(true);
                ControlsManager.Instance.UnHideCountingText(); // Counter
                Invoke("ObjectiveUpdater", 4f);//moving to next objective after some seconds
                break;
            case 3:
                ControlsManager.Instance.UnHidePlayerControls();
                ControlsManager.Instance.HideCurrentObjective();
                GameConstants.objectiveTextNo = 29;
                ControlsManager.Instance.UnHideCurrentObjective();
                player.GetComponent<Climbing>().enabled = true;
                Invoke("ObjectiveUpdater", 2f);//moving to next objective after some seconds
                break;
            case 4:
                player.GetComponent<Climbing>().Kinematic = false;
                player.GetComponent<Climbing>().ClimbRope = true;
                // Rope number 1 is set for the first climb; the second climb in step 10 sets only
                // Kinematic and ClimbRope and leaves ClimbRopeNo as it is.
                player.GetComponent<Climbing>().ClimbRopeNo = 1;
                break;
            case 5:
                levelObject.transform.GetChild(2).gameObject.SetActive(true);
                // Level child 2 is switched on as the general camera goes off, and step 7 reverses
                // both; children 3 in steps 11 and 13 follow the same pattern.
                playerCam.SetActive(false);
                ControlsManager.Instance.HidePlayerControls();
                Invoke("ObjectiveUpdater", 1f);//moving to next objective after some seconds
                break;
            case 6:
                ControlsManager.Instance.HideCurrentObjective();
                GameConstants.objectiveTextNo = 30;
                ControlsManager.Instance.UnHideCurrentObjective();
                ControlsManager.Instance.UnHideActionButton();
                break;
            case 7:
                playerCam.SetActive(true);
                levelObject.transform.GetChild(2).gameObject.SetActive(false);
                ControlsManager.Instance.HideActionButton();
                Invoke("ObjectiveUpdater", 1f);//moving to next objective after some seconds
                break;
            case 8:
                ControlsManager.Instance.HideCurrentObjective();
                GameConstants.objectiveTextNo = 31;
                ControlsManager.Instance.UnHideCurrentObjective();
                ControlsManager.Instance.UnHidePlayerControls();
                Invoke("ObjectiveUpdater", 4f);
                break;
            case 9:
                player.GetComponent<Climbing>().enabled = true;
                Invoke("ObjectiveUpdater", 1f);//moving to next objective after some seconds
                break;
            case 10:
                player.GetComponent<Climbing>().Kinematic = false;
                player.GetComponent<Climbing>().ClimbRope = true;
                break;
            case 11:
                levelObject.transform.GetChild(3).gameObject.SetActive(true);
                playerCam.SetActive(false);
                ControlsManager.Instance.HidePlayerControls();
                Invoke("ObjectiveUpdater", 1f);//moving to next objective after some seconds
                break;
            case 12:
                ControlsManager.Instance.HideCurrentObjective();
                GameConstants.objectiveTextNo = 32;
                ControlsManager.Instance.UnHideCurrentObjective();
                ControlsManager.Instance.UnHideActionButton();
                break;
            case 13:
                playerCam.SetActive(true);
                levelObject.transform.GetChild(3).gameObject.SetActive(false);
                ControlsManager.Instance.HideActionButton();
                Invoke("ObjectiveUpdater", 1f);//moving to next objective after some seconds
                break;
            case 14:
                ControlsManager.Instance.HideCurrentObjective();
                GameConstants.objectiveTextNo = 33;
                ControlsManager.Instance.UnHideCurrentObjective();
                ControlsManager.Instance.UnHidePlayerControls();
                Invoke("ObjectiveUpdater", 3f);//moving to next objective after some seconds
                break;
            case 15:
                Invoke("ObjectiveUpdater", 1f);
                break;
            // Step 16 changes nothing and waits for another call to advance the counter.
            case 16:

                break;
            case 17:
                playerCam.SetActive(false);
                levelObject.transform.GetChild(4).gameObject.SetActive(true);
                GameConstants.levelCompleted = true;
                Invoke("ObjectiveUpdater", 4f);//moving to next objective after some seconds
                break;
            case 18:
                ObjectivesCompleted();
                break;
            default:

                break;
        }
    }

    /// <summary>
    /// Level10 runs steps 0 to 23 as three search rounds for a picked object, each one showing the
    /// treasure map. Step 22 hides all controls and step 23 completes the level.
    /// </summary>
    void Level10()
    {
        switch (objectiveCounter)
        {
            case 0:
                FadeIn();
                Invoke("FadeOut", 2f);
                player.transform.position = levelObject.transform.GetChild(0).position;
                player.transform.rotation = levelObject.transform.GetChild(0).rotation;
                Invoke("ObjectiveUpdater", 2f);
                break;
            case 1:
                GameConstants.levelObjectiveTextNo = 5;
                ControlsManager.Instance.UnHideObjectiveDialogue();
                break;
            case 2:
                ControlsManager.Instance.UnHidePlayerControls();
                ControlsManager.Instance.HideObjectiveDialogue();
                GameConstants.objectiveTextNo = 21;
                ControlsManager.Instance.UnHideCurrentObjective();
                // PickObject is enabled here and given a count of 1 one second later in step 3.
                player.GetComponent<PickObject>().enabled = true;
                Invoke("ObjectiveUpdater", 1f);
                break;
            case 3:
                player.GetComponent<PickObject>().PickableObjectsAmount = 1;
                break;
            case 4:
                ControlsManager.Instance.HideCurrentObjective();
                GameConstants.objectiveTextNo = 22;
                ControlsManager.Instance.UnHideCurrentObjective();
                break;
            case 5:
                Invoke("ObjectiveUpdater", 2f);
                break;
            case 6:
                // Steps 6, 11, 16 and 21 show the treasure map and wait; steps 7, 12 and 17 hide
                // it again, restore controls, re-enable PickObject and switch on level children 2,
                // 3 and 4 in turn.
                ControlsManager.Instance.UnHideTreasureMap();
                break;
            case 7:
                ControlsManager.Instance.HideTreasureMap();
                ControlsManager.Instance.UnHidePlayerControls();
                player.GetComponent<PickObject>().enabled = true;
                levelObject.transform.GetChild(2).gameObject.SetActive(true);
                Invoke("ObjectiveUpdater", 1f);
                break;
            case 8:
                ControlsManager.Instance.HideCurrentObjective();
                GameConstants.objectiveTextNo = 23;
                ControlsManager.Instance.UnHideCurrentObjective();
                player.GetComponent<PickObject>().PickableObjectsAmount = 1;
                break;
            case 9:
                ControlsManager.Instance.HideCurrentObjective();
                // Objective text 22 is shown again in each round after a pick, in steps 9, 14 and
                // 19.
                GameConstants.objectiveTextNo = 22;
                ControlsManager.Instance.UnHideCurrentObjective();
                break;
            case 10:
                Invoke("ObjectiveUpdater", 2f);
                break;
            case 11:
                ControlsManager.Instance.UnHideTreasureMap();
                break;
            case 12:
                ControlsManager.Instance.HideTreasureMap();
                ControlsManager.Instance.UnHidePlayerControls();
                player.GetComponent<PickObject>().enabled = true;
                levelObject.transform.GetChild(3).gameObject.SetActive(true);
                Invoke("ObjectiveUpdater", 1f);
                break;
            case 13:
                ControlsManager.Instance.HideCurrentObjective();
                GameConstants.objectiveTextNo = 24;
                ControlsManager.Instance.UnHideCurrentObjective();
                player.GetComponent<PickObject>().PickableObjectsAmount = 1;
                break;
            case 14:
                ControlsManager.Instance.HideCurrentObjective();
                GameConstants.objectiveTextNo = 22;
                ControlsManager.Instance.UnHideCurrentObjective();
                break;
            case 15:
                Invoke("ObjectiveUpdater", 2f);
                break;
            case 16:
                ControlsManager.Instance.UnHideTreasureMap();
                break;
            case 17:
                ControlsManager.Instance.HideTreasureMap();
                ControlsManager.Instance.UnHidePlayerControls();
                player.GetComponent<PickObject>().enabled = true;
                levelObject.transform.GetChild(4).gameObject.SetActive(true);
                Invoke("ObjectiveUpdater", 1f);
                break;
            case 18:
                ControlsManager.Instance.HideCurrentObjective();
                GameConstants.objectiveTextNo = 25;
                ControlsManager.Instance.UnHideCurrentObjective();
                player.GetComponent<PickObject>().PickableObjectsAmount = 1;
                break;
            case 19:
                ControlsManager.Instance.HideCurrentObjective();
                GameConstants.objectiveTextNo = 22;
                ControlsManager.Instance.UnHideCurrentObjective();
                break;
            case 20:
                Invoke("ObjectiveUpdater", 2f);
                break;
            case 21:
                ControlsManager.Instance.UnHideTreasureMap();
                break;
            case 22:
                ControlsManager.Instance.HideProgressBar();
                ControlsManager.Instance.HideActionButton();
                ControlsManager.Instance.HideMapButton();
                ControlsManager.Instance.HideCurrentObjective();
                ControlsManager.Instance.HidePlayerControls();
                Invoke("ObjectiveUpdater", 3f);
                break;
            case 23:
                ControlsManager.Instance.HideCurrentObjective();
                ObjectivesCompleted();
                break;
            default:

                break;
        }
    }

    //Objective Handler Functions
    void UpdateCurrentObjective(int nextObjective)
    {
        // Same hide, set and show order as ShowCurrentObjective, so the panel reappears with the
        // new text index.
        ControlsManager.Instance.HideCurrentObjective();
        GameConstants.objectiveTextNo = nextObjective;
        ControlsManager.Instance.UnHideCurrentObjective();
    }
    void HideWaveDialogue()
    {
    }
    /// <summary>
    /// Uses the controlsManager field, where most handlers use ControlsManager.Instance.
    /// </summary>
    void HideCurrentObjectiveDialogue()
    {
        controlsManager.HideCurrentObjective();
    }

    //Level Objectives Handler Functions
    void ObjectivesCompleted()
    {
        // Called by each sequence's final step. Setting levelComplete before the nested
        // CheckForUpdatedObjective is what lets that call schedule LevelComplete; the flag also
        // makes MakeLevelFail ignore later calls. The celebration sound and the prefs update
        // follow at once, while LevelComplete itself waits one second.
        ControlsManager.Instance.HideCurrentObjective();
        levelComplete = true;
        CheckForUpdatedObjective();
        soundManager.PlayLevelCompleteCelebSound();
        if (PlayerPrefsDataHandler.Instance != null)
        {
            // Recorded with false here, while MakeLevelFail records the result with true.
            PlayerPrefsDataHandler.Instance.UpdateLevelCompleteData(false);
        }

    }

    //Player Functions
    void EnablePlayer()
    {
        // Shows the player and its controls together through the controlsManager field;
        // DisablePlayer reverses both.
        player.SetActive(true);
        controlsManager.UnHidePlayerControls();
    }
    void DisablePlayer()
    {
        player.SetActive(false);
        controlsManager.HidePlayerControls();
    }

    //PlayerPrefs Handler Functions
    void UpdateCompletedLevels(int completedLevels)
    {
        // Keeps only the highest value: with 3 stored, passing 5 stores 5 and passing 2 leaves 3.
        // PlayerPrefs.GetInt returns 0 for a missing key, so the first call stores any positive
        // count.
        int prevCompletedLevels = PlayerPrefs.GetInt("CompletedLevels");
        if (prevCompletedLevels < completedLevels)
        {
            PlayerPrefs.SetInt("CompletedLevels", completedLevels);
        }
    }

    //Time Function Handlers
    public void MakeTimeScaleNormal()
    {
        // A time scale of 1 is normal speed and 0 stops scaled time, which also holds back
        // WaitForSeconds waits and Invoke timers until time is set back to 1.
        Time.timeScale = 1f;
    }
    public void MakeTimeScaleStop()
    {
        Time.timeScale = 0f;
    }

    //Misc Coroutines
    IEnumerator ObjectiveUpdater(float seconds) {
        // Increments the counter after a scaled-time wait but does not call
        // CheckForUpdatedObjective, so the new step only runs when a later call dispatches it.
        yield return new WaitForSeconds(seconds);
        objectiveCounter++;
    }
    /// <summary>
    /// Sets levelComplete after a scaled-time wait without calling CheckForUpdatedObjective, so
    /// completion fires only on the next dispatch that finds the counter at the level's objective
    /// count.
    /// </summary>
    IEnumerator Delay(float seconds)
    {
        yield return new WaitForSeconds(seconds);
        levelComplete = true;
    }
    /// <summary>
    /// Advances one step and dispatches it at once; this is the public way to move past steps that
    /// wait. The parameterless ObjectiveUpdater has the same body.
    /// </summary>
    public void UpdateObjectiveCounter()
    {
        objectiveCounter++;
        CheckForUpdatedObjective();
    }
    /// <summary>
    /// Each call moves exactly one step and runs its handler, so two calls in a row run both step
    /// handlers in order.
    /// </summary>
    public void ObjectiveUpdater()
    {
        objectiveCounter++;
        CheckForUpdatedObjective();
    }
    /// <summary>
    /// Advances without dispatching. A later CheckForUpdatedObjective catches up only to the latest
    /// value: with the counter and lastObjective at 3, DelayCounter and then UpdateObjectiveCounter
    /// take the counter to 5 and run step 5, and step 4's handler never runs.
    /// </summary>
    void DelayCounter()
    {
        objectiveCounter++;
    }
    /// <summary>
    /// Invoke can only call methods of this component by name, so FadeIn and FadeOut wrap the fader
    /// calls, which lets each step 0 schedule the fade-out two seconds ahead.
    /// </summary>
    void FadeIn()
    {
        fader.FadeIn1();
    }
    void FadeOut() {
        fader.FadeOut1();
    }
}

/// <summary>
/// The declaration order sets the numeric values that Start assigns to GameConstants.sportsNo, and
/// with them the child and levelObjects index used for each sport.
/// </summary>
public enum LevelNo { BasketBall, Archery, SackRace, HurdleRace, RopeClimbing }

/// <summary>
/// Serializable, so each entry in the levelObjects array can be edited in the Inspector.
/// </summary>
[System.Serializable]
public class LevelObject
{
    /// <summary>
    /// LevelComplete is scheduled only if objectiveCounter equals this value at the step that calls
    /// ObjectivesCompleted: step 7 in BasketBall, 5 in Archery, 6 in SackRace, 5 in HurdleRace and
    /// 7 in RopeClimbing.
    /// </summary>
    public int levelObjectives;
}
