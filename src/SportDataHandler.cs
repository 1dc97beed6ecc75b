/*
 * Drives the sport detail screen. It shows the chosen sport's medals, tries, failures and
 * per-level requirements beside the player's stats, keeps harder levels locked until the earlier
 * level is recorded as played, and copies requirement values into
 * GameConstants.sportsRequirementData. OnEnable resets the selection to Easy and raises the update
 * flag, and ChangeDifficultyMode changes the level and raises it again. Update consumes the flag
 * at most once per frame: it first re-shows every requirement row, then refills the panels, so
 * several changes in one frame cost one refresh. GameConstants.sportsNo picks the entry in sports
 * for every lookup, and the level index is the integer value of the difficulty.
 */
using System.Collections.Generic;
using DG.Tweening;
using GameAnalyticsSDK;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class SportData : MonoBehaviour
{
	public string sportName = "Sport Name";
	public Sprite sportImage;
	/// <summary>
	/// Indexed by the integer value of a DifficultyType in UpdateCurrentSportData and by the fixed
	/// indices 1 and 2 in SetStaticRequirement, so it needs at least three entries.
	/// </summary>
	public List<DifficultyLevel> difficultyLevels;
}

[System.Serializable]
public class DifficultyLevel
{
	public DifficultyType difficultyType;
	public float oppositionFactor;
	public Requirements requirements;
	public Achievements achievements;

	public int tries;
	public int failures;
}

[System.Serializable]
public class Requirements
{
	public int requiredRank;
	/// <summary>
	/// Each Requirement's own requirementType, not the field it sits in, decides which slot of the
	/// static requirement data it writes.
	/// </summary>
	public Requirement accuracy;
	public Requirement speed;
	public Requirement stamina;
}

public class SportDataHandler : MonoBehaviour
{
	/// <summary>
	/// Every lookup uses GameConstants.sportsNo as the index, so that value must be in range before
	/// OnEnable runs.
	/// </summary>
	public SportData[] sports;
	public Text sportName;
	public Image sportImage;
	public Text goldCount, silverCount, bronzeCount;
	public Text triesCount, failureCount;
	public Text requiredRankNo;
	public Image requiredAccuracy, requiredStamina, requiredSpeed;

	public Text playerXpLevelNo, playerRankNo;
	public Image playerXpLevelValue, playerAccuracy, playerStamina, playerSpeed;
	public GameObject playButton;

	public AudioSource buttonClick;

	public GameObject mediumButton;
	public GameObject hardButton;

	public GameObject previousLevelNotPlayedDialogue;

	/// <summary>
	/// Integer value of the selected DifficultyType, used directly as the index into
	/// difficultyLevels.
	/// </summary>
	private int difficultyType;
	/// <summary>
	/// Dirty flag set by Updated and cleared by Update, so the refresh runs on the next frame
	/// instead of inside the caller.
	/// </summary>
	private bool update;

	private void OnEnable()
	{
		// currentSports must be set before the unlock checks below, because their preference keys
		// begin with the sport name.
		PlayerPrefsDataHandler.Instance.currentSports = sports[GameConstants.sportsNo].sportName;
		// Each time the screen is shown, the selection returns to Easy, with the field, the shared
		// static and the preference string kept in step.
		difficultyType = (int)DifficultyType.Easy;
		PlayerPrefsDataHandler.Instance.currentDifficultyLevel = "Easy";
		GameConstants.currentDifficulty = DifficultyType.Easy;

		UpdateXpLevelData();

		PlayerPrefsDataHandler.Instance.GetPreferences();
		Updated();

		// Both buttons are shown first, and each is hidden only when its earlier level has been
		// played, so calling the unlocks before this would be undone. The key joins sport name,
		// level name and the played suffix with no separators: a sport named "Sport Name" reads
		// "Sport NameEasy" followed by playedLevelPref.
		LockDifficultyLevel();
		UnLockMediumLevel();
		UnLockHardLevel();
	}

	private void LockDifficultyLevel()
	{
		mediumButton.SetActive(true);
		hardButton.SetActive(true);
	}

