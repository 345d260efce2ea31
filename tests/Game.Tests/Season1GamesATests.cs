using System;
using System.Collections.Generic;
using System.Linq;
using Season1.MiniGames.Bicycle.Script;
using Season1.MiniGames.BusInside.Script;
using Season1.MiniGames.Depot_HiddenObject.Script;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using ZalvaFen.ActionZone;
using ZalvaFen.GameCamera;
using ZalvaFen.Hud;
using ZalvaFen.Managers;
using ZalvaFen.MissionAndItems;
using ZalvaFen.Scene;

namespace Game.Tests
{
    /// <summary>Scene building of the Season 1 mini-games of issue 5: objects made inactive, their fields set
    /// as the scene sets them, then all activated at once as a scene load does.</summary>
    public abstract class Season1GamesATest : GameTest
    {
        readonly List<GameObject> scene = new List<GameObject>();
        readonly List<string> errors = new List<string>();

        protected Season1GamesATest()
        {
            EventManager.ItemName.Clear();
            Season2EventManager.ItemName.Clear();
            EngineHost.Logged += OnLog;
        }

        void OnLog(string line)
        {
            if (line.StartsWith("Error")) errors.Add(line); System.Console.WriteLine("LOG " + line);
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

        /// <summary>A child made under its parent before its components, so they wake up with the parent.</summary>
        protected static T Child<T>(GameObject parent, string name = null, params Type[] more) where T : Component
        {
            var go = new GameObject(name ?? typeof(T).Name);
            go.transform.SetParent(parent.transform, false);
            foreach (var type in more.Prepend(typeof(T))) go.AddComponent(type);
            return go.GetComponent<T>();
        }

        GameObject prefabs;

        /// <summary>A prefab: kept under an inactive holder, so only its clones run.</summary>
        protected T Prefab<T>(string name = null, params Type[] more) where T : Component
        {
            if (!prefabs)
            {
                prefabs = new GameObject("Prefabs");
                prefabs.SetActive(false);
            }

            return Child<T>(prefabs, name, more);
        }

        /// <summary>The scene is loaded: every object made since the last load wakes up, then one frame runs the Starts.</summary>
        protected void Load()
        {
            foreach (var go in scene) go.SetActive(true);
            scene.Clear();
            EngineHost.Frame();
        }

        /// <summary>Scene 0's persistent objects that a mini-game reports to: the GameManager with its HUD,
        /// scene loader, mission events, bag and sound sources, and the main camera.</summary>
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
            go.GetComponent<AssetLoader>().enabled = false;
            gm.eventManager = go.GetComponent<EventManager>();
            gm.missionInformationOnTablet = go.GetComponent<MissionInformationOnTablet>();
            gm.inventory = go.GetComponent<Inventory>();
            foreach (var source in new[] {"musicSource", "fxSource", "dialogSource"}) Set(gm, source, Child<AudioSource>(go, source));
            Set(gm.inventory, "itemImages", Enumerable.Range(0, 4).Select(i => Child<Image>(go, "Item" + i)).ToList());
            gm.inventory.GetComponentsInChildren<Image>().ToList().ForEach(image => image.enabled = false);
            Obj("Main Camera", typeof(Camera)).tag = "MainCamera";
            return gm;
        }

        /// <summary>A scene's LevelController (the next-scene loads go through it) and its checkpoint.</summary>
        protected LevelController Level(ScenesList scene, Missions.MissionName lastMission = Missions.MissionName.None)
        {
            var level = Obj<LevelController>("Level", typeof(CheckPointStatus));
            Set(level, "actionZone", new ActionManager[0]);
            Set(level.GetComponent<CheckPointStatus>(), "currentSceneToSave", scene);
            Set(level.GetComponent<CheckPointStatus>(), "lastMissionDoneToSave", lastMission);
            return level;
        }

        protected static AudioData Sound(float length = 0.5f)
        {
            var data = ScriptableObject.CreateInstance<AudioData>();
            data.audioClip = new AudioClip {length = length};
            return data;
        }

