/*
 * Plays the Stadium Saloon's push-table action end to end. Tapping the table walks the player to
 * it, and a second tap moves the player to the acting point and starts a cut scene. The cut
 * scene's steps then swap which characters are shown and hand control back. The level, player,
 * table, cut-scene helpers and camera are built by hand in the scene booted by Tablet, the
 * timeline being a bare PlayableAsset of 3 s. The test calls TableAnimation's and
 * CharacterOnCutScene's methods and toggles the CameraOffset object itself. Status tells in-game
 * from in-cut-scene, and the mission's tick shows that PushTable was done.
 */
using Assets.ZalvaFen.Character;
using Season2.StadiumSaloon.Script;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.Playables;
using Xunit;
using ZalvaFen.ActionZone;
using ZalvaFen.Character;
using ZalvaFen.GameCamera;
using ZalvaFen.Managers;
using ZalvaFen.Scene;
using static ZalvaFen.MissionAndItems.Season2Missions;

namespace Game.Tests
{
    public class Season2StadiumSaloonTests : Season2Test
    {
        /// <summary>
        /// A bare transform at (x, 0, 0), used as positions and facing points.
        /// </summary>
        static Transform At(float x)
        {
            var t = new GameObject("point").transform;
            t.position = new Vector3(x, 0, 0);
            return t;
        }

        /// <summary>
        /// The pointer is placed and the button held for one frame, then released. OnMouseDown goes
        /// to the target before that frame, so both the handler and the frame's input polling see
        /// the same tap.
        /// </summary>
        static void Tap(float x, Component target = null)
        {
            PointAt(new Vector3(x, 0, 0));
            EngineHost.SetMouseButton(0, true);
            target?.SendMessage("OnMouseDown");
            EngineHost.Frame();
            EngineHost.SetMouseButton(0, false);
        }

