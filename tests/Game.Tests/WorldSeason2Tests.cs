/*
 * Builds Season 2 levels in code and checks how they play: World puts together a player, a main
 * camera limited by a box collider, and a level controller with one entry zone per given x. Zone,
 * Person, Eyes and Bus add action zones, people to talk to and a mini-bus. Each test then taps,
 * advances engine time and asserts on positions, animations, sounds, saved preferences, mission
 * flags and the tablet. Order matters throughout: preferences and mission flags written before a
 * level is built are what its start reads, and objects are wired while inactive so their start-up
 * sees every field in place.
 */
using System.Linq;
using Assets.ZalvaFen.Character;
using Assets.ZalvaFen.Scene;
using GameAnalyticsSDK;
using Spine.Unity;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.Playables;
using UnityEngine.SceneManagement;
using Xunit;
using ZalvaFen.ActionZone;
using ZalvaFen.Character;
using ZalvaFen.GameCamera;
using ZalvaFen.Graphic;
using ZalvaFen.Hud;
using ZalvaFen.Managers;
using ZalvaFen.MissionAndItems;
using ZalvaFen.Scene;
using ZalvaFen.Sound;
using S2 = ZalvaFen.MissionAndItems.Season2Missions.S2MissionName;

namespace Game.Tests
{
    /// <summary>Season 2 explorable levels: the player, action zones, doors, dialogs, camera, looks.</summary>
    public class WorldSeason2Tests : WorldTest
    {
        /// <summary>
        /// World assigns these fields, and the test bodies read them after it returns. A test that
        /// loads another scene gets fresh ones because World runs again inside the registered
        /// scene.
        /// </summary>
        protected Season2Player player;
        protected SkeletonAnimation skeleton;
        /// <summary>
        /// This is the looping source whose clip the character sound component swaps, so tests read
        /// its clip name to tell walking ("walk") from running ("run").
        /// </summary>
        protected AudioSource steps;
        /// <summary>
        /// This is the particle system found on a grandchild of the player. Its emission rate is 2
        /// while walking and 3.5 while running, as the first test asserts.
        /// </summary>
        protected ParticleSystem dust;
        /// <summary>
        /// The Season 2 camera controller built by World. Its field default is hidden by the
        /// parallax test's bound width.
        /// </summary>
        protected Season2CameraController camera;

        /// <summary>A level: the player (input, movement, Spine animation, footsteps, dust on a grandchild, eyes),
        /// the camera following it inside its bounds (100 wide), and the level controller with entry zones at the given x.</summary>
        protected void World(float[] entries, System.Action<Season2LevelController> levelFields = null, float cameraBoundWidth = 100)
        {
            // The player object is switched off before any component is added, so Unity does not
            // wake its components until every field is wired; SetActive(true) below then starts
            // them all together.
            var go = Make("Player", typeof(Season2Targeting));
            go.SetActive(false);
            player = go.AddComponent<Season2Player>();
            // Eyes hangs the eye controller on a separate object named after the owner, here
            // "PlayerEyes".
            Set(player, "characterEyeController", Eyes(go));
            skeleton = Make<SkeletonAnimation>("Skeleton");
            var animation = go.AddComponent<Season2CharacterAnimation>();
            Set(animation, "characterAnimation", skeleton);
            // An empty array, not null, so the animation component has no per-mission animation
            // entries to apply.
            Set(animation, "animations", new Season2CharacterAnimation.S2MissionOnAnimation[0]);
            steps = go.AddComponent<AudioSource>();
            // The footstep clip loops for as long as the player moves.
            steps.loop = true;
            var sound = go.AddComponent<Season2CharacterSound>();
            Set(sound, "audioSource", steps);
            // The entries are walk first and run second; the tests only check the clip name
            // switching between these two.
            Set(sound, "audioDatas", new[] {Sound("walk"), Sound("run")});
            // The dust sits two levels down (Player, then Particles, then Dust), so the player's
            // particle lookup has to reach a grandchild.
            var holder = Make("Particles");
            holder.transform.SetParent(go.transform);
            var particle = Make("Dust", typeof(ParticleSystem), typeof(Season2CharacterParticle));
            particle.transform.SetParent(holder.transform);
            dust = particle.GetComponent<ParticleSystem>();
            // The particle handler's public field is pointed at the same ParticleSystem the tests
            // observe.
            particle.GetComponent<Season2CharacterParticle>().particle = dust;
            // Switching the player on now starts input, movement, animation, sound and particles
            // with all references set.
            go.SetActive(true);

            // Like the player, the camera object stays off while it is tagged MainCamera and given
            // its controller, so the controller starts with its bound and target ready.
            var eye = Make("Main Camera", typeof(Camera));
            eye.SetActive(false);
            eye.tag = "MainCamera";
            camera = Built(eye, (Season2CameraController c) =>
            {
                var bound = Make<BoxCollider2D>("Bound");
                // The height stays 20 and the width comes from the caller: 100 by default, 24 in
                // the parallax test and 40 in the pan test.
                bound.size = new Vector2(cameraBoundWidth, 20);
                Set(c, "cameraBound", bound);
                // The camera follows the player's transform.
                c.followTarget = player.transform;
            });
            // An EventSystem is created only when none exists, so repeated World calls in one test
            // do not stack them.
            if (EventSystem.current == null) Make<EventSystem>();
            // Each x becomes an action zone named "Entry"; the saved character position picks one
            // by index. For example, with entries {-4, 6} and a saved position of 1, the player
            // starts at x 6.
            var zones = entries.Select(x => Zone("Entry", x)).ToArray();
            Built<Season2LevelController>("Level", l =>
            {
                var sides = Make<BoxCollider2D>("Sides");
                sides.size = new Vector2(20, 10);
                // The environment sides are 20 by 10 and live on the level controller's own
                // object.
                Set(l.gameObject.AddComponent<Season2EnvironmentDefinition>(), "environmentSides", sides);
                Set(l, "characterSize", 1f);
                // The level's action zones are exactly the entry zones built above; zones made
                // later with Zone are not in this array.
                Set(l, "actionZone", zones);
                Set(l, "gameStatus", GameStatus.InGame);
                // The caller's configurator runs last, so its Set calls override any default
                // above.
                levelFields?.Invoke(l);
            });
        }