	private void UnLockMediumLevel()
	{
		if (PlayerPrefsDataHandler.Instance.GetIntPreference(PlayerPrefsDataHandler.Instance.currentSports + "Easy"+
			PlayerPrefsDataHandler.Instance.playerPrefsStrings.playedLevelPref) != 0)
		{
			// This is to unlock medium level.
			mediumButton.SetActive(false);
		}
	}

	private void DisablePreviousLevelNotPlayedDialogue()
	{
		previousLevelNotPlayedDialogue.SetActive(false);
	}

	private void UnLockHardLevel()
	{
		if (PlayerPrefsDataHandler.Instance.GetIntPreference(PlayerPrefsDataHandler.Instance.currentSports + "Medium" +
			PlayerPrefsDataHandler.Instance.playerPrefsStrings.playedLevelPref) != 0)
		{
			// This is to unlock hard level.
			hardButton.SetActive(false);

		}
	}

    void Update()
	{
		if (update)
		{
			update = false;
			// Rows are re-shown first because SetRequirement only ever hides them; without this, a
			// row hidden on one level would stay hidden on a level where it applies.
			ResetRequirements();
			UpdateCurrentSportData();
		}
	}

	public void Updated()
	{
		update = true;
	}

	public void TogglePlayButton(bool canPlay)
	{
		playButton.SetActive(canPlay);
	}

	/// <summary>
	/// Takes the integer value of a DifficultyType. The choice is kept even when the earlier level
	/// has not been played, since the dialogue only warns. A value matching no case still updates
	/// the field and refreshes, but sends no analytics event.
	/// </summary>
	public void ChangeDifficultyMode(int difficultyType)
	{
		this.difficultyType = difficultyType;

		if (difficultyType == (int)DifficultyType.Easy)
		{
			GameConstants.currentDifficulty = DifficultyType.Easy;
			PlayerPrefsDataHandler.Instance.currentDifficultyLevel = "Easy";
		}

		else if (difficultyType == (int)DifficultyType.Medium)
		{
			GameConstants.currentDifficulty = DifficultyType.Medium;
			PlayerPrefsDataHandler.Instance.currentDifficultyLevel = "Medium";
			// For example, picking Medium before any Easy game was recorded shows the dialogue.
			if (PlayerPrefsDataHandler.Instance.GetIntPreference(PlayerPrefsDataHandler.Instance.currentSports + "Easy"+
			PlayerPrefsDataHandler.Instance.playerPrefsStrings.playedLevelPref) ==0)
			{
				previousLevelNotPlayedDialogue.SetActive(true);
				previousLevelNotPlayedDialogue.GetComponent<TweenScale>().ResetToBeginning();
				previousLevelNotPlayedDialogue.GetComponent<TweenScale>().PlayForward();

				// Cancelling a pending hide before scheduling a new one keeps the dialogue up for
				// a full 2.5 s after the latest click. Invoke finds the method by its string name,
				// so renaming the method breaks this without a compile error.
				if(IsInvoking ("DisablePreviousLevelNotPlayedDialogue"))
				{
					CancelInvoke("DisablePreviousLevelNotPlayedDialogue");
				}

				Invoke("DisablePreviousLevelNotPlayedDialogue",2.5f);
			}
		}
		else if (difficultyType == (int)DifficultyType.Hard)
		{
			GameConstants.currentDifficulty = DifficultyType.Hard;
			PlayerPrefsDataHandler.Instance.currentDifficultyLevel = "Hard";

			if (PlayerPrefsDataHandler.Instance.GetIntPreference(PlayerPrefsDataHandler.Instance.currentSports + "Medium" + PlayerPrefsDataHandler.Instance.playerPrefsStrings.playedLevelPref) == 0)
			{
				previousLevelNotPlayedDialogue.SetActive(true);
				previousLevelNotPlayedDialogue.GetComponent<TweenScale>().ResetToBeginning();
				previousLevelNotPlayedDialogue.GetComponent<TweenScale>().PlayForward();

				if(IsInvoking ("DisablePreviousLevelNotPlayedDialogue"))
				{
					CancelInvoke("DisablePreviousLevelNotPlayedDialogue");
				}

				Invoke("DisablePreviousLevelNotPlayedDialogue",2.5f);
			}
		}


       
		// The panel refresh is deferred to the next Update through the flag.
		Updated();
		buttonClick.Play();

		switch (difficultyType)
		{
			case (int)DifficultyType.Easy:
				GameAnalytics.NewDesignEvent("UI_Navigation:Level_Selection_Screen:Difficulty_Level_Easy_BtnClick:", 0f);
				break;
			case (int)DifficultyType.Medium:
				GameAnalytics.NewDesignEvent("UI_Navigation:Level_Selection_Screen:Difficulty_Level_Medium_BtnClick:", 0f);
				break;
			case (int)DifficultyType.Hard:
				GameAnalytics.NewDesignEvent("UI_Navigation:Level_Selection_Screen:Difficulty_Level_Hard_BtnClick:", 0f); 
				break;
		}
	}

