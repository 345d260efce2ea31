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
using ZalvaFen.Hud;
using ZalvaFen.Managers;
using ZalvaFen.MissionAndItems;
using ZalvaFen.Scene;
using ZalvaFen.Sound;
using S2 = ZalvaFen.MissionAndItems.Season2Missions.S2MissionName;

namespace Game.Tests
{
    /// <summary>Season 2 explorable levels: the player, action zones, doors, dialogs, camera, looks.</summary>
    public class WorldSeason2Tests : GameTest
    {
        protected Season2Player player;
        protected SkeletonAnimation skeleton;
        protected AudioSource steps;
        protected ParticleSystem dust;
        protected Season2CameraController camera;
        protected Season2LevelController level;

        /// <summary>The start's scene 0 (GameManager, HUD, tablet, bag, sound sources), then the level scene the builder makes.</summary>
        protected static GameManager Boot(System.Action level)
        {
            Example.SceneZero.Register();
            Example.SceneZero.Build();
            EngineHost.Frame();
            EngineHost.RegisterScene(ScenesList.StadiumSaloon.ToString(), level);
            SceneManager.LoadScene(ScenesList.StadiumSaloon.ToString());
            EngineHost.Frame();
            return GameManager.Instance;
        }

        /// <summary>A level: the player (input, movement, Spine animation, footsteps, dust on a grandchild, eyes),
        /// the camera following it inside the bounds -50..50, and the level controller with entry zones at the given x.</summary>
        protected void World(float[] entries, System.Action<Season2LevelController> levelFields = null)
        {
            var go = Make("Player", typeof(Season2Targeting));
            go.SetActive(false);
            player = go.AddComponent<Season2Player>();
            Set(player, "characterEyeController", Eyes(go, out _));
            skeleton = Make<SkeletonAnimation>("Skeleton");
            var animation = go.AddComponent<Season2CharacterAnimation>();
            Set(animation, "characterAnimation", skeleton);
            Set(animation, "animations", new Season2CharacterAnimation.S2MissionOnAnimation[0]);
            steps = go.AddComponent<AudioSource>();
            steps.loop = true;
            var sound = go.AddComponent<Season2CharacterSound>();
            Set(sound, "audioSource", steps);
            Set(sound, "audioDatas", new[] {Audio("walk"), Audio("run")});
            var holder = Make("Particles");
            holder.transform.SetParent(go.transform);
            var particle = Make("Dust", typeof(ParticleSystem), typeof(Season2CharacterParticle));
            particle.transform.SetParent(holder.transform);
            dust = particle.GetComponent<ParticleSystem>();
            particle.GetComponent<Season2CharacterParticle>().particle = dust;
            go.SetActive(true);

            camera = Built<Season2CameraController>("Main Camera", c =>
            {
                c.gameObject.tag = "MainCamera";
                c.gameObject.AddComponent<Camera>();
                var bound = Make<BoxCollider2D>("Bound");
                bound.size = new Vector2(100, 20);
                Set(c, "cameraBound", bound);
                c.followTarget = player.transform;
                Set(c, "background", new Transform[0]);
                Set(c, "middleGround", new Transform[0]);
                Set(c, "foreground", new Transform[0]);
            });
            if (EventSystem.current == null) Make<EventSystem>();
            var zones = entries.Select(x => Zone("Entry", x)).ToArray();
            level = Built<Season2LevelController>("Level", l =>
            {
                l.sceneLeftSide = -10;
                l.sceneRightSide = 10;
                Set(l, "characterSize", 1f);
                Set(l, "actionZone", zones);
                Set(l, "gameStatus", GameStatus.InGame);
                levelFields?.Invoke(l);
            });
        }

        /// <summary>An action zone at x with its load point, its clickable icon and its trigger (min 1, max 3).</summary>
        protected static Season2ActionManager Zone(string name, float x, System.Action<Season2ActionManager> fields = null,
            params System.Type[] actions)
        {
            return Built<Season2ActionManager>(name, zone =>
            {
                zone.transform.position = new Vector3(x, 0, 0);
                zone.loadPoint = Make("LoadPoint").transform;
                zone.loadPoint.position = new Vector3(x, 0, 0);
                zone.isLeftDirection = true;
                zone.typeOfAct = Season2ActionManager.ActType.NeedCharacter;
                zone.actionBox = Make(name + "Icon", typeof(BoxCollider2D), typeof(SpriteRenderer), typeof(Animator));
                zone.actionBox.transform.position = zone.transform.position;
                zone.selectedTarget = zone.actionBox.AddComponent<Season2SelectedTarget>();
                Set(zone.selectedTarget, "actionManager", zone);
                Set(zone.selectedTarget, "useAnimation", true);
                var trigger = zone.gameObject.AddComponent<Season2ActionTrigger>();
                trigger.actionPosition = zone.transform;
                trigger.positionToTalk = Make("TalkSpot").transform;
                trigger.positionToTalk.position = new Vector3(x + 2, 0, 0);
                trigger.minDistance = 1;
                trigger.maxDistance = 3;
                foreach (var action in actions) zone.gameObject.AddComponent(action);
                fields?.Invoke(zone);
            });
        }

