/*
 * Builds the whole gameplay scene in code: sound, controls, game and level managers, a canvas of
 * HUD and dialog panels, a player and cameras, five sport levels under one objectives manager, and
 * an offer dialog whose offers call into the sports. GamePlay is the only entry point and its
 * order matters: managers exist before any button binds their methods as onClick listeners, the
 * player is set on the objectives manager before the hurdle and rope builders read it back, and
 * Basketball and Archery run before the offers that bind to the controllers they return. The sport
 * builders share the controls manager's panel arrays by fixed index and rely on Level's child
 * order. The static prefabs holder is set at the start of GamePlay and used by Basketball and
 * Archery for the ball and arrow.
 */
using SWS;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityStandardAssets.Utility;
using static Example.Build;

namespace Example
{
    public static partial class Scenes
    {
        // Objects a scene keeps only to be copied by Instantiate; the holder stays inactive.
        private static Transform prefabs;

        /// <summary>
        /// Adds a scale tween that ping-pongs between normal size and 1.2 times over 0.5, left
        /// disabled so it does nothing until something enables it; the clock and the offer icon
        /// both get one.
        /// </summary>
        private static TweenScale Pulse(GameObject go)
        {
            TweenScale tween = go.AddComponent<TweenScale>();
            tween.from = Vector3.one;
            tween.to = Vector3.one * 1.2f;
            tween.style = UITweener.Style.PingPong;
            tween.duration = 0.5f;
            tween.enabled = false;
            return tween;
        }

        // A panel that slides in from below the screen; off screen it counts as hidden.
        private static TweenPosition SlideIn(GameObject go)
        {
            // Puts the panel at the slide's start point now, so before any tween plays it already
            // sits off screen instead of at its local origin, where it would look open.
            go.transform.localPosition = new Vector3(0, -2000, 0);
            return Slide(go, new Vector3(0, -2000, 0), Vector3.zero);
        }