        /// <summary>An action zone at x with its load point, its clickable icon and its trigger (min 1, max 3).</summary>
        protected static Season2ActionManager Zone(string name, float x, System.Action<Season2ActionManager> fields = null,
            params System.Type[] actions)
        {
            // Built names the object and runs the configurator on the new zone. Every zone gets
            // the same base wiring before the caller's fields.
            return Built<Season2ActionManager>(name, zone =>
            {
                zone.transform.position = new Vector3(x, 0, 0);
                // The load point sits on the zone's x, so a player entering through this zone
                // starts there.
                zone.loadPoint = Make("LoadPoint").transform;
                zone.loadPoint.position = new Vector3(x, 0, 0);
                // isLeftDirection is set to true on every zone made here.
                zone.isLeftDirection = true;
                zone.typeOfAct = Season2ActionManager.ActType.NeedCharacter;
                // The icon carries a collider to receive taps, a sprite, and an Animator whose
                // "interact" state one test checks.
                zone.actionBox = Make(name + "Icon", typeof(BoxCollider2D), typeof(SpriteRenderer), typeof(Animator));
                zone.actionBox.transform.position = zone.transform.position;
                zone.selectedTarget = zone.actionBox.AddComponent<Season2SelectedTarget>();
                // The selected-target component on the icon points back at its zone, and that is
                // how a tap on the icon reaches the zone.
                Set(zone.selectedTarget, "actionManager", zone);
                Set(zone.selectedTarget, "useAnimation", true);
                var trigger = zone.gameObject.AddComponent<Season2ActionTrigger>();
                trigger.actionPosition = zone.transform;
                trigger.positionToTalk = Make("TalkSpot").transform;
                // The talk spot is 2 to the right of the zone. A player standing too close is sent
                // here: for a zone at 0, the target becomes x 2.
                trigger.positionToTalk.position = new Vector3(x + 2, 0, 0);
                // Distances from the zone decide whether the icon can act. A player 2.5 away is
                // within 1 to 3 and can act; 0.5 away is under the minimum and must move first; 10
                // away is out of range.
                trigger.minDistance = 1;
                trigger.maxDistance = 3;
                // The extra component types are added before the caller's configurator, so it can
                // fetch them with GetComponent and set them up.
                foreach (var action in actions) zone.gameObject.AddComponent(action);
                // The caller's fields run last and can change any default above, such as typeOfAct
                // or the contact person.
                fields?.Invoke(zone);
            });
        }

        /// <summary>A person to talk to at x, with eyes.</summary>
        protected static Season2ContactPersonInteraction Person(float x)
        {
            // Make returns the component, and its object is named "Person".
            var person = Make<Season2ContactPersonInteraction>("Person");
            person.transform.position = new Vector3(x, 0, 0);
            // The person's character transform is its own transform, so turning it turns the whole
            // person.
            person.character = person.transform;
            // Each person gets its own eye controller, which a nearby zone sets looking at the
            // player while they talk.
            person.characterEyeController = Eyes(person.gameObject);
            return person;
        }

        protected static Season2CharacterEyeController Eyes(GameObject owner)
        {
            // Built names the controller's object after the owner plus "Eyes", for example
            // "PersonEyes".
            return Built<Season2CharacterEyeController>(owner.name + "Eyes", e =>
            {
                // The eye movement works on the "eye" bone of a SkeletonAnimation added to the eye
                // controller's own object.
                Set(e, "animated", e.gameObject.AddComponent<SkeletonAnimation>());
                e.boneName = "eye";
                Set(e, "eyeXPosition", 0.5f);
                Set(e, "eyeYPosition", 0.25f);
                // The eye position is the controller's own transform; another character's eye
                // controller uses it as its look target.
                e.eyePosition = e.transform;
            });
        }

        /// <summary>
        /// This taps the icon object itself instead of a world x, the same path a player's tap on
        /// the icon would take.
        /// </summary>
        static void TapIcon(Season2ActionManager zone) => TapOn(zone.actionBox);

        /// <summary>
        /// Builds a zone event that runs the given action at once.
        /// </summary>
        static Season2EventZone Events(UnityAction direct)
        {
            // Both UnityEvents are created so neither is null. Only the direct event gets a
            // listener here, and callers add listeners to the timed event themselves.
            var events = new Season2EventZone {directEvent = new UnityEvent(), eventOnTime = new UnityEvent()};
            events.directEvent.AddListener(direct);
            return events;
        }

        /// <summary>
        /// Each read loads the Season 2 mission asset from Resources; tests write mission flags
        /// into it and read them back through this property.
        /// </summary>
        protected static Season2Missions Missions => Resources.Load<Season2Missions>("Mission/S2MissionItems");

        [Fact]
        public void TapWalksThePlayerThereWithStepsAndDustThenIdlesAndDoubleTapRuns()
        {
            // A single entry at x 1, so the player starts there facing with scale 1 and idling.
            World(new[] {1f});
            EngineHost.Frame();
            Assert.Equal(1, player.transform.position.x);
            Assert.Equal(1, player.transform.localScale.x);
            Assert.Equal("idle", skeleton.AnimationName);

            // The tap is to the right of the player. In this rig, walking right flips the scale to
            // -1; after half a second the player is partway, between 1.5 and 4.9.
            Tap(5);
            EngineHost.Run(0.5f);
            Assert.True(player.SingleTouch);
            Assert.InRange(player.transform.position.x, 1.5f, 4.9f);
            Assert.Equal(-1, player.transform.localScale.x);
            Assert.Equal("walk", skeleton.AnimationName);
            Assert.Equal("walk", steps.clip.name);
            Assert.True(steps.isPlaying);
            Assert.True(dust.isPlaying);
            Assert.Equal(2f, dust.emission.rateOverTime.constant);

            // Three more seconds are enough to reach x 5 exactly. The player then stops the dust,
            // goes back to idle, and the camera has moved toward it.
            EngineHost.Run(3);
            Assert.Equal(5, player.transform.position.x);
            Assert.True(player.InIdle);
            Assert.Equal("idle", skeleton.AnimationName);
            Assert.False(dust.isPlaying);
            Assert.InRange(camera.transform.position.x, 0.5f, 5f);

            // Two taps in a row at the same point count as a double touch, which switches
            // animation, step clip and dust rate to the run values together.
            Tap(-3);
            Tap(-3);
            EngineHost.Run(0.2f);
            Assert.True(player.DoubleTouch);
            Assert.Equal(("run", "run", 3.5f), (skeleton.AnimationName, steps.clip.name, dust.emission.rateOverTime.constant));
        }

