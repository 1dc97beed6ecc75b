/*
 * Plays whole basketball and archery rounds in the GamePlay scene as a player would. Each test
 * enters a round, clicks through the objective dialog and tutorial, and waits out the countdown.
 * It then presses, clicks and tilts while checking panels, texts, the clock bar, Time.timeScale
 * and saved PlayerPrefs. The private helpers bundle these start-up and input sequences with fixed
 * waits, so their timings must stay in step with the scene's own delays. Some tests write straight
 * into static GameConstants or controller fields to force a score, then call the controller
 * methods that grade it. Tests that check two outcomes call Restart() and set the round up again.
 */
using GameAnalyticsSDK;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// J11-J17: rounds in the GamePlay scene, entered from the sport selection and played with the
    /// inputs a player gives.
    /// </summary>
    public class GamePlayTests : EngineTest
    {
        /// <summary>
        /// Sport index 0 is basketball. The closing 4.5 s covers the countdown that J11 measures:
        /// "3" turns to "GO!" after 2.9 s, and the text is gone 1.5 s later. So the controls are
        /// live when this returns.
        /// </summary>
        private static void BasketballReady(int difficulty = 0)
        {
            EnterRound(0, difficulty);
            Wait(2f);
            Click("ObjectiveUpdater");
            Wait(2f);
            Click("HideTutorialPanel0");
            Wait(4.5f);
        }

        /// <summary>
        /// Each press is followed by 2.1 s, a little over the 2 s after which J16 sees a dunk
        /// counted. Ten throws therefore spend 21 s of the round clock.
        /// </summary>
        private static void Throw(int times)
        {
            for (int i = 0; i < times; i++)
            {
                Do("press Action");
                Wait(2.1f);
            }
        }

        /// <summary>
        /// Sport index 1 is archery. It has no tutorial panel to hide, so only the objective is
        /// dismissed before the same 4.5 s countdown wait.
        /// </summary>
        private static void ArcheryReady(int difficulty = 0)
        {
            EnterRound(1, difficulty);
            Wait(2f);
            Click("ObjectiveUpdater");
            Wait(4.5f);
        }

        /// <summary>
        /// In J17, 1.5 s of held aim brings the bow camera below 10 degrees of field of view. After
        /// release, the view is back above 50 within 3 s, so each call starts its shot unzoomed.
        /// </summary>
        private static void Shoot()
        {
            Do("down AimButton");
            Wait(1.5f);
            Do("up AimButton");
            Wait(3f);
        }

        /// <summary>
        /// Some dialogs are judged by position rather than active state: a local y above -100
        /// counts as shown. The hidden tip's -800 in J12 therefore reads as not shown.
        /// </summary>
        private static bool OnScreen(string name) { return Find(name).transform.localPosition.y > -100f; }

        [Fact]
        public void J11_ARoundRunsItsStepsToTheLevelCompletePanelAndSavesProgress()
        {
            // With the default difficulty 0, progress lands under the "BasketBallEasy" keys.
            // Difficulty 1 maps to "Medium" in J16, and archery difficulty 2 maps to "Hard".
            EnterRound(0);
            Assert.Equal("GamePlay", Scene);
            // Alpha starts at 1 and is below 1 after 2.5 s. The precision 2 compares to two
            // decimal places.
            Assert.Equal(1f, GUI.color.a, 2);
            Wait(2.5f);
            Assert.True(GUI.color.a < 1f);
            Assert.True(Find("ObjectiveDialogue").activeSelf);
            // Only the start of the objective sentence is compared.
            string typed = Find<Text>("LevelObjectiveText").text;
            Assert.StartsWith("Basketball: throw", typed);
            Click("ObjectiveUpdater");
            Assert.False(Find("ObjectiveDialogue").activeSelf);
            Assert.True(Find("Clock").activeSelf);
            Wait(2f);
            Assert.True(Find("BasketballTutorial").activeSelf);
            Click("HideTutorialPanel0");
            Assert.Equal("3", Find<Text>("Counting").text);
            Wait(2.9f);
            Assert.Equal("GO!", Find<Text>("Counting").text);
            Wait(1.5f);
            Assert.False(Find("CountingText").activeSelf);
            Assert.True(Find("BasketballControls").activeSelf);
            // The clock bar is still above 0.1 after the tenth throw. The level therefore ends on
            // the last ball, not on time running out.
            Throw(10);
            Assert.True(Find<Image>("ClockBar").fillAmount > 0.1f);
            Wait(6f);
            Assert.True(Find("LevelCompletePanel").activeSelf);
            Assert.True(Find<AudioSource>("LevelCompleteSound").isPlaying);
            Assert.False(Find("GameSound").activeSelf);
            // Completion freezes time, and each sport-and-difficulty pair keeps its own medal and
            // played counters.
            Assert.Equal(0f, Time.timeScale);
            Assert.Equal(1, PlayerPrefs.GetInt("BasketBallEasyGoldMedals"));
            Assert.Equal(1, PlayerPrefs.GetInt("BasketBallEasyPlayedLevel"));
        }

        [Fact]
        public void J12_PauseResumeRestartAndTheResultPanels()
        {
            BasketballReady();
            Click("Pause");
            Assert.Equal(0f, Time.timeScale);
            Assert.True(Find("PausePanel").activeSelf);
            // The pause panel covers the controls.
            Do("press Action");
            // The try count staying at 10 shows the press never reached the thrower while paused.
            Assert.Equal(10, GameConstants.basketBallTries);
            float clock = Find<Image>("ClockBar").fillAmount;
            Wait(3f);
            // The bar must not move at all during 3 s of pause.
            Assert.Equal(clock, Find<Image>("ClockBar").fillAmount);
            Click("Resume");
            Assert.Equal(1f, Time.timeScale);
            Assert.False(Find("PausePanel").activeSelf);
            Click("ToggleVolume");
            Assert.Equal(0, PlayerPrefs.GetInt("Volume"));
            Assert.True(Find("VolumeOff").activeSelf);

            // Unity's bool conversion is false for a destroyed object. Assert.False(first) thus
            // passes only once the restart has replaced the old manager.
            ObjectivesManager first = ObjectivesManager.instance;
            Click("Pause");
            Click("RestartForPause");
            Wait(0.5f);
            Assert.False(first);
            Assert.Equal(0, ObjectivesManager.objectiveCounter);
            Assert.Equal(1f, Time.timeScale);
            // Same start-up sequence as BasketballReady, done inline because the round was
            // restarted, not entered.
            Wait(2f);
            Click("ObjectiveUpdater");
            Wait(2f);
            Click("HideTutorialPanel0");
            Wait(4.5f);
            Throw(10);
            Wait(6f);
            Click("EnableRateUsPanal");
            Assert.True(Find("RateUsPanel").activeSelf);
            Click("hookLoadRateUs");
            // Opening the rating link shows up as a "[open url]" line in the host's printed
            // output.
            Assert.Contains(EngineHost.Printed, l => l.StartsWith("[open url]"));
            Click("DisableRateUsPanalTrue");
            Assert.False(Find("RateUsPanel").activeSelf);
            Assert.True(GameConstants.rateUsPanelShowed);
            // If selectedLevel is n before "hookNextLevel", it must be n + 1 after, with the
            // GamePlay scene reloaded and no complete panel left over.
            int level = GameConstants.selectedLevel;
            Click("hookNextLevel");
            Wait(0.5f);
            Assert.Equal(level + 1, GameConstants.selectedLevel);
            Assert.Equal("GamePlay", Scene);
            Assert.False(Find("LevelCompletePanel").activeSelf);

            Click("Pause");
            Click("LoadMainMenuForPause");
            Wait(0.5f);
            Assert.Equal("MainMenu", Scene);

            // Level Selection after Level Complete runs unpaused: the tip hides again.
            Restart();
            BasketballReady();
            Throw(10);
            Wait(6f);
            Click("LCLevelSelection");
            Wait(0.5f);
            Click("UpdateTipToUnlockLevel0");
            Wait(3.5f);
            // The tolerance of 1 allows a decimal place of drift around -800.
            Assert.Equal(-800f, Find("Tip").transform.localPosition.y, 1);
        }

        [Fact]
        public void J13_TheFirstGameOverOffersARevivalTheNextFailsTheLevel()
        {
            BasketballReady();
            GameObject player = ObjectivesManager.instance.player;
            // The player is moved away first, so that the revival's respawn is visible as a
            // position change.
            player.transform.position = new Vector3(5, 0, 5);
            ObjectivesManager.instance.GameOver();
            Wait(0.1f);
            Assert.Equal(0f, Time.timeScale);
            Assert.True(Find("GameOverPanel").activeSelf);
            // A game over pauses time and hides the controls.
            Assert.False(Find("PlayerControls").activeSelf);

            Click("ShowRewardedVideoToGetReward0");
            Wait(0.1f);
            // The button suffix 0 matches the "rewarded video 0" entry the ad stub records.
            Assert.Contains("rewarded video 0", ConsoliAds.Shown);
            Assert.False(Find("GameOverPanel").activeSelf);
            Assert.True(Find("PlayerControls").activeSelf);
            Assert.Equal(1f, Time.timeScale);
            Vector3 spawn = Find("BasketballLevel").transform.GetChild(0).position;
            // The respawn point is the first child of BasketballLevel, and the player lands one
            // unit above it.
            Assert.Equal(spawn + Vector3.up, player.transform.position);
            // The offer dialog also listens to every completed video; with no offer placed it throws.
            Assert.All(EngineHost.Exceptions, e => Assert.Contains("PlaceOffer.Reward", e.StackTrace));
            // Cleared after the check so later steps start from an empty list.
            EngineHost.Exceptions.Clear();

            // The revival is spent, so the second game over goes straight to the failed panel and
            // records one failure.
            ObjectivesManager.instance.GameOver();
            Wait(0.1f);
            Assert.True(Find("LevelFailedPanel").activeSelf);
            Assert.Equal(1, PlayerPrefs.GetInt("BasketBallEasyFailures"));
            Click("LFRestart");
            Wait(0.5f);
            Assert.False(Find("LevelFailedPanel").activeSelf);
            Assert.Equal(1f, Time.timeScale);
        }

        [Fact]
        public void J14_TheClockAlertsThenTimeUpOffersMoreTimeOrFailsTheRound()
        {
            BasketballReady();
            Image bar = Find<Image>("ClockBar");
            // After 50 s the bar sits near half, the minute needle is near 180 degrees and the
            // hour needle near 15.
            Wait(50f);
            Assert.InRange(bar.fillAmount, 0.45f, 0.55f);
            Assert.InRange(Find("MinuteNeedle").transform.localEulerAngles.z, 170f, 190f);
            Assert.InRange(Find("HourNeedle").transform.localEulerAngles.z, 14f, 16f);
            Assert.False(Find<AudioSource>("Clock").isPlaying);
            Wait(41f);
            // The alarm sound and scale tween are silent at 50 s and running by 91 s. Time is up
            // by 101 s.
            Assert.True(Find<AudioSource>("Clock").isPlaying);
            Assert.True(Find<TweenScale>("Clock").enabled);
            Wait(10f);
            Assert.True(GameConstants.timeUp);
            Assert.Equal("Time is up! Watch a video for more time", Find<Text>("OfferText").text);
            Click("watchRewardedVideoToAvailOffer");
            Wait(0.1f);
            Assert.False(GameConstants.timeUp);
            // The extra time puts the bar at about 0.51. It climbs about 0.01 per second, reaching
            // about 0.6 ten seconds later, and another 41 s brings time-up again.
            Assert.InRange(bar.fillAmount, 0.5f, 0.52f);
            // The revived clock runs at its own pace and runs out again.
            Wait(10f);
            Assert.InRange(bar.fillAmount, 0.59f, 0.62f);
            Wait(41f);
            Assert.True(GameConstants.timeUp);

            Restart();
            BasketballReady();
            Wait(101f);
            Assert.True(GameConstants.timeUp);
            // Declining the time offer disqualifies the round and counts one easy-basketball
            // failure.
            Click("CencelOffer");
            Wait(1.5f);
            Assert.Equal(AchievementStatus.Disqualified, GameConstants.achievementStatus);
            Assert.True(Find("LevelFailedPanel").activeSelf);
            Assert.Equal(1, PlayerPrefs.GetInt("BasketBallEasyFailures"));
        }

        [Fact]
        public void J15_OffersShowGrantOnVideoSayWhenNoneAndLimitedOnesCancelThemselves()
        {
            BasketballReady();
            // By 31 s into play a boost offer is on screen with its text and icon.
            Wait(31f);
            Assert.True(OnScreen("OfferDialog"));
            Assert.Equal("Watch a video to boost your throws for 20 seconds", Find<Text>("OfferText").text);
            Assert.Equal("Boost", Find<Image>("OfferIcon").sprite.name);
            Click("watchRewardedVideoToAvailOffer");
            Wait(0.5f);
            Assert.Contains("rewarded video 0", ConsoliAds.Shown);
            Assert.True(Find("BoostTarget0").activeSelf);
            Assert.False(Find("OfferDialog").activeInHierarchy && OnScreen("OfferDialog"));
            // Analytics event names end with the offer name and the outcome, here the reward.
            Assert.Contains(GameAnalytics.Events, e => e.EndsWith("Offer Placed Is : Boost : Reward_Given"));

            // With no rewarded video available, the button shows VideoNotAvailable for about 2 s.
            // The offer stays up, then closes by itself 3 s later and logs a cancel event.
            ConsoliAds.rewardedVideoAvailable = false;
            PlaceOffer.Instance.PlaceOfferNow(3);
            Click("watchRewardedVideoToAvailOffer");
            Wait(0.5f);
            Assert.True(OnScreen("VideoNotAvailable"));
            Wait(2f);
            Assert.False(OnScreen("VideoNotAvailable"));
            Assert.True(OnScreen("OfferDialog"));
            Wait(3f);
            Assert.False(OnScreen("OfferDialog"));
            Assert.Contains(GameAnalytics.Events, e => e.EndsWith("Offer Placed Is : Boost : OfferCencel_BtnClick"));

            // Cancelling the offer placed by PlaceOfferNow(1) fails the level within 1.5 s.
            PlaceOffer.Instance.PlaceOfferNow(1);
            Click("CencelOffer");
            Wait(1.5f);
            Assert.True(Find("LevelFailedPanel").activeSelf);
        }

        [Fact]
        public void J16_BasketballThrowsDunksAndGivesAMedal()
        {
            BasketballReady(1);
            Assert.True(Find("Target1").activeSelf);
            Do("press Action");
            // The first press leaves 9 tries. A second press straight after still leaves 9, so a
            // new throw waits for the ball already in flight.
            Assert.Equal("Tries: 9", Find<Text>("Tries").text);
            Do("press Action");
            Assert.Equal(9, GameConstants.basketBallTries);
            Wait(2f);
            Assert.Equal("1 / 10", Find<Text>("Dunked").text);
            // One dunk of ten is counted after 2 s, and the net is back at unit scale.
            Assert.Equal(new Vector3(1, 1, 1), Find("Net").transform.localScale);
            Throw(8);
            // As if one ball had missed: the last ball, still in the air, makes the gold.
            GameConstants.basketBallDunked = 8;
            Throw(1);
            Wait(6f);
            Assert.Equal(AchievementStatus.Gold, GameConstants.achievementStatus);
            Assert.Equal(1, PlayerPrefs.GetInt("BasketBallMediumGoldMedals"));
        }

        [Fact]
        public void J17_ArcheryAimsZoomsShootsScoresAndGivesAMedal()
        {
            ArcheryReady();
            Assert.True(Find("AimButton").activeSelf);
            Camera bow = Find<Camera>("BowCamera");
            Do("down AimButton");
            Wait(1.5f);
            Assert.True(bow.fieldOfView < 10f);
            Do("tilt 1 0");
            Wait(2f);
            // Holding right tilt for 2 s leaves the crosshair at x 0.44. Then 0.88 s of left tilt
            // brings it back near 0, a speed of about 0.5 per second.
            Assert.Equal(0.44f, Find("CrossHair").transform.localPosition.x, 3);
            Do("tilt -1 0");
            Wait(0.88f);
            Assert.InRange(Find("CrossHair").transform.localPosition.x, -0.05f, 0.05f);
            Do("tilt 0 0");
            Do("up AimButton");
            Wait(0.5f);
            // One arrow stuck in the board adds one child, and the first of five shots leaves 4.
            Assert.Equal(1, Find("TargetBoard").transform.childCount - 1);
            Assert.Equal("4", Find<Text>("Shots").text);
            Wait(2.5f);
            Assert.True(bow.fieldOfView > 50f);
            for (int i = 0; i < 4; i++) Shoot();
            float score = float.Parse(Find<Text>("Score").text);
            // Five shots score at most 10 each, so a round is capped at 50.
            Assert.InRange(score, 1f, 50f);
            Wait(6f);
            Assert.True(Find("LevelCompletePanel").activeSelf);
            // 40 and up earns gold, 30 and up silver, otherwise bronze.
            Assert.Equal(score >= 40 ? AchievementStatus.Gold : score >= 30 ? AchievementStatus.Silver : AchievementStatus.Bronze, GameConstants.achievementStatus);
        }
    
        [Fact]
        public void BasketballMedalBandsAndTheOutOfTriesOffer()
        {
            BasketballReady(2);
            ThrowObjectController thrower = Find<ThrowObjectController>("Thrower");
            // At difficulty 2, 5 to 6 dunks give bronze, 7 to 8 silver and 9 gold.
            var bands = new[] { (5, AchievementStatus.Bronze), (6, AchievementStatus.Bronze), (7, AchievementStatus.Silver), (8, AchievementStatus.Silver), (9, AchievementStatus.Gold) };
            foreach (var (dunks, medal) in bands)
            {
                GameConstants.basketBallDunked = dunks;
                thrower.RunOutOfTries();
                Assert.Equal(medal, GameConstants.achievementStatus);
            }
            // Running out of tries hides the shoot button.
            Assert.False(thrower.ballShootButton.activeSelf);

            Restart();
            BasketballReady(2);
            Throw(10);
            Wait(0.5f);
            Assert.Equal(0, GameConstants.basketBallDunked);
            // Ten throws with no dunk pause the game and offer five more tries. Taking it resumes
            // play with exactly 5.
            Assert.Equal("Watch a video for 5 more tries", Find<Text>("OfferText").text);
            Assert.Equal(0f, Time.timeScale);
            Click("watchRewardedVideoToAvailOffer");
            Wait(0.1f);
            Assert.Equal(5, GameConstants.basketBallTries);
            Assert.Equal(1f, Time.timeScale);
            Throw(5);
            Wait(0.5f);
            Click("CencelOffer");
            Wait(2f);
            // When those five also run out, cancelling the repeat offer disqualifies the round.
            Assert.Equal(AchievementStatus.Disqualified, GameConstants.achievementStatus);
            Assert.True(Find("LevelFailedPanel").activeSelf);
        }

        [Fact]
        public void ArcheryRingsMedalsAndWindByDifficulty()
        {
            ArcheryReady(2);
            ArcherController archer = Object.FindObjectOfType<ArcherController>();
            ScoreCalculator rings = archer.scoreCalculator;
            // Scores fall with distance from centre in rings about 0.044 wide: 0.044 scores 10,
            // 0.045 scores 9, 0.44 scores 1 and 0.5 misses.
            Assert.Equal(10f, rings.GetArrowScore(0.044f));
            Assert.Equal(9f, rings.GetArrowScore(0.045f));
            Assert.Equal(1f, rings.GetArrowScore(0.44f));
            Assert.Equal(0f, rings.GetArrowScore(0.5f));

            Vector3 wind = Find("ArrowTarget").transform.localPosition;
            // Hard wind offsets the aim point by 0.2 to 0.361. Easy keeps the offset within 0.081.
            Assert.InRange(new Vector2(wind.x, wind.y).magnitude, 0.2f, 0.361f);
            archer.windBlocker = true;
            archer.EnableShooting();
            // With windBlocker set, EnableShooting leaves the aim point exactly centred.
            Assert.Equal(Vector3.zero, Find("ArrowTarget").transform.localPosition);
            archer.WindBlockerBooster();
            Assert.False(Find("WindText").activeSelf);
            // The booster hides the wind text for about 20 s, then switches itself off.
            Wait(20.5f);
            Assert.True(Find("WindText").activeSelf);
            Assert.False(archer.windBlocker);
            GameConstants.currentDifficulty = DifficultyType.Easy;
            archer.EnableShooting();
            wind = Find("ArrowTarget").transform.localPosition;
            Assert.InRange(new Vector2(wind.x, wind.y).magnitude, 0f, 0.081f);

            // Position 0 goes to 40, position 1 to 30 through 39, and position 2 to 25. A score of
            // 20 falls below all three and fails the level.
            var medals = new[] { (25f, 2), (30f, 1), (39f, 1), (40f, 0) };
            foreach (var (score, place) in medals)
            {
                archer.currentScore = score;
                archer.CalculatePlayerAchievement();
                Assert.Equal(place, GameConstants.position);
            }
            archer.currentScore = 20f;
            archer.CalculatePlayerAchievement();
            Wait(0.1f);
            Assert.True(Find("LevelFailedPanel").activeSelf);
        }

        [Fact]
        public void ArcheryBelowBronzeOffersMoreShotsThenFails()
        {
            ArcheryReady(2);
            // A bronze threshold of 60 is above the 50-point maximum, so five shots always end
            // below bronze and bring the three-shot offer.
            Object.FindObjectOfType<ArcherController>().bronzeScore = 60f;
            for (int i = 0; i < 5; i++) Shoot();
            Assert.Equal("Watch a video for 3 more shots", Find<Text>("OfferText").text);
            Assert.Equal(0f, Time.timeScale);
            Click("watchRewardedVideoToAvailOffer");
            Wait(0.1f);
            Assert.Equal("3", Find<Text>("Shots").text);
            Wait(2f);
            for (int i = 0; i < 3; i++) Shoot();
            Click("CencelOffer");
            Wait(0.5f);
            Assert.True(Find("LevelFailedPanel").activeSelf);
            Assert.Equal(1, PlayerPrefs.GetInt("ArcheryHardFailures"));
        }

        [Fact]
        public void OffMobileTheSecondChanceNeedsNoAdAndComesOnce()
        {
            BasketballReady();
            // Off mobile the revival is granted without any rewarded video.
            Application.platform = RuntimePlatform.LinuxPlayer;
            ObjectivesManager.instance.GameOver();
            Wait(0.1f);
            Assert.True(Find("GameOverPanel").activeSelf);
            Click("ShowRewardedVideoToGetReward0");
            Assert.DoesNotContain("rewarded video 0", ConsoliAds.Shown);
            Assert.False(Find("GameOverPanel").activeSelf);
            Assert.Equal(1f, Time.timeScale);
            ObjectivesManager.instance.GameOver();
            Wait(0.1f);
            // Only one revival is given, so the next game over shows the failed panel instead.
            Assert.False(Find("GameOverPanel").activeSelf);
            Assert.True(Find("LevelFailedPanel").activeSelf);
        }
    
        [Fact]
        public void BasketballTutorialDemoLoopsAndThePracticeThrowFlies()
        {
            EnterRound(0);
            Wait(2f);
            Click("ObjectiveUpdater");
            Wait(2f);
            Assert.True(Find("BasketballTutorial").activeSelf);
            // Frames are stepped one at a time, up to 60, until the dunking ball appears. Later
            // waits are thus measured from that fixed point of the demo loop.
            for (int i = 0; i < 60 && !Find("DunkingBall").activeSelf; i++) EngineHost.Frame();
            Assert.True(Find("DunkingBall").activeSelf);
            Assert.False(Find("TweeningBall").activeSelf);
            Assert.True(Find("ThumbPressed").activeSelf);
            Wait(0.4f);
            Assert.True(Find("ThumbIdle").activeSelf);
            Wait(1f);
            // The pressed thumb turns idle after 0.4 s, and the tweening ball returns 1 s later,
            // restarting the loop.
            Assert.True(Find("TweeningBall").activeSelf);

            Do("key space");
            GameObject ball = Find("BasketBall(Clone)");
            // Space throws a practice ball with upward speed above 5 and shows its hit point.
            Assert.True(ball.GetComponent<Rigidbody>().velocity.y > 5f);
            Assert.True(Find("HitPoint").activeSelf);
            Wait(1f);
            Assert.True(ball.transform.position.z < Find("PracticeThrow").transform.position.z - 5f);
            Wait(1.2f);
            Assert.False(Find("HitPoint").activeSelf);
            // After 2.2 s the hit point is hidden again, and the practice throw adds no dunk.
            Assert.Equal(0, GameConstants.basketBallDunked);
        }
    }
}