        /// <summary>A person to talk to at x, with eyes.</summary>
        protected static Season2ContactPersonInteraction Person(float x)
        {
            var person = Make<Season2ContactPersonInteraction>("Person");
            person.transform.position = new Vector3(x, 0, 0);
            person.character = person.transform;
            person.characterEyeController = Eyes(person.gameObject, out _);
            return person;
        }

        protected static Season2CharacterEyeController Eyes(GameObject owner, out SkeletonAnimation head)
        {
            var eyes = Built<Season2CharacterEyeController>(owner.name + "Eyes", e =>
            {
                Set(e, "animated", e.gameObject.AddComponent<SkeletonAnimation>());
                e.boneName = "eye";
                Set(e, "eyeXPosition", 0.5f);
                Set(e, "eyeYPosition", 0.25f);
                e.eyePosition = e.transform;
            });
            head = (SkeletonAnimation) Get(eyes, "animated");
            return eyes;
        }

        /// <summary>A component whose serialized fields are set before its object wakes, as a loaded scene's are.</summary>
        protected static T Built<T>(string name, System.Action<T> fields) where T : Component
        {
            var go = new GameObject(name);
            go.SetActive(false);
            var component = go.AddComponent<T>();
            fields(component);
            go.SetActive(true);
            return component;
        }

        protected static AudioData Audio(string name)
        {
            var data = ScriptableObject.CreateInstance<AudioData>();
            data.name = name;
            data.audioClip = new AudioClip {name = name};
            return data;
        }

        protected static void Tap(float x)
        {
            EngineHost.MousePosition = new Vector3(x, 0, 0);
            EngineHost.SetMouseButton(0, true);
            EngineHost.Frame();
            EngineHost.SetMouseButton(0, false);
        }

        /// <summary>A tap on a zone's icon: the touch goes down on it and the engine sends OnMouseDown.</summary>
        protected static void TapIcon(Season2ActionManager zone)
        {
            EngineHost.MousePosition = zone.actionBox.transform.position;
            EngineHost.SetMouseButton(0, true);
            zone.actionBox.SendMessage("OnMouseDown");
            EngineHost.Frame();
            EngineHost.SetMouseButton(0, false);
        }

        protected static Season2Missions Missions => Resources.Load<Season2Missions>("Mission/S2MissionItems");
        protected static GameStatus Status => GameStatusData.Instance.StatusOfGame;

        [Fact]
        public void TapWalksThePlayerThereWithWalkAnimationStepsAndDustThenIdles()
        {
            World(new[] {1f});
            EngineHost.Frame();
            Assert.Equal(1, player.transform.position.x);
            Assert.Equal(1, player.transform.localScale.x);
            Assert.Equal("idle", skeleton.AnimationName);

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

            EngineHost.Run(3);
            Assert.Equal(5, player.transform.position.x);
            Assert.True(player.InIdle);
            Assert.Equal("idle", skeleton.AnimationName);
            Assert.False(dust.isPlaying);
            Assert.InRange(camera.transform.position.x, 0.5f, 5f);
        }

        [Fact]
        public void DoubleTapRunsHoldingDragsTheTargetUpToTheSceneSideAndACutSceneFreezesThePlayer()
        {
            World(new[] {0f});
            EngineHost.Frame();
            Tap(-3);
            Tap(-3);
            EngineHost.Run(0.2f);
            Assert.True(player.DoubleTouch);
            Assert.Equal("run", skeleton.AnimationName);
            Assert.Equal("run", steps.clip.name);
            Assert.Equal(3.5f, dust.emission.rateOverTime.constant);

            EngineHost.MousePosition = new Vector3(40, 0, 0);
            EngineHost.SetMouseButton(0, true);
            EngineHost.Run(0.2f);
            Assert.Equal(10, player.targeting.Target.x);
            EngineHost.SetMouseButton(0, false);

            GameStatusData.Instance.responseGameStatus(GameStatus.InCutScene, 0);
            EngineHost.Frame();
            var x = player.transform.position.x;
            EngineHost.Run(1);
            Assert.Equal(x, player.transform.position.x);
            Assert.True(player.InIdle);
        }