        /// <summary>
        /// Order matters throughout: a Button call binds a manager method, so that manager must be
        /// created first, and later builders look up components added earlier.
        /// </summary>
        public static void GamePlay()
        {
            // The holder is inactive, so the ball and arrow made under it don't run their
            // components; it must be set before Basketball and Archery parent to it.
            prefabs = Obj("Prefabs", null, false).transform;
            Transform canvas = Obj("Canvas").transform;

            SoundManager sound = Add<SoundManager>("SoundManager");
            // One audio source on the manager's own object serves as both common1 and crashed.
            sound.common1 = Audio(sound.gameObject);
            sound.crashed = sound.common1;
            // A clip holding only a name, not a source; it plays nothing on its own.
            sound.buttonClick = new AudioClip { name = "ButtonClick" };
            sound.gameSound = Obj("GameSound", sound.transform, false);
            // These sound objects start inactive, so each source set to play on awake sounds when
            // its object is activated; gameSound also loops.
            Audio(sound.gameSound, true, true);
            sound.levelCompleteCelebSound = Obj("LevelCompleteCelebSound", sound.transform, false);
            Audio(sound.levelCompleteCelebSound, false, true);
            sound.levelCompleteSound = Obj("LevelCompleteSound", sound.transform, false);
            Audio(sound.levelCompleteSound, false, true);
            sound.levelFailedSound = Obj("LevelFailedSound", sound.transform, false);
            Audio(sound.levelFailedSound, false, true);
            // The listener is a root object, not a child of the sound manager.
            sound.audioListner = Listener();

            ControlsManager controls = Add<ControlsManager>("ControlsManager", Obj("ControlsParent").transform);
            GameManager gameManager = Add<GameManager>("GameManager");
            gameManager.soundManager = sound;
            gameManager.controlsManager = controls;
            LevelManager levelManager = Add<LevelManager>("LevelManager");
            levelManager.soundManager = sound;

            // Clicking Pause calls gameManager.Pause directly, which is why the game manager is
            // made above.
            controls.pauseButton = Button("Pause", canvas, gameManager.Pause).gameObject;
            controls.volumeOnOffButtons = Panel("VolumeButtons", canvas, true);
            Button("ToggleVolume", controls.volumeOnOffButtons.transform, sound.ToggleVolume);
            // Index 0 is the off image and index 1 the on image.
            sound.volumeImages = new[] { Image("VolumeOff", controls.volumeOnOffButtons.transform).gameObject, Image("VolumeOn", controls.volumeOnOffButtons.transform).gameObject };
            controls.playerContols = Panel("PlayerControls", canvas, true);
            // Panel defaults to inactive, so the action button and mistake counter stay hidden
            // until something shows them.
            controls.actionButton = Panel("ActionButton", canvas);
            // The virtual button is named "Action"; the basketball panel makes another touch
            // button of the same name, so both press the same input.
            TouchButton("Action", controls.actionButton.transform);
            controls.mistakesCountingText = Panel("MistakesCounting", canvas);
            // The sports' controls and tutorials, drawn under the panels that follow.
            Transform hud = Panel("SportControls", canvas, true).transform;

            // Each covering panel starts inactive and, once shown, takes the touches over what it
            // is drawn over.
            gameManager.pausePanel = Covering(Panel("PausePanel", canvas));
            Button("Resume", gameManager.pausePanel.transform, gameManager.Resume);
            Button("RestartForPause", gameManager.pausePanel.transform, gameManager.RestartForPause);
            Button("LoadMainMenuForPause", gameManager.pausePanel.transform, gameManager.LoadMainMenuForPause);

            // The field names keep the spelling the LevelManager declares.
            levelManager.leveCompletePanal = Covering(Panel("LevelCompletePanel", canvas));
            Transform complete = levelManager.leveCompletePanal.transform;
            Text("LevelCompleteText", complete, "Level Complete");
            Button("hookNextLevel", complete, gameManager.hookNextLevel);
            Button("LCRestart", complete, gameManager.LCRestart);
            Button("LCLoadMainMenu", complete, gameManager.LCLoadMainMenu);
            Button("LCLevelSelection", complete, gameManager.LCLevelSelection);
            Button("EnableRateUsPanal", complete, levelManager.EnableRateUsPanal);
            levelManager.nextLevelImage = Covering(Panel("NextLevelImage", canvas));
            Button("LCLoadMainMenu", levelManager.nextLevelImage.transform, gameManager.LCLoadMainMenu);
            levelManager.rateUsPanal = Covering(Panel("RateUsPanel", canvas));
            Button("hookLoadRateUs", levelManager.rateUsPanal.transform, gameManager.hookLoadRateUs);
            // A lambda, since onClick takes no arguments and DisableRateUsPanal needs one.
            Button("DisableRateUsPanalTrue", levelManager.rateUsPanal.transform, () => levelManager.DisableRateUsPanal(true));
            levelManager.leveFailedPanal = Covering(Panel("LevelFailedPanel", canvas));
            Text("LevelFailedText", levelManager.leveFailedPanal.transform, "Level Failed");
            Button("LFRestart", levelManager.leveFailedPanal.transform, gameManager.LFRestart);
            Button("LFLoadMainMenu", levelManager.leveFailedPanal.transform, gameManager.LFLoadMainMenu);
            levelManager.gameOverPanel = Covering(Panel("GameOverPanel", canvas));
            Text("GameOverText", levelManager.gameOverPanel.transform, "Game Over: watch a video for a second chance");

            // The level objective dialogue, typed letter by letter; its Start button moves on.
            controls.objectiveDialogue = Covering(Panel("ObjectiveDialogue", canvas));
            // The Text and the LevelObjectiveDialogue share one object, which also gets an audio
            // source below with a clip named after it.
            LevelObjectiveDialogue levelObjective = Panel("LevelObjectiveText", controls.objectiveDialogue.transform, true).AddComponent<Text>().gameObject.AddComponent<LevelObjectiveDialogue>();
            Audio(levelObjective.gameObject);
            // Five entries in the same order as the five levels built below and the five
            // levelObjects entries.
            levelObjective.currentObjective = new[]
            {
                "Basketball: throw the ball into the basket. Ten tries, score at least five.",
                "Archery: hold aim, tilt to steady the crosshair against the wind, release to shoot.",
                "Sack race: tap to hop and keep your balance in the green. Reach the finish first.",
                "Hurdle race: run and jump the hurdles. Do not leave the track.",
                "Rope climbing: hold the action button to climb. Reach the top first."
            };

            // Created inactive; the component and its tween are added while the object is
            // inactive.
            controls.currentObjectiveDialogue = Panel("CurrentObjective", canvas);
            CurrentObjectiveDialogue currentObjective = controls.currentObjectiveDialogue.AddComponent<Text>().gameObject.AddComponent<CurrentObjectiveDialogue>();
            currentObjective.scaleTweener = Pop(controls.currentObjectiveDialogue);
            // Every one of the 32 entries is set to an empty string so none is null; only entries
            // 29 and 31 get text.
            currentObjective.currentObjective = new string[32];
            for (int i = 0; i < 32; i++)
            {
                currentObjective.currentObjective[i] = "";
            }
            currentObjective.currentObjective[29] = "Win the race!";
            currentObjective.currentObjective[31] = "Well climbed! Wait for the others.";

            // The countdown 3-2-1-GO: each step is a tween whose end calls OnComplete.
            controls.countingText = Panel("CountingText", canvas);
            GameObject counting = Panel("Counting", controls.countingText.transform, true);
            counting.AddComponent<Text>();
            Audio(counting);
            // The alpha fade below also runs 0.9, the same value passed to Pop here.
            TweenScale countScale = Pop(counting, 0.9f);
            TweenAlpha countAlpha = counting.AddComponent<TweenAlpha>();
            countAlpha.from = 1f;
            countAlpha.to = 0f;
            countAlpha.duration = 0.9f;
            countAlpha.enabled = false;
            RaceCountingText race = counting.AddComponent<RaceCountingText>();
            // Four slots, one per step of 3-2-1-GO, all left null.
            race.countingAuidoClips = new AudioClip[4];
            // When the scale tween finishes, OnComplete is called to move the countdown on.
            countScale.onFinished.AddListener(race.OnComplete);

            Fading fader = Add<Fading>("Fader");
            // A one-pixel texture, so the fader has a texture to draw.
            fader.fadeOutTexture = new Texture2D(1, 1);

            BoosterActivatedEffect booster = Add<BoosterActivatedEffect>("BoosterActivatedEffect");
            // The booster panel starts inactive under the canvas, with its glow image inside it.
            booster.BoosterObj = Panel("Booster", canvas);
            booster.glow = Image("BoosterGlow", booster.BoosterObj.transform);

            GameObject clock = Panel("Clock", canvas);
            QuizTimer timer = clock.AddComponent<QuizTimer>();
            // The pulse tween on the clock is not kept in a field; it is left disabled on the
            // clock object.
            Pulse(clock);
            timer.audioSource = Audio(clock);
            // Fill 0 makes the timer bar start empty.
            timer.quizTimerOuterBar = Image("ClockBar", clock.transform, 0f);
            timer.hourNeedle = Panel("HourNeedle", clock.transform, true).AddComponent<AutoMoveAndRotate>();
            timer.minuteNeedle = Panel("MinuteNeedle", clock.transform, true).AddComponent<AutoMoveAndRotate>();
            // Both needles are set up but disabled, so they don't turn until enabled.
            timer.hourNeedle.enabled = timer.minuteNeedle.enabled = false;

            // Tagged Player so triggers can tell the player apart; the kinematic body lets trigger
            // events fire while the player is moved by its transform rather than by physics.
            GameObject player = Obj("Player");
            player.tag = "Player";
            player.AddComponent<Rigidbody>().isKinematic = true;
            player.AddComponent<CapsuleCollider>();
            player.AddComponent<Animator>();
            // The mistake counter's text starts at "3" and sits under a panel that is inactive at
            // first.
            player.AddComponent<LevelFailedController>().mistakeCountingText = Text("MistakesCountText", controls.mistakesCountingText.transform, "3");
            Climbing climbing = player.AddComponent<Climbing>();
            // Climbing stays disabled until the rope level; RopeClimbingLevel finds this component
            // through the objectives manager's player.
            climbing.enabled = false;
            Add<GameConstants>("GameConstants").playerCharacter = player;
            GameObject playerCam = Obj("PlayerCamera");
            playerCam.AddComponent<Camera>();
            // The player's own camera starts inactive while PlayerCamera is active.
            GameObject ownCam = Obj("PlayerOwnCamera", null, false);
            ownCam.AddComponent<Camera>();

            // The objectives manager's transform is the parent of every level, so levels become
            // its children in build order: basketball 0, archery 1, sack race 2, hurdle race 3,
            // rope climbing 4.
            ObjectivesManager objectives = Add<ObjectivesManager>("ObjectivesManager", Obj("LevelsParent").transform);
            objectives.tag = "LevelObjManager";
            objectives.player = player;
            objectives.playerCam = playerCam;
            objectives.playerOwnCam = ownCam;
            objectives.controlsManager = controls;
            objectives.levelManager = levelManager;
            objectives.soundManager = sound;
            objectives.fader = fader;
            objectives.timerClock = clock;
            objectives.levelObjects = new LevelObject[5];
            // Objective steps per level in the same order; they total 30.
            int[] steps = { 7, 5, 6, 5, 7 };
            for (int i = 0; i < 5; i++)
            {
                // Each LevelObject is new and carries only its step count.
                objectives.levelObjects[i] = new LevelObject { levelObjectives = steps[i] };
            }

            Button("ObjectiveUpdater", controls.objectiveDialogue.transform, objectives.ObjectiveUpdater);
            // A lambda passes reward index 0 to the handler, which onClick cannot do itself.
            Button("ShowRewardedVideoToGetReward0", levelManager.gameOverPanel.transform, () => objectives.ShowRewardedVideoToGetReward(0));
            // The sport builders fill these by index: tutorials 0 basketball and 1 sack race;
            // controls 0 basketball, 1 sack race, 2 archery.
            controls.tutorialPanels = new GameObject[2];
            controls.controlsPanels = new GameObject[3];
            PlaceOffer offers = Add<PlaceOffer>("PlaceOffer");
            // Five empty slots, filled at the end of GamePlay once the controllers exist.
            offers.allOffers = new Offer[5];

            // Only basketball and archery return their controllers, since the offers below bind to
            // their methods.
            ThrowObjectController basketball = Basketball(objectives.transform, controls, hud);
            ArcherController archery = Archery(objectives.transform, controls, hud);
            SackRaceLevel(objectives.transform, controls, hud);
            // The hurdle and rope builders are passed the HUD panel under a parameter named
            // canvas, and read the player set on the objectives manager above.
            HurdleRaceLevel(objectives.transform, controls, hud);
            RopeClimbingLevel(objectives.transform, controls, hud);

            // The offer dialog and its five offers, each wired to the handler of its purpose.
            GameObject dialog = Panel("OfferDialog", canvas, true);
            // The offer dialog and its not-available notice both start off screen below and slide
            // in.
            offers.offerDlgTween = SlideIn(dialog);
            offers.offerIcon = Image("OfferIcon", dialog.transform);
            offers.iconAnim = Pulse(offers.offerIcon.gameObject);
            offers.offerTxt = Text("OfferText", dialog.transform);
            Button("watchRewardedVideoToAvailOffer", dialog.transform, offers.watchRewardedVideoToAvailOffer);
            Button("CencelOffer", dialog.transform, offers.CencelOffer);
            GameObject notAvailable = Panel("VideoNotAvailable", canvas, true);
            offers.videoNotAvailable = SlideIn(notAvailable);
            Text("VideoNotAvailableText", notAvailable.transform, "No video available right now.");
            // Offer order fixes each offer's index: 0 more tries, 1 more time, 2 wind blocker, 3
            // boost, 4 more shots.
            offers.allOffers[0] = Offer("MoreTries", "Watch a video for 5 more tries", false, basketball.AddMoreTries, basketball.RunOutOfTries);
            offers.allOffers[1] = Offer("MoreTime", "Time is up! Watch a video for more time", false, timer.RewardMoreTime, timer.OnCancelOffer);
            // The two limited-time offers pass no cancel handler, so cancelling them calls
            // nothing.
            offers.allOffers[2] = Offer("WindBlocker", "Watch a video to block the wind for 20 seconds", true, archery.WindBlockerBooster, null);
            offers.allOffers[3] = Offer("Boost", "Watch a video to boost your throws for 20 seconds", true, basketball.ActivateBoost, null);
            // toggleCameraAnimation is assigned inside Archery, so this line must follow that
            // call.
            offers.allOffers[4] = Offer("MoreShots", "Watch a video for 3 more shots", false, archery.toggleCameraAnimation.AddMoreShoots, archery.toggleCameraAnimation.ShootsCompleted);
        }