        [Fact]
        public void StadiumSaloon_ActingOnTheTableWalksThereThenTheCutScenePlaysAndSwapsTheCharacters()
        {
            var tick = Tablet(S2MissionName.PushTable, ScenesList.StadiumSaloon);
            Make<EventSystem>();
            var scene = new GameObject("level");
            // Built inactive so its fields are set before Awake and OnEnable run on
            // SetActive(true).
            scene.SetActive(false);
            var level = scene.AddComponent<Season2LevelController>();
            // Scene edges at -10 and 10; the table at 5 and the acting point at 4 lie inside them.
            level.sceneLeftSide = -10;
            level.sceneRightSide = 10;
            Set(level, "actionZone", new Season2ActionManager[0]);
            Set(level, "gameStatus", GameStatus.InGame);
            scene.SetActive(true);
            var player = Make("player", typeof(Season2Targeting), typeof(Season2Player)).GetComponent<Season2Player>();
            var table = Make("table", typeof(Season2SelectedTarget), typeof(Season2ActionManager), typeof(Season2ActionTrigger), typeof(PlayCutScene));
            table.transform.position = new Vector3(5, 0, 0);
            var act = table.GetComponent<Season2ActionManager>();
            act.selectedTarget = table.GetComponent<Season2SelectedTarget>();
            act.actionBox = new GameObject("box");
            act.typeOfAct = Season2ActionManager.ActType.NeedCharacter;
            act.typeOfZone = Season2ActionManager.ZoneType.OtherEvent;
            // This flag with PushTable is why the tablet's tick is on after the second tap.
            act.whenClickedCurrentMissionDone = true;
            act.s2MissionNameToDone = S2MissionName.PushTable;
            Set(act.selectedTarget, "actionManager", act);
            var trigger = table.GetComponent<Season2ActionTrigger>();
            trigger.actionPosition = table.transform;
            // Distances 0.5 and 3 are taken against the table's own transform.
            trigger.minDistance = .5f;
            trigger.maxDistance = 3;
            var cutScene = table.GetComponent<PlayCutScene>();
            var afterCutScene = 0;
            // Before acting, the player is moved to x = 4 and faces the point at x = 6; the test
            // sees x end at 4.
            Set(cutScene, "needChangePositionToAct", true);
            Set(cutScene, "correctPositionToAct", At(4));
            Set(cutScene, "directionToAct", At(6));
            Set(cutScene, "callAfterCutSceneDone", new UnityEvent());
            ((UnityEvent) Get(cutScene, "callAfterCutSceneDone")).AddListener(() => afterCutScene++);
            Set(cutScene, "animator", Make<Animator>());
            var director = table.GetComponent<PlayableDirector>();
            director.playableAsset = ScriptableObject.CreateInstance<PlayableAsset>();
            // 3 s is what the waits below cross: the cut scene has run 1 + 0.6 = 1.6 s before the
            // final 2.5 s wait, which takes it to 4.1 s.
            director.playableAsset.duration = 3;

            var moving = Make<TableAnimation>();
            // The table's parent is at x = 5 and there is one push position at x = 6;
            // SetCharactersParent puts the player under parent.
            moving.parent = At(5);
            moving.characterForPush = new[] { At(6) };
            moving.animator = Make<Animator>();
            moving.characterToDisable = new[] { new GameObject("before") };
            moving.characterToEnable = new[] { new GameObject("after") };
            moving.characterToEnable[0].SetActive(false);
            moving.characterBeforeTableMovement = new GameObject("pushing");
            moving.characterAfterTableMovement = new GameObject("pushed");
            moving.characterAfterTableMovement.SetActive(false);
            var show = Make<CharacterOnCutScene>();
            show.character = new GameObject("character");
            show.character.SetActive(false);
            show.fadeGameObject = new GameObject("fade");
            show.fading = Make<Animator>();
            // Both delays are 0.2 s, so they run out within the 0.6 s wait that checks their
            // effect.
            show.timeToEnableCharacter = show.timeToFade = .2f;
            var camera = Make<Camera>().gameObject.AddComponent<Season2CameraController>();
            var bound = Make<BoxCollider2D>();
            bound.size = new Vector2(40, 20);
            Set(camera, "cameraBound", bound);
            camera.followTarget = player.transform;
            var framing = new GameObject("framing");
            // Starts inactive. Turning it on applies Vector3.up as the camera offset, and turning
            // it off puts the offset back to zero.
            framing.SetActive(false);
            Set(framing.AddComponent<CameraOffset>(), "cameraController", camera);
            Set(framing.GetComponent<CameraOffset>(), "offsetOnEnable", Vector3.up);
            EngineHost.Frame();

            // The first tap walks the player to the table: 3 s later x is 5 and the director is
            // still paused.
            Tap(5, act.selectedTarget);
            EngineHost.Run(3);
            Assert.Equal(5f, player.transform.position.x, 2);
            Assert.Equal(PlayState.Paused, director.state);
            // The second tap, now near the table, moves the player to 4. It starts the cut scene
            // under status InCutScene with the animator in PullTable, hides the action box and
            // ticks the mission.
            Tap(5, act.selectedTarget);
            EngineHost.Run(1);
            Assert.Equal(4f, player.transform.position.x, 1);
            Assert.Equal(PlayState.Playing, director.state);
            Assert.Equal(GameStatus.InCutScene, Status);
            Assert.True(((Animator) Get(cutScene, "animator")).GetCurrentAnimatorStateInfo(0).IsName("PullTable"));
            Assert.False(act.actionBox.activeSelf);
            Assert.True(tick.activeSelf);

            // Parenting comes first so the player is under the table's parent before the
            // characters are moved and switched.
            moving.SetCharactersParent();
            Assert.Equal(moving.parent, player.transform.parent);
            moving.ChangeMohammadPosition();
            moving.SwitchCharacters();
            show.ShowCharacterInTime();
            framing.SetActive(true);
            Assert.Equal(Vector3.up, camera.offset);
            Assert.False(moving.animator.enabled);
            // 0.6 s covers the 0.2 s delays: the swapped character sets are shown, the cut-scene
            // character appears and the fade plays FadeOut.
            EngineHost.Run(.6f);
            Assert.True(moving.characterToEnable[0].activeSelf);
            Assert.False(moving.characterToDisable[0].activeSelf);
            Assert.True(moving.characterAfterTableMovement.activeSelf);
            Assert.False(moving.characterBeforeTableMovement.activeSelf);
            Assert.True(show.character.activeSelf);
            Assert.True(show.fading.GetCurrentAnimatorStateInfo(0).IsName("FadeOut"));
            framing.SetActive(false);
            Assert.Equal(Vector3.zero, camera.offset);
            Assert.Equal(0, afterCutScene);

            // Only once the 3 s timeline has ended does status return to InGame and the event fire
            // once.
            EngineHost.Run(2.5f);
            Assert.Equal(GameStatus.InGame, Status);
            Assert.Equal(1, afterCutScene);
        }
    }
}
