/*
 * Keeps the player's stats and per-sport, per-difficulty progress in Unity PlayerPrefs through one
 * instance that survives scene loads. On Start it seeds any missing keys with defaults, then loads
 * the keys for the current sport and difficulty into playerData and currentSelectedSportData. Keys
 * for sport progress are the sport name plus the difficulty name plus a suffix from
 * playerPrefsStrings. When a level ends, UpdateLevelCompleteData changes the in-memory data, then
 * writes it all back with SetPreferences and reloads it with GetPreferences. That call reads
 * static GameConstants state (difficulty, consecutive tries, achievement status, requirements),
 * which must already be set.
 */
using UnityEngine;

public class PlayerPrefsDataHandler : MonoBehaviour
{
    /// <summary>
    /// Set by the first Awake to run; any later copy destroys itself, so callers always reach the
    /// first one.
    /// </summary>
    public static PlayerPrefsDataHandler Instance;
	public string currentSports;
    public string currentDifficultyLevel;
    public DefaultPrefsData defaultPrefsData;
    public PlayerData playerData;
    public CurrentSportsData currentSelectedSportData;
    public PlayerPrefsStrings playerPrefsStrings;

    public XpDifficultyLevelFactor xpDifficultyLevelFactor;
    public XpBonusLevelFactor xpBonusLevelFactor;
    /// <summary>
    /// When true, Start deletes every PlayerPrefs key before seeding, so all saved progress goes
    /// back to the defaults.
    /// </summary>
    public bool ifDeletePref;