        protected static Missions.MyMissions Mission(Missions.MissionName name)
        {
            return Resources.Load<Missions>("Mission/MissionItems").mission[(int) name];
        }

        protected static GameStatus Status => GameStatusData.Instance.StatusOfGame;
        protected static string ActiveScene => SceneManager.GetActiveScene().name;
    }

    public class BicycleTests : Season1GamesATest
    {
        readonly Transform endLine;
        readonly SpeedData speedData = ScriptableObject.CreateInstance<SpeedData>();

        public BicycleTests()
        {
            endLine = Obj<BicycleEndLine>("EndLine").transform;
            endLine.position = new Vector3(100f, 0f);
            speedData.minSpeed = new[] {1f, 2f, 3f};
            speedData.maxSpeed = new[] {4f, 5f, 6f};
            speedData.reduceSpeed = new[] {1f, 1.5f, 2f};
        }

        Racer MakeRacer(int index, int lane, float x, bool ai)
        {
            var racer = Obj<Racer>("Racer" + index, typeof(AiSpeedController), typeof(BicycleDoge), typeof(RacerAnimation), typeof(Animator), typeof(RacerSound), typeof(AudioSource));
            var go = racer.gameObject;
            go.tag = "Racer";
            go.transform.position = new Vector3(x, 3f - 2f * lane);
            Child<BoxCollider2D>(go, "Body");
            racer.racerIndex = index;
            Set(racer, "endLine", endLine);
            var emoji = Child<BicycleEmoji>(go, "Emoji");
            Set(emoji, "firstPos", Child<RectTransform>(go));
            var second = Child<RectTransform>(go);
            second.anchoredPosition = new Vector2(100f, 0f);
            Set(emoji, "secondPos", second);
            Set(racer, "emoji", emoji);
            Set(go.GetComponent<AiSpeedController>(), "speedData", speedData);
            Set(go.GetComponent<AiSpeedController>(), "character", go.transform);
            Set(go.GetComponent<BicycleDoge>(), "dodgeSpeed", 5f);
            Set(go.GetComponent<BicycleDoge>(), "lineIndex", lane);
            Set(go.GetComponent<RacerAnimation>(), "animator", go.GetComponent<Animator>());
            Set(go.GetComponent<RacerAnimation>(), "renderers", new Renderer[] {Child<SpriteRenderer>(go)});
            var sound = go.GetComponent<RacerSound>();
            Set(sound, "audioSource", go.GetComponent<AudioSource>());
            foreach (var clip in new[] {"waitClip", "riddingClip", "fastRiddingClip", "idleClip"}) Set(sound, clip, new AudioClip {name = clip});
            Set(sound, "particle", Child<ParticleSystem>(go));
            if (!ai) return racer;
            var reaction = go.AddComponent<AiTriggerReactionHandler>();
            foreach (var point in new[] {"topPoint", "frontPoint", "downPoint", "backPoint"}) Set(reaction, point, Child<BicycleLookAround>(go, point, typeof(BoxCollider2D)));
            return racer;
        }

        BicycleLevelManager MakeRace(params Racer[] racers)
        {
            var manager = Obj<BicycleLevelManager>("LevelManager");
            manager.lines = Enumerable.Range(0, 4).Select(i => Child<Transform>(manager.gameObject, "Line" + i)).ToArray();
            for (var i = 0; i < 4; i++) manager.lines[i].localPosition = new Vector3(0f, 3f - 2f * i);
            Set(manager, "racers", racers);
            var touch = racers[0].gameObject.AddComponent<TouchManager>();
            touch.enabled = false;
            touch.swipeUp.AddListener(racers[0].GetComponent<BicycleDoge>().GoUp);
            touch.swipeDown.AddListener(racers[0].GetComponent<BicycleDoge>().GoDown);
            Set(manager, "touchManager", touch);
            Set(manager, "countText", Child<Text>(manager.gameObject, "Count"));
            Set(manager, "nameOfTutorial", new TutorialItems.CategoryData {index = 1});
            Set(manager, "storySceneToLoad", new SceneToLoad {gameStatus = GameStatus.MiniGame, nextScene = ScenesList.ObnezoRoom, missionHasDone = Missions.MissionName.WinBicycleMatch});
            Set(Obj<BicycleEmojiController>(), "racers", racers);
            return manager;
        }

