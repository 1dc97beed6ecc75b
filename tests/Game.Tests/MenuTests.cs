/*
 * Drives the menu scenes through clicks, key presses and waits, then checks scene names, UI object
 * state, saved PlayerPrefs keys, static GameConstants fields, the printed log and the list of
 * shown ads. Most tests begin with StartGame and reach deeper screens by clicking named buttons in
 * order, so each click relies on the panel that an earlier click opened. A Restart followed by
 * StartGame stands for a new launch. Values set before the Restart are expected back afterwards,
 * which is how saving and restoring are checked. Waits are given in seconds and are placed where
 * timed effects such as the splash, the tips and the loading bar are checked.
 */
using GameAnalyticsSDK;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// J1-J9: the splash, main menu, sport selection and loading screens, driven through the
    /// example's scenes as a player would.
    /// </summary>
    public class MenuTests : EngineTest
    {
        /// <summary>
        /// J1 expects build index 0 to be the Splash scene. After 0.1 s the splash movie has been
        /// printed, and by 1.1 s in all the main menu is active, the prefs handler exists and the
        /// menu music is playing.
        /// </summary>
        [Fact]
        public void J1_SplashPlaysTheMovieAndLoadsTheMainMenu()
        {
            Example.Scenes.Register();
            UnityEngine.SceneManagement.SceneManager.LoadScene(0);
            EngineHost.Frame();
            Assert.Equal("Splash", Scene);
            Wait(0.1f);
            Assert.True(Printed("[movie] Splash.mp4"));
            Wait(1f);
            Assert.Equal("MainMenu", Scene);
            Assert.NotNull(PlayerPrefsDataHandler.Instance);
            Assert.True(SoundAudioSourcePlayer.Instance.GetComponent<AudioSource>().isPlaying);
        }

        /// <summary>
        /// J2 first checks the defaults of a first start: volume 1, quality 0, and the first
        /// quality and resolution ticks shown. It then sets quality to 1 and resolution to 2 and
        /// mutes the sound. Resolution option 2 is expected to give a screen height of 800, both
        /// before and after the restart.
        /// </summary>
        [Fact]
        public void J2_MenuOptionsAreSavedAndRestoredOnTheNextStart()
        {
            StartGame();
            Assert.Equal(1, PlayerPrefs.GetInt("Volume"));
            Assert.Equal(0, PlayerPrefs.GetInt("QualityLevel"));
            Assert.True(Find<Image>("QualityTick0").enabled);
            Assert.True(Find<Image>("ResolutionTick0").enabled);
            Assert.False(Find<Image>("ResolutionTick2").enabled);

            Click("ShowOptionsPanel");
            Click("SetQuality1");
            Click("SetResolution2");
            Click("HideOptionsPanel");
            Click("ToggleVolume");
            Assert.Equal(1, QualitySettings.GetQualityLevel());
            Assert.False(Find<Image>("QualityTick0").enabled);
            Assert.True(Find<RawImage>("QualityReference1").enabled);
            Assert.Equal(800, Screen.height);
            Assert.Equal(0f, AudioListener.volume);
            Assert.True(Find("VolumeOff").activeSelf);

            // The second start must read quality, resolution and volume back from storage.
            // VolumeOn stays inactive, and one more ToggleVolume brings the volume back to 1,
            // which shows that the mute state itself was restored and not only the level.
            Restart();
            StartGame();
            Assert.Equal(1, QualitySettings.GetQualityLevel());
            Assert.True(Find<Image>("QualityTick1").enabled);
            Assert.True(Find<Image>("ResolutionTick2").enabled);
            Assert.False(Find<Image>("ResolutionTick0").enabled);
            Assert.Equal(800, Screen.height);
            Assert.Equal(0f, AudioListener.volume);
            Assert.False(Find("VolumeOn").activeSelf);
            Click("ToggleVolume");
            Assert.Equal(1f, AudioListener.volume);
        }

        /// <summary>
        /// J3: with nothing unlocked, the exit panel offers Archery. Refusing the offer shows
        /// interstitial 1. Watching the video sets unLockLevels to 1 and moves to LevelSelection,
        /// where the tip of sport 1 now shows instead of the tip of sport 0.
        /// </summary>
        [Fact]
        public void J3_ExitPanelOffersTheNextSportAndWatchingUnlocksIt()
        {
            StartGame();
            Input.PressKey("escape");
            Wait(0.1f);
            Assert.True(Find("ExitPanel").activeSelf);
            Assert.Equal("Watch Video To Unlock Archery", Find<Text>("UnlockText").text);

            Click("CencelOffer");
            Assert.False(Find("OfferDialog").activeSelf);
            Assert.Contains("interstitial 1", ConsoliAds.Shown);
            Click("HideExitPanel");
            Assert.False(Find("ExitPanel").activeSelf);

            Click("ShowExitPanel");
            Click("WatchVideoToUnlockRecipe");
            Wait(0.2f);
            Assert.Equal(1, PlayerPrefs.GetInt("unLockLevels"));
            Assert.Equal("LevelSelection", Scene);
            Assert.False(Find("UpdateTipToUnlockLevel0").activeSelf);
            Assert.True(Find("UpdateTipToUnlockLevel1").activeSelf);
            Click("LevelSelected1");
            Assert.Equal("Archery", Find<Text>("SportName").text);

            // After the restart, unLockLevels 1 makes the offer name the next sport, Sack Race.
            // RemoveAds set to 1 is expected to stop the interstitial on refusal. With
            // unLockLevels at 4, no offer dialog shows when the exit panel reopens.
            Restart();
            StartGame();
            PlayerPrefs.SetInt("RemoveAds", 1);
            Click("ShowExitPanel");
            Assert.Equal("Watch Video To Unlock Sack Race", Find<Text>("UnlockText").text);
            Click("CencelOffer");
            Assert.DoesNotContain("interstitial 1", ConsoliAds.Shown);
            PlayerPrefs.SetInt("unLockLevels", 4);
            Click("HideExitPanel");
            Click("ShowExitPanel");
            Assert.False(Find("OfferDialog").activeSelf);
            Click("ExitGame");
            Assert.True(EngineHost.QuitRequested);
        }

        [Fact]
        public void J4_MenuNavigationAndLinks()
        {
            StartGame();
            Click("ShowInfoPanel");
            Assert.True(Find("InfoPanel").activeSelf);
            Click("HideInfoPanel");
            Assert.False(Find("InfoPanel").activeSelf);

            Click("ShowRateUsPanel");
            Click("MoreApps");
            Click("OpenFacebookLink");
            Click("OpenGoogleLink");
            Click("OpenYoutubeLink");
            // Five opened https links are expected after the rate-us click, the more-apps click
            // and the three social link clicks.
            Assert.Equal(5, EngineHost.Printed.FindAll(l => l.StartsWith("[open url] https://")).Count);

            // Chapters writes GameStarted as 1 before moving to level selection.
            Click("Chapters");
            Assert.Equal(1, PlayerPrefs.GetInt("GameStarted"));
            Assert.Equal("LevelSelection", Scene);

            // The loading screen covers the menu, so each start is a new one.
            Restart();
            StartGame();
            // Worked cases for Continue. With CompletedLevels at 12, the preset selectedLevel of 3
            // is kept and the loading screen shows. With CompletedLevels at 10, the selected level
            // becomes 10. NewGame sets it to 1.
            PlayerPrefs.SetInt("CompletedLevels", 12);
            GameConstants.selectedLevel = 3;
            Click("Continue");
            Assert.Equal(3, GameConstants.selectedLevel);
            Assert.True(Find("Loading").activeSelf);
            Restart();
            StartGame();
            PlayerPrefs.SetInt("CompletedLevels", 10);
            Click("Continue");
            Assert.Equal(10, GameConstants.selectedLevel);
            Restart();
            StartGame();
            Click("NewGame");
            Assert.Equal(1, GameConstants.selectedLevel);
        }

        /// <summary>
        /// J5: both the buy and the restore are answered as not purchased. So no RemoveAds key is
        /// written, adsRemoved stays false, the buy button stays visible, and refusing the exit
        /// offer still shows an interstitial.
        /// </summary>
        [Fact]
        public void J5_RemoveAdsPurchaseIsAnsweredUnpaidAndAdsStay()
        {
            StartGame();
            Click("_BuyProductremove_ads");
            Click("_RestorePurchases");
            Assert.Contains(EngineHost.Printed, l => l.StartsWith("[billing] remove_ads: not purchased"));
            Assert.False(PlayerPrefs.HasKey("RemoveAds"));
            Assert.False(GameConstants.adsRemoved);
            Assert.True(Find("_BuyProductremove_ads").activeSelf);
            Click("ShowExitPanel");
            Click("CencelOffer");
            Assert.Contains("interstitial 1", ConsoliAds.Shown);
        }

        [Fact]
        public void J6_SportSelectionUnlocksTipsPanelAndPlay()
        {
            // Set before StartGame, so the value is already stored when the game starts.
            PlayerPrefs.SetInt("ArcheryMediumPlayedLevel", 1);
            StartGame();
            // The first touch after the scene loads finds its Start done: the open sport's panel opens.
            Click("Chapters");
            // Level 2 opens its sport panel and sets sportsNo to 2. Escape then closes the panel,
            // and the scene stays LevelSelection.
            Click("LevelSelected2");
            Assert.True(Find("SelectedSportPanel").activeSelf);
            Assert.Equal(2, GameConstants.sportsNo);
            Input.PressKey("escape");
            Wait(0.1f);
            Assert.False(Find("SelectedSportPanel").activeSelf);
            Assert.Equal("LevelSelection", Scene);
            Assert.True(Find("UpdateTipToUnlockLevel0").activeSelf);
            Assert.False(Find("UpdateTipToUnlockLevel1").activeSelf);
            Assert.True(Find("UpdateTipToUnlockLevel2").activeSelf);

            // Archery's lock takes the touch: the tip shows and no panel opens.
            Click("LevelSelected1");
            Wait(1f);
            Assert.False(Find("SelectedSportPanel").activeSelf);
            Assert.Equal("Clear Medium Level Basketball To Unlock This Level.", Find<Text>("TipText").text);
            // The tip slides in to y -300 within one second and is back at -800 three seconds
            // later.
            Assert.Equal(-300f, Find("Tip").transform.localPosition.y, 1);
            Wait(3f);
            Assert.Equal(-800f, Find("Tip").transform.localPosition.y, 1);

            Click("LevelSelected0");
            Click("NextScreen");
            Assert.True(Find("LoadingScreen").activeSelf);
            // Opening the loading screen hides the banner.
            Assert.Contains("banner hidden", ConsoliAds.Shown);
            // Escape during loading is ignored. At 7 s the scene is still LevelSelection and
            // LoadNow is still hidden. LoadNow can be clicked by 8.5 s, and clicking it loads
            // GamePlay.
            Input.PressKey("escape");
            Wait(7f);
            Assert.Equal("LevelSelection", Scene);
            Assert.False(Find("LoadNow").activeInHierarchy);
            Wait(1.5f);
            Click("LoadNow");
            Wait(0.1f);
            Assert.Equal("GamePlay", Scene);

            Restart();
            StartGame();
            Click("Chapters");
            // BackScreen from level selection returns to MainMenu within one second.
            Click("BackScreen");
            Wait(1f);
            Assert.Equal("MainMenu", Scene);
        }

        [Fact]
        public void J7_SportPanelShowsRecordsRequirementsAndLockedLevels()
        {
            // The stored Archery Easy records (2 gold, 5 tries, 3 failures) must appear as text on
            // the panel. The required accuracy fill is 0.25 against a player accuracy of 0.1, the
            // speed row is hidden, and both Medium and Hard show as locked.
            PlayerPrefs.SetInt("ArcheryEasyGoldMedals", 2);
            PlayerPrefs.SetInt("ArcheryEasyTries", 5);
            PlayerPrefs.SetInt("ArcheryEasyFailures", 3);
            PlayerPrefs.SetInt("unLockLevels", 1);
            StartGame();
            Click("Chapters");
            Click("LevelSelected1");
            Assert.Equal("Archery", Find<Text>("SportName").text);
            Assert.Equal("2", Find<Text>("GoldCount").text);
            Assert.Equal("5", Find<Text>("TriesCount").text);
            Assert.Equal("3", Find<Text>("FailureCount").text);
            Assert.Equal(0.25f, Find<Image>("RequiredAccuracy").fillAmount, 4);
            Assert.False(Find("RequiredSpeedRow").activeSelf);
            Assert.Equal(0.1f, Find<Image>("PlayerAccuracy").fillAmount, 4);
            Assert.True(Find("MediumLocked").activeSelf);
            Assert.True(Find("HardLocked").activeSelf);
            // Easy stores the Medium requirement for the progress rules.
            Assert.Equal(0.45f, GameConstants.sportsRequirementData.accuracy.requirementValue, 4);
            // Archery applies no speed requirement, so none is stored as applied.
            Assert.False(GameConstants.sportsRequirementData.speed.isRequirementApplied);

            // Choosing Medium while Easy is unplayed shows the not-played notice. It also switches
            // the difficulty in both GameConstants and the handler, shows required rank 2, and
            // changes the stored accuracy requirement to 0.65.
            Click("ChangeDifficultyMode1");
            Assert.True(Find("PreviousLevelNotPlayed").activeSelf);
            Assert.Equal(DifficultyType.Medium, GameConstants.currentDifficulty);
            Assert.Equal("Medium", PlayerPrefsDataHandler.Instance.currentDifficultyLevel);
            Assert.Equal("2", Find<Text>("RequiredRank").text);
            Assert.Equal(0.65f, GameConstants.sportsRequirementData.accuracy.requirementValue, 4);
            // The notice is still shown 2 s after the click and is gone by 2.6 s.
            Wait(2f);
            Assert.True(Find("PreviousLevelNotPlayed").activeSelf);
            Wait(0.6f);
            Assert.False(Find("PreviousLevelNotPlayed").activeSelf);

            // Marking Easy as played and reopening the panel unlocks Medium only; Hard stays
            // locked.
            PlayerPrefs.SetInt("ArcheryEasyPlayedLevel", 1);
            Click("BackScreen");
            Click("LevelSelected1");
            Assert.False(Find("MediumLocked").activeSelf);
            Assert.True(Find("HardLocked").activeSelf);
        }

        [Fact]
        public void J8_RewardedVideosRaiseStatsSaveThemAndRefreshThePanel()
        {
            StartGame();
            Click("Chapters");
            Click("LevelSelected0");
            // Four XP rewards take XpLevelNo from 1 to 2, with the value back at 0 and the rank at
            // 1.
            for (int i = 0; i < 4; i++)
            {
                Click("ShowRewardedToGetRewardXpLevel");
                Wait(0.1f);
            }
            Assert.Equal(2, PlayerPrefs.GetInt("XpLevelNo"));
            Assert.Equal(0f, PlayerPrefs.GetFloat("XpLevelValue"), 4);
            Assert.Equal(1, PlayerPrefs.GetInt("Rank"));
            Assert.Equal("2", Find<Text>("PlayerXpLevel").text);

            // Ten accuracy rewards bring Accuracy to exactly 1 from its starting 0.1. One speed
            // reward and one stamina reward each take their stat from 0.1 to 0.2.
            for (int i = 0; i < 10; i++)
            {
                Click("ShowRewardedToGetRewardAccuracy");
                Wait(0.1f);
            }
            Assert.Equal(1f, PlayerPrefs.GetFloat("Accuracy"));
            Click("ShowRewardedToGetRewardSpeed");
            Click("ShowRewardedToGetRewardStamina");
            Wait(0.1f);
            Assert.Equal(0.2f, PlayerPrefs.GetFloat("Speed"), 4);
            Assert.Equal(0.2f, PlayerPrefs.GetFloat("Stamina"), 4);
            Assert.Equal(0.2f, Find<Image>("PlayerStamina").fillAmount, 4);
            // Every reward click is logged as the same rewarded-video entry, so the count is 4 +
            // 10 + 1 + 1 = 16.
            Assert.Equal(16, ConsoliAds.Shown.FindAll(s => s == "rewarded video 6").Count);
            Assert.Contains("UI_Navigation:Level_Selection_Screen:Speed Reward Given", GameAnalytics.Events);
        }

        [Fact]
        public void J9_LoadingBarFillsThenEndsMenuMusicAndPlaysTheLoadedSound()
        {
            StartGame();
            Click("Chapters");
            Click("LevelSelected0");
            // Unity's bool conversion of a GameObject is false once the object is destroyed. That
            // is how the test checks that the music object is still alive at 0.5 s and gone by 6.5
            // s.
            GameObject music = SoundAudioSourcePlayer.Instance.gameObject;
            Click("NextScreen");
            Image fill = Find<Image>("LoadingFill");
            Wait(0.5f);
            float early = fill.fillAmount;
            // Halfway through the first second, the bar must have moved but not be near full.
            Assert.InRange(early, 0.05f, 0.6f);
            Assert.True(music);
            Wait(6f);
            Assert.True(fill.fillAmount > 0.9f);
            Assert.False(music);
            Assert.True(Find("SceneLoadedSound").activeSelf);
            Assert.True(Find<AudioSource>("SceneLoadedSound").isPlaying);
        }
    }
}