    /// <summary>
    /// A duplicate destroys its whole GameObject, not just this component, so nothing else should
    /// share that object.
    /// </summary>
    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(this.gameObject);
        }
        else if (Instance != this)
        {
            Destroy(this.gameObject);
        }
    }

    /// <summary>
    /// The order matters: DeleteAll must run before seeding so the defaults land in an empty store,
    /// and seeding must run before GetPreferences so the reads find real values rather than
    /// PlayerPrefs' 0 fallback for missing keys.
    /// </summary>
    void Start()
    {
        if (ifDeletePref)
        {
            PlayerPrefs.DeleteAll();
        }
        ResetPlayerPrefsData();
        // The selection is set to BasketBall and Easy on every start, so an earlier session's
        // sport and difficulty are not restored.
        currentSports = "BasketBall";
        currentDifficultyLevel = "Easy";
        // Five sports times three difficulties gives 15 key groups, each with six keys.
        ResetSportPreferences("BasketBall");
        ResetSportPreferences("Archery");
        ResetSportPreferences("SackRace");
        ResetSportPreferences("HurdleRace");
        ResetSportPreferences("RopeClimbing");
        GetPreferences();
    }

    /// <summary>
    /// Uses the key as given, with no sport or difficulty prefix; a missing key reads as 0.
    /// </summary>
    public int GetIntPreference(string prefName)
    {
        return PlayerPrefs.GetInt(prefName);
    }

    public float GetFloatPreference(string prefName)
    {
        return PlayerPrefs.GetFloat(prefName);
    }

    /// <summary>
    /// Writes the raw key only; unlike UpdatePreference it does not refresh playerData or
    /// currentSelectedSportData.
    /// </summary>
    public void SetPreference(string prefName, float value)
    {
        PlayerPrefs.SetFloat(prefName, value);
    }

    public void SetPreference(string prefName, int value)
    {
        PlayerPrefs.SetInt(prefName, value);
    }

    /// <summary>
    /// These six keys are global and shared by all sports and difficulties.
    /// </summary>
    void ResetPlayerPrefsData()
    {
        ResetPref(playerPrefsStrings.accuracyPref, defaultPrefsData.def_accuracy);
        ResetPref(playerPrefsStrings.staminaPref, defaultPrefsData.def_stamina);
        ResetPref(playerPrefsStrings.speedPref, defaultPrefsData.def_speed);

        ResetPref(playerPrefsStrings.xpLevelNoPref, defaultPrefsData.def_xpLevelNo);
        ResetPref(playerPrefsStrings.xpLevelValuePref, defaultPrefsData.def_xpLevelValue);

        ResetPref(playerPrefsStrings.rankPref, defaultPrefsData.def_rank);
    }

    void ResetSportPreferences(string sportName)
    {
        ResetSportsDifficultyPrefs(sportName, "Easy");
        ResetSportsDifficultyPrefs(sportName, "Medium");
        ResetSportsDifficultyPrefs(sportName, "Hard");
    }

    void ResetSportsDifficultyPrefs(string sportName, string difficultyLevel)
    {
        // For example, "Archery" and "Medium" give the tag "ArcheryMedium", to which each suffix
        // from playerPrefsStrings is appended.
        string prefNameTag = sportName + difficultyLevel;

        ResetPref(prefNameTag + playerPrefsStrings.goldMedals , defaultPrefsData.def_goldMedals);
        ResetPref(prefNameTag + playerPrefsStrings.silverMedals , defaultPrefsData.def_silverMedals);
        ResetPref(prefNameTag + playerPrefsStrings.bronzeMedals , defaultPrefsData.def_bronzeMedals);

        ResetPref(prefNameTag + playerPrefsStrings.triesPref, defaultPrefsData.def_tries);
        ResetPref(prefNameTag + playerPrefsStrings.failuresPref, defaultPrefsData.def_failures);

        ResetPref(prefNameTag + playerPrefsStrings.playedLevelPref, defaultPrefsData.def_playedLevel);
    }

    /// <summary>
    /// Writes only when the key is absent, so existing progress is kept and only first runs or
    /// wiped stores receive defaults.
    /// </summary>
    void ResetPref(string prefName, int value)
    {
        if (!PlayerPrefs.HasKey(prefName))
        {
            PlayerPrefs.SetInt(prefName, value);
        }
    }

    /// <summary>
    /// The overload is chosen by the type of the default field; a key must later be read with the
    /// matching GetInt or GetFloat.
    /// </summary>
    void ResetPref(string prefName, float value)
    {
        if (!PlayerPrefs.HasKey(prefName))
        {
            PlayerPrefs.SetFloat(prefName, value);
        }
    }

    #region PreferenceHandling

    /// <summary>
    /// Overwrites the in-memory data with stored values, so any change not yet written by
    /// SetPreferences is lost.
    /// </summary>
    public void GetPreferences()
    {
        string prefNameTag = currentSports + currentDifficultyLevel;

        playerData.playerAccuracy = PlayerPrefs.GetFloat(playerPrefsStrings.accuracyPref);
        playerData.playerStamina = PlayerPrefs.GetFloat(playerPrefsStrings.staminaPref);
        playerData.playerSpeed = PlayerPrefs.GetFloat(playerPrefsStrings.speedPref);

        playerData.playerXpLevelNo = PlayerPrefs.GetInt(playerPrefsStrings.xpLevelNoPref);
        playerData.playerXpLevelValue = PlayerPrefs.GetFloat(playerPrefsStrings.xpLevelValuePref);

        playerData.playerRank = PlayerPrefs.GetInt(playerPrefsStrings.rankPref);

        currentSelectedSportData.playedLevel = PlayerPrefs.GetInt(prefNameTag + playerPrefsStrings.playedLevelPref);

        currentSelectedSportData.goldMedals = PlayerPrefs.GetInt(prefNameTag + playerPrefsStrings.goldMedals);
        currentSelectedSportData.silverMedals = PlayerPrefs.GetInt(prefNameTag + playerPrefsStrings.silverMedals);
        currentSelectedSportData.bronzeMedals = PlayerPrefs.GetInt(prefNameTag + playerPrefsStrings.bronzeMedals);

        currentSelectedSportData.tries = PlayerPrefs.GetInt(prefNameTag + playerPrefsStrings.triesPref);
        currentSelectedSportData.failures = PlayerPrefs.GetInt(prefNameTag + playerPrefsStrings.failuresPref);
    }

    /// <summary>
    /// Writes every field that GetPreferences reads, to the same keys, so a Set followed by a Get
    /// leaves the data unchanged.
    /// </summary>
    public void SetPreferences()
    {
        string prefNameTag = currentSports + currentDifficultyLevel;

        PlayerPrefs.SetFloat(playerPrefsStrings.accuracyPref, playerData.playerAccuracy);
        PlayerPrefs.SetFloat(playerPrefsStrings.staminaPref, playerData.playerStamina);
        PlayerPrefs.SetFloat(playerPrefsStrings.speedPref, playerData.playerSpeed);

        PlayerPrefs.SetInt(playerPrefsStrings.xpLevelNoPref, playerData.playerXpLevelNo);
        PlayerPrefs.SetFloat(playerPrefsStrings.xpLevelValuePref, playerData.playerXpLevelValue);

        PlayerPrefs.SetInt(playerPrefsStrings.rankPref, playerData.playerRank);

        PlayerPrefs.SetInt(prefNameTag + playerPrefsStrings.playedLevelPref, currentSelectedSportData.playedLevel);

        PlayerPrefs.SetInt(prefNameTag + playerPrefsStrings.goldMedals, currentSelectedSportData.goldMedals);
        PlayerPrefs.SetInt(prefNameTag + playerPrefsStrings.silverMedals, currentSelectedSportData.silverMedals);
        PlayerPrefs.SetInt(prefNameTag + playerPrefsStrings.bronzeMedals, currentSelectedSportData.bronzeMedals);

        PlayerPrefs.SetInt(prefNameTag + playerPrefsStrings.triesPref, currentSelectedSportData.tries);
        PlayerPrefs.SetInt(prefNameTag + playerPrefsStrings.failuresPref, currentSelectedSportData.failures);
    }

    /// <summary>
    /// The key is currentSports + prefName with no difficulty, so to reach a key that
    /// GetPreferences reads, prefName must start with the difficulty name; the reload then shows
    /// the new value.
    /// </summary>
    public void UpdatePreference(string prefName, float value)
    {
        PlayerPrefs.SetFloat(currentSports + prefName, value);
        GetPreferences();
    }

    public void UpdatePreference(string prefName, int value)
    {
        PlayerPrefs.SetInt(currentSports + prefName, value);
        GetPreferences();
    }

    #endregion

    #region DataUpdations

    #region LevelCompleted

    /// <summary>
    /// XP must be updated before rank, because UpdatePlayerRank reads the new level number. Tries,
    /// failures and medals are counted from the stored values, not from the in-memory fields.
    /// </summary>
    public void UpdateLevelCompleteData(bool failure)
    {
        string prefNameTag = currentSports + currentDifficultyLevel;

        if (!failure)
        {
            UpdatePlayedCurrentSportDifficultyLevel();
        }

        UpdateXpLevel();

        UpdatePlayerRank();
        
        UpdateRequirements();

        // One attempt is added on both success and failure.
        int triesFetchedValue = PlayerPrefs.GetInt(prefNameTag + playerPrefsStrings.triesPref);
        triesFetchedValue = triesFetchedValue + 1;
        currentSelectedSportData.tries = triesFetchedValue;

        if (failure)
        {
            int failuresFetchedValue = PlayerPrefs.GetInt(prefNameTag + playerPrefsStrings.failuresPref);
            failuresFetchedValue = failuresFetchedValue + 1;
            currentSelectedSportData.failures = failuresFetchedValue;
        }
        else
        {
            int medalValue = 0;
            // If the status is none of Gold, Silver or Bronze, no medal count changes.
            if (GameConstants.achievementStatus == AchievementStatus.Gold)
            {
                medalValue = PlayerPrefs.GetInt(prefNameTag + playerPrefsStrings.goldMedals);
                medalValue = medalValue + 1;
                currentSelectedSportData.goldMedals = medalValue;
            }
            else if (GameConstants.achievementStatus == AchievementStatus.Silver)
            {
                medalValue = PlayerPrefs.GetInt(prefNameTag + playerPrefsStrings.silverMedals);
                medalValue = medalValue + 1;
                currentSelectedSportData.silverMedals = medalValue;
            }
            else if (GameConstants.achievementStatus == AchievementStatus.Bronze)
            {
                medalValue = PlayerPrefs.GetInt(prefNameTag + playerPrefsStrings.bronzeMedals);
                medalValue = medalValue + 1;
                currentSelectedSportData.bronzeMedals = medalValue;
            }
        }

        // Runs before saving, so it shows the in-memory values just computed.
        UpdateCurrentStats();

        // The reload right after the save makes memory match exactly what is now stored.
        SetPreferences();
        GetPreferences();
    }

    /// <summary>
    /// Does nothing unless an AdsManager instance exists.
    /// </summary>
    private void UpdateCurrentStats()
    {
        if (AdsManager.Instance)
        {
            AdsManager adsMgr = AdsManager.Instance;
            PlayerData currentPlayerData = Instance.playerData;
            adsMgr.ShowStat("Player XpLevel " + currentPlayerData.playerXpLevelNo);
            adsMgr.ShowStat("Player Rank " + currentPlayerData.playerRank);
            adsMgr.ShowStat("Player Accuracy " + currentPlayerData.playerAccuracy);
            adsMgr.ShowStat("Player Speed " + currentPlayerData.playerSpeed);
            adsMgr.ShowStat("Player Stamina " + currentPlayerData.playerStamina);

            CurrentSportsData currentSportData = Instance.currentSelectedSportData;
            string prefNameTag = currentSports + " " + currentDifficultyLevel + " ";
            adsMgr.ShowStat(prefNameTag + " Played " + currentSportData.playedLevel);
            adsMgr.ShowStat(prefNameTag + " Tries " + currentSportData.tries);
            adsMgr.ShowStat(prefNameTag + " Failures " + currentSportData.failures);
            adsMgr.ShowStat(prefNameTag + " Gold " + currentSportData.goldMedals);
            adsMgr.ShowStat(prefNameTag + " Silver " + currentSportData.silverMedals);
            adsMgr.ShowStat(prefNameTag + " Bronze " + currentSportData.bronzeMedals);
        }
    }

    /// <summary>
    /// The gain is the difficulty's base plus consecutiveTries times its bonus. Example: base 0.3,
    /// bonus 0.1 and 2 tries give 0.5; a stored 0.7 becomes 1.2, then level +1 with 0.2 left. An
    /// unmatched difficulty adds nothing, but the carry check still runs.
    /// </summary>
    private void UpdateXpLevel()
    {
        float xpDiffLvlData = 0.0f;
        switch (GameConstants.currentDifficulty)
        {
            case DifficultyType.Easy:
                xpDiffLvlData = xpDifficultyLevelFactor.easy + (GameConstants.consecutiveTries * xpBonusLevelFactor.easy);
                playerData.playerXpLevelValue = playerData.playerXpLevelValue + xpDiffLvlData;
                break;
            case DifficultyType.Medium:
                xpDiffLvlData = xpDifficultyLevelFactor.medium + (GameConstants.consecutiveTries * xpBonusLevelFactor.medium);
                playerData.playerXpLevelValue = playerData.playerXpLevelValue + xpDiffLvlData;
                break;
            case DifficultyType.Hard:
                xpDiffLvlData = xpDifficultyLevelFactor.hard + (GameConstants.consecutiveTries * xpBonusLevelFactor.hard);
                playerData.playerXpLevelValue = playerData.playerXpLevelValue + xpDiffLvlData;
                break;
            default:
                break;
        }

        int xpLevelNo = playerData.playerXpLevelNo;
        float xpLevelValue = playerData.playerXpLevelValue;

        // A value below 1 stays as a fraction. Otherwise the whole part is added to the level
        // number and only the fraction is kept, for example 2.4 gives +2 levels and about 0.4.
        if (playerData.playerXpLevelValue >= 1)
        {
            xpLevelNo = (int)playerData.playerXpLevelValue;
            xpLevelValue = playerData.playerXpLevelValue % 1;
            
            playerData.playerXpLevelNo = playerData.playerXpLevelNo + xpLevelNo;
            playerData.playerXpLevelValue = xpLevelValue;
        }
    }

    /// <summary>
    /// Level 1 gives rank 1, and an even level n above 1 gives rank n/2 (level 6 gives rank 3). An
    /// odd level above 1, or a level of 0 or less, keeps the previous rank.
    /// </summary>
    private void UpdatePlayerRank()
    {
        int currentLevelNoData = playerData.playerXpLevelNo;
        int currentRankData = playerData.playerRank;

        if (currentLevelNoData == 1)
        {
            currentRankData = 1;
        }
        else if ((currentLevelNoData > 1) && (currentLevelNoData % 2 == 0))
        {
            currentRankData = currentLevelNoData / 2;
        }

        playerData.playerRank = currentRankData;
    }
    
    /// <summary>
    /// Set to 1 only on a successful finish, marking this sport and difficulty as played; it never
    /// goes back to 0 here.
    /// </summary>
    private void UpdatePlayedCurrentSportDifficultyLevel()
    {
        currentSelectedSportData.playedLevel = 1;
    }

    /// <summary>
    /// Each stat is raised to the sport's required value when the requirement applies and the stat
    /// is below it; stats are never lowered.
    /// </summary>
    private void UpdateRequirements()
    {
        UpdateAccuracy();
        UpdateSpeed();
        UpdateStamina();
    }

    /// <summary>
    /// Example: an applied requirement of 0.6 with accuracy 0.4 sets accuracy to 0.6; accuracy 0.8
    /// stays 0.8.
    /// </summary>
    private void UpdateAccuracy()
    {
        bool isRequirementApplied = GameConstants.sportsRequirementData.accuracy.isRequirementApplied;
        float currentRequirementValue = GameConstants.sportsRequirementData.accuracy.requirementValue;
        float currentStatValue = playerData.playerAccuracy;

        if((isRequirementApplied) && (currentStatValue < currentRequirementValue))
        {
            playerData.playerAccuracy = currentRequirementValue;
        }
    }

    private void UpdateSpeed()
    {
        bool isRequirementApplied = GameConstants.sportsRequirementData.speed.isRequirementApplied;
        float currentRequirementValue = GameConstants.sportsRequirementData.speed.requirementValue;
        float currentStatValue = playerData.playerSpeed;

        if ((isRequirementApplied) && (currentStatValue < currentRequirementValue))
        {
            playerData.playerSpeed = currentRequirementValue;
        }
    }

    private void UpdateStamina()
    {
        bool isRequirementApplied = GameConstants.sportsRequirementData.stamina.isRequirementApplied;
        float currentRequirementValue = GameConstants.sportsRequirementData.stamina.requirementValue;
        float currentStatValue = playerData.playerStamina;

        if ((isRequirementApplied) && (currentStatValue < currentRequirementValue))
        {
            playerData.playerStamina = currentRequirementValue;
        }
    }

    #endregion

    #endregion
}