        static void Swipe(float fromY, float toY)
        {
            EngineHost.MousePosition = new Vector3(500f, fromY);
            EngineHost.SetMouseButton(0, true);
            EngineHost.Frame();
            EngineHost.MousePosition = new Vector3(500f, toY);
            EngineHost.SetMouseButton(0, false);
            EngineHost.Frame();
        }

        [Fact]
        public void AfterTheCountdownTheRacersRideChangeLanesAndThePlayerFirstOverTheLineWins()
        {
            PlayerPrefsManager.SetAge(13);
            PlayerPrefsManager.SetTutorialDone(TutorialItems.Instance.items[1], true);
            Persistent();
            var player = MakeRacer(0, 3, 0f, false);
            var ai = MakeRacer(1, 0, 2f, true);
            var manager = MakeRace(player, ai);
            Load();
            EngineHost.Frame();
            Assert.Equal("3", ((Text) Get(manager, "countText")).text);
            Assert.True(ai.GetComponent<RacerSound>().Wait);
            EngineHost.Run(2.5f);
            Assert.Equal(0f, player.transform.position.x);

            EngineHost.Run(1f);
            Assert.False(ai.GetComponent<RacerSound>().Wait);
            Assert.Equal(3f, ai.GetComponent<AiSpeedController>().MinSpeed); // Hard, from the age
            Assert.True(player.transform.position.x > 0f && ai.transform.position.x > 2f);
            Assert.Equal(new[] {0, 1}, new[] {ai.RankingIndex, player.RankingIndex});
            Assert.True(ai.transform.Find("Emoji").localPosition.x > 0f);

            Swipe(300f, 600f);
            Assert.Equal(2, player.GetComponent<BicycleDoge>().LineIndex);
            var front = ai.transform.Find("frontPoint").gameObject;
            front.SendMessage("OnTriggerEnter2D", player.transform.Find("Body").GetComponent<Collider2D>());
            EngineHost.Run(2f);
            Assert.Equal(1, ai.GetComponent<BicycleDoge>().LineIndex);
            Assert.Equal(1f, ai.transform.position.y, 1);
            Assert.Equal(-1f, player.transform.position.y, 1);

            endLine.gameObject.SendMessage("OnTriggerEnter2D", player.transform.Find("Body").GetComponent<Collider2D>());
            Assert.Equal(GameStatus.WinPopup, Status);
            Assert.True(PlayerPrefsManager.GetMiniGameStatus(Missions.MissionName.WinBicycleMatch));
            GameManager.Instance.GoNextScene(); // the win popup's continue
            Assert.True(Mission(Missions.MissionName.WinBicycleMatch).infoForMission.missionIsDone);
            EngineHost.Run(3f);
            Assert.Equal("ObnezoRoom", ActiveScene);
        }

