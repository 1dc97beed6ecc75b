/*
 * Registers each scene builder with the engine host under its build index and name, and builds the
 * Splash scene: the ad manager, player prefs defaults and XP factors, menu music and the splash
 * screen manager.
 */
using UnityEngine;
using static Example.Build;

namespace Example
{
    /// <summary>
    /// The game's build scenes, wired as the inspector would: 0 Splash, 2 MainMenu,
    /// 3 LevelSelection, 4 GamePlay. Index 1 is named by no code.
    /// </summary>
    public static partial class Scenes
    {
        /// <summary>
        /// Index 1 is left unregistered, so a request to load it only logs an error and keeps the
        /// current scene.
        /// </summary>
        public static void Register()
        {
            EngineHost.RegisterScene(0, "Splash", Splash);
            EngineHost.RegisterScene(2, "MainMenu", MainMenu);
            EngineHost.RegisterScene(3, "LevelSelection", LevelSelection);
            EngineHost.RegisterScene(4, "GamePlay", GamePlay);
        }

        public static void Splash()
        {
            AdsManager ads = Add<AdsManager>("AdsManager");
            // Matches the name that GamePlay is registered under.
            ads.gamePlaySceneName = "GamePlay";

            PlayerPrefsDataHandler prefs = Add<PlayerPrefsDataHandler>("PlayerPrefsDataHandler");
            DefaultPrefsData d = prefs.defaultPrefsData;
            d.def_accuracy = 0.1f;
            d.def_speed = 0.1f;
            d.def_stamina = 0.1f;
            d.def_xpLevelNo = 1;
            d.def_xpLevelValue = 0f;
            d.def_rank = 1;
            // Both factor sets rise from easy to hard.
            prefs.xpDifficultyLevelFactor = new XpDifficultyLevelFactor { easy = 0.3f, medium = 0.5f, hard = 0.7f };
            prefs.xpBonusLevelFactor = new XpBonusLevelFactor { easy = 0.1f, medium = 0.15f, hard = 0.2f };

            SoundAudioSourcePlayer music = Add<SoundAudioSourcePlayer>("MenuMusic");
            Audio(music.gameObject, true, true);

            Add<SplashScreenManager>("SplashScreenManager").splashName = "Splash.mp4";
        }
    }
}
