/*
 * Builds the MainMenu and LevelSelection scenes in code. Each scene method makes a canvas and a
 * manager component, then adds buttons whose clicks call the manager's methods. It stores the
 * created panels, images, texts and tweens in the manager's fields. Loading, Slide, Pop, Sport and
 * Row are helpers that both scene methods share. SportNames and SportTitles are parallel arrays
 * indexed by sport, and the menu's unlock offer, the sports list, the lock overlays and the level
 * names all line up on that index.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static Example.Build;

namespace Example
{
    public static partial class Scenes
    {
        /// <summary>
        /// Position is the sport's index everywhere below: Sport(i) names its object and sprite
        /// SportNames[i], and MainMenu reads indices 1 to 4 for the unlockable sports.
        /// </summary>
        public static readonly string[] SportNames = { "BasketBall", "Archery", "SackRace", "HurdleRace", "RopeClimbing" };
        /// <summary>
        /// Same order as SportNames; LevelSelection clones it into levelNames, and MainMenu takes
        /// entries 1 to 4 as unlock titles.
        /// </summary>
        private static readonly string[] SportTitles = { "Basketball", "Archery", "Sack Race", "Hurdle Race", "Rope Climbing" };

        // The loading screen of myScript: preloads build scene 4 and offers its play button.
        private static myScript Loading(Transform parent, string name)
        {
            GameObject loading = Covering(Panel(name, parent));
            myScript my = loading.AddComponent<myScript>();
            my.loadingBar = Panel("LoadingBar", loading.transform, true);
            my.loadingFillBG = Image("LoadingFillBG", my.loadingBar.transform);
            // Kept in btn as a GameObject so that LevelSelection can move this button under its
            // own play button holder.
            my.btn = Button("LoadNow", loading.transform, my.LoadNow, false).gameObject;
            return my;
        }

        /// <summary>
        /// Adds a position tween between two local positions, lasting 0.3 seconds unless given. It
        /// is added disabled, so it does not play until started, and the object stays wherever it
        /// already was until then.
        /// </summary>
        private static TweenPosition Slide(GameObject go, Vector3 from, Vector3 to, float duration = 0.3f)
        {
            TweenPosition tween = go.AddComponent<TweenPosition>();
            tween.from = from;
            tween.to = to;
            tween.duration = duration;
            tween.enabled = false;
            return tween;
        }

        /// <summary>
        /// Adds a scale tween that starts from zero scale. Its end scale is left as the component
        /// has it, and like Slide it stays disabled until played.
        /// </summary>
        private static TweenScale Pop(GameObject go, float duration = 0.3f)
        {
            TweenScale tween = go.AddComponent<TweenScale>();
            tween.from = Vector3.zero;
            tween.duration = duration;
            tween.enabled = false;
            return tween;
        }

        /// <summary>
        /// Builds the main menu: one MainMenuManager receives every button callback and holds
        /// references to the panels it shows and hides.
        /// </summary>
        public static void MainMenu()
        {
            Transform canvas = Obj("Canvas").transform;
            MainMenuManager menu = Add<MainMenuManager>("MainMenuManager");
            menu.buttonClick = Audio(menu.gameObject, clip: "ButtonClick");
            menu.audioListner = Listener();

            menu.chaptersButton = Button("Chapters", canvas, menu.Chapters);
            Button("NewGame", canvas, menu.NewGame);
            Button("Continue", canvas, menu.Continue);
            Button("ShowOptionsPanel", canvas, menu.ShowOptionsPanel);
            Button("ShowInfoPanel", canvas, menu.ShowInfoPanel);
            Button("ShowExitPanel", canvas, menu.ShowExitPanel);
            Button("ShowRateUsPanel", canvas, menu.ShowRateUsPanel);
            Button("MoreApps", canvas, menu.MoreApps);
            Button("OpenFacebookLink", canvas, menu.OpenFacebookLink);
            Button("OpenGoogleLink", canvas, menu.OpenGoogleLink);
            Button("OpenYoutubeLink", canvas, menu.OpenYoutubeLink);
            // The product id "remove_ads" is bound in the lambda, and the button's object is kept
            // in a manager field.
            menu.removeAdsButton = Button("_BuyProductremove_ads", canvas, () => menu._BuyProduct("remove_ads")).gameObject;
            Button("_RestorePurchases", canvas, menu._RestorePurchases);
            Button("ToggleVolume", canvas, menu.ToggleVolume);
            // Index 0 is the off image and index 1 the on image.
            menu.volumeImages = new[] { Image("VolumeOff", canvas).gameObject, Image("VolumeOn", canvas).gameObject };

            menu.optionsPanel = Covering(Panel("OptionsPanel", canvas));
            Transform options = menu.optionsPanel.transform;
            menu.qualityTicks = new Image[3];
            menu.qualityReference = new RawImage[3];
            menu.resoltionTicks = new Image[3];
            // Three quality levels and three resolutions share indices 0 to 2. Each pass adds the
            // button and tick for both, plus a reference image for the quality level.
            for (int i = 0; i < 3; i++)
            {
                // A fresh copy per pass is needed. Without it, every lambda would capture the
                // single loop variable and call SetQuality(3) and SetResolution(3) once the loop
                // has ended.
                int level = i;
                Button("SetQuality" + i, options, () => menu.SetQuality(level));
                menu.qualityTicks[i] = Image("QualityTick" + i, options);
                menu.qualityReference[i] = Panel("QualityReference" + i, options, true).AddComponent<RawImage>();
                Button("SetResolution" + i, options, () => menu.SetResolution(level));
                menu.resoltionTicks[i] = Image("ResolutionTick" + i, options);
            }
            Button("HideOptionsPanel", options, menu.HideOptionsPanel);

            menu.infoPanel = Covering(Panel("InfoPanel", canvas));
            Text("InfoText", menu.infoPanel.transform, "Compete in five school sports and win medals.");
            Button("HideInfoPanel", menu.infoPanel.transform, menu.HideInfoPanel);

            menu.rateUsPanel = Covering(Panel("RateUsPanel", canvas));
            Button("RateUs", menu.rateUsPanel.transform, menu.RateUs);
            Button("HideRateUsPanel", menu.rateUsPanel.transform, menu.HideRateUsPanel);

            menu.exitPanel = Covering(Panel("ExitPanel", canvas));
            Transform exit = menu.exitPanel.transform;
            Text("ExitText", exit, "Do you want to exit?");
            Button("ExitGame", exit, menu.ExitGame);
            Button("HideExitPanel", exit, menu.HideExitPanel);
            menu.offerDlg = Panel("OfferDialog", exit);
            // The offer dialog sits inside the exit panel, and its tween runs from 600 units below
            // its place up to its local origin.
            menu.offerDlgTween = Slide(menu.offerDlg, new Vector3(0, -600, 0), Vector3.zero);
            menu.UnlockingRecipeImg = Image("UnlockingRecipeImg", menu.offerDlg.transform);
            menu.unlockTxt = Text("UnlockText", menu.offerDlg.transform);
            // The LimitedOffer panel's tween grows it from zero scale inside the dialog.
            menu.limitedOfferTween = Pop(Panel("LimitedOffer", menu.offerDlg.transform, true));
            Button("WatchVideoToUnlockRecipe", menu.offerDlg.transform, menu.WatchVideoToUnlockRecipe);
            Button("CencelOffer", menu.offerDlg.transform, menu.CencelOffer);
            // The (i+1)th ad unlock opens sport i+1.
            menu.recipes = new Sprite[4];
            menu.recipeNames = new string[4];
            for (int i = 0; i < 4; i++)
            {
                // Entry i names sport i+1: i = 0 gives Archery's sprite and title, and i = 3 gives
                // RopeClimbing's, so BasketBall, index 0, is not in these arrays.
                menu.recipes[i] = new Sprite { name = SportNames[i + 1] };
                menu.recipeNames[i] = SportTitles[i + 1];
            }

            menu.loading = Loading(canvas, "Loading").gameObject;
        }

        /// <summary>
        /// Builds the SportData for one sport index as a child of parent, with one DifficultyLevel
        /// for each difficulty 0, 1 and 2, in that order.
        /// </summary>
        private static SportData Sport(Transform parent, int index)
        {
            SportData sport = Add<SportData>(SportNames[index], parent);
            sport.sportName = SportNames[index];
            sport.sportImage = new Sprite { name = SportNames[index] };
            sport.difficultyLevels = new List<DifficultyLevel>();
            // Base required amount for easy, medium and hard.
            float[] amounts = { 0.2f, 0.4f, 0.6f };
            for (int d = 0; d < 3; d++)
            {
                // The enum value and the opposition factor both take the loop index, 0 to 2.
                DifficultyLevel level = new DifficultyLevel { difficultyType = (DifficultyType)d, oppositionFactor = d, requirements = new Requirements(), achievements = new Achievements() };
                // Each later sport adds 0.05. HurdleRace (index 3) on hard (d = 2) needs 0.6 +
                // 0.15 = 0.75, while BasketBall on easy needs 0.2.
                float amount = amounts[d] + 0.05f * index;
                // Required rank is 1 on easy, 2 on medium and 3 on hard.
                level.requirements.requiredRank = d + 1;
                // The applied flags depend only on the sport. BasketBall checks accuracy and
                // stamina, Archery checks accuracy only, SackRace checks speed and stamina, and
                // HurdleRace and RopeClimbing check all three. An unapplied requirement still gets
                // its amount.
                level.requirements.accuracy = new Requirement { requirementType = RequirementType.Accuracy, isRequirementApplied = index != 2, RequiredAmount = amount };
                level.requirements.speed = new Requirement { requirementType = RequirementType.Speed, isRequirementApplied = index >= 2, RequiredAmount = amount };
                level.requirements.stamina = new Requirement { requirementType = RequirementType.Stamina, isRequirementApplied = index != 1, RequiredAmount = amount };
                sport.difficultyLevels.Add(level);
            }
            return sport;
        }

        // A requirement or stat row: the fill image two levels below the row, as SetRequirement expects.
        private static Image Row(string name, Transform parent)
        {
            GameObject row = Panel(name + "Row", parent, true);
            Text(name + "Label", row.transform, name);
            return Image(name, Panel(name + "Bar", row.transform, true).transform);
        }

        /// <summary>
        /// Builds level selection: five sports, the sport list with its locks and tip, the detail
        /// panel driven by SportDataHandler, and the loading screen with its progress bar.
        /// </summary>
        public static void LevelSelection()
        {
            Transform canvas = Obj("Canvas").transform;
            // GameConstants is added with no fields set.
            Add<GameConstants>("GameConstants");
            LevelSelectionManager manager = Add<LevelSelectionManager>("LevelSelectionManager");
            manager.buttonClick = Audio(manager.gameObject, clip: "ButtonClick");
            manager.audioListner = Listener();
            // Amounts the rewarded video buttons grant, one per reward kind.
            manager.rewardedData = new RewardForRewardedVideos { xpLevel = 0.25f, accuracy = 0.1f, speed = 0.1f, stamina = 0.1f };
            Transform sports = Obj("Sports").transform;
            manager.AllSports = new SportData[5];
            for (int i = 0; i < 5; i++)
            {
                manager.AllSports[i] = Sport(sports, i);
            }
            // A copy, so changes to levelNames leave SportTitles as it is.
            manager.levelNames = (string[])SportTitles.Clone();

            manager.selectSportPanel = Panel("SelectSportPanel", canvas, true);
            Transform select = manager.selectSportPanel.transform;
            // Locks[i] is drawn over sport i+1's button, Locks[4] over the slot after the five sports.
            Transform[] slots = new Transform[6];
            for (int i = 0; i < 5; i++)
            {
                int index = i;
                // Slots 0 to 4 are the sport buttons; index is copied per pass so each lambda
                // passes its own sport.
                slots[i] = Button("LevelSelected" + i, select, () => manager.LevelSelected(index)).transform;
            }
            // A sixth slot, so the last lock has something to sit on.
            slots[5] = Image("MoreSports", select).transform;
            manager.Locks = new GameObject[5];
            for (int i = 0; i < 5; i++)
            {
                int index = i;
                // Lock i goes on slot i+1. Locks[0] covers Archery's button and calls
                // UpdateTipToUnlockLevel(0), BasketBall's button gets no lock, and Locks[4] covers
                // MoreSports.
                manager.Locks[i] = Covering(Button("UpdateTipToUnlockLevel" + i, slots[i + 1], () => manager.UpdateTipToUnlockLevel(index)).gameObject, false);
            }
            GameObject tip = Panel("Tip", select, true);
            // The tip's tween runs from -800 to -300 on the vertical axis.
            manager.tip = Slide(tip, new Vector3(0, -800, 0), new Vector3(0, -300, 0));
            // The disabled tween does not place the object, so the tip is put at its start
            // position by hand.
            tip.transform.localPosition = manager.tip.from;
            manager.tipTxt = Text("TipText", tip.transform);

            manager.selectedSportPanel = Covering(Panel("SelectedSportPanel", canvas));
            Transform panel = manager.selectedSportPanel.transform;
            SportDataHandler handler = manager.selectedSportPanel.AddComponent<SportDataHandler>();
            // The handler gets the same array as the manager, not a copy, and shares the manager's
            // click sound.
            handler.sports = manager.AllSports;
            handler.buttonClick = manager.buttonClick;
            handler.sportName = Text("SportName", panel);
            handler.sportImage = Image("SportImage", panel);
            handler.goldCount = Text("GoldCount", panel);
            handler.silverCount = Text("SilverCount", panel);
            handler.bronzeCount = Text("BronzeCount", panel);
            handler.triesCount = Text("TriesCount", panel);
            handler.failureCount = Text("FailureCount", panel);
            GameObject rankRow = Panel("RequiredRankRow", panel, true);
            handler.requiredRankNo = Text("RequiredRank", Panel("RequiredRankBox", rankRow.transform, true).transform);
            handler.requiredAccuracy = Row("RequiredAccuracy", panel);
            handler.requiredSpeed = Row("RequiredSpeed", panel);
            handler.requiredStamina = Row("RequiredStamina", panel);
            handler.playerXpLevelNo = Text("PlayerXpLevel", panel);
            handler.playerRankNo = Text("PlayerRank", panel);
            handler.playerXpLevelValue = Image("PlayerXp", panel);
            handler.playerAccuracy = Image("PlayerAccuracy", panel);
            handler.playerSpeed = Image("PlayerSpeed", panel);
            handler.playerStamina = Image("PlayerStamina", panel);
            // One button per difficulty, 0 to 2, with the index copied so each lambda passes its
            // own.
            for (int d = 0; d < 3; d++)
            {
                int difficulty = d;
                Button("ChangeDifficultyMode" + d, panel, () => handler.ChangeDifficultyMode(difficulty));
            }
            // These fields hold the lock images for medium and hard, not the difficulty buttons
            // added above.
            handler.mediumButton = Image("MediumLocked", panel).gameObject;
            handler.hardButton = Image("HardLocked", panel).gameObject;
            handler.previousLevelNotPlayedDialogue = Panel("PreviousLevelNotPlayed", panel);
            // The scale tween is added but not kept in any field; it is reachable only as a
            // component of the dialogue.
            Pop(handler.previousLevelNotPlayedDialogue);
            Text("PreviousLevelNotPlayedText", handler.previousLevelNotPlayedDialogue.transform, "Play the level below first.");
            handler.playButton = Button("NextScreen", panel, manager.NextScreen).gameObject;
            // Each key names its button and is the string passed to ShowRewardedToGetReward, in
            // the same order as rewardeVideoButtons.
            string[] rewards = { "XpLevel", "Accuracy", "Speed", "Stamina" };
            manager.rewardeVideoButtons = new GameObject[4];
            for (int i = 0; i < 4; i++)
            {
                string reward = rewards[i];
                manager.rewardeVideoButtons[i] = Button("ShowRewardedToGetReward" + reward, panel, () => manager.ShowRewardedToGetReward(reward), false).gameObject;
            }

            // Back sits on the canvas, outside both panels.
            Button("BackScreen", canvas, manager.BackScreen);

            // The same loading screen the main menu builds, extended here with a play button
            // holder and a LerpSliderValue progress bar.
            myScript my = Loading(canvas, "LoadingScreen");
            GameObject loadingImage = my.gameObject;
            manager.loadingImage = loadingImage;
            manager.playButton = Panel("PlayButtonHolder", loadingImage.transform);
            // The LoadNow button moves into the holder; false keeps its local position, rotation
            // and scale rather than its world ones.
            my.btn.transform.SetParent(manager.playButton.transform, false);
            LerpSliderValue lerp = loadingImage.AddComponent<LerpSliderValue>();
            lerp.maxSliderValue = 1f;
            lerp.lerpSpeed = 0.5f;
            lerp.sliderMinLimit = 0.6f;
            lerp.sliderMaxLimit = 0.9f;
            // The fill, the percentage texts and the football all sit under the loading bar that
            // Loading built.
            lerp.loadingImage = Image("LoadingFill", my.loadingBar.transform, 0f);
            lerp.percentageText = Text("Percentage", my.loadingBar.transform);
            lerp.percentageSign = Text("PercentageSign", my.loadingBar.transform, "%");
            lerp.footballTrans = (RectTransform)Panel("Football", my.loadingBar.transform, true).transform;
            lerp.SceneLoadedSound = Obj("SceneLoadedSound", loadingImage.transform, false);
            Audio(lerp.SceneLoadedSound, false, true);
        }
    }
}