        [Fact]
        public void TheTutorialStartsTheCountdownABoostEndsAndAnotherRacerFirstOverTheLineLoses()
        {
            Persistent();
            var player = MakeRacer(0, 3, 0f, false);
            var ai = MakeRacer(1, 1, 0f, true);
            MakeRace(player, ai);
            Mission(Missions.MissionName.GoToSchool).infoForMission.missionIsDone = true;
            var tutorial = Obj<ZalvaFen.Tutorials.Tutorial>("Tutorial", typeof(ZalvaFen.Tutorials.BicycleTutorial));
            Set(tutorial, "menu", Child<Transform>(tutorial.gameObject, "Menu"));
            Set(tutorial, "tutorialName", new TutorialItems.CategoryData {index = 1});
            Set(tutorial, "nextAction", true);
            tutorial.GetComponent<ZalvaFen.Tutorials.BicycleTutorial>().canvas = Child<Transform>(tutorial.gameObject, "Canvas").gameObject;
            Obj<ZalvaFen.Tutorials.TutorialManager>().tutorials = new[] {tutorial};
            var setTutorial = Obj<ZalvaFen.Tutorials.SetActiveTutorial>();
            Set(setTutorial, "missionName", Missions.MissionName.GoToSchool);
            Set(setTutorial, "nameOfTutorial", new TutorialItems.CategoryData {index = 1});
            Set(setTutorial, "delayTime", 2f);
            Load();
            EngineHost.Run(1f);
            Assert.Equal(0f, ai.transform.position.x); // the tutorial is not over yet
            EngineHost.Run(5f);
            Assert.True(PlayerPrefsManager.GetTutorialDone(TutorialItems.Instance.items[1]));
            Assert.True(ai.transform.position.x > 0f);

            var speed = ai.GetComponent<AiSpeedController>();
            var back = ai.transform.Find("backPoint").gameObject;
            var body = player.transform.Find("Body").GetComponent<Collider2D>();
            back.SendMessage("OnTriggerEnter2D", body); // a racer close behind: boost
            EngineHost.Run(2f);
            Assert.True(speed.IsBoostForward && speed.CurrentSpeed > 2.5f);
            back.SendMessage("OnTriggerExit2D", body);
            EngineHost.Run(16f);
            Assert.False(speed.IsBoostForward);
            Assert.Equal(2f, speed.CurrentSpeed, 1); // Normal (age 10) minimum

            endLine.gameObject.SendMessage("OnTriggerEnter2D", ai.transform.Find("Body").GetComponent<Collider2D>());
            endLine.gameObject.SendMessage("OnTriggerEnter2D", body);
            Assert.Equal(GameStatus.LoosPopup, Status);
            Assert.False(PlayerPrefsManager.GetMiniGameStatus(Missions.MissionName.WinBicycleMatch));
        }
    }

    public class BusInsideTests : Season1GamesATest
    {
        static readonly Missions.MissionName[] Games =
            {Missions.MissionName.PlayGameName, Missions.MissionName.PlaySamePic, Missions.MissionName.PlayRunner, Missions.MissionName.PlayPlumper};

        BusMiniGameController MakeBus()
        {
            var bus = Obj<BusMiniGameController>("Bus", typeof(Animator), typeof(NextSceneStatus));
            foreach (var button in new[] {"loadGameNamButton", "loadSamePicButton", "loadRunnerButton", "loadPlumperButton", "endGamesButton"}) Set(bus, button, Child<Button>(bus.gameObject, button));
            ((Button) Get(bus, "endGamesButton")).enabled = false;
            Set(bus, "endGameDeactivateImage", Child<Image>(bus.gameObject));
            Set(bus, "sceneToLoad", new SceneToLoad {currentScene = ScenesList.BusInside, nextScene = ScenesList.Stadium, gameStatus = GameStatus.MiniGame});
            bus.nextSceneStatus = bus.GetComponent<NextSceneStatus>();
            Set(bus.nextSceneStatus, "cameraStatus", new CameraStatus());
            foreach (var (field, mission) in new[] {"gameName", "samePic", "runner", "plumper"}.Zip(Games)) Set(bus, field, mission);
            Set(bus, "confirmButtonAudioData", Sound());
            Set(bus, "startGameAudioData", Sound());
            Set(bus, "buttonAnimator", bus.GetComponent<Animator>());
            Level(ScenesList.BusInside, Missions.MissionName.PlayGameName);
            return bus;
        }

        static Button Button(BusMiniGameController bus, string name) => (Button) Get(bus, name);