        [Fact]
        public void LevelStartPutsThePlayerAtTheSavedEntrySavesTheCheckpointPlaysTheDoorAndTellsAnalytics()
        {
            // Preferences are written before the level boots: start at entry index 1, and play the
            // door sound on arrival.
            PlayerPrefsManager.SetCharacterPos(1);
            PlayerPrefsManager.SetNextSceneDoorSound(true);
            // Recovery is marked done so the checkpoint handler has the last mission it saves.
            Missions.s2Mission[(int) S2.Recovery].infoForMission.missionIsDone = true;
            var door = Sound("door");
            // Boot builds the level inside its call and returns the manager whose fxSource the
            // test checks.
            var manager = Boot(() => World(new[] {-4f, 6f}, l =>
            {
                Set(l, "saveThisLevelForCheckpoint", true);
                Set(l, "useAudioData", true);
                Set(l, "closedDoorAudioData", door);
                // The checkpoint handler records StadiumClinic as reached, which
                // GetCheckpointStatus reports afterwards.
                var checkpoint = l.gameObject.AddComponent<CheckPointHandler>();
                Set(checkpoint, "currentSceneToSave", ScenesList.StadiumClinic);
                Set(checkpoint, "s2LastMissionDoneToSave", S2.Recovery);
                Set(checkpoint, "s2MissionNames", new[] {S2.Recovery});
            }));
            EngineHost.Frame();

            // Entry index 1 of {-4, 6} gives x 6.
            Assert.Equal(6, player.transform.position.x);
            Assert.Equal(1, player.transform.localScale.x);
            Assert.True(PlayerPrefsManager.GetCheckpointStatus(ScenesList.StadiumClinic));
            // Because the door-sound preference was set, the level plays its closed-door clip on
            // the manager's fxSource at start.
            Assert.Same(door.audioClip, Source(manager, "fxSource").clip);
            // The start sends an analytics event whose arguments include the active scene's name.
            Assert.Contains(GameAnalytics.Events, e => e.Args.Contains(SceneManager.GetActiveScene().name));
        }

        [Fact]
        public void TheCompanionWalksAfterThePlayerAndStopsNearIt()
        {
            World(new[] {0f});
            // The companion starts at -4 and follows the player, keeping at least 1.5 from it;
            // walking and idling share speed 2, and running uses 4.
            var follower = Built<Season2ContactPersonFollower>("Companion", f =>
            {
                f.transform.position = new Vector3(-4, 0, 0);
                Set(f, "playerToFollow", player);
                Set(f, "minimumDistance", 1.5f);
                Set(f, "characterSkeletonAnimation", f.gameObject.AddComponent<SkeletonAnimation>());
                Set(f, "animationOnIdle", "idle");
                Set(f, "animationOnWalk", "walk");
                Set(f, "animationOnRun", "run");
                Set(f, "idleSpeed", 2f);
                Set(f, "walkSpeed", 2f);
                Set(f, "runSpeed", 4f);
                Set(f, "walkTimeScale", 1f);
            });
            string told = null;
            // The handler keeps only the latest animation name the follower announces.
            follower.OnAnimationChange += a => told = a;
            // The follower's own skeleton is read back through the field set above.
            var body = (SkeletonAnimation) Get(follower, "characterSkeletonAnimation");

            // The player heads to x 4, so the companion leaves -4 walking to the right with scale
            // 1.
            Tap(4);
            EngineHost.Run(0.5f);
            Assert.Equal("walk", body.AnimationName);
            Assert.Equal("walk", told);
            Assert.True(follower.transform.position.x > -4);
            Assert.Equal(1, follower.transform.localScale.x);

            // After six seconds both have stopped, and the companion is idle between 0.1 and 1.5
            // behind the player, inside its minimum distance.
            EngineHost.Run(6);
            Assert.Equal("idle", body.AnimationName);
            Assert.InRange(player.transform.position.x - follower.transform.position.x, 0.1f, 1.5f);
        }

        [Fact]
        public void NearAZoneTheIconWakesThePersonLooksAndATapRunsEveryActionOfTheZone()
        {
            // The player starts at the entry at 10, far from the zone at 0, so the icon cannot act
            // yet.
            var manager = Boot(() => World(new[] {10f}));
            var person = Person(-1);
            var acted = 0;
            var fx = Sound("knock");
            var zone = Zone("Zone", 0, z =>
            {
                // A dialog-box zone with a contact person at -1 and its icon switched on.
                z.typeOfZone = Season2ActionManager.ZoneType.DialogBox;
                z.contactPerson = person;
                z.ActionBoxIsEnabled = true;
                // The FX handler plays "knock" when the zone acts; isDoor also sets the next-scene
                // door-sound preference.
                Set(z.GetComponent<Season2ActionFxHandler>(), "audioData", fx);
                Set(z.GetComponent<Season2ActionFxHandler>(), "isDoor", true);
                Set(z.GetComponent<Season2ZoneEventHandler>(), "eventZone", new[] {Events(() => acted++)});
            }, typeof(Season2ActionFxHandler), typeof(Season2ZoneEventHandler));
            EngineHost.Run(0.1f);
            Assert.False(zone.selectedTarget.CanAct);

            // Walking to 2.5 puts the player 2.5 from the zone, inside 1 to 3. The icon can act
            // and plays "interact", the person starts talking, and its eyes look at the player's
            // eye transform.
            Tap(2.5f);
            EngineHost.Run(4);
            Assert.True(zone.selectedTarget.CanAct);
            Assert.True(zone.actionBox.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("interact"));
            Assert.True(person.HaveTalk);
            Assert.True(person.characterEyeController.HaveTalk);
            Assert.Same(player.CharacterEyeController.eyePosition, person.characterEyeController.target);

            // A tap on the icon runs the direct event once during the tap itself, plays the zone's
            // clip on fxSource and saves the door-sound preference.
            TapIcon(zone);
            Assert.Equal(1, acted);
            Assert.Same(fx.audioClip, Source(manager, "fxSource").clip);
            Assert.True(PlayerPrefsManager.GetNextSceneDoorSound());

            // Walking to -9 leaves the zone's range, so acting is turned off and the person's eyes
            // stop following.
            Tap(-9);
            EngineHost.Run(6);
            Assert.False(zone.selectedTarget.CanAct);
            Assert.False(person.characterEyeController.HaveTalk);
        }

