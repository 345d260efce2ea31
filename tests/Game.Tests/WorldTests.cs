/*
 * Tests for the season 1 explorable levels, the tutorials and the root helpers, built without
 * scene files. WorldTest adds components to inactive objects so their serialized fields are set
 * before Awake, makes fixed-length timelines, and simulates taps, holds and icon taps.
 * WorldTests.World assembles a level in code: player, following camera and level controller with
 * entry zones. Zone adds action zones, and each test then advances frames through EngineHost and
 * checks positions, animations, audio clips, game status, saved prefs and the active scene.
 * Mission flags and prefs are set before World or Boot so that wake-time reads see them, and
 * scenes are registered before a load reaches them.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.Playables;
using UnityEngine.SceneManagement;
using Spine.Unity;
using Xunit;
using ZalvaFen.ActionZone;
using ZalvaFen.Character;
using ZalvaFen.GameCamera;
using ZalvaFen.Hud;
using ZalvaFen.Managers;
using ZalvaFen.MissionAndItems;
using ZalvaFen.Scene;
using ZalvaFen.Sound;
using ZalvaFen.Tutorials;
using Assets.ZalvaFen.Character;
using M = ZalvaFen.MissionAndItems.Missions.MissionName;

namespace Game.Tests
{
    /// <summary>What the explorable levels' tests share: the start's scene 0 and a level scene loaded after it.</summary>
    public abstract class WorldTest : GameTest
    {
        /// <summary>A component whose serialized fields are set before its object wakes, as a loaded scene's are.</summary>
        protected static T Built<T>(string name, System.Action<T> fields) where T : Component
        {
            // The new object is switched off before any component exists, so the overload below
            // can add and configure the component before anything on it wakes.
            var go = new GameObject(name);
            go.SetActive(false);
            return Built(go, fields);
        }

        /// <summary>The same on an inactive object that already holds the components this one needs.</summary>
        protected static T Built<T>(GameObject go, System.Action<T> fields) where T : Component
        {
            // On an inactive object Unity defers Awake and OnEnable, so the caller must pass an
            // inactive object; on an active one Awake would run before the fields callback.
            var component = go.AddComponent<T>();
            fields(component);
            // Activation runs Awake and OnEnable with the fields already set, which is the order a
            // loaded scene gives its objects.
            go.SetActive(true);
            return component;
        }

        /// <summary>
        /// Adds a director whose playable asset lasts the given seconds, so a dialog of known
        /// length can be timed by EngineHost.Run. For example, the 2-second dialog in the talk test
        /// is still playing after 2 seconds and has ended 2.5 seconds later.
        /// </summary>
        protected static PlayableDirector Director(GameObject owner, float seconds)
        {
            var director = owner.AddComponent<PlayableDirector>();
            // Kept off on awake, so the talk test sees the director reach Playing only after the
            // icon tap.
            director.playOnAwake = false;
            var timeline = ScriptableObject.CreateInstance<PlayableAsset>();
            timeline.duration = seconds;
            director.playableAsset = timeline;
            return director;
        }

        /// <summary>
        /// Presses and releases at x for one frame. Two calls in a row, as at 205–206, make the
        /// double tap that switches the player from walking to running. In the first test Tap(4)
        /// ends with the player standing at x 4.
        /// </summary>
        protected static void Tap(float x)
        {
            PointAt(new Vector3(x, 0, 0));
            EngineHost.SetMouseButton(0, true);
            EngineHost.Frame();
            EngineHost.SetMouseButton(0, false);
        }

        /// <summary>A finger held at a pixel of the screen's middle row for some seconds.</summary>
        protected static void Hold(float x, float seconds)
        {
            // The y of 540 puts the touch on the middle row. Holding at 1900 drives the player
            // right and holding at 20 drives it left in the first test.
            EngineHost.MousePosition = new Vector3(x, 540);
            EngineHost.SetMouseButton(0, true);
            // The button stays down for the whole run, so movement continues until the player
            // meets a scene side or the time ends.
            EngineHost.Run(seconds);
            EngineHost.SetMouseButton(0, false);
        }

        /// <summary>A tap on an icon: the touch goes down on it and the engine sends OnMouseDown.</summary>
        protected static void TapOn(GameObject icon)
        {
            // The pointer is placed on the icon first so the press lands where the message claims
            // it did. OnMouseDown is then sent directly instead of waiting for the engine's
            // physics raycast.
            PointAt(icon.transform.position);
            EngineHost.SetMouseButton(0, true);
            icon.SendMessage("OnMouseDown");
            // The frame passes with the button down before it is released, so the game sees a
            // press that started on the icon.
            EngineHost.Frame();
            EngineHost.SetMouseButton(0, false);
        }

        /// <summary>
        /// Reads a private GameManager field by name. A field of another type makes the cast throw
        /// InvalidCastException, and a null field comes back as null.
        /// </summary>
        protected static AudioSource Source(GameManager manager, string name) => (AudioSource) Get(manager, name);
    }

    /// <summary>Season 1 explorable levels, the tutorials and the root helpers.</summary>
    public class WorldTests : WorldTest
    {
        /// <summary>
        /// These fields are set by World and read by the asserts; tests that never call World leave
        /// them null.
        /// </summary>
        protected Player player;
        protected SkeletonAnimation skeleton;
        protected AudioSource steps;
        protected ParticleSystem dust;
        protected CameraController camera;

        /// <summary>A level: the player (input, movement, Spine animation, footsteps, dust, eyes), the camera
        /// following it inside its bounds (24 by 20 world units), and the level controller (scene sides -10..10) with entry zones at the given x.</summary>
        void World(float[] entries, System.Action<LevelController> levelFields = null)
        {
            // The player object is switched off before its components are added so Player, eyes,
            // animation, footsteps and dust are all linked before any of them wakes at 113.
            var go = Make("Player", typeof(Targeting));
            go.SetActive(false);
            player = go.AddComponent<Player>();
            Set(player, "characterEyeController", Eyes(go));
            skeleton = Make<SkeletonAnimation>("Skeleton");
            Set(go.AddComponent<CharacterAnimation>(), "characterAnimation", skeleton);
            steps = go.AddComponent<AudioSource>();
            // The footstep source loops while the character moves. Its clip is taken from the
            // audio data pair, walk first and run second; the first test expects "walk" after a
            // single tap.
            steps.loop = true;
            var sound = go.AddComponent<CharacterSound>();
            Set(sound, "audioSource", steps);
            Set(sound, "audioDatas", new[] {Sound("walk"), Sound("run")});
            // Dust sits two levels below the player (Player > Particles > Dust). CharacterParticle
            // gets the same ParticleSystem the tests read through the dust field.
            var holder = Make("Particles");
            holder.transform.SetParent(go.transform);
            var particle = Make("Dust", typeof(ParticleSystem), typeof(CharacterParticle));
            particle.transform.SetParent(holder.transform);
            dust = particle.GetComponent<ParticleSystem>();
            particle.GetComponent<CharacterParticle>().particle = dust;
            go.SetActive(true);

            // The MainCamera tag makes Camera.main return this camera, which the zoom asserts
            // read. The object stays inactive so CameraController wakes with its bound and target
            // already set.
            var eye = Make("Main Camera", typeof(Camera));
            eye.SetActive(false);
            eye.tag = "MainCamera";
            camera = Built(eye, (CameraController c) =>
            {
                var bound = Make<BoxCollider2D>("Bound");
                // A 24 by 20 bound centred on the origin lets the view reach x from -12 to 12.
                // With the player stopped at 10, the first test expects the camera centre near 3,
                // so the view's half width is about 9.
                bound.size = new Vector2(24, 20);
                Set(c, "cameraBound", bound);
                Set(c, "fallowTarget", player.transform);
            });
            // An EventSystem is created only when none is current, so building a level inside a
            // scene that already has one adds no second one.
            if (EventSystem.current == null) Make<EventSystem>();
            // Zones are built before the level controller so its actionZone array is filled when
            // it wakes. Their order is the entry index saved by
            // PlayerPrefsManager.SetCharacterPos: with entries {-3, 5}, index 1 puts the player at
            // 5.
            var zones = System.Array.ConvertAll(entries, x => Zone("Entry", x));
            Built<LevelController>("Level", l =>
            {
                var sides = Make<BoxCollider2D>("Sides");
                // Sides 20 wide limit the player to x from -10 to 10. The first test holds towards
                // both sides and expects exactly 10 and -10.
                sides.size = new Vector2(20, 10);
                Set(l.gameObject.AddComponent<EnvironmentDefinition>(), "environmentSides", sides);
                Set(l, "characterSize", 1f);
                Set(l, "actionZone", zones);
                // The level starts in InGame; the tests then watch this status change to
                // InCutScene, OptionPopupMode, NewStatus or TabletPopup.
                Set(l, "gameStatus", GameStatus.InGame);
                // Runs last, so a test's level settings can override the defaults above before the
                // controller wakes.
                levelFields?.Invoke(l);
            });
        }

        /// <summary>An action zone at x with its load point, its clickable icon and its trigger (min 1, max 3, talk spot at x+2).</summary>
        static ActionManager Zone(string name, float x, System.Action<ActionManager> fields = null, params System.Type[] actions)
        {
            // The zone is built through Built so ActionManager, its trigger and any extra action
            // components all wake together after their fields are set.
            return Built<ActionManager>(name, zone =>
            {
                zone.transform.position = new Vector3(x, 0, 0);
                zone.loadPoint = Make("LoadPoint").transform;
                zone.loadPoint.position = zone.transform.position;
                zone.isLeftDirection = true;
                // The icon is a separate object holding a collider, renderer and animator. Tests
                // tap it and check its activeSelf to see whether the zone is still offered.
                zone.actionBox = Make(name + "Icon", typeof(BoxCollider2D), typeof(SpriteRenderer), typeof(Animator));
                zone.actionBox.transform.position = zone.transform.position;
                // SelectedTarget and ActionManager reference each other, so a tap on the icon can
                // reach its zone.
                zone.selectedTarget = zone.actionBox.AddComponent<SelectedTarget>();
                Set(zone.selectedTarget, "actionManager", zone);
                var trigger = zone.gameObject.AddComponent<ActionTrigger>();
                Set(trigger, "actionPosition", zone.transform);
                var spot = Make("TalkSpot").transform;
                // The talk spot is 2 units right of the zone. With min 1 and max 3, a player at
                // 0.5 beside a zone at 0 is too close, so in the talk test it is sent to x 2
                // first.
                spot.position = new Vector3(x + 2, 0, 0);
                Set(trigger, "positionToTalk", spot);
                Set(trigger, "minDistance", 1f);
                Set(trigger, "maxDistance", 3f);
                // Extra action types are added before the fields callback, so the callback can
                // fetch them with GetComponent, as the dialog and door tests do.
                foreach (var action in actions) zone.gameObject.AddComponent(action);
                fields?.Invoke(zone);
            });
        }

        /// <summary>
        /// Gives each character its own eye controller with a SkeletonAnimation on the same object.
        /// Its eye position is its own transform, which the talk test expects to become the other
        /// speaker's eye target.
        /// </summary>
        static CharacterEyeController Eyes(GameObject owner)
        {
            return Built<CharacterEyeController>(owner.name + "Eyes", e =>
            {
                Set(e, "animated", e.gameObject.AddComponent<SkeletonAnimation>());
                e.boneName = "eye";
                Set(e, "eyeXPosition", 0.5f);
                Set(e, "eyeYPosition", 0.25f);
                e.eyePosition = e.transform;
            });
        }

        /// <summary>
        /// Builds a speaker at x whose character transform is its own and which has its own eye
        /// controller. The talk test reads that controller's target and HaveTalk.
        /// </summary>
        static ContactPersonInteraction Person(float x)
        {
            var person = Make<ContactPersonInteraction>("Person");
            person.transform.position = new Vector3(x, 0, 0);
            person.character = person.transform;
            person.characterEyeController = Eyes(person.gameObject);
            return person;
        }

        /// <summary>
        /// Loaded on each access. Tests set mission flags through it before building and read flags
        /// the game has set afterwards, so they rely on it being the same asset object the level
        /// uses.
        /// </summary>
        static Missions Missions => Resources.Load<Missions>("Mission/MissionItems");

        [Fact]
        public void TapWalksDoubleTapRunsHoldStopsAtTheSceneSideAndTheCameraFollows()
        {
            // A single entry at 0 starts the player at the origin. The first frame lets the new
            // components run their first update before input arrives.
            World(new[] {0f});
            EngineHost.Frame();
            Tap(4);
            EngineHost.Run(0.5f);
            Assert.True(player.IsWalking);
            // Moving right gives a scale x of -1 and moving left gives 1, as the run towards -4
            // shows at 210.
            Assert.Equal(-1, player.transform.localScale.x);
            Assert.Equal("walk", skeleton.AnimationName);
            Assert.Equal("walk", steps.clip.name);
            Assert.Equal(2f, dust.emission.rateOverTime.constant);
            // Two more seconds are enough to cover the 4 units, after which the player is idle and
            // the dust has stopped.
            EngineHost.Run(2);
            Assert.Equal(4, player.transform.position.x);
            Assert.True(player.InIdle);
            Assert.Equal("idle", skeleton.AnimationName);
            Assert.False(dust.isPlaying);

            Tap(-4);
            Tap(-4);
            EngineHost.Run(0.2f);
            Assert.True(player.IsRunning);
            Assert.Equal("run", skeleton.AnimationName);
            Assert.Equal(1, player.transform.localScale.x);

            // Eight seconds of holding is longer than the walk from 4 to the side needs, so the
            // player is expected to have stopped at 10.
            Hold(1900, 8); // at the screen's right edge: the camera follows until its view meets the bound (12)
            Assert.Equal(10, player.transform.position.x);
            Assert.InRange(camera.transform.position.x, 2.5f, 3.2f);
            // Eleven seconds take the player the full 20 units back to the left side, where the
            // camera mirrors its right-hand limit.
            Hold(20, 11);
            Assert.Equal(-10, player.transform.position.x);
            Assert.InRange(camera.transform.position.x, -3.2f, -2.5f);
        }

        [Fact]
        public void LevelStartPutsThePlayerAtTheSavedEntrySavesTheCheckpointAndReplaysOpenVoiceHints()
        {
            // Prefs and mission flags are written before Boot, because the level reads the saved
            // entry and the door-sound flag when it starts.
            PlayerPrefsManager.SetCharacterPos(1);
            PlayerPrefsManager.SetNextSceneDoorSound(true);
            Missions.mission[(int) M.FindBag].infoForMission.missionIsDone = true;
            Missions.mission[(int) M.GetDepotKey].infoForMission.missionAssigned = true;
            var door = Sound("door");
            var hint = Sound("hint");
            // Boot runs the builder and returns the GameManager. Its private audio sources are
            // read back through Source.
            var manager = Boot(() =>
            {
                // The checkpoint names the scene and the last finished mission to save. The assert
                // at 248 expects ObnezoIndoorHouse to be marked saved once the level has started
                // with saving switched on.
                Built<CheckPointStatus>("CheckPoint", c =>
                {
                    Set(c, "currentSceneToSave", ScenesList.ObnezoIndoorHouse);
                    Set(c, "lastMissionDoneToSave", M.FindBag);
                });
                World(new[] {-3f, 5f}, l =>
                {
                    Set(l, "saveThisLevelForCheckpoint", true);
                    Set(l, "useAudioData", true);
                    Set(l, "closedDoorAudioData", door);
                });
                // The hint is tied to GetDepotKey, which is assigned but not done above. The test
                // expects its clip on the dialog source at start.
                Built<CharacterBackgroundSound>("Hints", h => Set(h, "backgroundSounds",
                    new[] {new BackgroundSound {assignedMission = M.GetDepotKey, characterAudioAssets = hint}}));
            });
            EngineHost.Frame();
            // Saved entry 1 of {-3, 5} places the player at 5.
            Assert.Equal(5, player.transform.position.x);
            Assert.Equal(1, player.transform.localScale.x);
            Assert.True(PlayerPrefsManager.GetCheckpointStatus(ScenesList.ObnezoIndoorHouse));
            Assert.Same(door.audioClip, Source(manager, "fxSource").clip);
            Assert.Same(hint.audioClip, Source(manager, "dialogSource").clip);
        }

        [Fact]
        public void ASavedEntryBeyondThisLevelsZonesPutsThePlayerAtTheFirstZone()
        {
            // Index 3 is past the end of this level's two zones, so the level falls back to index
            // 0 and starts the player at -3.
            PlayerPrefsManager.SetCharacterPos(3); // written by a scene with more entries
            World(new[] {-3f, 5f});
            EngineHost.Frame();
            Assert.Equal(-3, player.transform.position.x);
            Assert.Equal(1, player.transform.localScale.x);
        }

        [Fact]
        public void TooCloseToTalkTheIconSendsThePlayerToTheTalkSpotThenTheDialogPlaysAndListsTheMission()
        {
            ActionManager zone = null;
            ContactPersonInteraction person = null;
            var manager = Boot(() =>
            {
                // The player starts at 0.5 and the zone at 0, closer than the trigger's minimum of
                // 1. The icon therefore cannot act at once and the player must first move to the
                // talk spot at 2.
                World(new[] {0.5f});
                person = Person(-2);
                // A linked second speaker at -3 lets the test check that ending the dialog also
                // clears that speaker's talk state.
                person.linkToAnotherCharacter = true;
                person.nextCharacter = Person(-3);
                zone = Zone("Talk", 0, z =>
                {
                    z.typeOfZone = ActionManager.ZoneType.DialogBox;
                    z.contactPerson = person;
                    z.ActionBoxIsEnabled = true;
                    z.whenClickedCurrentMissionDone = true;
                    z.missionNameToDone = M.GoWithFriends;
                    var dialog = z.GetComponent<DialogController>();
                    // The 2-second timeline becomes the dialog's only entry, so the cutscene ends
                    // within the 2.5 seconds run at 307.
                    dialog.playableDirector = Director(z.gameObject, 2);
                    dialog.dialogueLists = new[] {dialog.playableDirector.playableAsset};
                    Set(dialog, "audioSource", z.gameObject.AddComponent<AudioSource>());
                    var box = z.GetComponent<DialogBox>();
                    Set(box, "addMissionOnTablet", true);
                    Set(box, "missionToAssign", M.GoToSchool);
                }, typeof(DialogController), typeof(DialogBox));
            });
            // A short run lets the trigger measure the distance before the asserts read CanAct.
            EngineHost.Run(0.1f);
            Assert.False(zone.selectedTarget.CanAct);
            Assert.True(zone.selectedTarget.NeedToChangePositionForTalk);

            TapOn(zone.actionBox);
            Assert.True(player.ChangePositionOnDialog);
            // Walking from 0.5 to the spot at 2 and starting the timeline both fit within 2
            // seconds. On arrival the icon is hidden, the player faces left and both sides are
            // talking.
            EngineHost.Run(2);
            Assert.InRange(player.transform.position.x, 1.9f, 2f);
            Assert.Equal(GameStatus.InCutScene, Status);
            Assert.Equal(PlayState.Playing, zone.GetComponent<PlayableDirector>().state);
            Assert.False(zone.actionBox.activeSelf);
            Assert.Equal(1, player.transform.localScale.x);
            Assert.True(player.CharacterEyeController.HaveTalk);
            Assert.Same(player.CharacterEyeController.eyePosition, person.characterEyeController.target);
            // The dialog box adds GoToSchool to the tablet list, and the tap itself marks
            // GoWithFriends done.
            Assert.Contains("GoToSchool", manager.missionInformationOnTablet.missionInfos);
            Assert.True(Missions.mission[(int) M.GoWithFriends].infoForMission.missionIsDone);

            EngineHost.Run(2.5f);
            Assert.Equal(GameStatus.InGame, Status);
            Assert.False(person.HaveTalk);
            Assert.False(player.CharacterEyeController.HaveTalk);
            Assert.False(person.characterEyeController.HaveTalk);
            Assert.False(person.nextCharacter.characterEyeController.HaveTalk);
        }

        [Fact]
        public void ALockedDoorSaysItsLineUntilTheKeyIsInTheBagAndAPopupDoorAsksFirst()
        {
            ActionManager door = null, asking = null;
            var line = Sound("locked");
            // The same builder serves the first scene and the Depot scene. Because it reassigns
            // door and asking, after a load they point at the new scene's zones.
            System.Action level = () =>
            {
                World(new[] {1.5f});
                door = Zone("Door", 0, z =>
                {
                    z.typeOfAct = ActionManager.ActType.Direct;
                    var entrance = z.GetComponent<Entrance>();
                    entrance.nextScene = ScenesList.Depot;
                    entrance.nextSceneStatus = z.GetComponent<NextSceneStatus>();
                    entrance.needKeyToUnlock = true;
                    entrance.unlockKeyName = Missions.NameItem.DepotKey;
                    entrance.audioDatas = new[] {line};
                }, typeof(NextSceneStatus), typeof(Entrance));
                asking = Zone("AskingDoor", 3, z =>
                {
                    z.hasOptionPopupMenu = true;
                    Set(z.GetComponent<PopupHandler>(), "optionPopupData", new OptionPopupData {questionText = "Go home?", noAudioData = Sound(),
                        noChoice = new SceneToLoad {nextScene = ScenesList.ObnezoRoom}, cameraStatusForNoChoice = new CameraStatus()});
                }, typeof(NextSceneStatus), typeof(Entrance), typeof(PopupHandler));
            };
            var manager = Boot(level);
            // Registered before the first tap, so the load caused by the unlocked door finds a
            // builder.
            EngineHost.RegisterScene(ScenesList.Depot.ToString(), level); // the next level has the same doors
            EngineHost.Run(0.1f);
            TapOn(door.actionBox);
            // Without DepotKey in the inventory, the tap plays the locked line on the dialog
            // source.
            Assert.Same(line.audioClip, Source(manager, "dialogSource").clip);
            EngineHost.Run(3);
            Assert.Equal(ScenesList.StadiumSaloon.ToString(), SceneManager.GetActiveScene().name);

            // The key among other items: the door opens once, with no locked line, and the other items stay.
            manager.inventory.itemIndex.AddRange(new[] {(int) Missions.NameItem.Torch, (int) Missions.NameItem.Rope, (int) Missions.NameItem.DepotKey});
            // With the key among other items, the door opens without the line and only the key's
            // index is removed: Torch, Rope, DepotKey becomes Torch, Rope.
            TapOn(door.actionBox);
            Assert.False(Source(manager, "dialogSource").isPlaying);
            Assert.Equal(new[] {(int) Missions.NameItem.Torch, (int) Missions.NameItem.Rope}, manager.inventory.itemIndex);
            EngineHost.Run(3);
            Assert.Equal(ScenesList.Depot.ToString(), SceneManager.GetActiveScene().name);

            // A question door: the HUD's option popup asks, and its no loads the no-choice scene.
            TapOn(asking.actionBox);
            // A door with an option popup does not leave at once; it puts the game into
            // OptionPopupMode.
            Assert.Equal(GameStatus.OptionPopupMode, Status);
            // One frame lets the HUD show the question before the text is looked up by object
            // name.
            EngineHost.Frame();
            Assert.Equal("Go home?", System.Array.Find(Object.FindObjectsOfType<UnityEngine.UI.Text>(), t => t.name == "QuestionText").text);
            // Tap returns whether the named button was found and pressed; the no choice then loads
            // ObnezoRoom within 3 seconds.
            Assert.True(Example.SceneZero.Tap("OptionNoButton"));
            EngineHost.Run(3);
            Assert.Equal(ScenesList.ObnezoRoom.ToString(), SceneManager.GetActiveScene().name);
        }

        [Fact]
        public void EquipmentFirstTapZoomsTheSecondTakesItIntoTheOpenBagAndTicksTheMission()
        {
            ActionManager zone = null;
            GameObject key = null;
            var manager = Boot(() =>
            {
                World(new[] {0.5f});
                key = Make("DepotKey");
                zone = Zone("Key", 2, z =>
                {
                    z.typeOfAct = ActionManager.ActType.Direct;
                    // With zoomWhenClicked, the first tap only zooms towards size 3 and leaves the
                    // key shown. whenClickedCurrentMissionDone is set only between the two taps.
                    z.zoomWhenClicked = true;
                    z.targetZoom = 3;
                    z.refreshOnMissionDone = true;
                    z.missionNameToDone = M.GetDepotKey;
                    var equipment = z.GetComponent<Equipment>();
                    Set(equipment, "objectToTake", key);
                    Set(equipment, "itemName", M.GetDepotKey);
                    Set(equipment, "itemIndex", Missions.NameItem.DepotKey);
                    // ActiveOnMission watches GetDepotKey, so the icon is expected to be gone once
                    // the second tap finishes that mission.
                    var active = z.gameObject.AddComponent<ActiveOnMission>();
                    Set(active, "actionManager", z);
                    active.missionToDisableOnAction = M.GetDepotKey;
                }, typeof(Equipment));
            });
            EngineHost.Run(0.1f);
            TapOn(zone.actionBox);
            Assert.True(key.activeSelf);
            // Five seconds lets the zoom finish; the orthographic size is then within 0.25 of the
            // target of 3.
            EngineHost.Run(5);
            Assert.True(camera.ZoomIsDone);
            Assert.InRange(Camera.main.orthographicSize, 3f, 3.25f);

            zone.whenClickedCurrentMissionDone = true;
            // The second tap takes the key: the object is hidden, its index goes into the
            // inventory, the bag animator enters OpenBag and the mission is done.
            TapOn(zone.actionBox);
            Assert.False(key.activeSelf);
            Assert.True(Missions.mission[(int) M.GetDepotKey].infoForMission.missionIsDone);
            Assert.Contains((int) Missions.NameItem.DepotKey, manager.inventory.itemIndex);
            Assert.True(manager.gameHud.bag.bagAnimator.GetCurrentAnimatorStateInfo(0).IsName("OpenBag"));
            Assert.False(zone.actionBox.activeSelf);
        }

        [Fact]
        public void ActionSoundSetsTheDoorFlagATimedExitLoadsTheNextSceneAndItPlaysTheClosingDoor()
        {
            ActionManager exit = null;
            var knock = Sound("knock");
            var closing = Sound("closing");
            var manager = Boot(() =>
            {
                World(new[] {1.5f});
                exit = Zone("Exit", 0, z =>
                {
                    z.typeOfAct = ActionManager.ActType.Direct;
                    // The action sound is the knock. isDoor also stores the flag that tells the
                    // next scene to play its closed-door sound.
                    Set(z.GetComponent<ActionFxHandler>(), "audioData", knock);
                    Set(z.GetComponent<ActionFxHandler>(), "isDoor", true);
                    var change = z.GetComponent<ChangeScene>();
                    Set(change, "nextScene", ScenesList.SchoolIndoor);
                    // The scene changes 1 second after the action. The 4-second run at 436 covers
                    // that delay and the load.
                    Set(change, "timeToChangeScene", 1f);
                    Set(change, "nextSceneStatus", z.GetComponent<NextSceneStatus>());
                }, typeof(NextSceneStatus), typeof(ChangeScene), typeof(ActionFxHandler));
            });
            // The next scene's level uses its closed-door data, so after the load the fx source
            // holds the closing clip instead of the knock.
            EngineHost.RegisterScene(ScenesList.SchoolIndoor.ToString(), () => World(new[] {0f}, l =>
            {
                Set(l, "useAudioData", true);
                Set(l, "closedDoorAudioData", closing);
            }));
            EngineHost.Run(0.1f);
            TapOn(exit.actionBox);
            Assert.Same(knock.audioClip, Source(manager, "fxSource").clip);
            Assert.True(PlayerPrefsManager.GetNextSceneDoorSound());
            EngineHost.Run(4);
            Assert.Equal(ScenesList.SchoolIndoor.ToString(), SceneManager.GetActiveScene().name);
            Assert.Same(closing.audioClip, Source(manager, "fxSource").clip);
        }

        [Fact]
        public void TheLightSwitchHintsUntilUsedThenShowsTheLightBackgroundAndTellsTheCameraAndItsListeners()
        {
            ActionManager zone = null;
            GameObject dark = null, light = null, hint = Make("Hint", typeof(ParticleSystem));
            hint.SetActive(false);
            World(new[] {1.5f});
            // The camera is set to move point to point with a pan target, so the switch can start
            // a camera move, seen as changeCameraPos at 468.
            Set(camera, "cameraType", CameraController.CameraType.MovePointToPoint);
            Set(camera, "targetPosition", Make("PanTarget").transform);
            zone = Zone("Switch", 0, z =>
            {
                z.typeOfAct = ActionManager.ActType.Direct;
                var button = z.GetComponent<SwitchButton>();
                Set(button, "switchOn", true);
                Set(button, "darkBackGround", dark = Make("Dark"));
                Set(button, "lightBackGround", light = Make("Light"));
                Set(button, "hintParticle", hint.GetComponent<ParticleSystem>());
            }, typeof(SwitchButton));
            // SwitchButton.instance exists only after the switch has woken inside Zone, so the
            // subscription has to follow it.
            var told = false;
            SwitchButton.instance.switchStatus += on => told = on;
            // 8.5 seconds without using the switch is long enough for its hint particle object to
            // turn on.
            EngineHost.Run(8.5f);
            Assert.True(hint.activeSelf);
            // One tap turns the hint off, shows the light background instead of the dark one and
            // raises switchStatus with true.
            TapOn(zone.actionBox);
            Assert.False(hint.activeSelf);
            Assert.True(light.activeSelf);
            Assert.False(dark.activeSelf);
            Assert.True(told);
            Assert.True(camera.changeCameraPos);
        }
        [Fact]
        public void TheNextSceneCameraPansZoomingInPlaceToItsTargetAndOffsetOrIsSentBackToItsFirstPoint()
        {
            // The camera status is stored before the scene is built, so the camera there starts
            // with a zoom from 4 to 3 and a position change.
            var status = new CameraStatus();
            Set(status, "zoomAtNextScene", true);
            Set(status, "firstCameraZoom", 4f);
            Set(status, "targetCameraZoom", 3f);
            Set(status, "changeCameraPos", true);
            status.SetStatusForNextScene();
            // Inside the level callback, camera is already the new scene's controller, because
            // World builds the camera before the level controller.
            System.Action scene = () => World(new[] {0f}, l =>
            {
                ((BoxCollider2D) Get(camera, "cameraBound")).size = new Vector2(40, 20);
                var first = Make("First").transform;
                first.position = new Vector3(-5, 0, -10);
                var target = Make("Target").transform;
                target.position = new Vector3(5, 0, -10);
                Set(camera, "firstPosition", first);
                Set(camera, "targetPosition", target);
                // The pan ends at target plus offset: 5 + (-1) = 4, which the assert at 495 checks
                // with a small tolerance.
                camera.offset = new Vector3(-1, 0, 0);
            });
            scene();
            EngineHost.Frame();
            Assert.Equal(GameStatus.InCutScene, Status);
            // The loop gives the pan up to 900 frames and stops early once the cutscene status
            // ends.
            for (var i = 0; i < 900 && Status == GameStatus.InCutScene; i++) EngineHost.Frame();
            Assert.Equal(GameStatus.InGame, Status); // at its target and offset, zoomed in where it pans
            Assert.InRange(camera.transform.position.x, 3.8f, 4f);
            Assert.InRange(Camera.main.orthographicSize, 3f, 3.25f);

            // A second load of the same builder starts a fresh camera for the return check.
            EngineHost.RegisterScene("Back", scene);
            SceneManager.LoadScene("Back");
            EngineHost.Frame();
            for (var i = 0; i < 600 && !camera.ReachToTarget; i++) EngineHost.Frame();
            // Only once the target is reached is the camera told to go back. Half a second later
            // it is still on its way, and the next loop waits for CameraIsReturned.
            camera.returnFirstPos = true; // the scene sends it back once it is there
            EngineHost.Run(0.5f);
            Assert.False(camera.CameraIsReturned);
            for (var i = 0; i < 900 && !camera.CameraIsReturned; i++) EngineHost.Frame();
            Assert.InRange(camera.transform.position.x, -4.6f, -4.5f);
        }

        [Fact]
        public void AtLoadTheWorldFollowsTheMissionsBoxesDayNightAndTheGameStatus()
        {
            // GoToSchool is marked done before the level wakes, so every mission-driven object
            // reads it at load.
            Missions.mission[(int) M.GoToSchool].infoForMission.missionIsDone = true;
            World(new[] {1f});
            // The box icon starts hidden; ActiveOnMission is expected to show it and enable the
            // zone at load.
            var box = Zone("Box", 4, z => z.actionBox.SetActive(false));
            Built<ActiveOnMission>("BoxByMission", a =>
            {
                Set(a, "actionManager", box);
                a.needMissionDoneToEnable = true;
                // The mask sets only GoToSchool's bit: an enum value of 3, for example, would give
                // 1 << 3 = 8.
                Set(a, "missionNameToEnable", (M) (1 << (int) M.GoToSchool));
            });
            var night = Make("Night");
            Built<DayNightController>("DayNight", d =>
            {
                Set(d, "object", night);
                d.listOfMission = new[] {M.GoToSchool};
                // isActive lines up with listOfMission, so a done GoToSchool leaves the night
                // object hidden.
                Set(d, "isActive", new[] {false});
            });
            // ChangeStatus is expected to move the game to NewStatus and to mark GoToSchool
            // assigned.
            Built<ChangeStatus>("StatusByMission", c =>
            {
                Set(c, "gameStatus", GameStatus.NewStatus);
                Set(c, "missionName", M.GoToSchool);
            });
            EngineHost.Frame();
            Assert.True(box.actionBox.activeSelf);
            Assert.True(box.ActionBoxIsEnabled);
            Assert.False(night.activeSelf);
            Assert.Equal(GameStatus.NewStatus, Status);
            Assert.True(Missions.mission[(int) M.GoToSchool].infoForMission.missionAssigned);
        }

        [Fact]
        public void ATutorialShowsOnceForItsCategoryAndItsEndOpensTheTablet()
        {
            GameObject menu = null;
            // The builder is used again for SchoolOutdoor, and each run reassigns menu to that
            // scene's tutorial menu.
            System.Action level = () =>
            {
                var tutorials = Make<TutorialManager>("Tutorials");
                var tutorial = Built<Tutorial>("TabletTutorial", t =>
                {
                    menu = Make("TabletTutorialMenu");
                    menu.SetActive(false);
                    Set(t, "menu", menu.transform);
                    Set(t, "tutorialName", new TutorialItems.CategoryData {index = 0});
                    Set(t, "nextAction", true);
                    t.gameObject.AddComponent<TabletTutorial>();
                });
                tutorials.tutorials = new[] {tutorial};
                Built<SetActiveTutorial>("SetTutorial", s =>
                {
                    Set(s, "missionName", M.GoWithFriends);
                    Set(s, "nameOfTutorial", new TutorialItems.CategoryData {index = 0});
                    Set(s, "delayTime", 0.5f);
                });
            };
            // GoWithFriends is done before boot, so SetActiveTutorial triggers category 0 once its
            // 0.5-second delay has passed.
            Missions.mission[(int) M.GoWithFriends].infoForMission.missionIsDone = true;
            var manager = Boot(level);
            // At 0.3 seconds the delay has not passed; at 0.8 seconds the menu shows, the tablet
            // is open and the status is TabletPopup.
            EngineHost.Run(0.3f);
            Assert.False(menu.activeSelf);
            EngineHost.Run(0.5f);
            Assert.True(menu.activeSelf);
            Assert.True(manager.gameHud.TabletIsOpen);
            Assert.Equal(GameStatus.TabletPopup, Status);
            // The tutorial is saved as done for category 0 of TutorialItems.
            Assert.True(PlayerPrefsManager.GetTutorialDone(TutorialItems.Instance.items[0]));

            EngineHost.RegisterScene(ScenesList.SchoolOutdoor.ToString(), level);
            SceneManager.LoadScene(ScenesList.SchoolOutdoor.ToString());
            EngineHost.Run(1);
            // In the reloaded scene the same category is already saved as done, so its menu stays
            // hidden.
            Assert.False(menu.activeSelf);
        }

        [Fact]
        public void TheLibraryTutorialShowsItsPanelThenTwoTapsInOrderFinishIt()
        {
            var done = 0;
            var library = Built<LibraryTutorial>("LibraryTutorial", l =>
            {
                Set(l, "panel", Make("Panel"));
                Set(l, "firstHand", Make("FirstHand"));
                Set(l, "secondHand", Make("SecondHand"));
                ((GameObject) Get(l, "panel")).SetActive(false);
                ((GameObject) Get(l, "secondHand")).SetActive(false);
                // Counts finishes, so the assert can check that the tutorial ends once and only
                // once.
                l.onTutorialDone = new UnityEvent();
                l.onTutorialDone.AddListener(() => done++);
            });
            // Each target forwards its mouse-up, through its UnityEvent, to ResponseToEvent with
            // the step it captured.
            GameObject Target(int step)
            {
                var target = Make<TutorialEvent>("Target" + step);
                target.unityEvent = new UnityEvent();
                target.unityEvent.AddListener(() => library.ResponseToEvent(step));
                return target.gameObject;
            }
            var first = Target(1);
            var second = Target(2);
            // The panel appears within 1.1 seconds.
            EngineHost.Run(1.1f);
            Assert.True(((GameObject) Get(library, "panel")).activeSelf);

            // A tap on step 2 before step 1 is expected to change nothing: the tutorial object
            // stays active.
            second.SendMessage("OnMouseUp");
            Assert.True(library.gameObject.activeSelf);
            // Step 1 swaps the hands: the first hides and the second shows.
            first.SendMessage("OnMouseUp");
            Assert.True(((GameObject) Get(library, "secondHand")).activeSelf);
            Assert.False(((GameObject) Get(library, "firstHand")).activeSelf);
            // Step 2 in order finishes the tutorial: its object is switched off and onTutorialDone
            // fires once.
            second.SendMessage("OnMouseUp");
            Assert.False(library.gameObject.activeSelf);
            Assert.Equal(1, done);
        }

        [Fact]
        public void EyesFollowTheAnimationAndPeopleTurnToTalkWhileTheTimelinePlays()
        {
            World(new[] {-5f});
            var head = Make<SkeletonAnimation>("Head");
            // The eye entry for "talk" gives the values the eye bone is moved to while that
            // animation plays.
            Built<CharacterEyes>("Eyes", e =>
            {
                e.boneName = "eye";
                Set(e, "skeletonAnimation", head);
                e.eyePositions = new[] {new CharacterEyes.EyePosition {animationName = "talk", eyeXPosition = 1, eyeYPosition = -1}};
            });
            head.AnimationName = "talk";
            // One frame lets CharacterEyes read the current animation and place the bone.
            EngineHost.Frame();
            var bone = head.Skeleton.FindBone("eye");
            Assert.Equal((-1f, 1f), (bone.X, bone.Y));

            var first = Person(-2);
            // The talk object is switched on by Built once its two characters are set. The first
            // character at -2, with the second at 2, then faces right with scale x -1.
            var timeline = Built<ChangeCharacterDirectionOnTalk>("TalkTimeline", t =>
            {
                t.gameObject.SetActive(false);
                t.firstCharacter = first.transform;
                t.secondCharacter = Make("Second").transform;
                t.secondCharacter.position = new Vector3(2, 0, 0);
                t.direction = Vector3.one;
            });
            timeline.gameObject.SetActive(true);
            Assert.Equal(-1, first.transform.localScale.x);
            // Switching the timeline object off puts the first character back to a scale x of 1.
            timeline.gameObject.SetActive(false);
            Assert.Equal(1, first.transform.localScale.x);
        }

        [Fact]
        public void RootHelpersPoolObjectsMoveTheCompleteParticleUnparentAndRaiseTimelineEvents()
        {
            var enemy = Make("Enemy");
            enemy.tag = "EnemyItem";
            // One enemy is pooled, and shouldExpand lets the pool grow when every pooled copy is
            // in use.
            var pool = Built<ObjectPooling>("Pool", p => p.itemsToPool = new System.Collections.Generic.List<ObjectPooling.ObjectPoolItem>
            {
                new ObjectPooling.ObjectPoolItem {amountToPool = 1, objectToPool = enemy, shouldExpand = true}
            });
            // A frame lets the pool create its copies before the first request.
            EngineHost.Frame();
            var firstCopy = ObjectPooling.instance.GetPooledObject("EnemyItem");
            Assert.NotSame(enemy, firstCopy);
            // Activating the first copy puts it in use, so the next request has to add a second
            // copy and the count becomes 2.
            firstCopy.SetActive(true);
            var secondCopy = pool.GetPooledObject("EnemyItem");
            Assert.NotSame(firstCopy, secondCopy);
            Assert.Equal(2, pool.pooledObjects.Count);
            // A tag with no pool entry returns null.
            Assert.Null(pool.GetPooledObject("Item"));

            var end = Make("End").transform;
            end.position = new Vector3(3, 0, 0);
            var particle = Make<ParticleSystem>("Stars");
            var complete = Built<CompleteParticle>("Complete", c =>
            {
                Set(c, "endPos", end);
                Set(c, "particle", particle);
                Set(c, "speed", 2f);
            });
            // Moving at speed 2 towards 3 from the origin, the particle is near 2 after 1 second
            // and stays at 3 after 2 seconds.
            complete.PlayCompleteParticle();
            EngineHost.Run(1);
            Assert.InRange(particle.transform.position.x, 1.9f, 2.1f);
            EngineHost.Run(1);
            Assert.Equal(3, particle.transform.position.x);

            var parent = Make("Parent");
            var child = Make("Child").transform;
            child.SetParent(parent.transform);
            var on = 0;
            var off = 0;
            // EventOnTimeLine counts its enable and disable events. ChangeObjectStatus on the same
            // object is given the child to detach.
            var timeline = Built<EventOnTimeLine>("TimelineObject", t =>
            {
                Set(t, "eventOnEnable", new UnityEvent());
                Set(t, "eventOnDisable", new UnityEvent());
                ((UnityEvent) Get(t, "eventOnEnable")).AddListener(() => on++);
                ((UnityEvent) Get(t, "eventOnDisable")).AddListener(() => off++);
                Set(t.gameObject.AddComponent<ChangeObjectStatus>(), "transform", child);
            });
            // The child's parent is already gone when Built returns, so the unparenting happens
            // while the object wakes.
            Assert.Null(child.parent);
            timeline.gameObject.SetActive(false);
            // The enable event fired once when Built activated the object, and the disable event
            // once at 695.
            Assert.Equal((1, 1), (on, off));
        }
    }
}
