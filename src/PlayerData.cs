/*
 * PlayerData groups the player's accuracy, speed, stamina, experience level and rank.
 * PlayerPrefsStrings holds the key strings for stats, tries, failures, played level, medals and
 * difficulty. These are instance fields with default values rather than constants.
 */
using System;
using UnityEngine;


[Serializable]
public class PlayerData
{
    public float playerAccuracy;
    public float playerSpeed;
    public float playerStamina;
    public int playerXpLevelNo;
    public float playerXpLevelValue;
    public int playerRank;
}
[Serializable]
public class PlayerPrefsStrings
{
    public string accuracyPref = "Accuracy";
    public string speedPref = "Speed";
    public string staminaPref = "Stamina";
    public string xpLevelNoPref = "XpLevelNo";
    public string xpLevelValuePref = "XpLevelValue";
    public string triesPref = "Tries";
    public string failuresPref = "Failures";
    public string rankPref = "Rank";
    public string playedLevelPref = "PlayedLevel";
    public string goldMedals = "GoldMedals";
    public string silverMedals = "SilverMedals";
    public string bronzeMedals = "BronzeMedals";
    public string difficultyLevelPref = "DifficultyLevel";
}
