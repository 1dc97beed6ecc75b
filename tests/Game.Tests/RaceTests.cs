using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// J18-J20: the sack race, hurdle race and rope climbing rounds. Character motion comes from
    /// animation clips, which are absent, so where a clip would move the player the test does.
    /// </summary>
    public class RaceTests : EngineTest
    {
        private static void SackRaceReady(int difficulty = 0)
        {
            EnterRound(2, difficulty);
            Wait(2f);
            Click("ObjectiveUpdater");
            Wait(1f);
            Click("HideTutorialPanel1");
            Wait(4.5f);
        }

        // Taps whenever the balance bar drops below the middle of the band, as a player does.
        private static void TapInBand(float seconds)
        {
            Image bar = Find<Image>("BalanceBar1");
            for (float t = 0; t < seconds; t += EngineHost.FrameTime)
            {
                if (bar.fillAmount < 0.48f) Do("press action");
                else EngineHost.Frame();
            }
        }

        private static Transform RaceReady(int sport, int difficulty = 0)
        {
            EnterRound(sport, difficulty);
            Wait(2f);
            Click("ObjectiveUpdater");
            Wait(5f);
            return ObjectivesManager.instance.player.transform;
        }

        // Moves the player along the hurdle track, over a hurdle where jump is set.
        private static void Run(Transform player, float toZ, float speed, bool jump)
        {
            while (player.position.z < toZ && Find("LevelsParent").transform.GetChild(0).gameObject.activeSelf)
            {
                Vector3 p = player.position;
                player.position = new Vector3(p.x, jump ? 2f : 0f, p.z + speed * EngineHost.FrameTime);
                EngineHost.Frame();
            }
        }

        [Fact]
        public void J18_TappingKeepsTheBalanceAndWinsTheSackRace()
        {
            SackRaceReady();
            Transform racer = Find("PlayerRacer").transform;
            Transform opponent = Find("OpponentRacer").transform;
            float start = racer.localPosition.z;
            TapInBand(10f);
            Image bar = Find<Image>("BalanceBar1");
            Assert.InRange(bar.fillAmount, 0.35f, 0.65f);
            Assert.Equal(1f, bar.fillAmount + Find<Image>("BalanceBar2").fillAmount, 2);
            Assert.True(racer.localPosition.z - start > 4f);
            Assert.True(opponent.localPosition.z > 0.5f);
            TapInBand(15f);
            Wait(4f);
            Assert.True(Find("LevelCompletePanel").activeSelf);
            Assert.Equal(AchievementStatus.Gold, GameConstants.achievementStatus);
            Assert.Equal(1, PlayerPrefs.GetInt("SackRaceEasyGoldMedals"));
        }

        [Fact]
        public void J19_HurdleRunnersRaceAndThePlaceGivesTheMedal()
        {
            Transform player = RaceReady(3);
            Transform runner = Find("HurdleRunner0").transform;
            Wait(1f);
            Assert.True(runner.localPosition.z > 2f);
            for (int i = 0; i < 5; i++)
            {
                Run(player, 9f + 10 * i, 8f, false);
                Run(player, 11f + 10 * i, 8f, true);
            }
            Run(player, 62f, 8f, false);
            Assert.Equal(0, GameConstants.position);
            Wait(4f);
            Assert.True(runner.localPosition.z > 2f);
            Assert.Equal(AchievementStatus.Gold, GameConstants.achievementStatus);
            Assert.Equal(1, PlayerPrefs.GetInt("HurdleRaceEasyGoldMedals"));
        }

        [Fact]
        public void J20_HoldingActionClimbsTheRopeAndTheTopEndsTheClimb()
        {
            Transform player = RaceReady(4);
            Transform rope = Find("Rope").transform;
            Transform climber = Find("RopeClimber0").transform;
            CrossPlatformInputManager.SetButtonDown("Action");
            while (player.localPosition.y < 5.9f && Time.time < 200)
            {
                player.position += Vector3.up * 0.6f * EngineHost.FrameTime;
                EngineHost.Frame();
            }
            CrossPlatformInputManager.SetButtonUp("Action");
            Assert.True(rope.localScale.y < 30f);
            Assert.True(climber.localPosition.y > 0.5f);
            Wait(12f);
            Assert.True(Find("LevelCompletePanel").activeSelf);
            Assert.Equal(AchievementStatus.Gold, GameConstants.achievementStatus);
            Assert.Equal(1, PlayerPrefs.GetInt("RopeClimbingEasyGoldMedals"));
        }
    }
}