        [Fact]
        public void LevelStartPutsThePlayerAtTheSavedEntrySavesTheCheckpointPlaysTheDoorAndTellsAnalytics()
        {
            PlayerPrefsManager.SetCharacterPos(1);
            PlayerPrefsManager.SetNextSceneDoorSound(true);
            Missions.s2Mission[(int) S2.Recovery].infoForMission.missionIsDone = true;
            var door = Audio("door");
            GameAnalytics.Events.Clear();
            var manager = Boot(() => World(new[] {-4f, 6f}, l =>
            {
                Set(l, "saveThisLevelForCheckpoint", true);
                Set(l, "useAudioData", true);
                Set(l, "closedDoorAudioData", door);
                var checkpoint = l.gameObject.AddComponent<CheckPointHandler>();
                Set(checkpoint, "currentSceneToSave", ScenesList.StadiumClinic);
                Set(checkpoint, "s2LastMissionDoneToSave", S2.Recovery);
                Set(checkpoint, "s2MissionNames", new[] {S2.Recovery});
            }));
            EngineHost.Frame();

            Assert.Equal(6, player.transform.position.x);
            Assert.Equal(1, player.transform.localScale.x);
            Assert.True(PlayerPrefsManager.GetCheckpointStatus(ScenesList.StadiumClinic));
            Assert.Same(door.audioClip, ((AudioSource) Get(manager, "fxSource")).clip);
            Assert.Contains(GameAnalytics.Events, e => e.Args.Contains(SceneManager.GetActiveScene().name));
        }

        [Fact]
        public void TheCompanionWalksAfterThePlayerAndStopsNearIt()
        {
            World(new[] {0f});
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
            follower.OnAnimationChange += a => told = a;
            var body = (SkeletonAnimation) Get(follower, "characterSkeletonAnimation");

            Tap(4);
            EngineHost.Run(0.5f);
            Assert.Equal("walk", body.AnimationName);
            Assert.Equal("walk", told);
            Assert.True(follower.transform.position.x > -4);
            Assert.Equal(1, follower.transform.localScale.x);

            EngineHost.Run(6);
            Assert.Equal("idle", body.AnimationName);
            Assert.InRange(player.transform.position.x - follower.transform.position.x, 0.1f, 1.5f);
        }

        [Fact]
        public void NearAZoneTheIconWakesThePersonLooksAndATapRunsEveryActionOfTheZone()
        {
            var manager = Boot(() => World(new[] {10f}));
            var person = Person(-1);
            var acted = 0;
            var fx = Audio("knock");
            var zone = Zone("Zone", 0, z =>
            {
                z.typeOfZone = Season2ActionManager.ZoneType.DialogBox;
                z.contactPerson = person;
                z.ActionBoxIsEnabled = true;
                Set(z.GetComponent<Season2ActionFxHandler>(), "audioData", fx);
                Set(z.GetComponent<Season2ActionFxHandler>(), "isDoor", true);
                var events = new Season2EventZone {directEvent = new UnityEvent(), eventOnTime = new UnityEvent()};
                events.directEvent.AddListener(() => acted++);
                Set(z.GetComponent<Season2ZoneEventHandler>(), "eventZone", new[] {events});
            }, typeof(Season2ActionFxHandler), typeof(Season2ZoneEventHandler));
            EngineHost.Run(0.1f);
            Assert.False(zone.selectedTarget.CanAct);

            Tap(2.5f);
            EngineHost.Run(4);
            Assert.True(zone.selectedTarget.CanAct);
            Assert.True(zone.actionBox.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("interact"));
            Assert.True(person.HaveTalk);
            Assert.True(person.characterEyeController.HaveTalk);
            Assert.Same(player.CharacterEyeController.eyePosition, person.characterEyeController.target);

            TapIcon(zone);
            Assert.Equal(1, acted);
            Assert.Same(fx.audioClip, ((AudioSource) Get(manager, "fxSource")).clip);
            Assert.True(PlayerPrefsManager.GetNextSceneDoorSound());

            Tap(-9);
            EngineHost.Run(6);
            Assert.False(zone.selectedTarget.CanAct);
            Assert.False(person.characterEyeController.HaveTalk);
        }

        [Fact]
        public void TooCloseToTalkTheIconSendsThePlayerBackToTheTalkSpotAndTheZoneActsOnArrival()
        {
            World(new[] {0.5f});
            var acted = 0;
            var zone = Zone("Zone", 0, z =>
            {
                z.typeOfZone = Season2ActionManager.ZoneType.DialogBox;
                z.contactPerson = Person(-1);
                var events = new Season2EventZone {directEvent = new UnityEvent(), eventOnTime = new UnityEvent()};
                events.directEvent.AddListener(() => acted++);
                Set(z.GetComponent<Season2ZoneEventHandler>(), "eventZone", new[] {events});
            }, typeof(Season2ZoneEventHandler));
            EngineHost.Run(0.1f);
            Assert.True(zone.selectedTarget.NeedToChangePositionForAct);
            Assert.False(zone.selectedTarget.CanAct);

            TapIcon(zone);
            Assert.True(player.ChangePositionToAct);
            Assert.Equal(2, player.targeting.Target.x);
            Assert.Equal(0, acted);
            EngineHost.Run(3);
            Assert.Equal(2, player.transform.position.x);
            Assert.Equal(1, acted);
            Assert.False(player.ChangePositionToAct);
        }
    }
}
