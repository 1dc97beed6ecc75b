using System;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// J21-J28: the activity behaviours, each built with the few objects a scene gives it and
    /// driven through its own handlers, callbacks and inputs.
    /// </summary>
    public class ActivityTests : EngineTest
    {
        /// <summary>
        /// Level-failed panel from the latest Managers call, kept so failure tests can check it was
        /// shown; Managers overwrites it, so after Restart it points at the new panel.
        /// </summary>
        private static GameObject failedPanel;

        private static GameObject Obj(string name, Transform parent = null, bool active = true)
        {
            return Example.Build.Obj(name, parent, active);
        }

        // The managers an activity reports to: objectives, sound, controls and the result panels.
        private static void Managers()
        {
            // All managers are built in one EngineHost.Build call and cross-wired by field, as a
            // scene would hand them their references.
            EngineHost.Build(() =>
            {
                var sound = Obj("SoundManager").AddComponent<SoundManager>();
                Example.Build.Audio(sound.gameObject);
                sound.gameSound = Obj("GameSound");
                sound.levelFailedSound = Obj("LevelFailedSound", null, false);
                sound.volumeImages = new[] { Obj("VolumeOff"), Obj("VolumeOn") };
                var controls = Obj("ControlsManager").AddComponent<ControlsManager>();
                controls.playerContols = Obj("PlayerControls");
                // ActionButton starts hidden with an Action child; J25 expects sitting down to
                // turn it on.
                controls.actionButton = Obj("ActionButton", null, false);
                Obj("Action", controls.actionButton.transform);
                controls.map = Obj("Map", null, false);
                var levels = Obj("LevelManager").AddComponent<LevelManager>();
                levels.soundManager = sound;
                // Chained assignment: the same object is the level manager's failed panel and the
                // static failedPanel the tests inspect.
                failedPanel = levels.leveFailedPanal = Obj("LevelFailedPanel", null, false);
                var objectives = Obj("ObjectivesManager").AddComponent<ObjectivesManager>();
                objectives.enabled = false;
                objectives.playerCam = Obj("PlayerCamera", null, false);
                objectives.levelManager = levels;
                objectives.controlsManager = controls;
                objectives.soundManager = sound;
            });
            GameConstants.sportsNo = -1;
        }

        /// <summary>
        /// Extra component types go on before T, so T's own GetComponent lookups and the wire
        /// delegate (Picker, for one, reads the Rigidbody) find them; wire runs inside the same
        /// build, and the component comes back through the captured local made.
        /// </summary>
        private static T Build<T>(string name, Action<T> wire, params Type[] with) where T : Component
        {
            T made = null;
            EngineHost.Build(() =>
            {
                var go = Obj(name);
                foreach (Type t in with) go.AddComponent(t);
                made = go.AddComponent<T>();
                wire(made);
            });
            return made;
        }

        private static Text Text(string name, Transform parent = null)
        {
            var go = Obj(name, parent);
            return go.AddComponent<Text>();
        }

        /// <summary>
        /// The static objective counter each activity advances; the asserts read it after a Wait so
        /// delayed updates have had time to land.
        /// </summary>
        private static int Objectives { get { return ObjectivesManager.objectiveCounter; } }

        /// <summary>
        /// Drives the cross-platform Action virtual button; it stays held across Waits until
        /// Hold(false), and J27 expects the hang and ladder exits to release it themselves.
        /// </summary>
        private static void Hold(bool down)
        {
            if (down) CrossPlatformInputManager.SetButtonDown("Action");
            else CrossPlatformInputManager.SetButtonUp("Action");
        }

        [Fact]
        public void J21_PtTapsFillTheBarInstructorsReachStudentsAndIdleSwimmingStops()
        {
            Managers();
            Animator studentAnim = null;
            // The student starts inactive under the instructor; GivePtInstructions is expected to
            // switch it on, and its Animator is captured for the checks.
            var instructor = Build<PTInstructor>("Instructor", i =>
            {
                var student = Obj("Student", i.transform, false);
                studentAnim = student.AddComponent<Animator>();
                student.AddComponent<PTStudents>().anim = studentAnim;
            }, typeof(AudioSource));
            var pt = Build<PlayerPT>("Player", p =>
            {
                p.progressFillImage = Obj("PtBar").AddComponent<Image>();
                p.ptButtonsOutline = new[] { Obj("PtLeft").AddComponent<Outline>(), Obj("PtRight").AddComponent<Outline>() };
                p.swimmButtonsOutline = new[] { Obj("SwimLeft").AddComponent<Outline>(), Obj("SwimRight").AddComponent<Outline>() };
                p.swimmingParticles = new[] { Obj("Splash", null, false).AddComponent<ParticleSystem>() };
                p.swimWaterBodyParticle = Obj("Water", null, false);
                p.audioSource = p.gameObject.AddComponent<AudioSource>();
                // With this rate a call with the opposite argument adds 0.25 (the first call
                // counts as one) and a repeat of the same argument takes 0.05 off: true, false
                // gives 0.5; another false gives 0.45; true, false gives 0.95 and no objective;
                // the next true passes 1, fillAmount clamps to 1 and the objective counts.
                p.fillImageRate = 0.25f;
            }, typeof(Rigidbody), typeof(Animator));
            // Each built object gets a short wait before its methods are driven, as in the other
            // tests.
            Wait(0.1f);

            instructor.GivePtInstructions();
            Assert.True(studentAnim.gameObject.activeSelf);
            Assert.True(studentAnim.GetBool("Exercise"));
            Assert.Equal(0, studentAnim.GetInteger("ExerciseId"));
            instructor.GiveStopPtInstructions();
            Assert.False(studentAnim.GetBool("Exercise"));

            pt.DoExercise(true);
            pt.DoExercise(false);
            Assert.Equal(0.5f, pt.progressFillImage.fillAmount);
            Assert.True(pt.ptButtonsOutline[1].enabled);
            pt.DoExercise(false);
            Assert.Equal(0.45f, pt.progressFillImage.fillAmount, 4);
            pt.DoExercise(true);
            pt.DoExercise(false);
            Wait(0.1f);
            Assert.Equal(0, Objectives);
            pt.DoExercise(true);
            Wait(0.1f);
            Assert.Equal(1, Objectives);

            // Swimming mode reuses the same calls: the reset starts the swim sound and water
            // object, and a call pair sets PerformAction and turns the splash on.
            pt.Swimming = true;
            pt.ResetProgressBar();
            Wait(0.1f);
            Assert.True(pt.audioSource.isPlaying);
            Assert.True(pt.swimWaterBodyParticle.activeSelf);
            pt.DoExercise(true);
            pt.DoExercise(false);
            Animator anim = pt.GetComponent<Animator>();
            Assert.True(anim.GetBool("PerformAction"));
            Assert.True(pt.swimmingParticles[0].gameObject.activeSelf);
            // PerformAction is still set 2.8 s after the last call and cleared by 3.2 s, so idle
            // swimming stops somewhere in that window.
            Wait(2.8f);
            Assert.True(anim.GetBool("PerformAction"));
            Wait(0.4f);
            Assert.False(anim.GetBool("PerformAction"));
            Assert.False(pt.swimmingParticles[0].gameObject.activeSelf);
        }

        private static DancePracticeController Dance(int mistakesAllowed)
        {
            // One dance of two moves, A then S, to match totalDanceMoves; mistakesAllowed goes
            // straight into wrongMoveCount.
            return Build<DancePracticeController>("Dancer", d =>
            {
                d.dance = new[] { new Dance { danceMoveCombo = new[] { new DanceMove { danceMoveLetter = 'A' }, new DanceMove { danceMoveLetter = 'S' } } } };
                // The letter template sits under an inactive Prefabs object, so the template
                // itself is never active in the hierarchy.
                var letter = Obj("Letter", Obj("Prefabs", null, false).transform);
                Text("LetterText", letter.transform);
                d.letterPrefab = letter;
                d.letterParent = Obj("Letters").transform;
                d.danceButtons = new[] { Obj("Dance0").AddComponent<Button>(), Obj("Dance1").AddComponent<Button>() };
                d.moveButtons = Obj("MoveButtons", null, false);
                d.danceNoText = Text("DanceName", Obj("DanceNamePanel", null, false).transform);
                d.mistakesCountingText = Text("Mistakes");
                d.colors = new Colors { blue = Color.blue, green = Color.green, red = Color.red };
                d.wrongMoveCount = mistakesAllowed;
                d.totalDanceMoves = 2;
            }, typeof(Animator));
        }

        [Fact]
        public void J22_DanceMovesAndLettersCountMistakesAndAdvanceWhenDone()
        {
            Managers();
            var dancer = Dance(2);
            Wait(0.1f);
            Assert.Equal("Hip Hop 1", dancer.danceNoText.text);
            Assert.True(dancer.moveButtons.activeSelf);
            Assert.Equal("A", dancer.letters[0].GetComponentInChildren<Text>().text);
            // Trace with two mistakes allowed: A matches and turns green; the early S leaves the
            // count at 2; after 1.5 s D answers the second letter wrongly, turning it red and the
            // count to 1; the sequence still completes and counts objective 1 within 7.3 s.
            dancer.CheckDanceMoveSequence("A");
            Assert.Equal(Color.green, dancer.letters[0].GetComponentInChildren<Text>().color);
            // A press before the next letter shows counts for nothing.
            dancer.CheckDanceMoveSequence("S");
            Assert.Equal("2", dancer.mistakesCountingText.text);
            Wait(1.5f);
            dancer.CheckDanceMoveSequence("D");
            Assert.Equal(Color.red, dancer.letters[1].GetComponentInChildren<Text>().color);
            Assert.Equal("1", dancer.mistakesCountingText.text);
            Wait(7.3f);
            Assert.Equal(1, Objectives);

            // The dance phase: a correct DanceMove shows GOOD!, locks the buttons for about 5 s
            // and leaves DanceNo at 0; the letter A then lets the next DanceMove finish the dance
            // for objective 2.
            dancer.DanceMove(0);
            Assert.Equal("GOOD!", dancer.danceNoText.text);
            Assert.False(dancer.danceButtons[0].interactable);
            Assert.Equal(0, dancer.GetComponent<Animator>().GetInteger("DanceNo"));
            Wait(5.1f);
            Assert.True(dancer.danceButtons[0].interactable);
            dancer.CheckDanceMoveSequence("A");
            Assert.Equal(Color.green, dancer.letters[0].GetComponentInChildren<Text>().color);
            dancer.DanceMove(0);
            Wait(5.1f);
            Assert.Equal(2, Objectives);
            Assert.False(ObjectivesManager.levelFailed);
        }

        [Fact]
        public void DanceFailsOnceMistakesGoBelowZero()
        {
            Managers();
            // With no mistakes allowed, a single wrong DanceMove shows WRONG! and fails the level
            // about 4 s later, showing the panel Managers made.
            var dancer = Dance(0);
            Wait(0.1f);
            dancer.DanceMove(1);
            Assert.Equal("WRONG!", dancer.danceNoText.text);
            Wait(4.1f);
            Assert.True(ObjectivesManager.levelFailed);
            Assert.True(failedPanel.activeSelf);

            // Restart and a fresh Managers give a clean scene for the second case: a wrong letter
            // fails the level within 0.1 s.
            Restart();
            Managers();
            dancer = Dance(0);
            Wait(0.1f);
            dancer.CheckDanceMoveSequence("X");
            Wait(0.1f);
            Assert.True(ObjectivesManager.levelFailed);
            // The check that follows does not advance the failed level, and a late press is ignored.
            Wait(8f);
            Assert.Equal(0, Objectives);
            dancer.CheckDanceMoveSequence("S");
        }

        private static ComputerLabAssignment Assignment(int mistakes)
        {
            return Build<ComputerLabAssignment>("Assignment", a =>
            {
                // The empty first and last entries bracket the two lines to type; once started,
                // abc is current and de next, and finishing de counts the second objective in J23.
                a.assignmentTexts = new[] { "", "abc", "de", "" };
                a.assignmentText = new AssignmentText { previousText = Text("Previous"), currentText = Text("Current"), nextText = Text("Next") };
                a.frontEndText = Text("Typed");
                a.inputField = Obj("Input").AddComponent<InputField>();
                // Wired by hand as a scene would: every change of inputField.text calls
                // LetterTyped, and the stub InputField raises only on a real change.
                a.inputField.onValueChanged.AddListener(_ => a.LetterTyped());
                a.mistakeCountingText = Text("LabMistakes");
                a.mistakesCount = mistakes;
            });
        }

        private static void Type(InputField field, string keys)
        {
            // Replays keys one at a time so LetterTyped sees each; '<' stands for backspace and
            // drops the last character, so it needs a non-empty field.
            foreach (char c in keys) field.text = c == '<' ? field.text.Substring(0, field.text.Length - 1) : field.text + c;
        }

        [Fact]
        public void J23_ComputerLabLoginAndTypingTheAssignment()
        {
            Managers();
            var login = Build<ComputerLabLogin>("Login", l =>
            {
                l.email = Obj("Email").AddComponent<InputField>();
                l.password = Obj("Password").AddComponent<InputField>();
                l.loginFailedMessage = Obj("LoginFailed", null, false);
                l.emailId = "girl@school.edu";
                l.pass = "secret";
            });
            login.email.text = "girl@school.edu";
            login.password.text = "wrong";
            // A wrong password shows the failure message, clears the password field and hides the
            // message again within about 3 s; the right one counts objective 1.
            login.Login();
            Assert.True(login.loginFailedMessage.activeSelf);
            Assert.Equal("", login.password.text);
            Wait(3.1f);
            Assert.False(login.loginFailedMessage.activeSelf);
            login.password.text = "secret";
            login.Login();
            Assert.Equal(1, Objectives);

            var lab = Assignment(5);
            Wait(0.1f);
            Assert.Equal("abc", lab.assignmentText.currentText.text);
            Assert.Equal("de", lab.assignmentText.nextText.text);
            // Trace with five mistakes: a is right; x is wrong, shown red after the typed text but
            // taken out of the field, and the count drops to 4; b and c finish abc, so de becomes
            // current and the typed text clears; typing de completes the last line for objective
            // 2.
            Type(lab.inputField, "ax");
            Assert.Equal("a<color=red>x</color>", lab.frontEndText.text);
            Assert.Equal("a", lab.inputField.text);
            Assert.Equal("4", lab.mistakeCountingText.text);
            Type(lab.inputField, "bc");
            Assert.Equal("de", lab.assignmentText.currentText.text);
            Assert.Equal("", lab.frontEndText.text);
            Type(lab.inputField, "de");
            Assert.Equal(2, Objectives);
        }

        [Fact]
        public void TypingBackspaceAndRunningOutOfMistakes()
        {
            Managers();
            var lab = Assignment(2);
            Wait(0.1f);
            // Two mistakes allowed: ab< leaves a; x costs one, 2 to 1; after the backspace, ab is
            // retyped with no cost; the next x takes the count to 0 without failing, and only y
            // fails the level, so failure comes from a mistake made with none left.
            Type(lab.inputField, "ab<");
            Assert.Equal("a", lab.frontEndText.text);
            Type(lab.inputField, "x");
            Assert.Equal("a<color=red>x</color>", lab.frontEndText.text);
            // The wrong character never reached the field: backspace takes the "a" with the marker.
            Type(lab.inputField, "<");
            Assert.Equal("", lab.frontEndText.text);
            Type(lab.inputField, "ab");
            Assert.Equal("ab", lab.frontEndText.text);
            Assert.Equal("1", lab.mistakeCountingText.text);
            Type(lab.inputField, "x");
            Assert.Equal("0", lab.mistakeCountingText.text);
            Assert.False(ObjectivesManager.levelFailed);
            Type(lab.inputField, "y");
            Assert.True(ObjectivesManager.levelFailed);
        }

        [Fact]
        public void J24_DialoguesTypeLetterByLetterWithSkipAndOk()
        {
            Managers();
            var chat = Build<ChatDialogues>("Chat", c =>
            {
                c.skip = Obj("Skip", null, false);
                c.ok = Obj("Ok", null, false);
            }, typeof(Text));
            Text text = chat.GetComponent<Text>();
            // PrintStoryDialogues(5, 6) starts a run of lines typed letter by letter: partway
            // through after 0.5 s, the whole first line by 2.5 s with skip showing.
            chat.PrintStoryDialogues(5, 6);
            Wait(0.5f);
            Assert.True(text.text.Length > 3 && "Save your brother man he needs you.".StartsWith(text.text));
            Wait(2f);
            Assert.Equal("Save your brother man he needs you.", text.text);
            Assert.True(chat.skip.activeSelf);
            // PrintStoryDialogue moves to the next line, hiding skip; on the last line ok shows
            // instead of skip.
            chat.PrintStoryDialogue();
            Assert.False(chat.skip.activeSelf);
            Wait(1.5f);
            Assert.Equal("Jack: I am coming.", text.text);
            Assert.True(chat.ok.activeSelf);
            Assert.False(chat.skip.activeSelf);

            // objectiveTextNo is read when the dialogue is built: the text is there at once, with
            // no wait.
            GameConstants.objectiveTextNo = 1;
            var current = Build<CurrentObjectiveDialogue>("Current", c => c.scaleTweener = c.gameObject.AddComponent<TweenScale>(), typeof(Text));
            Assert.Equal("Go to destination point", current.GetComponent<Text>().text);
            // levelObjectiveTextNo is set before building; this line is typed out, partial at 0.2
            // s and complete by 1.7 s.
            GameConstants.levelObjectiveTextNo = 2;
            var level = Build<LevelObjectiveDialogue>("LevelObjective", l => { }, typeof(Text), typeof(AudioSource));
            Wait(0.2f);
            Assert.Equal("Kill e", level.GetComponent<Text>().text);
            Wait(1.5f);
            Assert.Equal("Kill enemies and find Dr. Richard and kill him", level.GetComponent<Text>().text);
        }

        private static PickObject Picker()
        {
            var picker = Build<PickObject>("Player", p =>
            {
                p.tag = "Player";
                // Kinematic, so physics leaves the player where the test puts it and the zone
                // triggers fire from those moves.
                p.GetComponent<Rigidbody>().isKinematic = true;
                p.audioSource = p.gameObject.AddComponent<AudioSource>();
                // Both start hidden; a zone's objectsToActive holds indexes into this array, so
                // index 1 is Bin.
                p.objectsToActive = new[] { Obj("Shelf", null, false), Obj("Bin", null, false) };
            }, typeof(Rigidbody), typeof(CapsuleCollider), typeof(Animator));
            return picker;
        }

        private static OffObject Zone(string name, Vector3 at, Action<OffObject> setup)
        {
            return Build<OffObject>(name, z =>
            {
                z.transform.position = at;
                z.GetComponent<BoxCollider>().isTrigger = true;
                // No objects by default; setup runs last so a zone can override this and any other
                // field.
                z.objectsToActive = new int[0];
                setup(z);
            }, typeof(BoxCollider));
        }

        [Fact]
        public void J25_ZonesReactOnceAndPickingTheSetNumberAdvances()
        {
            Managers();
            var player = Picker();
            // Two picks are needed before the objective counts and PickObject turns itself off.
            player.PickableObjectsAmount = 2;
            var seat = Obj("Seat").transform;
            seat.position = new Vector3(0, 0, 5.2f);
            // Book: the player is taken to seat, action 3 plays, and when the action ends the
            // picker hides the book and shows object 1.
            var book = Zone("Book", new Vector3(0, 0, 5), z =>
            {
                z.targetTrans = seat;
                z.useEnterAction = true;
                z.actionId = 3;
                z.activeObjectToOther = true;
                z.objectsToActive = new[] { 1 };
                z.deActiveObjectByOther = true;
            });
            Wait(0.1f);
            // z 4.8 is inside the unit box around z 5: actionId becomes 3 and the player controls
            // hide at once, with no objective yet.
            player.transform.position = new Vector3(0, 0, 4.8f);
            Wait(0.1f);
            Assert.Equal(3, GameConstants.actionId);
            Assert.False(Find("PlayerControls").activeSelf);
            Assert.Equal(0, Objectives);
            // Within 2.2 s the player is placed on the seat and the action button shows; pressing
            // Action and waiting 1.3 s ends the action.
            Wait(2.2f);
            Assert.Equal(seat.position, player.transform.position);
            Assert.True(Find("ActionButton").activeSelf);
            Do("press Action");
            Wait(1.3f);
            Assert.False(book.gameObject.activeSelf);
            Assert.True(player.objectsToActive[1].activeSelf);
            Assert.True(Find("PlayerControls").activeSelf);
            Assert.Equal(0, Objectives);

            // Walking out through a door before the last pick leaves the pick-ups on.
            Zone("Door", new Vector3(0, 0, 6.5f), z => { z.updateObjective = false; z.useExitAction = true; });
            player.transform.position = new Vector3(0, 0, 6.5f);
            Wait(2.2f);
            // Unlike the book, the pen leaves deActiveObjectByOther unset and is expected to be
            // off before the press; the counter is 1 by then, and the press makes the second pick,
            // reaching 2 and disabling PickObject.
            var pen = Zone("Pen", new Vector3(0, 0, 8), z => z.useEnterAction = true);
            player.transform.position = new Vector3(0, 0, 8);
            Wait(2.2f);
            Assert.Equal(1, Objectives);
            Assert.False(pen.gameObject.activeSelf);
            Do("press Action");
            Wait(1.3f);
            Assert.Equal(2, Objectives);
            Assert.False(player.enabled);
        }

        [Fact]
        public void AZoneFiresOnceAndCanCountTwiceWhenAskedTo()
        {
            Managers();
            var player = Picker();
            // Gate counts through updateObjectiveInstantly alone: entering gives 1 and switches
            // the zone off; switched back on and re-entered it adds nothing, so a zone fires once.
            var zone = Zone("Gate", new Vector3(0, 0, 3), z => { z.updateObjective = false; z.updateObjectiveInstantly = true; z.useExitAction = true; });
            Wait(0.1f);
            player.transform.position = new Vector3(0, 0, 3);
            Wait(0.1f);
            Assert.Equal(1, Objectives);
            Assert.False(zone.gameObject.activeSelf);
            zone.gameObject.SetActive(true);
            player.transform.position = Vector3.zero;
            Wait(0.1f);
            player.transform.position = new Vector3(0, 0, 3);
            Wait(0.1f);
            Assert.Equal(1, Objectives);

            // With updateObjective not cleared and updateObjectiveInstantly set, one entry adds
            // two, taking the counter from 1 to 3.
            var twice = Zone("Twice", new Vector3(0, 0, 9), z => z.updateObjectiveInstantly = true);
            player.transform.position = new Vector3(0, 0, 9);
            Wait(0.1f);
            Assert.Equal(3, Objectives);
        }

        [Fact]
        public void J26_MapOpeningsFillByQuartersAndTheHoldBarFills()
        {
            Managers();
            GameConstants.selectedLevel = 1;
            var map = Build<TreasureMapHandler>("TreasureMap", m =>
            {
                m.mapImage = m.gameObject.AddComponent<Image>();
                m.mapImage.fillAmount = 0f;
                m.scaleTweener = m.gameObject.AddComponent<TweenScale>();
                // The tween's finish starts the fill, as a scene would wire it.
                m.scaleTweener.onFinished.AddListener(m.AnimateImageFill);
            });
            // Each opening fills a quarter over roughly 11 s: 0.2 to 0.25 at 5 s, exactly 0.25 and
            // objective 1 by 11 s; switching the map off and on repeats it up to 0.5 and objective
            // 2.
            Wait(5f);
            Assert.InRange(map.mapImage.fillAmount, 0.2f, 0.25f);
            Assert.Equal(0, Objectives);
            Wait(6f);
            Assert.Equal(0.25f, map.mapImage.fillAmount);
            Assert.Equal(1, Objectives);
            map.gameObject.SetActive(false);
            map.gameObject.SetActive(true);
            Wait(11f);
            Assert.Equal(0.5f, map.mapImage.fillAmount);
            Assert.Equal(2, Objectives);
            // Two UnHideMap calls show the map but count once, 2 to 3.
            ControlsManager.Instance.UnHideMap();
            ControlsManager.Instance.UnHideMap();
            Assert.True(Find("Map").activeSelf);
            Assert.Equal(3, Objectives);

            var bar = Build<ProgressBar>("HoldBar", p =>
            {
                p.progressFillImage = p.gameObject.AddComponent<Image>();
                // As the asserts expect, 0.3 s of holding gives 0.3 and release keeps that level;
                // another second clamps it to 1 and counts objective 4 once, and releasing
                // afterwards changes neither.
                p.fillImageRate = 0.05f;
            });
            Hold(true);
            Wait(0.3f);
            Hold(false);
            Wait(0.1f);
            Assert.Equal(0.3f, bar.progressFillImage.fillAmount, 3);
            Hold(true);
            Wait(1f);
            Assert.Equal(1f, bar.progressFillImage.fillAmount);
            Assert.Equal(4, Objectives);
            Hold(false);
            Wait(0.5f);
            Assert.Equal(1f, bar.progressFillImage.fillAmount);
            Assert.Equal(4, Objectives);
        }

        [Fact]
        public void J27_HangAndLadderActOnHoldFreezeOnReleaseAndExitRestoresPhysics()
        {
            Managers();
            var hang = Build<Hang>("Hanger", h =>
            {
                h.targetForHangTrans = Obj("Bar").transform;
                h.targetForHangTrans.position = new Vector3(2, 3, 0);
                h.hangCamera = Obj("HangCamera", null, false);
            }, typeof(Rigidbody), typeof(Animator));
            var ladder = Build<LadderClimbing>("Climber", l => { }, typeof(Rigidbody), typeof(Animator));
            Rigidbody hangBody = hang.GetComponent<Rigidbody>(), ladderBody = ladder.GetComponent<Rigidbody>();
            hangBody.useGravity = ladderBody.useGravity = false;
            Animator hangAnim = hang.GetComponent<Animator>(), ladderAnim = ladder.GetComponent<Animator>();
            // actionId is set before EnterTriggerAction, and 2.2 s later the hanger's Animator
            // shows 9 and both bodies are kinematic.
            GameConstants.actionId = 9;
            hang.EnterTriggerAction();
            ladder.EnterTriggerAction();
            hang.ActiveHangCamera();
            Assert.True(hang.hangCamera.activeSelf);
            Wait(2.2f);
            Assert.Equal(9, hangAnim.GetInteger("ActionId"));
            Assert.True(hangBody.isKinematic && ladderBody.isKinematic);
            // Holding Action performs the action on both and lets the ladder body move with
            // animator speed 1; releasing stops both, makes them kinematic again and freezes the
            // ladder animation at speed 0.
            Hold(true);
            Wait(0.1f);
            Assert.True(hangAnim.GetBool("PerformAction") && ladderAnim.GetBool("PerformAction"));
            Assert.False(ladderBody.isKinematic);
            Assert.Equal(1f, ladderAnim.speed);
            Hold(false);
            Wait(0.1f);
            Assert.False(hangAnim.GetBool("PerformAction") || ladderAnim.GetBool("PerformAction"));
            Assert.True(hangBody.isKinematic && ladderBody.isKinematic);
            Assert.Equal(0f, ladderAnim.speed);
            // After a second the hanger's x matches the bar at x 2.
            Wait(1f);
            Assert.Equal(2f, hang.transform.position.x);

            // Exiting while Action is held releases the button, clears the Action bools and
            // restores ladder speed; about 2 s later physics is back and both behaviours have
            // disabled themselves.
            Hold(true);
            hang.ExitTriggerAction();
            ladder.ExitTriggerAction();
            Wait(0.1f);
            Assert.False(CrossPlatformInputManager.GetButton("Action"));
            Assert.False(hangAnim.GetBool("Action") || ladderAnim.GetBool("Action"));
            Assert.Equal(1f, ladderAnim.speed);
            Wait(2.1f);
            Assert.False(hangBody.isKinematic || ladderBody.isKinematic);
            Assert.False(hang.enabled || ladder.enabled);
        }
    
        [Fact]
        public void J28_SceneLifeRunsOnTheEngine()
        {
            Managers();
            // dayMode Day makes DayAndNightMode set the day skybox and light intensity 1.7.
            GameConstants.dayMode = "Day";
            Material day = new Material { name = "Day" };
            // A kinematic player stands at z 20 on the bully's chase line.
            var player = Build<Rigidbody>("Player", b => { b.isKinematic = true; b.tag = "Player"; }, typeof(CapsuleCollider));
            player.transform.position = new Vector3(0, 0, 20);
            // The bully runs at 10 units a second along a path from the origin to z 30, so it
            // meets the player near z 20 about 2 s in; by 2.7 s it has fallen, lost its collider,
            // counted objective 1 and is still between z 18 and 21.
            var bully = Build<BullyBoyController>("BullyBoy", b =>
            {
                var path = b.gameObject.AddComponent<SWS.PathManager>();
                path.waypoints = new[] { Obj("ChaseStart").transform, Obj("ChaseEnd").transform };
                path.waypoints[1].position = new Vector3(0, 0, 30);
                b.bullyBoyChasePaths = new[] { path, path };
                b.GetComponent<SWS.splineMove>().speed = 10f;
                b.GetComponent<CapsuleCollider>().isTrigger = true;
            }, typeof(Animator), typeof(CapsuleCollider), typeof(SWS.splineMove));
            var target = Obj("Ball").transform;
            target.position = new Vector3(10, 0, 0);
            // The footballer runs (Run set) toward the ball at (10, 0, 0) with maxSpeed 4 and is
            // within the 1-unit stopping distance by 5.7 s.
            var kid = Build<FootballerKids>("Footballer", f => { f.target = target; f.maxSpeed = 4f; f.GetComponent<UnityEngine.AI.NavMeshAgent>().stoppingDistance = 1f; }, typeof(Animator), typeof(UnityEngine.AI.NavMeshAgent));
            // Index takes AnimationIndex 3 at once; after the 0.5 s animDelay the bool named New
            // Bool is set.
            var seated = Build<SittingKids>("SeatedKid", k => { k.AnimationIndex = 3; k.animDelay = 0.5f; }, typeof(Animator));
            var posed = Build<ClassStudent>("Student", c => { }, typeof(Animator));
            Material uniform = new Material();
            // Both kids start from the same uniform material in slot matInd 1, with a single Red
            // texture to choose from.
            RandomClothes Dressed(string name) => Build<RandomClothes>(name, r =>
            {
                var body = Obj("Body", r.transform).AddComponent<SkinnedMeshRenderer>();
                body.materials = new[] { new Material(), uniform };
                r.matInd = 1;
                r.textures = new Texture[] { new Texture { name = "Red" } };
            });
            var clothes = Dressed("Dressed");
            var other = Dressed("OtherDressed");
            // The logo shows the second sprite by 1.7 s and is playing sound by 4.7 s.
            var logo = Build<AnimateDino>("Logo", d => { d.dinoImages = new[] { new Sprite { name = "Dino0" }, new Sprite { name = "Dino1" } }; d.playSound = true; }, typeof(Image), typeof(AudioSource));
            var orbit = Build<RotateCamEffect>("OrbitCamera", r => { r.target = target; r.speed = 3f; r.transform.position = new Vector3(10, 0, -10); });
            var light = Build<Light>("Sun", l => { });
            Build<DayAndNightMode>("Sky", d => { d.day = day; d.night = new Material(); d.directionalLight = light; });
            var arrow = Build<DirectionArrow>("Arrow", a => a.target = target);
            Build<FPSDisplay>("Fps", f => { });
            // disableOnStart with disableTime 1 has the confetti off by 1.7 s.
            var shortLived = Build<DisableThisGameObject>("Confetti", d => { d.disableOnStart = true; d.disableTime = 1f; });
            var fade = Build<Fade>("Fade", f => { });
            Build<Quit>("Quit", q => { });

            Wait(0.2f);
            // FadeIn puts up a TempCanvas overlay whose first image is fully opaque 1.5 s later;
            // the FadeOut at 4.7 s empties the overlay within a second.
            fade.FadeIn(5f);
            Assert.Equal(RenderSettings.skybox, day);
            Assert.Equal(1.7f, light.intensity);
            Assert.Equal(3, seated.GetComponent<Animator>().GetInteger("Index"));
            Animator pose = posed.GetComponent<Animator>();
            Assert.True(pose.GetBool("SittingPose") || pose.GetBool("SittingTalking") || pose.GetBool("Sitting"));
            Assert.Equal("Red", clothes.GetComponentInChildren<SkinnedMeshRenderer>().materials[1].GetTexture("_MainTex").name);
            // Each kid dresses its own copy of the shared material.
            Assert.Null(uniform.GetTexture("_MainTex"));
            Assert.NotSame(clothes.GetComponentInChildren<SkinnedMeshRenderer>().materials[1], other.GetComponentInChildren<SkinnedMeshRenderer>().materials[1]);
            // The ball lies straight along +x from the arrow at the origin, so the arrow faces
            // right.
            Assert.True(Vector3.right == arrow.transform.forward);
            Vector3 orbitStart = orbit.transform.position;
            Wait(1.5f);
            Assert.True(seated.GetComponent<Animator>().GetBool("New Bool"));
            Assert.False(shortLived.gameObject.activeSelf);
            Assert.Equal("Dino1", logo.GetComponent<Image>().sprite.name);
            Transform overlay = GameObject.Find("TempCanvas").transform;
            Assert.Equal(1f, overlay.GetChild(0).GetComponent<Image>().color.a, 2);
            Assert.Matches(@"ms \(\d+ fps\)", GUI.lastLabel);
            // Three units a second of fixed steps.
            Assert.InRange(Vector3.Distance(orbit.transform.position, orbitStart), 4.3f, 4.6f);
            Assert.True(Vector3.Distance(kid.transform.position, target.position) < 9f);
            Assert.True(kid.GetComponent<Animator>().GetBool("Run"));
            Wait(1f);
            Assert.True(bully.GetComponent<Animator>().GetBool("Fall"));
            Assert.False(bully.GetComponent<CapsuleCollider>().enabled);
            Assert.Equal(1, Objectives);
            Assert.InRange(bully.transform.position.z, 18f, 21f);
            Wait(2f);
            Assert.True(logo.GetComponent<AudioSource>().isPlaying);
            fade.FadeOut(5f);
            Wait(1f);
            Assert.Equal(0, overlay.childCount);
            // The footballer reached the ball; once it moves he runs after it again.
            Assert.True(Vector3.Distance(kid.transform.position, target.position) < 1f);
            target.position = new Vector3(10, 0, 6);
            Wait(6f);
            Assert.True(Vector3.Distance(kid.transform.position, target.position) < 1f);
            // Escape is pressed for one frame, and Quit is expected to request quitting within 0.1
            // s.
            Input.PressKey("escape");
            Wait(0.1f);
            Assert.True(EngineHost.QuitRequested);
        }

        [Fact]
        public void InteriorsBathroomSoundsAndSeatsReactToThePlayer()
        {
            Managers();
            // Each zone is a unit box at x 0, 10, 20 or 30, and the player is moved between them.
            var player = Build<Rigidbody>("Player", b => { b.isKinematic = true; b.tag = "Player"; }, typeof(CapsuleCollider));
            Interior interior = null;
            InteriorOner oner = null;
            BathRoomSounds bath = null;
            SittingCollider seat = null;
            EngineHost.Build(() =>
            {
                interior = Obj("Door").AddComponent<Interior>();
                interior.interior = Obj("Classroom", null, false);
                Example.Build.Box(interior.gameObject, Vector3.one, true);
                oner = Obj("Hall").AddComponent<InteriorOner>();
                oner.Interior = Obj("HallInside", null, false);
                oner.transform.position = new Vector3(10, 0, 0);
                Example.Build.Box(oner.gameObject, Vector3.one, true);
                bath = Obj("Bathroom").AddComponent<BathRoomSounds>();
                Example.Build.Audio(bath.gameObject);
                bath.clips = new[] { new AudioClip() };
                bath.duration = 0.5f;
                bath.transform.position = new Vector3(20, 0, 0);
                Example.Build.Box(bath.gameObject, Vector3.one, true);
                seat = Obj("Chair").AddComponent<SittingCollider>();
                seat.sittingPosition = Obj("SeatPoint").transform;
                seat.sittingPosition.position = new Vector3(30, 0, 1);
                seat.PositionParticles = Obj("SeatMarker");
                seat.transform.position = new Vector3(30, 0, 0);
                Example.Build.Box(seat.gameObject, Vector3.one, true);
            });
            player.transform.position = new Vector3(-5, 0, 0);
            Wait(0.1f);
            // Entering, leaving and entering again leaves the classroom off, and one more entry
            // turns it on, so each entry switches it over.
            Vector3[] stops = { Vector3.zero, new Vector3(-5, 0, 0), Vector3.zero };
            foreach (Vector3 stop in stops)
            {
                player.transform.position = stop;
                Wait(0.1f);
            }
            Assert.False(interior.interior.activeSelf);
            player.transform.position = new Vector3(-5, 0, 0);
            Wait(0.1f);
            player.transform.position = Vector3.zero;
            Wait(0.1f);
            Assert.True(interior.interior.activeSelf);

            // Entering the hall shows its inside; moving on to the bathroom hides it and starts a
            // bathroom clip, which stops once the player is out at x 25.
            player.transform.position = new Vector3(10, 0, 0);
            Wait(0.1f);
            Assert.True(oner.Interior.activeSelf);
            player.transform.position = new Vector3(20, 0, 0);
            Wait(0.1f);
            Assert.False(oner.Interior.activeSelf);
            Assert.True(bath.source.isPlaying);
            player.transform.position = new Vector3(25, 0, 0);
            Wait(0.1f);
            Assert.False(bath.source.isPlaying);

            // Reaching the chair counts objective 1, makes the player kinematic, turns off its
            // collider and the seat marker, then brings it within 0.1 of the seat point over 4 s.
            player.transform.position = new Vector3(30, 0, 0);
            Wait(0.1f);
            Assert.Equal(1, Objectives);
            Assert.True(player.isKinematic);
            Assert.False(player.GetComponent<CapsuleCollider>().enabled);
            Assert.False(seat.PositionParticles.activeSelf);
            Wait(4f);
            Assert.InRange(Vector3.Distance(player.transform.position, seat.sittingPosition.position), 0f, 0.1f);
        }

        [Fact]
        public void SwipesReadTheFirstMovingTouchHorizontalFirst()
        {
            // Horizontal wins even when it is smaller: (2, 3) reads as Right. A component must
            // pass some size between 0.5 and 2, so (0.5, -3) is Down and (0.5, 0.5) is no swipe,
            // leaving the last direction; a Stationary touch is ignored however far it moved.
            Input.touches.Add(new Touch { phase = TouchPhase.Moved, deltaPosition = new Vector2(2, 3) });
            Assert.True(GameConstants.SwipeInput());
            Assert.Equal(SwipeDirection.Right, GameConstants.currentSwipeDirection);
            Input.touches[0] = new Touch { phase = TouchPhase.Moved, deltaPosition = new Vector2(0.5f, -3) };
            Assert.True(GameConstants.SwipeInput());
            Assert.Equal(SwipeDirection.Down, GameConstants.currentSwipeDirection);
            Input.touches[0] = new Touch { phase = TouchPhase.Moved, deltaPosition = new Vector2(0.5f, 0.5f) };
            Assert.False(GameConstants.SwipeInput());
            Assert.Equal(SwipeDirection.Down, GameConstants.currentSwipeDirection);
            Input.touches[0] = new Touch { phase = TouchPhase.Stationary, deltaPosition = new Vector2(-5, 0) };
            Assert.False(GameConstants.SwipeInput());
            Input.touches[0] = new Touch { phase = TouchPhase.Moved, deltaPosition = new Vector2(-5, 0) };
            Assert.True(GameConstants.SwipeInput());
            Assert.Equal(SwipeDirection.Left, GameConstants.currentSwipeDirection);
        }
    }
}
