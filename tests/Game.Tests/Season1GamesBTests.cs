using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Season1.MiniGames.Obnezo2Plumper.Scripts;
using UnityEngine;
using Xunit;
using ZalvaFen.GameCamera;
using ZalvaFen.Hud;
using ZalvaFen.Managers;
using ZalvaFen.MissionAndItems;
using ZalvaFen.Scene;

namespace Game.Tests
{
    /// <summary>Scene building of the Season 1 mini-games of issue 6: objects made inactive, their fields
    /// set as the scene sets them, then all activated at once as a scene load does.</summary>
    public abstract class Season1GamesBTest : GameTest
    {
        readonly List<GameObject> scene = new List<GameObject>();
        readonly List<string> errors = new List<string>();

        protected Season1GamesBTest()
        {
            EngineHost.Logged += OnLog;
        }

        void OnLog(string line)
        {
            if (line.StartsWith("Error")) errors.Add(line);
        }

        public override void Dispose()
        {
            EngineHost.Logged -= OnLog;
            base.Dispose();
            Assert.Empty(errors);
        }

        protected GameObject Obj(string name, params Type[] components)
        {
            var go = new GameObject(name);
            go.SetActive(false);
            foreach (var type in components) go.AddComponent(type);
            scene.Add(go);
            return go;
        }

        protected T Obj<T>(string name = null, params Type[] more) where T : Component
        {
            return Obj(name ?? typeof(T).Name, more.Prepend(typeof(T)).ToArray()).GetComponent<T>();
        }

        protected static GameObject Child(GameObject parent, string name, params Type[] components)
        {
            var go = new GameObject(name, components);
            go.transform.SetParent(parent.transform, false);
            return go;
        }

        /// <summary>The scene is loaded: every object made since the last load wakes up, then one frame runs the Starts.</summary>
        protected void Load()
        {
            foreach (var go in scene) go.SetActive(true);
            scene.Clear();
            EngineHost.Frame();
        }

        /// <summary>Scene 0's persistent objects that a mini-game reports to: the GameManager with its HUD,
        /// scene loader, mission events, tablet and sound sources, and the main camera.</summary>
        protected GameManager Persistent()
        {
            var go = Obj("GameManager", typeof(GameManager), typeof(GameHud), typeof(HudMenuStatus), typeof(FadeScreen), typeof(Animator),
                typeof(SceneController), typeof(AssetLoader), typeof(Loading), typeof(EventManager), typeof(MissionInformationOnTablet), typeof(Inventory));
            var gm = go.GetComponent<GameManager>();
            gm.gameHud = go.GetComponent<GameHud>();
            gm.gameHud.hudMenuStatus = go.GetComponent<HudMenuStatus>();
            gm.gameHud.fadeScreen = Set(go.GetComponent<FadeScreen>(), "fadeAnimator", go.GetComponent<Animator>());
            gm.sceneController = go.GetComponent<SceneController>();
            gm.sceneController.loadingPanelData = Resources.Load<LoadingPanelData>("HUD/LoadingPanelData");
            go.GetComponent<AssetLoader>().enabled = false; // no content download in these tests
            gm.eventManager = go.GetComponent<EventManager>();
            gm.missionInformationOnTablet = go.GetComponent<MissionInformationOnTablet>();
            gm.inventory = go.GetComponent<Inventory>();
            foreach (var source in new[] {"musicSource", "fxSource", "dialogSource"}) Set(gm, source, Child(go, source, typeof(AudioSource)).GetComponent<AudioSource>());
            Obj("Main Camera", typeof(Camera)).tag = "MainCamera";
            return gm;
        }

        protected static AudioData Sound()
        {
            var data = ScriptableObject.CreateInstance<AudioData>();
            data.audioClip = new AudioClip {length = 0.5f};
            return data;
        }

        protected static Missions.MyMissions Mission(Missions.MissionName name)
        {
            return Resources.Load<Missions>("Mission/MissionItems").mission[(int) name];
        }