        [Fact]
        public void TooCloseToTalkTheIconSendsThePlayerBackToTheTalkSpotAndTheZoneActsOnArrival()
        {
            // An entry at 0.5 puts the player 0.5 from the zone, under the minimum of 1, so the
            // icon first asks for a change of position.
            World(new[] {0.5f});
            var acted = 0;
            var zone = Zone("Zone", 0, z =>
            {
                z.typeOfZone = Season2ActionManager.ZoneType.DialogBox;
                z.contactPerson = Person(-1);
                Set(z.GetComponent<Season2ZoneEventHandler>(), "eventZone", new[] {Events(() => acted++)});
            }, typeof(Season2ZoneEventHandler));
            EngineHost.Run(0.1f);
            Assert.True(zone.selectedTarget.NeedToChangePositionForAct);
            Assert.False(zone.selectedTarget.CanAct);

            // Tapping the icon sends the player to the talk spot at 0 + 2 instead of acting; the
            // event waits for arrival.
            TapIcon(zone);
            Assert.True(player.ChangePositionToAct);
            Assert.Equal(2, player.targeting.Target.x);
            Assert.Equal(0, acted);
            // Within three seconds the player reaches x 2. The zone acts exactly once and the
            // position-change flag clears.
            EngineHost.Run(3);
            Assert.Equal(2, player.transform.position.x);
            Assert.Equal(1, acted);
            Assert.False(player.ChangePositionToAct);
        }

        [Fact]
        public void ADoorOpenedByTheKeyInTheBagWritesTheNextEntryAndCameraThenLoadsTheNextSceneAndTicksTheMission()
        {
            // The zone is captured inside Boot so the test can tap it after the level is built.
            Season2ActionManager door = null;
            var manager = Boot(() =>
            {
                World(new[] {1f});
                door = Zone("Door", 0, z =>
                {
                    // A direct zone acts when tapped with no talk, and ticks FindTorch as done.
                    z.typeOfAct = Season2ActionManager.ActType.Direct;
                    z.whenClickedCurrentMissionDone = true;
                    z.s2MissionNameToDone = S2.FindTorch;
                    var entrance = z.GetComponent<Season2Entrance>();
                    // The entrance opens only if the Fuse item is in the inventory; "locked" is
                    // the clip for the case where it is missing.
                    entrance.needKeyToUnlock = true;
                    entrance.unlockKeyName = Season2Missions.NameItem.Fuse;
                    entrance.audioDatas = new[] {Sound("locked")};
                    entrance.nextScene = ScenesList.StadiumHallWay;
                    // The next scene's entry index is 2, and it is saved as the character position
                    // when the door opens.
                    Set(entrance, "nextScenePos", (ScenePos) 2);
                    entrance.nextSceneStatus = z.GetComponent<Season2NextSceneStatus>();
                    // The camera status inside the next-scene status asks the next scene to start
                    // zoomed at 3 and ease to 4; opening the door saves the zoom flag and the
                    // first zoom.
                    var camera = (CameraStatus) Get(entrance.nextSceneStatus, "cameraStatus");
                    Set(camera, "zoomAtNextScene", true);
                    Set(camera, "firstCameraZoom", 3f);
                    Set(camera, "targetCameraZoom", 4f);
                }, typeof(Season2NextSceneStatus), typeof(Season2Entrance));
            });
            EngineHost.Frame();
            // The key among other items: the door opens with no locked line, and the other items stay.
            var items = new[] {(int) Season2Missions.NameItem.BridgeItem, (int) Season2Missions.NameItem.DentalItems};
            // The Fuse goes last. After the tap, the inventory equals the other two items in their
            // order, so only the key was taken out.
            manager.inventory.itemIndex.AddRange(items.Append((int) Season2Missions.NameItem.Fuse));
            TapIcon(door);
            Assert.False(Source(manager, "dialogSource").isPlaying);
            Assert.Equal(items, manager.inventory.itemIndex);
            Assert.Equal(2, PlayerPrefsManager.GetCharacterPos());
            Assert.True(PlayerPrefsManager.GetZoomStatus());
            Assert.Equal(3f, PlayerPrefsManager.GetFirstCameraZoom());
            Assert.True(Missions.s2Mission[(int) S2.FindTorch].infoForMission.missionIsDone);

            // After four seconds the door has loaded StadiumHallWay.
            EngineHost.Run(4);
            Assert.Equal(ScenesList.StadiumHallWay.ToString(), SceneManager.GetActiveScene().name);
        }

        [Fact]
        public void ABusStopCallsTheBusWaitsForItAndTheBusDrivesOffInTheNextScene()
        {
            Season2ActionManager door = null;
            MiniBus bus = null;
            Boot(() =>
            {
                World(new[] {1f});
                // The bus is built before the stop so the entrance can hold a reference to it.
                bus = Bus();
                door = Zone("BusStop", 0, z =>
                {
                    z.typeOfAct = Season2ActionManager.ActType.Direct;
                    var entrance = z.GetComponent<Season2Entrance>();
                    entrance.nextScene = ScenesList.Road;
                    entrance.nextSceneStatus = z.GetComponent<Season2NextSceneStatus>();
                    // This stop has a station, and the next zone has one too; the bus status
                    // preference carries that into the next scene.
                    entrance.isBusStation = true;
                    entrance.nextZoneHasBusStation = true;
                    entrance.miniBus = bus;
                }, typeof(Season2NextSceneStatus), typeof(Season2Entrance));
            });
            EngineHost.Frame();
            // Tapping the stop starts a cut scene and saves the bus status. Within 0.2 seconds the
            // bus body, built inactive, is shown, but the scene has not changed yet.
            TapIcon(door);
            Assert.Equal(GameStatus.InCutScene, Status);
            Assert.True(PlayerPrefsManager.GetBusStatus());
            EngineHost.Run(0.2f);
            Assert.True(((Transform) Get(bus, "miniBus")).gameObject.activeSelf);
            Assert.NotEqual(ScenesList.Road.ToString(), SceneManager.GetActiveScene().name);

            // The Road scene builds its own bus, and the variable is reassigned so the asserts
            // read the new one; the old bus belongs to the scene that unloads.
            EngineHost.RegisterScene(ScenesList.Road.ToString(), () => bus = Bus());
            // After twenty seconds Road is active, the bus status is cleared and the new bus body
            // is hidden again.
            EngineHost.Run(20);
            Assert.Equal(ScenesList.Road.ToString(), SceneManager.GetActiveScene().name);
            Assert.False(PlayerPrefsManager.GetBusStatus());
            Assert.False(((Transform) Get(bus, "miniBus")).gameObject.activeSelf);
        }

