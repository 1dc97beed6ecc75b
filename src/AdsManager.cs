/*
 * Keeps one persistent object that wraps the ConsoliAds ad calls and GameAnalytics design events,
 * and it skips most of them unless the player runs on Android or iOS. Awake keeps the first
 * instance across scene loads, and the Instance property finds one lazily when none is set yet.
 * Rewarded rewards arrive through the static ConsoliAds completion event, so BindReward or
 * BindRewards must subscribe a handler before a video plays, and UnBindReward or UnBindRewards
 * must remove it afterwards. Interstitials and banners are suppressed once the PlayerPrefs key
 * "RemoveAds" holds a nonzero value.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using GameAnalyticsSDK;

/// <summary>
/// Ad Implementaion for multiple platforms
/// </summary>
public class AdsManager : MonoBehaviour
{
    public bool isUsingPriority;
    public string gamePlaySceneName = string.Empty;
    /// <summary>
    /// Target of the handlers that BindReward and UnBindReward subscribe; OnLevelWasLoaded fills it
    /// when build index 4 loads and it is still unset.
    /// </summary>
    public ObjectivesManager levelObjManager;

    /// <summary>
    /// Level or Level Selection Screen
    /// </summary>
    public LevelSelectionManager levelSelectionManager;
    /// <summary>
    /// Put into the text of the quit analytics event.
    /// </summary>
    public CurrentScreen screen;
    /// <summary>
    /// The single kept instance, set either by Awake or lazily by Instance.
    /// </summary>
    private static AdsManager _instance;
    /// <summary>
    /// Sends a design event on quit; when GameConstants.MainMenuAdd is true, the message also
    /// carries the selected level.
    /// </summary>
    void OnApplicationQuit()
    {
        if (GameConstants.MainMenuAdd)
        {
            if (Instance)
            {
                Instance.ShowStat("Game Quit with Current Level: " + GameConstants.selectedLevel + " Current Screen: " + Instance.screen);
            }
        }
        else
        {
            if (Instance)
            {
                Instance.ShowStat("Game Quit with Current Screen: " + Instance.screen);
            }
        }
    }
    /// <summary>
    /// The first instance survives scene loads, and any later duplicate destroys its own GameObject
    /// so only one remains.
    /// </summary>
    private void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else if (_instance != this)
        {
            Destroy(gameObject);
        }

    }

    // Start is called before the first frame update
    void Start()
    {
    }
    /// <summary>
    /// Acts only for build index 4 and looks the manager up by the tag "LevelObjManager"; if no
    /// object has that tag, the field stays null.
    /// </summary>
    void OnLevelWasLoaded(int levelIndex)
    {
        if (levelIndex == 4 && levelObjManager == null)
        {
            GameObject obj = GameObject.FindGameObjectWithTag("LevelObjManager");
            if (obj != null)
            {
                levelObjManager = obj.GetComponent<ObjectivesManager>();
            }

        }
    }

    /// <summary>
    /// True only in Android and iOS players; in the editor and on desktop it returns false, so the
    /// ad library is skipped there.
    /// </summary>
    private bool IsMobilePlatform()
    {
        return Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer;
    }

    /// <summary>
    /// Show Rewarded video according to rewardedVideoIndex
    /// 1: Heart ups
    /// 2: Bonus Level
    /// 3: Powerup Rewarded Video
    /// </summary>
    /// <param name="rewardedVideoIndex"></param>
    public void ShowRewardedVideo(int rewardedVideoIndex)
    {
        // On mobile, shows the video and then requests a new load for the same index; on other
        // platforms nothing happens.
        if (IsMobilePlatform())
        {
            ConsoliAds.Instance.ShowRewardedVideo(rewardedVideoIndex);
            ConsoliAds.Instance.LoadRewarded(rewardedVideoIndex);
        }
    }
    /// <summary>
    /// Off mobile it returns true, so reward flows can run without an ad library.
    /// </summary>
    public bool RewardedVideoAvaible(int rewardedVideoIndex)
    {
        if (IsMobilePlatform())
        {
            return ConsoliAds.Instance.IsRewardedVideoAvailable(rewardedVideoIndex);
        }
        return true;
    }
    /// <summary>
    /// Off mobile it returns true, the same as RewardedVideoAvaible.
    /// </summary>
    public bool InterstitialAvaible(int interstitialIndex)
    {
        if (IsMobilePlatform())
        {
            return ConsoliAds.Instance.IsInterstitialAvailable(interstitialIndex);
        }
        return true;

    }
    /// <summary>
    /// Shows Add according to addIndex
    /// 1: Level Fail
    /// 2: Level Pass
    /// 3: Main Menu
    /// 4: Tapjoy(Diamond Watch)
    /// 5: Helicopter(Diamond Request)
    /// </summary>
    /// <param name="addIndex"></param>
    public void ShowAdd(int addIndex)
    {
        // A missing key reads as 0, which allows ads; any other stored value suppresses the
        // interstitial.
        if (PlayerPrefs.GetInt("RemoveAds", 0) == 0)
        {
            if (IsMobilePlatform())
            {
                ConsoliAds.Instance.ShowInterstitial(addIndex);
            }
        }
    }


    /// <summary>
    /// Same as ShowAdd but without the RemoveAds check, so on mobile it shows even after ads were
    /// removed.
    /// </summary>
    public void ShowAdd1(int addIndex)
    {

        if (IsMobilePlatform())
        {
            ConsoliAds.Instance.ShowInterstitial(addIndex);
        }
    }

    /// <summary>
    /// 0 subscribes GetReward and 1 subscribes GetRewardBullets, while other values do nothing.
    /// Each call adds one more subscription, so binding twice without unbinding makes a single
    /// completed video run the handler twice.
    /// </summary>
    public void BindReward(int rewardType)
    {
        if (rewardType == 0)
        {
            ConsoliAds.onRewardedVideoAdCompletedEvent += levelObjManager.GetReward;
        }
        else if (rewardType == 1)
        {
            ConsoliAds.onRewardedVideoAdCompletedEvent += levelObjManager.GetRewardBullets;
        }
    }
    /// <summary>
    /// Matches four exact, case-sensitive keys and ignores any other string. On mobile it
    /// subscribes the matching handler to video completion; elsewhere no video plays, so the reward
    /// is granted at once.
    /// </summary>
    public void BindRewards(string rewardType)
    {
        if (rewardType == "XpLevel")
        {
            if (IsMobilePlatform())
                ConsoliAds.onRewardedVideoAdCompletedEvent += GetXpLevelReward;
            else
                GetXpLevelReward();
        }
        else if (rewardType == "Accuracy")
        {
            if (IsMobilePlatform())
                ConsoliAds.onRewardedVideoAdCompletedEvent += GetAccuracyReward;
            else
                GetAccuracyReward();
        }
        else if (rewardType == "Speed")
        {
            if (IsMobilePlatform())
                ConsoliAds.onRewardedVideoAdCompletedEvent += GetSpeedReward;
            else
                GetSpeedReward();
        }
        else if (rewardType == "Stamina")
        {
            if (IsMobilePlatform())
                ConsoliAds.onRewardedVideoAdCompletedEvent += GetStaminaReward;
            else
                GetStaminaReward();
        }
    }

    /// <summary>
    /// Looks up the scene's LevelSelectionManager on each call, overwriting the field, then
    /// forwards the matching key; the three handlers below follow the same pattern.
    /// </summary>
    private void GetXpLevelReward()
    {
        levelSelectionManager = FindObjectOfType<LevelSelectionManager>();
        levelSelectionManager.GetReward("XpLevel");
    }
    private void GetAccuracyReward()
    {
        levelSelectionManager = FindObjectOfType<LevelSelectionManager>();
        levelSelectionManager.GetReward("Accuracy");
    }
    private void GetSpeedReward()
    {
        levelSelectionManager = FindObjectOfType<LevelSelectionManager>();
        levelSelectionManager.GetReward("Speed");
    }
    private void GetStaminaReward()
    {
        levelSelectionManager = FindObjectOfType<LevelSelectionManager>();
        levelSelectionManager.GetReward("Stamina");
    }
    /// <summary>
    /// Mirrors BindReward; removing a handler that was never subscribed leaves the event unchanged.
    /// </summary>
    public void UnBindReward(int rewardType)
    {
        if (rewardType == 0)
        {
            ConsoliAds.onRewardedVideoAdCompletedEvent -= levelObjManager.GetReward;
        }
        else if (rewardType == 1)
        {
            ConsoliAds.onRewardedVideoAdCompletedEvent -= levelObjManager.GetRewardBullets;
        }
    }
    /// <summary>
    /// Unsubscribes only on mobile, matching BindRewards, which subscribes only there.
    /// </summary>
    public void UnBindRewards(string rewardType)
    {
        if (rewardType == "XpLevel")
        {
            if (IsMobilePlatform())
                ConsoliAds.onRewardedVideoAdCompletedEvent -= GetXpLevelReward;
        }
        else if (rewardType == "Accuracy")
        {
            if (IsMobilePlatform())
                ConsoliAds.onRewardedVideoAdCompletedEvent -= GetAccuracyReward;
        }
        else if (rewardType == "Speed")
        {
            if (IsMobilePlatform())
                ConsoliAds.onRewardedVideoAdCompletedEvent -= GetSpeedReward;
        }
        else if (rewardType == "Stamina")
        {
            if (IsMobilePlatform())
                ConsoliAds.onRewardedVideoAdCompletedEvent -= GetStaminaReward;
        }
    }

    /// <summary>
    /// Logs a design event with the value 0, only on mobile.
    /// </summary>
    public void ShowStat(string stat)
    {
        if (IsMobilePlatform())
        {
            GameAnalytics.NewDesignEvent(stat, 0f);
        }
    }
    /// <summary>
    /// Uses the selected level number as the event value.
    /// </summary>
    public void ShowStatCurrentLevel(string stat)
    {
        if (IsMobilePlatform())
        {
            GameAnalytics.NewDesignEvent(stat, GameConstants.selectedLevel);
        }
    }
    /// <summary>
    /// Opens this app's store page through Application.OpenURL.
    /// </summary>
    public void OpenRateUsLink()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.callatro.sports.school.girl.sim");
    }
    public void OpenMoreAppsLink()
    {
        Application.OpenURL("https://play.google.com/store/apps/developer?id=Caltedor+Studios");
    }
    /// <summary>
    /// Shows banner according to bannerIndex
    /// </summary>
    /// <param name="bannerIndex"></param>
    public void ShowBanner(int bannerIndex)
    {
        // Checked against RemoveAds like interstitials, but with no platform check.
        if (PlayerPrefs.GetInt("RemoveAds", 0) == 0)
        {

            ConsoliAds.Instance.ShowBanner(bannerIndex);

        }
    }

    /// <summary>
    /// Hides banner
    /// </summary>
    public void HideBanner()
    {
        // Hides unconditionally, whatever RemoveAds holds.
        ConsoliAds.Instance.HideBanner();
    }
    /// <summary>
    /// If no instance is set, it searches the scene and marks the found object persistent; it
    /// returns null when none exists.
    /// </summary>
    public static AdsManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<AdsManager>();
                if (_instance && _instance.gameObject)
                {
                    DontDestroyOnLoad(_instance.gameObject);
                }

            }
            return _instance;
        }
    }
}

/// <summary>
/// Screen states whose names appear in the quit analytics text through the screen field.
/// </summary>
public enum CurrentScreen { Splash, MainMenu, Exit, SportsSelection, SelectedSport, Loading, GamePlay, LevelPaused, LevelComplete, LevelFailed }