	/// <summary>
	/// Each requirement widget sits two levels below the row object that is shown or hidden, so the
	/// layout must keep that nesting.
	/// </summary>
	private void ResetRequirements()
	{
		requiredRankNo.transform.parent.parent.gameObject.SetActive(true);
		requiredAccuracy.transform.parent.parent.gameObject.SetActive(true);
		requiredSpeed.transform.parent.parent.gameObject.SetActive(true);
		requiredStamina.transform.parent.parent.gameObject.SetActive(true);
	}

	void UpdateCurrentSportData()
	{
		SportData currentSport = sports[GameConstants.sportsNo];
		DifficultyLevel currentDifficultyLevel = currentSport.difficultyLevels[difficultyType];

		PlayerPrefsDataHandler playerPrefsDataHandler = PlayerPrefsDataHandler.Instance;
		// Preferences are reloaded here so the counts below reflect anything saved since OnEnable.
		playerPrefsDataHandler.GetPreferences();

		// Update the Sport UI.
		sportName.text = currentSport.sportName;
		sportImage.sprite = currentSport.sportImage;
		// Medal, try and failure counts come from the saved preference data, not from the tries
		// and failures fields of DifficultyLevel.
		goldCount.text = playerPrefsDataHandler.currentSelectedSportData.goldMedals.ToString();
		silverCount.text = playerPrefsDataHandler.currentSelectedSportData.silverMedals.ToString();
		bronzeCount.text = playerPrefsDataHandler.currentSelectedSportData.bronzeMedals.ToString();
		triesCount.text = playerPrefsDataHandler.currentSelectedSportData.tries.ToString();
		failureCount.text = playerPrefsDataHandler.currentSelectedSportData.failures.ToString();

		// Update the Requirement UI.
		requiredRankNo.text = currentDifficultyLevel.requirements.requiredRank.ToString();
		SetRequirement(requiredAccuracy, currentDifficultyLevel.requirements.accuracy);
		SetRequirement(requiredSpeed, currentDifficultyLevel.requirements.speed);
		SetRequirement(requiredStamina, currentDifficultyLevel.requirements.stamina);

		// These calls run after SetRequirement, so every requirement type is written into the
		// static data with whether it is applied at this level.
		SetStaticRequirement(currentDifficultyLevel.requirements.accuracy);
		SetStaticRequirement(currentDifficultyLevel.requirements.speed);
		SetStaticRequirement(currentDifficultyLevel.requirements.stamina);

		// Update the Player UI.
		PlayerData playerData = PlayerPrefsDataHandler.Instance.playerData;

		playerRankNo.text = playerData.playerRank.ToString();
		playerXpLevelNo.text = playerData.playerXpLevelNo.ToString();
		// Player stats are used directly as fill fractions; Image.fillAmount keeps them within 0
		// to 1.
		playerXpLevelValue.fillAmount = playerData.playerXpLevelValue;
		playerAccuracy.fillAmount = playerData.playerAccuracy;
		playerSpeed.fillAmount = playerData.playerSpeed;
		playerStamina.fillAmount = playerData.playerStamina;
	}