        [Fact]
        public void TheHubLoadsTheChosenGameAndItsExitOpensAfterTwoGamesAndLeavesForTheNextScene()
        {
            Persistent();
            Mission(Missions.MissionName.PlaySamePic).infoForMission.missionAssigned = true;
            var bus = MakeBus();
            Load();
            Assert.False(Button(bus, "endGamesButton").enabled); // one game entered so far
            EngineHost.Run(1f);
            Assert.True(bus.GetComponent<Animator>().GetBool("ShowButton"));
            PlayerPrefsManager.SetEnterFromMiniGameMenu(true);
            Button(bus, "loadGameNamButton").onClick.Invoke();
            Assert.False(PlayerPrefsManager.GetEnterFromMiniGameMenu());
            EngineHost.Run(3f);
            Assert.Equal("GameName", ActiveScene);

            Mission(Missions.MissionName.PlayGameName).infoForMission.missionAssigned = true; // as the game name game does
            Mission(Missions.MissionName.PlayGameName).infoForMission.missionIsDone = true;
            bus = MakeBus();
            Load();
            Assert.True(bus.GetComponent<Animator>().GetBool("ButtonOnTop"));
            Assert.True(Button(bus, "endGamesButton").enabled);
            Assert.False(((Image) Get(bus, "endGameDeactivateImage")).enabled);
            Button(bus, "endGamesButton").onClick.Invoke();
            EngineHost.Run(3f);
            Assert.Equal("Stadium", ActiveScene);
            Assert.True(PlayerPrefsManager.GetCheckpointStatus(ScenesList.BusInside));
            Assert.All(Games, game => Assert.True(PlayerPrefsManager.GetMiniGameStatus(game) && Mission(game).infoForMission.missionIsDone));
        }
    }

    public class HiddenObjectTests : Season1GamesATest
    {
        HiddenObjectItems[] items;
        HiddenObjectItemHandler handler;
        SwitchButton lightSwitch;

        HiddenObjectItems Item(int index)
        {
            var item = Obj<HiddenObjectItems>("Item" + index, typeof(Animator));
            item.transform.position = new Vector3(3f * index, 0f);
            item.itemIndex = index;
            return item;
        }

        void MakeDepot(int baseItems, int menuItems)
        {
            lightSwitch = Obj<SwitchButton>("Switch");
            Set(lightSwitch, "switchOn", true);
            foreach (var field in new[] {"darkBackGround", "lightBackGround"}) Set(lightSwitch, field, Child<Transform>(lightSwitch.gameObject, field).gameObject);
            Set(lightSwitch, "hintParticle", Child<ParticleSystem>(lightSwitch.gameObject));
            var camera = Obj<CameraController>("CameraController");
            camera.enabled = false;
            Set(camera, "cameraType", CameraController.CameraType.StandAlone);
            Set(camera, "cameraBound", Child<BoxCollider2D>(camera.gameObject));

            items = Enumerable.Range(0, Math.Max(baseItems, menuItems)).Select(Item).ToArray();
            var data = ScriptableObject.CreateInstance<HiddenObjectItemsData>();
            data.itemInfo = items.Select(item =>
            {
                var icon = Prefab<HiddenObjectUiItems>("Icon" + item.itemIndex, typeof(RectTransform), typeof(Image), typeof(Animator));
                icon.itemIndex = item.itemIndex;
                Set(icon, "image", icon.GetComponent<Image>()).GetComponent<Image>().color = Color.black;
                Set(icon, "animator", icon.GetComponent<Animator>());
                return new ItemInfo {prefabs = icon.gameObject, index = item.itemIndex};
            }).ToArray();

            var sound = Obj<HiddenObjectSoundHandler>("Sound", typeof(Animator));
            foreach (var field in new[] {"startAudioDatas", "itemBarAudioData", "lastAudioDatas"}) Set(sound, field, Sound());
            Set(sound, "searchAudioDatas", new[] {Sound(), Sound()});
            Set(sound, "switchButton", lightSwitch);
            Set(sound, "itemBarAnimator", sound.GetComponent<Animator>());

            handler = Obj<HiddenObjectItemHandler>("Handler", typeof(HiddenObjectParticle));
            Set(handler, "cameraController", camera);
            Set(handler, "objectsForBaseGame", items.Take(baseItems).ToArray());
            Set(handler, "objectsForMiniGame", items.Take(menuItems).ToArray());
            Set(handler, "uiPrefabs", new List<HiddenObjectUiItems>());
            Set(handler, "content", Child<RectTransform>(handler.gameObject, "Content"));
            Set(handler, "hiddenObjectItemsData", data);
            Set(handler, "soundHandler", sound);
            Set(handler, "hintAudioData", Sound());
            var particle = handler.GetComponent<HiddenObjectParticle>();
            particle.startBurstParticle = Child<ParticleSystem>(handler.gameObject, "Start");
            particle.movingParticle = Child<ParticleSystem>(handler.gameObject, "Moving");
            particle.targetBurstPrefab = Child<ParticleSystem>(handler.gameObject, "Target");
            Set(particle, "starAudioData", Sound());

            var manager = Obj<HiddenObjectLevelManager>("LevelManager");
            Set(manager, "storySceneToLoad", new SceneToLoad {currentScene = ScenesList.Depot, nextScene = ScenesList.ObnezoOutDoorHouse, gameStatus = GameStatus.MiniGame, missionHasDone = Missions.MissionName.GetDepotKey});
            Set(manager, "miniGameSceneToLoad", new SceneToLoad {nextScene = ScenesList.MiniGameMenu});
            Set(manager, "cameraStatus", new CameraStatus());
            Set(manager, "itemToTake", new[] {Missions.NameItem.DepotKey});
        }

