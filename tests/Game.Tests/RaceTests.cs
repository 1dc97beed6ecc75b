/*
 * Plays race rounds from start to finish through EnterRound, scripted input strings passed to Do,
 * and waits. It then checks racer positions, bar fill amounts, the end panels and the medal
 * counters saved under sport and difficulty. The ready helpers wait through the intro and close
 * the objective panel and, for the sack race, the tutorial panel. Some tests set positions, fill
 * amounts or Rigidbody flags by hand to reach a case directly. One test reads private fields of
 * the sack-race AI by reflection, which ties it to those field names.
 */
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
        /// <summary>
        /// Enters sport 2 at the given difficulty, closes the objective and tutorial panels in
        /// turn, and then waits 4.5 s more.
        /// </summary>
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
            // Each pass counts one frame time, whether it taps or only steps a frame.
            for (float t = 0; t < seconds; t += EngineHost.FrameTime)
            {
                if (bar.fillAmount < 0.48f) Do("press action");
                else EngineHost.Frame();
            }
        }

        /// <summary>
        /// The same intro for the hurdle round (3) and the rope round (4), without the tutorial
        /// step; returns the player's transform from the objectives manager.
        /// </summary>
        private static Transform RaceReady(int sport, int difficulty = 0)
        {
            EnterRound(sport, difficulty);
            Wait(2f);
            Click("ObjectiveUpdater");
            Wait(5f);
            return ObjectivesManager.instance.player.transform;
        }

        // Runs the hurdle track and jumps each hurdle, with the README's moves.
        private static void RunTheHurdles()
        {
            Do("move 0 0 1.5 0.2");
            // Five passes, each made of a run, an up move, a run and a down move, followed by a
            // final run.
            for (int i = 0; i < 5; i++)
            {
                Do("move 0 0 5 0.7");
                Do("move 0 1.5 1 0.15");
                Do("move 0 0 3 0.5");
                Do("move 0 -1.5 1 0.15");
            }
            Do("move 0 0 8 1");
        }

        [Fact]
        public void J18_TappingKeepsTheBalanceAndWinsTheSackRace()
        {
            SackRaceReady();
            Transform racer = Find("PlayerRacer").transform;
            Transform opponent = Find("OpponentRacer").transform;
            float start = racer.localPosition.z;
            TapInBand(10f);
            // After 10 s of tapping, the balance must lie inside 0.35–0.65 and the two bars must
            // sum to 1. The racer must have gone more than 4 forward and the opponent more than
            // 0.5.
            Image bar = Find<Image>("BalanceBar1");
            Assert.InRange(bar.fillAmount, 0.35f, 0.65f);
            Assert.Equal(1f, bar.fillAmount + Find<Image>("BalanceBar2").fillAmount, 2);
            Assert.True(racer.localPosition.z - start > 4f);
            Assert.True(opponent.localPosition.z > 0.5f);
            // Another 15 s of taps and a 4 s wait are expected to finish the race in first place
            // and record one Easy gold.
            TapInBand(15f);
            Wait(4f);
            Assert.True(Find("LevelCompletePanel").activeSelf);
            Assert.Equal(AchievementStatus.Gold, GameConstants.achievementStatus);
            Assert.Equal(1, PlayerPrefs.GetInt("SackRaceEasyGoldMedals"));
        }

        [Fact]
        public void J19_HurdleRunnersRaceAndThePlaceGivesTheMedal()
        {
            RaceReady(3);
            // The camera is expected at a 23° pitch with no roll.
            Vector3 view = ObjectivesManager.instance.playerCam.transform.eulerAngles;
            Assert.Equal(23f, view.x, 2);
            Assert.Equal(0f, view.z, 2);
            Transform runner = Find("HurdleRunner0").transform;
            RunTheHurdles();
            // Three hurdle hits are counted, yet place 0, the first, still gives gold. The first
            // AI runner must have moved beyond 2.
            Assert.Equal("3", Find<Text>("MistakesCountText").text);
            Assert.Equal(0, GameConstants.position);
            Assert.True(runner.localPosition.z > 2f);
            Wait(4f);
            Assert.True(Find("LevelCompletePanel").activeSelf);
            Assert.Equal(AchievementStatus.Gold, GameConstants.achievementStatus);
            Assert.Equal(1, PlayerPrefs.GetInt("HurdleRaceEasyGoldMedals"));
        }

        [Fact]
        public void J20_HoldingActionClimbsTheRopeAndTheTopEndsTheClimb()
        {
            RaceReady(4);
            Transform rope = Find("Rope").transform;
            Transform climber = Find("RopeClimber0").transform;
            Do("down Action");
            Do("move 0 5 0 8");
            // After the move the Action button is no longer held, the rope has shortened from its
            // 30 scale, and the climber has risen. Twelve seconds later the climb ends with gold.
            Assert.False(CrossPlatformInputManager.GetButton("Action"));
            Assert.True(rope.localScale.y < 30f);
            Assert.True(climber.localPosition.y > 0.5f);
            Wait(12f);
            Assert.True(Find("LevelCompletePanel").activeSelf);
            Assert.Equal(AchievementStatus.Gold, GameConstants.achievementStatus);
            Assert.Equal(1, PlayerPrefs.GetInt("RopeClimbingEasyGoldMedals"));
        }
    
        [Fact]
        public void SackRaceBandsMoveTheRacerAndOverfillingTrips()
        {
            SackRaceReady();
            TapInBand(3f);
            Transform racer = Find("PlayerRacer").transform;
            Image bar = Find<Image>("BalanceBar1");
            Animator anim = racer.GetComponent<Animator>();
            // Each entry gives a fill, the expected animator bool and the forward move per physics
            // step. A 0.2 s wait is taken as ten steps, so SackJump at 0.5 moves 0.15 and SackTrip
            // at 0.9 moves only 0.01.
            var bands = new[] { (0.1f, "SackIdle", 0f), (0.3f, "SlowJump", 0.005f), (0.5f, "SackJump", 0.015f), (0.9f, "SackTrip", 0.001f) };
            foreach (var (fill, state, perStep) in bands)
            {
                bar.fillAmount = fill;
                float z = racer.localPosition.z;
                Wait(0.2f);
                Assert.True(anim.GetBool(state), state);
                Assert.Equal(perStep * 10, racer.localPosition.z - z, 3);
            }
            // After the 0.9 band the bar is left at 0.87, and the pointer sits at fill × 250, here
            // 217.5.
            Assert.Equal(0.87f, bar.fillAmount, 3);
            Assert.Equal(bar.fillAmount * 250f, ((RectTransform)Find("BalancePointer1").transform).anchoredPosition.x, 2);

            // Each tap counts once, whatever the physics steps of its frame: 30 taps over 100 steps.
            bar.fillAmount = 0.1f;
            for (int i = 0; i < 30; i++) Do("press action");
            Assert.InRange(bar.fillAmount, 0.78f, 0.80f);
        }

        [Fact]
        public void SackRaceOpponentSpeedFollowsTheDifficultyAndStopsAtItsFinish()
        {
            SackRaceReady(2);
            var ai = Object.FindObjectOfType<SackRaceAIController>();
            float Field(string name) => (float)typeof(SackRaceAIController).GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(ai);
            // Difficulty 2 sets the opponent's speed range to 0.45–0.65. Placing the AI at z 11.5
            // counts as its finish: the finish marker hides, desired speed drops to 0, and the AI
            // moves less than 0.3 in a later second.
            Assert.Equal(0.45f, Field("desiredSpeedRangeMin"));
            Assert.Equal(0.65f, Field("desiredSpeedRangeMax"));
            Wait(5.5f);
            Assert.InRange(Field("desiredSpeed"), 0.45f, 0.65f);
            ai.transform.localPosition = new Vector3(3, 0, 11.5f);
            Wait(0.1f);
            Assert.False(Find("OpponentFinish").activeSelf);
            Assert.Equal(0f, Field("desiredSpeed"));
            Wait(5f);
            float z = ai.transform.localPosition.z;
            Wait(1f);
            Assert.InRange(ai.transform.localPosition.z - z, 0f, 0.3f);
        }

        [Fact]
        public void HurdlesAllowThreeHitsAndTheFourthOrLeavingTheTrackFails()
        {
            RaceReady(3);
            // Moving 35 forward in 5 s keeps the mistake count at 0 with no failure. Moving 10
            // more in 1 s fails the round.
            Do("move 0 0 35 5");
            Assert.Equal("0", Find<Text>("MistakesCountText").text);
            Assert.False(Find("LevelFailedPanel").activeSelf);
            Do("move 0 0 10 1");
            Assert.True(Find("LevelFailedPanel").activeSelf);

            Restart();
            RaceReady(3);
            // A sideways move off the track fails the round. The Easy failures counter reads 2
            // because the first round's failure was saved before the Restart.
            Do("move 3 0 0 0.5");
            Assert.True(Find("LevelFailedPanel").activeSelf);
            Assert.Equal(2, PlayerPrefs.GetInt("HurdleRaceEasyFailures"));
        }

        [Fact]
        public void TheRopeShortensOnlyWhileActionIsHeldAndReleaseFreezesTheBody()
        {
            Transform player = RaceReady(4);
            Transform rope = Find("Rope").transform;
            Rigidbody body = player.GetComponent<Rigidbody>();
            // The body is made dynamic and free of gravity so that the test can see the release
            // turn it kinematic.
            body.isKinematic = false;
            body.useGravity = false;
            Do("hold Action 1");
            float held = rope.localScale.y;
            // One second of holding is 29 to 32 shortening steps of 0.1 from 30, which gives a
            // scale of 26.8–27.1. After release the body is kinematic, the animator is paused, and
            // the rope keeps its length for the next second.
            Assert.InRange(held, 30f - 0.1f * 32, 30f - 0.1f * 29);
            Assert.True(body.isKinematic);
            Assert.Equal(0f, player.GetComponent<Animator>().speed);
            Wait(1f);
            Assert.Equal(held, rope.localScale.y);
            // Pressing Action again restarts the animator and shortens the rope further.
            CrossPlatformInputManager.SetButtonDown("Action");
            Wait(0.5f);
            Assert.Equal(1f, player.GetComponent<Animator>().speed);
            Assert.True(rope.localScale.y < held);
        }
    }
}
