/*
 * Exercises the round-end bookkeeping of PlayerPrefsDataHandler directly. Each test starts the
 * game to get the handler and sets sport, difficulty, medal and failure through Play. Results are
 * read either from PlayerPrefs keys built from sport, difficulty and counter name, or from the
 * handler's playerData. Play reloads preferences before each update, so a value put on playerData
 * without SetPreferences is replaced by the stored one, as the 0.9 case shows. Requirement data
 * and consecutiveTries are static GameConstants fields, set before a round.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// J10: the progress rules of PlayerPrefsDataHandler, started as the Splash scene holds it.
    /// </summary>
    public class ProgressTests : EngineTest
    {
        /// <summary>
        /// Hides the base StartGame with new, so a test gets the handler created by the Splash
        /// scene in one call.
        /// </summary>
        private static new PlayerPrefsDataHandler StartGame()
        {
            EngineTest.StartGame();
            return PlayerPrefsDataHandler.Instance;
        }

        /// <summary>
        /// The sport and difficulty strings choose which stored keys GetPreferences reads. The
        /// static achievementStatus is set before the update, and failure marks the round as lost.
        /// </summary>
        private static void Play(PlayerPrefsDataHandler h, string sport, DifficultyType difficulty, AchievementStatus status, bool failure)
        {
            h.currentSports = sport;
            h.currentDifficultyLevel = difficulty.ToString();
            GameConstants.currentDifficulty = difficulty;
            GameConstants.achievementStatus = status;
            h.GetPreferences();
            h.UpdateLevelCompleteData(failure);
        }

        [Fact]
        public void J10_RoundsAreCountedSavedAndReadBackAfterRestart()
        {
            PlayerPrefsDataHandler h = StartGame();
            Assert.Equal(1, PlayerPrefs.GetInt("XpLevelNo"));
            Assert.Equal(0.1f, PlayerPrefs.GetFloat("Accuracy"));
            Assert.True(PlayerPrefs.HasKey("RopeClimbingHardGoldMedals"));

            // Two consecutive tries and an applied accuracy requirement of 0.4. After the restart
            // the expected results are one try, one gold, the played flag, an XP value of 0.5, and
            // accuracy raised from 0.1 to 0.4.
            GameConstants.consecutiveTries = 2;
            GameConstants.sportsRequirementData.accuracy = new RequirementData { isRequirementApplied = true, requirementValue = 0.4f };
            Play(h, "BasketBall", DifficultyType.Easy, AchievementStatus.Gold, false);

            Restart();
            h = StartGame();
            h.currentSports = "BasketBall";
            h.currentDifficultyLevel = "Easy";
            h.GetPreferences();
            Assert.Equal(1, h.currentSelectedSportData.tries);
            Assert.Equal(1, h.currentSelectedSportData.goldMedals);
            Assert.Equal(1, h.currentSelectedSportData.playedLevel);
            Assert.Equal(0, h.currentSelectedSportData.failures);
            Assert.Equal(0.5f, h.playerData.playerXpLevelValue, 4);
            Assert.Equal(0.4f, h.playerData.playerAccuracy);
        }

        [Fact]
        public void XpCarriesWholeLevelsAndRankFollowsEvenLevels()
        {
            PlayerPrefsDataHandler h = StartGame();
            h.playerData.playerXpLevelValue = 0.9f;
            GameConstants.consecutiveTries = 3;
            Play(h, "Archery", DifficultyType.Hard, AchievementStatus.Silver, false);
            // 0.9 read back from storage is 0, so 0.7 + 3 * 0.2 = 1.3 carries one level.
            Assert.Equal(2, h.playerData.playerXpLevelNo);
            Assert.Equal(0.3f, h.playerData.playerXpLevelValue, 4);
            Assert.Equal(1, h.playerData.playerRank);

            // A value set on playerData lasts only if SetPreferences writes it before Play
            // reloads. From 0.5, a Medium bronze round with no tries crosses a level, from 2 to 3,
            // and the rank stays 1.
            h.playerData.playerXpLevelValue = 0.5f;
            h.SetPreferences();
            GameConstants.consecutiveTries = 0;
            Play(h, "Archery", DifficultyType.Medium, AchievementStatus.Bronze, false);
            Assert.Equal(3, h.playerData.playerXpLevelNo);
            Assert.Equal(1, h.playerData.playerRank);

            // From a stored 0.9, the next Medium bronze round reaches level 4 and the rank becomes
            // 2. The expected ranks match half the level rounded down: 2 gives 1, 3 gives 1, 4
            // gives 2.
            h.playerData.playerXpLevelValue = 0.9f;
            h.SetPreferences();
            Play(h, "Archery", DifficultyType.Medium, AchievementStatus.Bronze, false);
            Assert.Equal(4, h.playerData.playerXpLevelNo);
            Assert.Equal(2, h.playerData.playerRank);

            // Calling the update directly at Normal, without Play, is expected to leave an XP
            // value of 0.4.
            GameConstants.currentDifficulty = DifficultyType.Normal;
            h.UpdateLevelCompleteData(false);
            Assert.Equal(0.4f, h.playerData.playerXpLevelValue, 4);
        }

        [Fact]
        public void FailureCountsTriesAndFailuresButNoMedalOrPlayedFlag()
        {
            PlayerPrefsDataHandler h = StartGame();
            // A lost round with Gold status counts a try and a failure but no gold medal. A
            // Disqualified round without failure counts a try and sets the played flag. Nothing is
            // written under the Easy keys, and the two rounds leave XpLevelNo at 2.
            Play(h, "SackRace", DifficultyType.Medium, AchievementStatus.Gold, true);
            Play(h, "SackRace", DifficultyType.Medium, AchievementStatus.Disqualified, false);

            Assert.Equal(2, PlayerPrefs.GetInt("SackRaceMediumTries"));
            Assert.Equal(1, PlayerPrefs.GetInt("SackRaceMediumFailures"));
            Assert.Equal(0, PlayerPrefs.GetInt("SackRaceMediumGoldMedals"));
            Assert.Equal(1, PlayerPrefs.GetInt("SackRaceMediumPlayedLevel"));
            Assert.Equal(0, PlayerPrefs.GetInt("SackRaceEasyTries"));
            Assert.Equal(2, h.playerData.playerXpLevelNo);
        }

        [Fact]
        public void EachMedalCountsUnderItsSportAndDifficulty()
        {
            PlayerPrefsDataHandler h = StartGame();
            // Each status lands in its own counter key, and tries add up per sport and difficulty:
            // 3 for HurdleRaceHard.
            Play(h, "HurdleRace", DifficultyType.Hard, AchievementStatus.Silver, false);
            Play(h, "HurdleRace", DifficultyType.Hard, AchievementStatus.Bronze, false);
            Play(h, "HurdleRace", DifficultyType.Hard, AchievementStatus.Bronze, false);
            Play(h, "RopeClimbing", DifficultyType.Easy, AchievementStatus.Gold, false);

            Assert.Equal(1, PlayerPrefs.GetInt("HurdleRaceHardSilverMedals"));
            Assert.Equal(2, PlayerPrefs.GetInt("HurdleRaceHardBronzeMedals"));
            Assert.Equal(0, PlayerPrefs.GetInt("HurdleRaceHardGoldMedals"));
            Assert.Equal(1, PlayerPrefs.GetInt("RopeClimbingEasyGoldMedals"));
            Assert.Equal(3, PlayerPrefs.GetInt("HurdleRaceHardTries"));
        }

        [Fact]
        public void StatsRiseToAnAppliedRequirementAndNeverFall()
        {
            PlayerPrefsDataHandler h = StartGame();
            // Speed rises from its starting 0.1 to its applied requirement of 0.6. Stamina's
            // applied requirement of 0.05 is below 0.1, so stamina stays at 0.1. Accuracy's 0.9 is
            // not applied, so accuracy stays at 0.1.
            GameConstants.sportsRequirementData.speed = new RequirementData { isRequirementApplied = true, requirementValue = 0.6f };
            GameConstants.sportsRequirementData.stamina = new RequirementData { isRequirementApplied = true, requirementValue = 0.05f };
            GameConstants.sportsRequirementData.accuracy = new RequirementData { isRequirementApplied = false, requirementValue = 0.9f };
            Play(h, "Archery", DifficultyType.Easy, AchievementStatus.Gold, false);

            Assert.Equal(0.6f, PlayerPrefs.GetFloat("Speed"));
            Assert.Equal(0.1f, PlayerPrefs.GetFloat("Stamina"));
            Assert.Equal(0.1f, PlayerPrefs.GetFloat("Accuracy"));
        }

    }
}