        /// <summary>
        /// Builds an offer with three fresh events; the reward handler is always added, the cancel
        /// handler only when one is given, and the icon is a sprite named after the offer.
        /// </summary>
        private static Offer Offer(string name, string text, bool limited, UnityAction reward, UnityAction cancel)
        {
            Offer offer = new Offer { name = name, offer = text, icon = new Sprite { name = name }, limitedTimeOffer = limited };
            offer.OnOfferPlace = new UnityEvent();
            offer.OnWatchedRewardedVideo = new UnityEvent();
            offer.OnCencelOffer = new UnityEvent();
            offer.OnWatchedRewardedVideo.AddListener(reward);
            if (cancel != null)
            {
                offer.OnCencelOffer.AddListener(cancel);
            }
            return offer;
        }

        // A level object: child 0 the spawn point, child 1 referee and opponents, child 2 the
        // sport's objects.
        private static Transform Level(Transform objectives, string name, Vector3 spawn, bool objectsActive = false)
        {
            // The level is inactive, so nothing under it runs until it is activated, whatever the
            // objectsActive flag says.
            Transform level = Obj(name, objectives, false).transform;
            // The creation order makes GetChild(0) the spawn point, GetChild(1) the referee and
            // GetChild(2) the sport objects; the builders depend on that order.
            Obj("SpawnPoint", level).transform.localPosition = spawn;
            // The referee holder is inactive, so opponents put under it wait until it is
            // activated.
            Obj("Referee", level, false);
            Obj("SportObjects", level, objectsActive);
            return level;
        }