        protected static GameStatus Status => GameStatusData.Instance.StatusOfGame;
    }

    public class PlumberTests : Season1GamesBTest
    {
        [Fact]
        public void SlidingThePipesIntoPlaceLetsTheWaterThroughEachLevelAndTheLastLevelWins()
        {
            Persistent();
            var prefabs = new MiniGamePlumberPipeScript[7];
            for (var type = 0; type < prefabs.Length; type++)
            {
                prefabs[type] = Obj<MiniGamePlumberPipeScript>("Pipe" + type, typeof(BoxCollider2D), typeof(AudioSource));
                prefabs[type].tileType = type;
            }

            var ground = Obj<MiniGamePlumberGroundScript>("Ground");
            var json = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", "Plumber", "PlumberLevels.json"));
            Set(ground, "plumberLevelsJsonText", new TextAsset(json));
            Set(ground, "prefabMiniGamePlumberPipeScripts", prefabs);
            foreach (var field in new[] {"shortWheatSpriteRenderer", "longWheatSpriteRenderer"}) Set(ground, field, Child(ground.gameObject, field, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>());
            foreach (var field in new[] {"borderGameObject", "leftInputLineGameObject", "topInputLineGameObject", "rightExportLineGameObject", "bottomExportLineGameObject"}) Set(ground, field, Child(ground.gameObject, field));
            Set(ground, "winAudioSource", Child(ground.gameObject, "win", typeof(AudioSource)).GetComponent<AudioSource>());
            var end = Child(ground.gameObject, "end", typeof(AudioSource)).GetComponent<AudioSource>();
            end.clip = new AudioClip {length = 1f};
            Set(ground, "endAudioSource", end);
            Set(ground, "maxLevelInStoryMode", 1);
            Set(ground, "missionName", Missions.MissionName.PlayPlumper);
            Set(ground, "storySceneToLoad", new SceneToLoad {gameStatus = GameStatus.NestedMiniGame, nextScene = ScenesList.SchoolIndoor, missionHasDone = Missions.MissionName.PlayPlumper});
            Set(ground, "miniGameSceneToLoad", new SceneToLoad {nextScene = ScenesList.MiniGameMenu});
            Load();
            Assert.True(Mission(Missions.MissionName.PlayPlumper).infoForMission.missionAssigned);

            MiniGamePlumberPipeScript[,] Grid() => (MiniGamePlumberPipeScript[,]) Get(ground, "miniGamePlumberPipeScripts");
            Assert.Equal(3, Grid().GetLength(0));
            Grid()[0, 1].gameObject.SendMessage("OnMouseDown"); // nothing free beside it: nothing moves
            Assert.Equal(0, Grid()[0, 1].tileType);
            Grid()[1, 1].gameObject.SendMessage("OnMouseDown"); // slides up into the free cell and closes the row
            Assert.Equal(5, Grid()[1, 1].tileType);
            Assert.True(Grid()[1, 0].hasOpenGateInLeft && Grid()[1, 0].hasOpenGateInRight);
            EngineHost.Run(4f);
            Assert.Equal(2, Grid().GetLength(0)); // the next level is loaded
            Assert.NotEqual(GameStatus.WinPopup, Status);

            Grid()[1, 1].gameObject.SendMessage("OnMouseDown"); // slides left under the inlet pipe
            EngineHost.Run(0.5f);
            Assert.NotEqual(GameStatus.WinPopup, Status); // the end sound plays first
            EngineHost.Run(1f);
            Assert.Equal(GameStatus.WinPopup, Status);

            GameManager.Instance.GoNextScene(); // the win popup's continue
            Assert.True(Mission(Missions.MissionName.PlayPlumper).infoForMission.missionIsDone);
            EngineHost.Run(3f);
            Assert.Equal("SchoolIndoor", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        }
    }
}
