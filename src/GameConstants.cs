/*
 * Holds game-wide state in static fields that any script can read and write without a reference,
 * so values such as selectedLevel, sportsNo and currentDifficulty outlive scene loads until the
 * app restarts. SwipeInput turns the first touch's per-frame movement into a SwipeDirection stored
 * in currentSwipeDirection. Each GameConstants component publishes its inspector-assigned
 * character through the static player field and resets the time scale on Start. The enums and
 * serializable structs at the end type the shared fields.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;


public class GameConstants : MonoBehaviour
{
    public static string controls = "Arrow";
    public static string vehicle = "Car";
    public static int selectedLevel = 1;
    public static string gameMode = "Career";
    public static string dayMode = "Night";
    public static int vehicleNo = 1;

    public static bool tutorialCompleted = false;
    public static bool infoPanalShowed = false;

    public static GameObject carSide;
    public static GameObject carSideCompanion;
    public static int companionNo;
    public static int playerNo;
    public static bool companionUsing = false;
    public static bool MainMenuAddShowdOnce = false;
    public static bool MainMenuAdd = false;
    public static bool DonotShowSSAdd = false;
    public static int objectiveTextNo = 0;
    public static int levelFailedTextNo = 0;
    public static int levelObjectiveTextNo = 0;
    public static string waveText = "";
    public static bool blast = false;
    public static bool plant = false;
    public static bool enemyCarHit = false;
    public static bool informationGot = false;
    public static bool carHitRobertCar = false;
    public static bool inRange = false;
    public static bool clearPlayerInRange = false;
    public static int punchCounter = 0;
    public static bool rateUsPanelShowed = false;
    public static int plantBombCounter = 0;
    public static int toPlantBombsNo = 3;
    public static bool getRewardChecked = false;
    public static bool adsRemoved = false;

    //Save & Load
    public static string completedLevels = "CompletedLevels";
    public static string qualityLevel = "QualityLevel";
    public static string resolutionLevel = "ResolutionLevel";
    public static string gameStarted = "GameStarted";
    public static string volume = "Volume";

    public static bool shouted = false;
    public static GameObject player;
    public GameObject playerCharacter;
    public static bool culpritDetected = false;


    public static bool rewardedVideo = false;

    public static int currentZombieCount = 0;
    public static int totalZombieCount = 0;
    public static int floorNo = 0;
    public static int actionId;
    public static bool inAction = false;
    public static bool levelCompleted = false;
    public static int ptIndex = -1;

    //Sports
    public static bool raceStarted = false;     //for Racing
    public static bool raceStartedAI = false;     //for Racing
    public static int basketBallTries = 10;
    public static int basketBallDunked = 0;
    public static bool timeUp = false;
    public static int position = 0;
    /// <summary>
    /// GameManager and LevelManager compare this with (int)SportsName values to pick the analytics
    /// event, so the default 0 matches Basketball.
    /// </summary>
    public static int sportsNo = 0;
    public static int difficultyNo = 0;

    public static AchievementStatus achievementStatus = AchievementStatus.unobtained;
    public static SwipeDirection currentSwipeDirection = SwipeDirection.Up;
    /// <summary>
    /// GameManager and LevelManager put currentDifficulty.ToString() into analytics event names, so
    /// the default Normal gives text like Basketball_Normal_Started and renaming an enum member
    /// renames those events.
    /// </summary>
    public static DifficultyType currentDifficulty = DifficultyType.Normal;
    public static bool failure = false;

    /// <summary>
    /// SwipeInput compares this with Touch.deltaPosition, which is the movement in screen pixels
    /// since the previous frame, not the length of the whole swipe.
    /// </summary>
    public static float gestureDistance = 1f;

    public static SportsRequirementData sportsRequirementData;
    public static int consecutiveTries = 0;
    public static string lastSportName = string.Empty;

    /// <summary>
    /// Returns true and sets currentSwipeDirection only on a frame when the first touch is in the
    /// Moved phase and has moved at least gestureDistance along one axis. Otherwise it returns
    /// false and keeps the last direction. Horizontal is tested before vertical, so a delta of (2,
    /// 8) with the default 1f reports Right, not Up.
    /// </summary>
    public static bool SwipeInput()
    {
        if (Input.touchCount > 0)
        {

            if (Input.GetTouch(0).phase == TouchPhase.Moved)
            {

                Vector2 touchDeltaPosition = Input.GetTouch(0).deltaPosition;
                if (touchDeltaPosition.x >= gestureDistance)
                {
                    currentSwipeDirection = SwipeDirection.Right;
                    return true;
                }
                else if (touchDeltaPosition.x <= -(gestureDistance))
                {
                    currentSwipeDirection = SwipeDirection.Left;
                    return true;
                }
                else if (touchDeltaPosition.y >= (gestureDistance))
                {
                    currentSwipeDirection = SwipeDirection.Up;
                    return true;
                }
                else if (touchDeltaPosition.y <= -(gestureDistance))
                {
                    currentSwipeDirection = SwipeDirection.Down;
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Awake assigns the static player so that other scripts can read it in their Start methods.
    /// Only an instance with playerCharacter set overwrites it.
    /// </summary>
    private void Awake()
    {
        if (playerCharacter != null)
        {
            player = playerCharacter;
        }
    }

    void Start()
    {
        // Time.timeScale carries over between scenes, and the pause, level-complete and
        // level-failed code set it to 0, so each scene with this component starts at normal speed.
        Time.timeScale = 1;

        // Fills player only when it is still null at this point, so a value another script stored
        // after Awake is kept.
        if (playerCharacter != null && player == null)
        {
            player = playerCharacter;
        }
    }


}

public enum AchievementStatus { unobtained, Gold, Silver, Bronze, Disqualified }

public enum SwipeDirection { Up, Down, Left, Right }

/// <summary>
/// Normal is declared last, so its integer value is 3, not 1, and any int cast to this enum must
/// follow this order.
/// </summary>
public enum DifficultyType { Easy, Medium, Hard, Normal }

/// <summary>
/// A value type, so the static field works before anything assigns it.
/// </summary>
[System.Serializable]
public struct SportsRequirementData
{
    public RequirementData accuracy;
    public RequirementData speed;
    public RequirementData stamina;
}

[System.Serializable]
public struct RequirementData
{
    public bool isRequirementApplied;
    public float requirementValue;
}