        static void Tap(Component item)
        {
            EngineHost.MousePosition = item.transform.position;
            item.gameObject.SendMessage("OnMouseDown");
        }

        Image Icon(int index) => ((List<HiddenObjectUiItems>) Get(handler, "uiPrefabs")).Single(icon => icon.itemIndex == index).GetComponent<Image>();

        [Fact]
        public void TheLightStartsTheSearchFoundItemsMarkTheirIconsAHintShowsAndTheLastItemWinsTheKey()
        {
            Persistent();
            MakeDepot(3, 0);
            Load();
            Tap(items[0]); // dark: nothing to find yet
            Assert.True(items[0].gameObject.activeSelf);

            lightSwitch.SetActionBehaviour(null); // the light switch's action zone is tapped
            Assert.False(lightSwitch.gameObject.activeSelf);
            Assert.True(((CameraController) Get(handler, "cameraController")).enabled);
            Assert.Equal(3, ((List<HiddenObjectUiItems>) Get(handler, "uiPrefabs")).Count);
            EngineHost.Run(1f);
            Tap(items[0]);
            EngineHost.Run(2f);
            Assert.False(items[0].gameObject.activeSelf);
            Assert.Equal(Color.white, Icon(0).color);
            Assert.Equal(Color.black, Icon(1).color);

            EngineHost.Run(45f);
            Assert.Contains(items.Skip(1), item => item.GetComponent<Animator>().GetBool("Show"));
            Tap(items[1]);
            Tap(items[2]);
            Assert.Equal(GameStatus.WinPopup, Status);
            Assert.True(PlayerPrefsManager.GetMiniGameStatus(Missions.MissionName.GetDepotKey));
            GameManager.Instance.GoNextScene(); // the win popup's continue
            Assert.True(Mission(Missions.MissionName.GetDepotKey).infoForMission.missionIsDone);
            Assert.Contains((int) Missions.NameItem.DepotKey, GameManager.Instance.inventory.itemIndex);
            EngineHost.Run(3f);
            Assert.Equal("ObnezoOutDoorHouse", ActiveScene);
        }

        [Fact]
        public void FromTheMiniGameMenuFourRandomItemsArePlayableAtOnceAndTheWinLeadsBackToTheMenu()
        {
            PlayerPrefsManager.SetEnterFromMiniGameMenu(true);
            Persistent();
            MakeDepot(0, 6);
            Load();
            EngineHost.Frame();
            Assert.False(lightSwitch.gameObject.activeSelf);
            var icons = (List<HiddenObjectUiItems>) Get(handler, "uiPrefabs");
            Assert.Equal(4, icons.Count);
            foreach (var icon in icons) Tap(items[icon.itemIndex]);
            Assert.Equal(GameStatus.WinPopup, Status);
            Assert.False(PlayerPrefsManager.GetMiniGameStatus(Missions.MissionName.GetDepotKey));
            GameManager.Instance.GoNextScene();
            EngineHost.Run(3f);
            Assert.Equal("MiniGameMenu", ActiveScene);
        }
    }
}