        // A camera pan from a start point to a target point, moving on when it arrives.
        private static MoveAndRotateObject Pan(GameObject holder, Transform level, string name, Vector3 from, Vector3 to)
        {
            // The camera is made active and starts at the pan's start point.
            GameObject cam = Obj(name, level);
            cam.AddComponent<Camera>();
            cam.transform.localPosition = from;
            Obj(name + "Start", level).transform.localPosition = from;
            MoveAndRotateObject pan = holder.AddComponent<MoveAndRotateObject>();
            pan.objectToMove = cam.transform;
            // Find returns the first direct child with that name, so it finds the start marker
            // just made unless an earlier child of the level shares the name.
            pan.startPoint = level.Find(name + "Start");
            pan.targetPoint = Obj(name + "Target", level).transform;
            pan.targetPoint.localPosition = to;
            // Every pan built here moves at speed 20.
            pan.speed = 20f;
            return pan;
        }

        private static ThrowObjectController Basketball(Transform objectives, ControlsManager controls, Transform hud)
        {
            Transform level = Level(objectives, "BasketballLevel", new Vector3(0, 0, 2));
            // The basketball pan goes on the referee holder, while the rope level's pan goes on
            // its sport objects.
            Pan(level.GetChild(1).gameObject, level, "CourtCamera", new Vector3(0, 5, 10), new Vector3(0, 2, 4));

            Transform court = level.GetChild(2);
            ThrowObjectController thrower = Add<ThrowObjectController>("Thrower", court);
            thrower.transform.localPosition = new Vector3(0, 1.5f, 0);
            // A single interval for placing an offer.
            thrower.placeOfferAfterIntervals = new[] { 30f };
            thrower.targetPoint = new Transform[3];
            thrower.onBoostTargetPoint = new Transform[3];
            // Three targets offset sideways by 0, 0.05 and 0.12, while all three boost targets sit
            // at x 0, the same point as target 0.
            float[] aims = { 0f, 0.05f, 0.12f };
            for (int d = 0; d < 3; d++)
            {
                thrower.targetPoint[d] = Obj("Target" + d, court, false).transform;
                // Each target lies inside the rim trigger: the rim is centred at y 2.92 with
                // height 0.5, so it spans y 2.67 to 3.17 and covers y 3; its width 1 covers x
                // offsets up to 0.5, so 0.12 is inside.
                thrower.targetPoint[d].localPosition = new Vector3(aims[d], 3f, -8.5f);
                thrower.onBoostTargetPoint[d] = Obj("BoostTarget" + d, court, false).transform;
                thrower.onBoostTargetPoint[d].localPosition = new Vector3(0f, 3f, -8.5f);
            }
            thrower.hitPointObject = Obj("HitPoint", court, false);

            // The ball: a light body that the throw's single push sends on a 45 degree arc.
            GameObject ball = Obj("BasketBall", prefabs);
            // The tag lets the basket and other code tell the ball apart from other colliders.
            ball.tag = "BasketBall";
            Rigidbody body = ball.AddComponent<Rigidbody>();
            body.mass = 0.02f;
            ball.AddComponent<SphereCollider>().radius = 0.12f;
            Audio(ball);
            ball.AddComponent<BasketBallController>();
            // The prefab lives under the inactive holder, so only copies made from it are active.
            thrower.objectToThrowPrefab = ball;

            // The basket sits where the arc comes down 1.2 s after the throw.
            GameObject basket = Obj("Basket", court);
            basket.tag = "Basket";
            basket.transform.localPosition = new Vector3(0, 2.92f, -8.48f);
            BoxCollider rim = basket.AddComponent<BoxCollider>();
            // A trigger, so the ball passes through the rim and its entry can be detected.
            rim.isTrigger = true;
            rim.size = new Vector3(1f, 0.5f, 1f);
            BaketBallNetBasket net = basket.AddComponent<BaketBallNetBasket>();
            net.basketBallNet = Obj("Net", basket.transform);
            // Two disabled scale tweens on the net: the first stretches it to 1.3 in y, the second
            // runs from one to one, so the net's scale stays normal.
            for (int i = 0; i < 2; i++)
            {
                TweenScale swing = net.basketBallNet.AddComponent<TweenScale>();
                swing.from = Vector3.one;
                swing.to = i == 0 ? new Vector3(1f, 1.3f, 1f) : Vector3.one;
                swing.duration = 0.25f;
                swing.enabled = false;
            }

            GameObject panel = Panel("BasketballControls", hud);
            // The same panel is stored as controls slot 0 and as the basketball dunk panel.
            controls.controlsPanels[0] = panel;
            controls.basketballDunkControlsPanel = panel;
            thrower.ballShootButton = TouchButton("Action", panel.transform);
            BasketBallScoreManager score = panel.AddComponent<BasketBallScoreManager>();
            score.triesText = Text("Tries", panel.transform);
            // The field is named duckedText though the object is named Dunked.
            score.duckedText = Text("Dunked", panel.transform);

            // The tutorial: a demo ball that is thrown and dunked over and over, and a practice throw.
            GameObject tutorial = Covering(Panel("BasketballTutorial", hud));
            // Slot 0 matches the HideTutorialPanel(0) button at the end of this method.
            controls.tutorialPanels[0] = tutorial;
            BasketBallTutorial demo = tutorial.AddComponent<BasketBallTutorial>();
            demo.tweeningBall = Panel("TweeningBall", tutorial.transform, true);
            TweenPosition toss = Slide(demo.tweeningBall, new Vector3(0, -200, 0), new Vector3(0, -100, 0), 1f);
            // Only the toss tween starts enabled; the dunk tween and button press tween wait to be
            // started.
            toss.enabled = true;
            demo.dunkingBall = Panel("DunkingBall", tutorial.transform, false);
            demo.dunkingBallPosTween = Slide(demo.dunkingBall, new Vector3(0, -100, 0), new Vector3(0, 200, 0), 1f);
            demo.dunkingBallScaleTween = Pop(demo.dunkingBall, 1f);
            demo.dunkButton = Panel("DunkButton", tutorial.transform, true);
            TweenRotation press = demo.dunkButton.AddComponent<TweenRotation>();
            press.to = new Vector3(0, 0, 15);
            press.duration = 0.3f;
            press.enabled = false;
            demo.thumbIdle = Image("ThumbIdle", tutorial.transform).gameObject;
            demo.thumbPressed = Panel("ThumbPressed", tutorial.transform);
            // The loop of the demo: the toss finishing calls DunkBall, the dunk slide finishing
            // calls ResetTutorial, and the cycle repeats from there.
            toss.onFinished.AddListener(demo.DunkBall);
            demo.dunkingBallPosTween.onFinished.AddListener(demo.ResetTutorial);
            ThrowSimulation practice = Obj("PracticeThrow", tutorial.transform).AddComponent<ThrowSimulation>();
            // The practice throw uses the ball prefab's transform and aims at target 0, the one
            // with no sideways offset.
            practice.Projectile = ball.transform;
            practice.Target = basket.transform;
            practice.targetPoint = thrower.targetPoint[0];
            practice.hitPointObject = thrower.hitPointObject;
            Button("HideTutorialPanel0", tutorial.transform, () => controls.HideTutorialPanel(0));
            return thrower;
        }