        /// <summary>The mini-bus of a bus-stop scene: it comes from x=-30 to the station at 0 and leaves to 30.</summary>
        static MiniBus Bus()
        {
            return Built<MiniBus>("MiniBus", b =>
            {
                var body = Make("Body", typeof(Animator));
                // The body starts hidden and is shown only when the bus is called.
                body.SetActive(false);
                Set(b, "miniBus", body.transform);
                Set(b, "bodyAnimator", body.GetComponent<Animator>());
                Set(b, "speed", 10f);
                // A straight 0-to-1 curve for the take-off.
                Set(b, "takeOffAnimationCurve", new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1)));
                // The three path points are created and set by field name: the arrival start, the
                // station and the exit.
                foreach (var (field, x) in new[] {("firstPos", -30f), ("busStation", 0f), ("endPosStation", 30f)})
                {
                    var point = Make(field).transform;
                    point.position = new Vector3(x, 0, 0);
                    Set(b, field, point);
                }
                Set(b, "wheel01", Make("Wheel1").transform);
                Set(b, "wheel02", Make("Wheel2").transform);
                // The body is placed at the arrival start, matching firstPos.
                body.transform.position = new Vector3(-30, 0, 0);
            });
        }

        [Fact]
        public void TalkingPlaysTheDialogInACutSceneListsAndTicksTheMissionThenOpensTheTabletMissions()
        {
            Season2ActionManager zone = null;
            Season2ContactPersonInteraction person = null;
            var manager = Boot(() =>
            {
                // The entry at 2.5 is within 1 to 3 of the zone at 0, so the icon can act after
                // the first frames.
                World(new[] {2.5f});
                person = Person(5);
                // The person at 5 is linked to a second person at 6, who is passed on when the
                // talk ends.
                person.linkToAnotherCharacter = true;
                person.nextCharacter = Person(6);
                zone = Zone("Talk", 0, z =>
                {
                    z.typeOfZone = Season2ActionManager.ZoneType.DialogBox;
                    z.contactPerson = person;
                    z.ActionBoxIsEnabled = true;
                    z.whenClickedCurrentMissionDone = true;
                    z.s2MissionNameToDone = S2.Recovery;
                    // A click zooms the camera toward size 3; after 1.5 seconds it sits between 3
                    // and 4.
                    z.zoomWhenClicked = true;
                    z.targetZoom = 3;
                    var dialog = z.GetComponent<Season2DialogController>();
                    dialog.playableDirector = Director(z.gameObject, 2);
                    // The dialog list holds only the asset of the director made on the zone's
                    // object.
                    dialog.dialogueLists = new[] {dialog.playableDirector.playableAsset};
                    Set(dialog, "audioSource", z.gameObject.AddComponent<AudioSource>());
                    // The dialog returns the status to InGame at its end; the tablet opened by the
                    // box then sets TabletPopup, which is the status asserted.
                    Set(dialog, "gameStatusOnEnd", GameStatus.InGame);
                    var box = z.GetComponent<Season2DialogBox>();
                    Set(box, "addMissionOnTablet", true);
                    Set(box, "showMissionOnTablet", true);
                    Set(box, "s2MissionToAssign", S2.TalkAfterRecovery);
                    (box.afterClickChangeScene, box.delayForSceneChange, box.nextScene) = (true, 4, ScenesList.StadiumHallWay);
                    // The box changes to StadiumHallWay 4 seconds after the click, using the
                    // zone's next-scene status.
                    box.nextSceneStatus = z.GetComponent<Season2NextSceneStatus>();
                }, typeof(Season2DialogController), typeof(Season2DialogBox), typeof(Season2NextSceneStatus));
            });
            EngineHost.Run(0.1f);
            Assert.True(zone.selectedTarget.CanAct);

            // The tap starts the timeline and a cut scene and hides the icon. The player at 2.5
            // turns toward the person at 5 (scale -1), TalkAfterRecovery is assigned and listed on
            // the tablet, and Recovery is ticked.
            TapIcon(zone);
            var director = zone.GetComponent<PlayableDirector>();
            Assert.Equal(PlayState.Playing, director.state);
            Assert.Equal(GameStatus.InCutScene, Status);
            Assert.False(zone.actionBox.activeSelf);
            Assert.Equal(-1, player.transform.localScale.x);
            Assert.True(player.CharacterEyeController.HaveTalk); // the linked person keeps the eye lock
            Assert.True(Missions.s2Mission[(int) S2.TalkAfterRecovery].infoForMission.missionAssigned);
            Assert.Contains("TalkAfterRecovery", manager.missionInformationOnTablet.missionInfos);
            Assert.True(Missions.s2Mission[(int) S2.Recovery].infoForMission.missionIsDone);
            EngineHost.Run(1.5f);
            Assert.InRange(camera.GetComponent<Camera>().orthographicSize, 3f, 4f);

            // Three seconds after the click the director is paused, the talk is over, the tablet
            // is open on its mission menu, and the linked person no longer looks.
            EngineHost.Run(1.5f);
            Assert.Equal(PlayState.Paused, director.state);
            Assert.False(person.HaveTalk);
            Assert.True(manager.gameHud.TabletIsOpen);
            Assert.True(manager.gameHud.tabletMenu.MissionMenuIsOn);
            Assert.Equal(GameStatus.TabletPopup, Status);
            Assert.False(person.nextCharacter.characterEyeController.HaveTalk);
            // The final four seconds cover the box's scene-change delay.
            EngineHost.Run(4);
            Assert.Equal(ScenesList.StadiumHallWay.ToString(), SceneManager.GetActiveScene().name);
        }

        [Fact]
        public void ZoneEventsRunAtOnceAndOnTimeTickTheMissionAndAssignAndShowTheNextOnTheTablet()
        {
            Season2ActionManager zone = null;
            var later = 0;
            var manager = Boot(() =>
            {
                World(new[] {1f});
                zone = Zone("Events", 0, z =>
                {
                    z.typeOfAct = Season2ActionManager.ActType.Direct;
                    z.whenClickedCurrentMissionDone = true;
                    z.s2MissionNameToDone = S2.FindFuse;
                    // The direct event adds an EndSeason component and marks season end 2, which
                    // GetSeasonEndStatus then reports.
                    var events = Events(() => z.gameObject.AddComponent<EndSeason>().SetSeasonEndIndex(2));
                    (events.time, events.addMissionOnTable, events.showMissionOnTablet) = (1, true, true);
                    (events.s2MissionToAssign, events.timerForMissionAssign) = (S2.RepairFusBox, 0.5f);
                    events.eventOnTime.AddListener(() => later++);
                    Set(z.GetComponent<Season2ZoneEventHandler>(), "eventZone", new[] {events});
                }, typeof(Season2ZoneEventHandler));
            });
            EngineHost.Frame();
            // The tap runs the direct part and the mission tick at once; the timed listener has
            // not run yet.
            TapIcon(zone);
            Assert.True(PlayerPrefsManager.GetSeasonEndStatus(2));
            Assert.True(Missions.s2Mission[(int) S2.FindFuse].infoForMission.missionIsDone);
            Assert.Equal(0, later);
            // At 0.6 seconds the 0.5-second timer has assigned RepairFusBox and opened the tablet.
            // At 1.1 seconds the 1-second event has run once.
            EngineHost.Run(0.6f);
            Assert.Contains("RepairFusBox", manager.missionInformationOnTablet.missionInfos);
            Assert.True(manager.gameHud.TabletIsOpen);
            EngineHost.Run(0.5f);
            Assert.Equal(1, later);
            Assert.True(manager.gameHud.tabletMenu.MissionMenuIsOn);
        }

        [Fact]
        public void TheLightSwitchHintsUntilUsedThenShowsTheLightBackgroundAndTellsItsListeners()
        {
            Season2ActionManager zone = null;
            GameObject dark = null, light = null, hint = null;
            Boot(() =>
            {
                World(new[] {1f});
                zone = Zone("Switch", 0, z =>
                {
                    z.typeOfAct = Season2ActionManager.ActType.Direct;
                    var button = z.GetComponent<Season2SwitchButton>();
                    // The switch starts on, with the dark background shown, the light one hidden
                    // and the hint particle hidden.
                    Set(button, "switchOn", true);
                    Set(button, "darkBackGround", dark = Make("Dark"));
                    Set(button, "lightBackGround", light = Make("Light"));
                    light.SetActive(false);
                    var particle = Make<ParticleSystem>("Hint");
                    hint = particle.gameObject;
                    hint.SetActive(false);
                    Set(button, "hintParticle", particle);
                }, typeof(Season2SwitchButton));
            });
            var told = false;
            // The listener records the on/off value the switch announces.
            zone.GetComponent<Season2SwitchButton>().switchStatus += on => told = on;
            // Left alone for 8.5 seconds, the switch shows its hint.
            EngineHost.Run(8.5f);
            Assert.True(hint.activeSelf);

            // Using the switch hides the hint, swaps dark for light and tells listeners it is on.
            TapIcon(zone);
            Assert.False(hint.activeSelf);
            Assert.True(light.activeSelf);
            Assert.False(dark.activeSelf);
            Assert.True(told);
        }

        [Fact]
        public void TheWorldFollowsTheMissionsAtLoadAndWhenOneIsDone()
        {
            // TurnPowerOn is done before load, so every by-mission object below starts in its done
            // state.
            Missions.s2Mission[(int) S2.TurnPowerOn].infoForMission.missionIsDone = true;
            Season2ActionManager zone = null, box = null, fuseBox = null;
            GameObject people = null, lamp = null, sign = null, board = null, dayObject = null;
            Boot(() =>
            {
                World(new[] {1f});
                box = Zone("Box", 5);
                // The box icon starts hidden and is shown at load only because TurnPowerOn is
                // done; acting on FindFuse hides it again.
                box.actionBox.SetActive(false);
                Built<ActiveOnMissionHandler>("BoxByMission", h =>
                {
                    Set(h, "actionManager", box);
                    h.needMissionDoneToEnable = true;
                    Set(h, "s2MissionNameToEnable", new[] {S2.TurnPowerOn});
                    h.s2MissionToEnableOnAction = S2.SleepInClinic;
                    h.s2MissionToDisableOnAction = S2.FindFuse;
                });
                people = Make("People");
                // The people start hidden and are enabled at load because the last done mission
                // matches TurnPowerOn.
                people.SetActive(false);
                Built<Season2ContactPersonControl>("PeopleByMission", c =>
                {
                    Set(c, "enableWhenLastMissionDone", true);
                    Set(c, "s2MissionNameToEnable", S2.TurnPowerOn);
                    Set(c, "contactPersons", new[] {people});
                });
                lamp = Make("Lamp", typeof(SpriteRenderer));
                Built<ChangeShader>("LampShader", c =>
                {
                    c.spriteRenderer = lamp.GetComponent<SpriteRenderer>();
                    // The lamp changes both at load by mission (to "Lit") and on action when
                    // FindFuse is done (to "Glow").
                    c.changeOnLoad = c.changeByMission = c.changeOnAction = true;
                    Set(c, "s2MissionNames", new[] {S2.TurnPowerOn});
                    Set(c, "newShadersOnEnable", new[] {"Lit"});
                    Set(c, "s2MissionName", S2.FindFuse);
                    Set(c, "newShaderOnAction", "Glow");
                });
                sign = Make("Sign", typeof(SpriteRenderer));
                sign.SetActive(false);
                // The sign's shader changer sits on the sign object itself, which starts inactive,
                // and it changes only on action.
                Built(sign, (ChangeShader c) =>
                {
                    c.changeOnAction = true;
                    Set(c, "s2MissionName", S2.FindFuse);
                    Set(c, "newShaderOnAction", "Glow");
                });
                board = Make("Board", typeof(MeshRenderer));
                Built<ChangeShader>("BoardShader", c =>
                {
                    // hasMeshRenderer makes the changer work on the board's MeshRenderer instead
                    // of a sprite.
                    c.hasMeshRenderer = c.changeOnAction = true;
                    c.meshRenderer = board.GetComponent<MeshRenderer>();
                    Set(c, "s2MissionName", S2.FindFuse);
                    Set(c, "newShaderOnAction", "Glow");
                });
                dayObject = Make("Daylight");
                Built<Season2DayNightController>("DayNight", d =>
                {
                    Set(d, "gameObject", dayObject);
                    // The day object's state follows the missions in this list paired with
                    // isActive. With TurnPowerOn done at load it is off; once RepairFusBox is done
                    // it turns on.
                    d.s2ListOfMission = new[] {S2.TurnPowerOn, S2.RepairFusBox};
                    Set(d, "isActive", new[] {false, true});
                });
                Built<Season2ChangeStatus>("StatusByMission", c =>
                {
                    // When TurnPowerOn is done, the status becomes NewStatus, both in the test's
                    // view and in GameStatusData.
                    Set(c, "gameStatus", GameStatus.NewStatus);
                    Set(c, "missionName", S2.TurnPowerOn);
                });
                zone = Zone("Fuse", 0, z =>
                {
                    z.typeOfAct = Season2ActionManager.ActType.Direct;
                    // Both zones tick their mission when tapped and refresh the world when it is
                    // done.
                    z.whenClickedCurrentMissionDone = z.refreshOnMissionDone = true;
                    z.s2MissionNameToDone = S2.FindFuse;
                }, typeof(Season2ZoneEventHandler));
                fuseBox = Zone("FuseBox", 2, z =>
                {
                    z.typeOfAct = Season2ActionManager.ActType.Direct;
                    z.whenClickedCurrentMissionDone = z.refreshOnMissionDone = true;
                    z.s2MissionNameToDone = S2.RepairFusBox;
                }, typeof(Season2ZoneEventHandler));
            });
            EngineHost.Run(0.1f);
            Assert.True(box.actionBox.activeSelf);
            Assert.True(people.activeSelf);
            Assert.Equal("Lit", lamp.GetComponent<SpriteRenderer>().sharedMaterial.shader.name);
            Assert.False(dayObject.activeSelf);
            Assert.Equal(GameStatus.NewStatus, Status);
            Assert.Equal(GameStatus.NewStatus, GameStatusData.Instance.CurrentGameStatus);

            // Ticking FindFuse hides the box icon and sets "Glow" on the lamp, sign and board
            // together.
            TapIcon(zone);
            Assert.True(Missions.s2Mission[(int) S2.FindFuse].infoForMission.missionIsDone);
            Assert.False(box.actionBox.activeSelf);
            Assert.Equal("Glow", lamp.GetComponent<SpriteRenderer>().sharedMaterial.shader.name);
            Assert.Equal("Glow", sign.GetComponent<SpriteRenderer>().sharedMaterial.shader.name);
            Assert.Equal("Glow", board.GetComponent<MeshRenderer>().sharedMaterial.shader.name);

            TapIcon(fuseBox); // a later mission of the day-night list
            Assert.True(dayObject.activeSelf);
        }

        [Fact]
        public void AfterACutSceneTheMissionIsAssignedAndTheTabletOpensOnIt()
        {
            var manager = Boot(() => World(new[] {1f}));
            // The cut scene's director starts empty; the mission handler watches it.
            var director = Make<PlayableDirector>("CutScene");
            Built<MissionOnTablet>("MissionOnTablet", m =>
            {
                Set(m, "s2MissionToAssign", S2.PushTable);
                Set(m, "usePlayableDirector", true);
                Set(m, "playableDirector", director);
            });
            EngineHost.Frame();
            // An asset is given after the first frame so the director can play and then stop.
            director.playableAsset = ScriptableObject.CreateInstance<PlayableAsset>();
            director.Play();
            // The status before the tablet opens, which closing the tablet must restore.
            var before = Status;
            // Stopping the director assigns PushTable at once; the tablet's mission menu opens
            // about a second later.
            director.Stop();
            Assert.Contains("PushTable", manager.missionInformationOnTablet.missionInfos);
            EngineHost.Run(1.1f);
            Assert.True(manager.gameHud.tabletMenu.MissionMenuIsOn);
            Assert.True(Example.SceneZero.Tap("TabletButton")); // shown again once the tablet has opened: back to its root
            Assert.False(manager.gameHud.tabletMenu.MissionMenuIsOn);
            Assert.Equal(GameStatus.TabletPopup, Status);
            // The second tap closes the tablet and brings back the status saved before.
            Assert.True(Example.SceneZero.Tap("TabletButton"));
            Assert.False(manager.gameHud.TabletIsOpen);
            Assert.Equal(before, Status);
        }

        [Fact]
        public void TheCameraFollowsInsideItsBoundsWithParallaxAndZoomsOnATalk()
        {
            // The background exists before World so it can be set on the camera afterwards.
            var back = Make("Background").transform;
            World(new[] {0f}, cameraBoundWidth: 24);
            camera.hasParallaxView = true;
            Set(camera, "background", new[] {back});
            // The background moves at 0.1 times the camera's x; for example, a camera at x 3 puts
            // it at 0.3.
            Set(camera, "backgroundRange", 0.1f);
            Hold(1900, 8);
            Assert.InRange(camera.transform.position.x, 2.5f, 3.2f);
            Assert.Equal(camera.transform.position.x * 0.1f, back.position.x, 3);

            // Zooming on dialogue eases toward size 2 around the selected object. Turning it off
            // eases back to near 5.
            camera.SelectedObject = back;
            camera.TargetZoom = 2;
            camera.ZoomOnDialogue = true;
            EngineHost.Run(4);
            Assert.True(camera.ZoomIsDone);
            Assert.InRange(camera.GetComponent<Camera>().orthographicSize, 2f, 2.25f);
            camera.ZoomOnDialogue = false;
            EngineHost.Run(6);
            Assert.InRange(camera.GetComponent<Camera>().orthographicSize, 4.9f, 5f);
        }

        [Fact]
        public void TheNextSceneCameraStartsZoomedOrPansFromItsFirstPointToItsTargetInACutScene()
        {
            // A standalone camera status saves a zoomed start (3, easing to 4) before World, so
            // the new camera starts near 3 and reaches 4 within six seconds.
            var left = new CameraStatus();
            Set(left, "zoomAtNextScene", true);
            Set(left, "firstCameraZoom", 3f);
            Set(left, "targetCameraZoom", 4f);
            left.SetStatusForNextScene();
            World(new[] {0f});
            EngineHost.Frame();
            Assert.InRange(camera.GetComponent<Camera>().orthographicSize, 3f, 3.1f);
            EngineHost.Run(6);
            Assert.True(camera.ZoomIsDone);
            Assert.InRange(camera.GetComponent<Camera>().orthographicSize, 3.9f, 4.1f);

            // The second setting turns zoom off and a camera pan on for the next scene load.
            Set(left, "zoomAtNextScene", false);
            Set(left, "changeCameraPos", true);
            left.SetStatusForNextScene();
            // The configurator runs after World has assigned the new camera field, so these Set
            // calls reach the camera of the scene being loaded.
            EngineHost.RegisterScene("Next", () => World(new[] {0f}, l =>
            {
                var first = Make("First").transform;
                first.position = new Vector3(-5, 0, -10);
                var target = Make("Target").transform;
                target.position = new Vector3(5, 0, -10);
                Set(camera, "firstPosition", first);
                Set(camera, "targetPosition", target);
            }));
            SceneManager.LoadScene("Next");
            EngineHost.Run(0.05f);
            // The pan starts near the first point at -5 inside a cut scene.
            Assert.InRange(camera.transform.position.x, -5f, -4.8f);
            Assert.Equal(GameStatus.InCutScene, Status);
            // Frames run until the cut scene ends, capped at 600; the pan then ends InGame near
            // the target at 5.
            for (var i = 0; i < 600 && Status == GameStatus.InCutScene; i++) EngineHost.Frame();
            Assert.Equal(GameStatus.InGame, Status);
            Assert.True(camera.ReachToTarget);
            Assert.InRange(camera.transform.position.x, 4.8f, 5f);
        }
        [Fact]
        public void ThePanStopsAtTheBoundAndTheScenesPanStartsAtItsFirstPointStopsAtItsTargetAndOffsetOrIsSentBack()
        {
            var status = new CameraStatus();
            Set(status, "changeCameraPos", true);
            // Only the pan is saved, with no zoom.
            status.SetStatusForNextScene();
            Transform first = null, target = null;
            World(new[] {0f}, l =>
            {
                first = Make("First").transform;
                first.position = new Vector3(-5, 0, -10);
                target = Make("Target").transform;
                target.position = new Vector3(30, 0, -10);
                Set(camera, "firstPosition", first);
                Set(camera, "targetPosition", target);
            }, cameraBoundWidth: 40);
            EngineHost.Frame();
            // The target at 30 is beyond the 40-wide bound, so the pan stops where the view meets
            // the bound, around 11.
            for (var i = 0; i < 900 && Status == GameStatus.InCutScene; i++) EngineHost.Frame();
            Assert.Equal(GameStatus.InGame, Status);
            Assert.InRange(camera.transform.position.x, 11f, 11.2f); // its view meets the bound (20)

            // The second pan aims at 5 with an offset of -1, so it stops near 4.
            target.position = new Vector3(5, 0, -10);
            camera.offset = new Vector3(-1, 0, 0);
            camera.transform.position = first.position; // a scene's event puts the camera back and pans it again
            // Restarting the pan by hand leaves the status in the cut scene even after the pan has
            // ended.
            camera.ChangeCameraTypeMono(1);
            for (var i = 0; i < 900 && camera.changeCameraPos; i++) EngineHost.Frame();
            Assert.False(camera.changeCameraPos);
            Assert.InRange(camera.transform.position.x, 3.8f, 4f);
            Assert.Equal(GameStatus.InCutScene, Status);

            camera.transform.position = first.position;
            camera.ChangeCameraTypeMono(1);
            // The third pan runs until the camera passes x 3, and then the return is asked for.
            for (var i = 0; i < 900 && camera.transform.position.x < 3; i++) EngineHost.Frame();
            camera.returnFirstPos = true; // the scene sends it back once it is there
            EngineHost.Run(0.5f);
            Assert.False(camera.CameraIsReturned);
            // The return takes more than half a second, and the camera ends near the first point,
            // between -4.6 and -4.5.
            for (var i = 0; i < 900 && !camera.CameraIsReturned; i++) EngineHost.Frame();
            Assert.InRange(camera.transform.position.x, -4.6f, -4.5f);
        }

        [Fact]
        public void EyesLookWhileTalkingPeopleTurnForTheTimelineAndThePlayerWearsTheDresserClothes()
        {
            // Clothes material index 3 is saved before the level so the clothes component picks it
            // up.
            PlayerPrefsManager.SetClothesMaterial(3);
            World(new[] {0f});
            var person = Person(3);
            // Talking makes the person's eye controller move the eye bone on the next frame; the
            // test expects X 0.25 and Y 0.5.
            person.HaveTalk = true;
            EngineHost.Frame();
            var bone = ((SkeletonAnimation) Get(person.characterEyeController, "animated")).Skeleton.FindBone("eye");
            Assert.Equal((0.25f, 0.5f), (bone.X, bone.Y));

            var turn = Built<Season2ChangeCharacterDirection>("Turn", t =>
            {
                // The turn object stays inactive while it is set up, so enabling it later runs the
                // turn.
                t.gameObject.SetActive(false);
                t.firstCharacter = person.transform;
                t.secondCharacter = Make("Other").transform;
                t.secondCharacter.position = new Vector3(6, 0, 0);
                t.direction = Vector3.one;
                t.returnDirection = true;
            });
            // Enabling turns the person at 3 to face the other at 6 (scale -1); disabling with
            // returnDirection set restores scale 1.
            turn.gameObject.SetActive(true);
            Assert.Equal(-1, person.transform.localScale.x);
            turn.gameObject.SetActive(false);
            Assert.Equal(1, person.transform.localScale.x);

            var body = Make("Body", typeof(MeshRenderer), typeof(SkeletonAnimation));
            // The clothes component dresses the body's skeleton from the saved index.
            Built<Season2Clothes>("Clothes", c => Set(c, "skeletonAnimation", body.GetComponent<SkeletonAnimation>()));
            EngineHost.Frame();
            var skin = body.GetComponent<SkeletonAnimation>();
            // The skin is BlueCloth, and the material override is entry 3 of the Season 2 dresser
            // data, matching the saved index.
            Assert.Equal(CharacterClothes.BlueCloth.ToString(), skin.Skeleton.Skin.Name);
            var dresser = Resources.Load<Season1.MiniGames.Dresser.Script.DresserContentData>("Dresser/S2DresserContentData");
            Assert.Same(dresser.materials[3], skin.CustomMaterialOverride[body.GetComponent<MeshRenderer>().sharedMaterial]);
        }

        [Fact]
        public void SoundsOfTheWorldMusicVoiceHintsByMissionAndMixerGroups()
        {
            var manager = Boot(() => World(new[] {0f}));
            // FindTorch is marked assigned after the level boots; the hint component still picks
            // its hint from that mission.
            Missions.s2Mission[(int) S2.FindTorch].infoForMission.missionAssigned = true;
            var music = Sound("music");
            var hint = Sound("hint");
            // This local variable holds the music component and hides the player field within this
            // test.
            var player = Built<PlayMusic>("Music", m =>
            {
                Set(m, "musicData", music);
                Set(m, "hasLoop", true);
            });
            Built<Season2CharacterBackSound>("Hints", h => Set(h, "backgroundSounds",
                new[] {new S2BackgroundSound {assignedS2Mission = S2.FindTorch, characterAudioAssets = hint}}));
            var source = Make<AudioSource>("Ambience");
            Built<InitMixer>("Mixer", m =>
            {
                Set(m, "audioSource", source);
                // The mixer component routes the ambience source to the Ambiance group.
                Set(m, "mixerGroup", MixerGroups.Ambiance);
            });
            EngineHost.Run(0.1f);
            var musicSource = Source(manager, "musicSource");
            Assert.Same(music.audioClip, musicSource.clip);
            Assert.True(musicSource.isPlaying);
            Assert.Same(hint.audioClip, Source(manager, "dialogSource").clip);
            Assert.Equal("Ambiance", source.outputAudioMixerGroup.name);
            // Disabling the music object stops the manager's music source.
            player.gameObject.SetActive(false);
            Assert.False(musicSource.isPlaying);
        }
    }
}