	/// <summary>
	/// An applied requirement shows RequiredAmount as a fill fraction, so 0.6 fills 60% of the bar,
	/// and it writes the static data. One that is not applied hides its row, which only the next
	/// ResetRequirements brings back.
	/// </summary>
	void SetRequirement(Image requirementImage, Requirement requirement)
	{
		if (requirement.isRequirementApplied)
		{
			requirementImage.fillAmount = requirement.RequiredAmount;
			SetStaticRequirement(requirement);
		}
		else
		{
			requirementImage.transform.parent.parent.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Writes the applied flag of the passed requirement, but takes the value from a fixed level
	/// chosen by GameConstants.currentDifficulty: Easy reads difficultyLevels[1], while Medium and
	/// Hard read difficultyLevels[2]. Example: on Easy, with level 0 accuracy applied and level 1
	/// accuracy at 0.6, static accuracy becomes applied with value 0.6. A type matching no branch
	/// writes nothing.
	/// </summary>
	void SetStaticRequirement(Requirement requirement)
	{
		if (requirement.requirementType == RequirementType.Accuracy)
		{
			GameConstants.sportsRequirementData.accuracy.isRequirementApplied = requirement.isRequirementApplied;
			float value = 0;

			// Branches on the shared static difficulty, which OnEnable and ChangeDifficultyMode
			// set together with the local field.
			if (GameConstants.currentDifficulty == DifficultyType.Easy)
			{
				value = sports[GameConstants.sportsNo].difficultyLevels[1].requirements.accuracy.RequiredAmount;
				GameConstants.sportsRequirementData.accuracy.requirementValue = value;
			}
			else if (GameConstants.currentDifficulty == DifficultyType.Medium)
			{
				value = sports[GameConstants.sportsNo].difficultyLevels[2].requirements.accuracy.RequiredAmount;
				GameConstants.sportsRequirementData.accuracy.requirementValue = value;
			}
			else
			{
				value = sports[GameConstants.sportsNo].difficultyLevels[2].requirements.accuracy.RequiredAmount;
				GameConstants.sportsRequirementData.accuracy.requirementValue = value;
			}
		}
		else if (requirement.requirementType == RequirementType.Speed)
		{
			GameConstants.sportsRequirementData.speed.isRequirementApplied = requirement.isRequirementApplied;
			float value = 0;

			if (GameConstants.currentDifficulty == DifficultyType.Easy)
			{
				value = sports[GameConstants.sportsNo].difficultyLevels[1].requirements.speed.RequiredAmount;
				GameConstants.sportsRequirementData.speed.requirementValue = value;
			}
			else if (GameConstants.currentDifficulty == DifficultyType.Medium)
			{
				value = sports[GameConstants.sportsNo].difficultyLevels[2].requirements.speed.RequiredAmount;
				GameConstants.sportsRequirementData.speed.requirementValue = value;
			}
			else
			{
				value = sports[GameConstants.sportsNo].difficultyLevels[2].requirements.speed.RequiredAmount;
				GameConstants.sportsRequirementData.speed.requirementValue = value;
			}
		}
		else if (requirement.requirementType == RequirementType.Stamina)
		{
			GameConstants.sportsRequirementData.stamina.isRequirementApplied = requirement.isRequirementApplied;
			float value = 0;
			if (GameConstants.currentDifficulty == DifficultyType.Easy)
			{
				value = sports[GameConstants.sportsNo].difficultyLevels[1].requirements.stamina.RequiredAmount;
				GameConstants.sportsRequirementData.stamina.requirementValue = value;
			}
			else if (GameConstants.currentDifficulty == DifficultyType.Medium)
			{
				value = sports[GameConstants.sportsNo].difficultyLevels[2].requirements.stamina.RequiredAmount;
				GameConstants.sportsRequirementData.stamina.requirementValue = value;
			}
			else
			{
				value = sports[GameConstants.sportsNo].difficultyLevels[2].requirements.stamina.RequiredAmount;
				GameConstants.sportsRequirementData.stamina.requirementValue = value;
			}
		}
	}

	void UpdateXpLevelData()
	{
	}
}

public enum RequirementType { Accuracy, Speed, Stamina }

[System.Serializable]
public class Requirement
{
	/// <summary>
	/// Chooses which static slot SetStaticRequirement writes.
	/// </summary>
	public RequirementType requirementType;
	public bool isRequirementApplied;
	/// <summary>
	/// Shown as an image fill fraction and copied into the static requirement data.
	/// </summary>
	public float RequiredAmount;
}

[System.Serializable]
public class Achievements
{
}