        private static ArcherController Archery(Transform objectives, ControlsManager controls, Transform hud)
        {
            // Unlike the basketball level, the sport objects are active from the start, so the
            // archery range's components run once the level is activated.
            Transform level = Level(objectives, "ArcheryLevel", new Vector3(0, 0, 40), true);
            Transform range = level.GetChild(2);
            ArcherController archer = range.gameObject.AddComponent<ArcherController>();
            archer.audioSource = Audio(range.gameObject);
            archer.ratioFactor = -14.167f;
            archer.smoothFactor = 0.01f;
            archer.goldScores = 40;
            archer.silverScores = 30;
            archer.bronzeScore = 20;
            archer.placeOfferAfterIntervals = new[] { 25f };
            // The three opposition ranges touch end to end: 0 to 0.004, 0.004 to 0.01, 0.01 to
            // 0.018.
            archer.oppositionLevel = new OppositionLevel
            {
                easyOpposition = new Range { min = 0f, max = 0.004f },
                mediumOpposition = new Range { min = 0.004f, max = 0.01f },
                hardOpposition = new Range { min = 0.01f, max = 0.018f }
            };
            // Rings 10 to 1, each 0.044 wider than the one inside it.
            Pointer[] rings = new Pointer[10];
            for (int i = 0; i < 10; i++)
            {
                // Worked values: i 0 gives distance 0.44 and score 1, i 9 gives distance 0.044 and
                // score 10, so the innermost ring scores highest.
                rings[i] = new Pointer { PointerDistance = 0.044f * (10 - i), PointerScore = i + 1 };
            }
            // OnePointer gets rings[0] (score 1, distance 0.44) and TenPointer gets rings[9]
            // (score 10, distance 0.044).
            archer.scoreCalculator = new ScoreCalculator
            {
                OnePointer = rings[0], TwoPointer = rings[1], ThreePointer = rings[2], FourPointer = rings[3], FivePointer = rings[4],
                SixPointer = rings[5], SevenPointer = rings[6], EightPointer = rings[7], NinePointer = rings[8], TenPointer = rings[9]
            };

            // The board's frame: local x and z span the target face, local y points away from the
            // archer, so the crosshair at local y -28 sits on the face. Arrows land in this frame.
            Transform board = Obj("TargetBoard", range).transform;
            board.localPosition = new Vector3(0, 2, 0);
            board.localRotation = Quaternion.Euler(-90, 0, 0);
            archer.arrowSpawnParent = board;
            archer.crossHairTrans = Obj("CrossHair", board, false).transform;
            archer.crossHairTrans.localPosition = new Vector3(0, -28.002f, 0);
            // The 90 degree turn undoes the board's -90, so the crosshair's axes line up with the
            // range's own.
            archer.crossHairTrans.localRotation = Quaternion.Euler(90, 0, 0);
            // The arrow target is a child at the crosshair's origin, so it moves with the
            // crosshair.
            archer.targetPoint = Obj("ArrowTarget", archer.crossHairTrans).transform;
            archer.missShotPoint = Obj("MissShotPoint", range).transform;
            archer.missShotPoint.localPosition = new Vector3(4, 0, 20);
            archer.instantiatePoint = Obj("Bow", range).transform;
            // The bow sits 40 units in front of the board along z, at the board's height of 2.
            archer.instantiatePoint.localPosition = new Vector3(0, 2, 40);
            archer.windFactorArrow = Obj("WindArrow", range).transform;
            archer.windTextObj = Obj("WindText", range);
            archer.windText = archer.windTextObj.AddComponent<TextMesh>();

            GameObject arrow = Obj("Arrow", prefabs);
            Obj("ArrowModel", arrow.transform);
            archer.arrowPrefab = arrow;

            GameObject panel = Panel("ArcheryControls", hud);
            controls.controlsPanels[2] = panel;
            // The score text starts at "0".
            archer.scoreText = Text("Score", panel.transform, "0");
            archer.triesText = Text("Shots", panel.transform);
            // The aim button is a child of the HUD rather than the archery panel, and like every
            // Panel call without a flag it starts inactive.
            archer.aimButton = Panel("AimButton", hud);

            // Holding aim zooms the bow camera in; releasing shoots once it is there.
            GameObject bowCamera = Obj("BowCamera", range);
            ToggleMoveAndRotateObject toggle = range.gameObject.AddComponent<ToggleMoveAndRotateObject>();
            toggle.archeryController = archer;
            toggle.cameraToAnimate = bowCamera.AddComponent<Camera>();
            toggle.objectToMove = bowCamera.transform;
            toggle.startPoint = Obj("BowCameraStart", range).transform;
            // The bow camera starts 1 behind the bow and 0.5 above it; the aim point is 1 in front
            // at 2.2, so the zoom moves 2 along z.
            toggle.startPoint.localPosition = bowCamera.transform.localPosition = new Vector3(0, 2.5f, 41);
            toggle.targetPoint = Obj("BowCameraAim", range).transform;
            toggle.targetPoint.localPosition = new Vector3(0, 2.2f, 39);
            toggle.playerAnimator = Obj("Archer", range).AddComponent<Animator>();
            toggle.bowAnimator = Obj("BowModel", range).AddComponent<Animator>();
            toggle.audioSource = Audio(bowCamera);
            toggle.speed = 20f;
            archer.toggleCameraAnimation = toggle;
            PointerEvents aim = archer.aimButton.AddComponent<PointerEvents>();
            // Pressing and releasing the aim button call the toggle's PointerDown and PointerUp.
            aim.onDown.AddListener(toggle.PointerDown);
            aim.onUp.AddListener(toggle.PointerUp);
            return archer;
        }