/// <summary>
/// The values written only for keys that are missing when Start runs.
/// </summary>
[System.Serializable]
public class DefaultPrefsData
{
    public float def_accuracy;
    public float def_stamina;
    public float def_speed;
    public int def_xpLevelNo;
    public float def_xpLevelValue;
    public int def_rank;
    public int def_goldMedals;
    public int def_silverMedals;
    public int def_bronzeMedals;
    public int def_tries;
    public int def_failures;
    public int def_playedLevel;
}

/// <summary>
/// The in-memory copy of the six stored counters for the current sport and difficulty only.
/// </summary>
[System.Serializable]
public class CurrentSportsData
{
    public int playedLevel;
    public int goldMedals;
    public int silverMedals;
    public int bronzeMedals;
    public int tries;
    public int failures;
}

/// <summary>
/// The base XP fraction earned per completed level at each difficulty, where a total of 1 is one
/// full level.
/// </summary>
[System.Serializable]
public class XpDifficultyLevelFactor
{
    public float easy;
    public float medium;
    public float hard;
}

/// <summary>
/// Multiplied by GameConstants.consecutiveTries and added to the base factor for the same
/// difficulty.
/// </summary>
[System.Serializable]
public class XpBonusLevelFactor
{
    public float easy;
    public float medium;
    public float hard;
}