        // A path of waypoints at the given local points, under the given parent.
        private static PathManager Path(string name, Transform parent, params Vector3[] points)
        {
            // One waypoint per point given, each a child of the path named with its index; with no
            // points the path has no waypoints.
            PathManager path = Add<PathManager>(name, parent);
            path.waypoints = new Transform[points.Length];
            for (int i = 0; i < points.Length; i++)
            {
                path.waypoints[i] = Obj(name + "Point" + i, path.transform).transform;
                path.waypoints[i].localPosition = points[i];
            }
            return path;
        }

        // A trigger zone that reacts to the player, as OffObject is set up for each use.
        private static OffObject Zone(string name, Transform parent, Vector3 position, Vector3 size, bool countObjective)
        {
            OffObject zone = Add<OffObject>(name, parent);
            zone.transform.localPosition = position;
            Box(zone.gameObject, size, true);
            zone.alignPlayer = false;
            zone.updateObjective = countObjective;
            // An empty array rather than null, so code that loops over it finds nothing to
            // activate.
            zone.objectsToActive = new int[0];
            return zone;
        }

        private static Range[] Speeds(float easy, float medium, float hard, float spread)
        {
            // Three ranges from the easy, medium and hard starts, each spread wide; for example
            // (0.25, 0.35, 0.45, 0.2) gives 0.25 to 0.45, 0.35 to 0.55 and 0.45 to 0.65, so the
            // ranges overlap.
            return new[] { new Range { min = easy, max = easy + spread }, new Range { min = medium, max = medium + spread }, new Range { min = hard, max = hard + spread } };
        }

        private static void SackRaceLevel(Transform objectives, ControlsManager controls, Transform hud)
        {
            Transform level = Level(objectives, "SackRaceLevel", new Vector3(0, 0, 0), true);
            // Each level is moved 100 further along x, so the levels don't overlap in space.
            level.localPosition = new Vector3(100, 0, 0);
            Transform lane = level.GetChild(2);

            GameObject panel = Panel("SackRaceControls", hud);
            controls.controlsPanels[1] = panel;
            GameObject racer = Obj("PlayerRacer", lane);
            // The sack racer is tagged Player too, with a kinematic body and a solid box.
            racer.tag = "Player";
            racer.AddComponent<Rigidbody>().isKinematic = true;
            Box(racer, Vector3.one, false);
            racer.AddComponent<Animator>();
            SackRaceController sack = racer.AddComponent<SackRaceController>();
            sack.audioSource = Audio(racer);
            sack.balanceBar1 = Image("BalanceBar1", panel.transform, 0f);
            sack.bar1PointerTrans = (RectTransform)Panel("BalancePointer1", panel.transform, true).transform;
            // One balance bar starts empty and the other full.
            sack.balanceBar2 = Image("BalanceBar2", panel.transform, 1f);
            sack.bar2PointerTrans = (RectTransform)Panel("BalancePointer2", panel.transform, true).transform;
            TouchButton("action", panel.transform);
            // The player's finish zone at z 12 counts an objective step; the opponent's finish
            // below at the same z is a plain trigger tagged Finish.
            Zone("PlayerFinish", lane, new Vector3(0, 0, 12), new Vector3(1.5f, 2, 0.5f), true);

            GameObject opponent = Obj("OpponentRacer", lane);
            opponent.transform.localPosition = new Vector3(3, 0, 0);
            opponent.AddComponent<Rigidbody>().isKinematic = true;
            Box(opponent, Vector3.one, false);
            opponent.AddComponent<Animator>();
            SackRaceAIController ai = opponent.AddComponent<SackRaceAIController>();
            ai.audioSource = Audio(opponent);
            ai.desiredSpeedLimits = Speeds(0.25f, 0.35f, 0.45f, 0.2f);
            // Sets the private field through reflection; if the AI type has no such field,
            // GetField returns null and this line throws.
            Field(ai, "lerpFactor", 2f);
            GameObject finish = Obj("OpponentFinish", lane);
            finish.tag = "Finish";
            finish.transform.localPosition = new Vector3(3, 0, 12);
            Box(finish, new Vector3(1.5f, 2, 0.5f), true);

            // The tutorial: a balance bar that shows the rhythm of taps.
            GameObject tutorial = Covering(Panel("SackRaceTutorial", hud));
            // Slot 1 matches the HideTutorialPanel(1) button below.
            controls.tutorialPanels[1] = tutorial;
            Image bar = Image("TutorialBar", tutorial.transform, 0f);
            SackRaceTutorial demo = bar.gameObject.AddComponent<SackRaceTutorial>();
            demo.barPointer = (RectTransform)Panel("TutorialPointer", tutorial.transform, true).transform;
            demo.thumbIdle = Image("TutorialThumbIdle", tutorial.transform).gameObject;
            demo.thumbPressed = Panel("TutorialThumbPressed", tutorial.transform);
            Button("HideTutorialPanel1", tutorial.transform, () => controls.HideTutorialPanel(1));
        }

        // A runner on a path of its own that starts 4.5 s after it wakes and reports its finish.
        private static HurdleRacing Runner(string name, Transform parent, Vector3 from, Vector3 to, Range[] speeds)
        {
            // A two-point path from the start to the end point, built as a sibling of the runner.
            PathManager path = Path(name + "Path", parent, from, to);
            GameObject runner = Obj(name, parent);
            runner.AddComponent<Animator>();
            splineMove move = runner.AddComponent<splineMove>();
            move.pathContainer = path;
            move.onStart = true;
            // The runner moves along the path from the start, at speed 0 here.
            move.speed = 0f;
            HurdleRacing racing = runner.AddComponent<HurdleRacing>();
            racing.speedrange = speeds;
            // Reaching the path's end calls RaceEnded; the rope level replaces this listener.
            move.onPathEnd.AddListener(racing.RaceEnded);
            return racing;
        }

        private static void HurdleRaceLevel(Transform objectives, ControlsManager controls, Transform canvas)
        {
            Transform level = Level(objectives, "HurdleRaceLevel", new Vector3(0, 0, 1), true);
            level.localPosition = new Vector3(200, 0, 0);
            Transform track = level.GetChild(2);
            GameObject lane = Obj("HurdleTrack", track);
            lane.tag = "Hurdle_Race_Trigger";
            lane.transform.localPosition = new Vector3(0, 0, 33);
            // The trigger box is centred at z 33 and 70 long, so it spans z -2 to 68 and covers
            // every hurdle and the finish at 60.
            Box(lane, new Vector3(2, 4, 70), true);
            GameObject player = objectives.GetComponent<ObjectivesManager>().player;
            for (int i = 0; i < 5; i++)
            {
                GameObject hurdle = Obj("Hurdle" + i, track);
                // Hurdles at z 10, 20, 30, 40 and 50.
                hurdle.transform.localPosition = new Vector3(0, 0, 10 + 10 * i);
                Box(hurdle, new Vector3(1.5f, 0.6f, 0.2f), false);
                // Every hurdle reports to the main player's LevelFailedController, added to the
                // player in GamePlay.
                hurdle.AddComponent<CollisionWithPlayer>().failedController = player.GetComponent<LevelFailedController>();
            }
            Zone("HurdleFinish", track, new Vector3(0, 0, 60), new Vector3(2, 4, 0.5f), true);

            Transform opponents = level.GetChild(1);
            for (int i = 0; i < 3; i++)
            {
                // Opponents run at x 3, 6 and 9 from z 1 to 60; each is faster than the one
                // before, runner 0 getting 3 to 3.5, 4 to 4.5 and 5 to 5.5, runner 2 getting 5 to
                // 5.5, 6 to 6.5 and 7 to 7.5.
                Runner("HurdleRunner" + i, opponents, new Vector3(3 + 3 * i, 0, 1), new Vector3(3 + 3 * i, 0, 60), Speeds(3f + i, 4f + i, 5f + i, 0.5f));
            }
        }

        private static void RopeClimbingLevel(Transform objectives, ControlsManager controls, Transform canvas)
        {
            Transform level = Level(objectives, "RopeClimbingLevel", new Vector3(0, 0, 0));
            level.localPosition = new Vector3(300, 0, 0);
            // The pan goes on the sport objects holder, which this level leaves inactive.
            Pan(level.GetChild(2).gameObject, level, "GymCamera", new Vector3(0, 8, 12), new Vector3(0, 3, 6));

            GameObject rope = Obj("Rope", level);
            rope.transform.localScale = new Vector3(0.1f, 30f, 0.1f);
            Climbing climbing = objectives.GetComponent<ObjectivesManager>().player.GetComponent<Climbing>();
            // The rope is an empty object scaled tall and thin, handed to the player's Climbing
            // component as its only rope.
            climbing.ropeCylinder = new[] { rope };

            // The player stands in a zone that starts the climb; the zone at the top ends it.
            Transform opponents = level.GetChild(1);
            // The start zone sits under the referee holder and does not count an objective;
            // entering it runs action 6.
            OffObject start = Zone("ClimbStart", opponents, Vector3.zero, new Vector3(1, 2, 1), false);
            start.useEnterAction = true;
            start.actionId = 6;
            // The top zone at y 6 sits at the height where the opponents' rope paths end and
            // counts an objective.
            OffObject top = Zone("RopeTop", level, new Vector3(0, 6, 0), new Vector3(1, 0.5f, 1), true);
            top.useExitAction = true;

            for (int i = 0; i < 2; i++)
            {
                float x = 2f + 2f * i;
                // Each climber first walks half a unit in z to the rope's foot at x 2 or 4.
                HurdleRacing climber = Runner("RopeClimber" + i, opponents, new Vector3(x, 0, 0.5f), new Vector3(x, 0, 0), Speeds(0.3f, 0.45f, 0.6f, 0.1f));
                climber.climbingRope = true;
                climber.runSpeed = 1f;
                splineMove move = climber.GetComponent<splineMove>();
                PathManager ropePath = Path("RopeClimber" + i + "Rope", opponents, new Vector3(x, 0, 0), new Vector3(x, 6, 0));
                // Drops the RaceEnded listener added by Runner, so reaching the rope's foot does
                // not end the race.
                move.onPathEnd.RemoveAllListeners();
                // At the foot of the rope: climb at the difficulty's speed, then finish at the top.
                move.onPathEnd.AddListener(() =>
                {
                    // The path is switched when the first path ends, so the second end is
                    // recognised by the path now in use; move, climber and ropePath are declared
                    // inside the loop, so each lambda captures its own climber.
                    if (move.pathContainer == ropePath)
                    {
                        climber.RaceEnded();
                        return;
                    }
                    // Runs the same action id 6 that the player's start zone uses, then starts the
                    // rope path from its first waypoint.
                    climber.EnterTriggerAction(6);
                    move.pathContainer = ropePath;
                    move.StartMove();
                });
            }
        }
    }
}
