using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Season2.MiniGames.ForgingDepot.Script;
using Season1.MiniGames.Bicycle.Script;
using Season1.MiniGames.BusInside.Script;
using Season1.MiniGames.Depot_HiddenObject.Script;
using Season1.MiniGames.Dodge.Script;
using Season1.MiniGames.Dresser.Script;
using Season1.MiniGames.Escape.Script;
using Season1.MiniGames.GameName.Script;
using Spine.Unity;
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
            var images = Enumerable.Range(0, 4).Select(i => Child<Image>(go, "Item" + i)).ToList();
            images.ForEach(image => image.enabled = false);
            Set(gm.inventory, "itemImages", images);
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

        protected static void Swipe(float fromY, float toY)
        {
            EngineHost.MousePosition = new Vector3(500f, fromY);
            EngineHost.SetMouseButton(0, true);
            EngineHost.Frame();
            EngineHost.MousePosition = new Vector3(500f, toY);
            EngineHost.SetMouseButton(0, false);
            EngineHost.Frame();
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
            Set(camera, "targetPosition", camera.transform); // from the mini-game menu it moves there first
            Set(camera, "nextTypeAfterMoving", CameraController.CameraType.StandAlone);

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

    public class Season2HiddenObjectTests : Season1GamesATest
    {
        [Fact]
        public void FoundItemsMarkTheirIconsAndTheLastOneWinsThroughTheSeason2LevelManager()
        {
            Persistent();
            Obj<Season2EventManager>();
            var items = Enumerable.Range(0, 2).Select(i =>
            {
                var item = Obj<Season2HiddenObjectItems>("Item" + i, typeof(Animator));
                item.transform.position = new Vector3(3f * i, 2f);
                item.itemIndex = i;
                return item;
            }).ToArray();
            var data = ScriptableObject.CreateInstance<HiddenObjectItemsData>();
            data.itemInfo = items.Select(item =>
            {
                var icon = Prefab<Season2HiddenObjectUiItems>("Icon" + item.itemIndex, typeof(Image));
                icon.itemIndex = item.itemIndex;
                Set(icon, "image", icon.GetComponent<Image>()).GetComponent<Image>().color = Color.black;
                return new ItemInfo {prefabs = icon.gameObject, index = item.itemIndex};
            }).ToArray();
            var sound = Obj<Season2HiddenObjectSoundHandler>("Sound", typeof(Animator));
            foreach (var field in new[] {"startAudioDatas", "itemBarAudioData", "lastAudioDatas"}) Set(sound, field, Sound());
            Set(sound, "searchAudioDatas", new[] {Sound(), Sound()});
            Set(sound, "itemBarAnimator", sound.GetComponent<Animator>());

            var handler = Obj<Season1.MiniGames.Depot_HiddenObject.Script.Season2HiddenObjectItemHandler>("Handler", typeof(Season2HiddenObjectParticle));
            Set(handler, "objectsForBaseGame", items);
            Set(handler, "uiPrefabs", new List<Season2HiddenObjectUiItems>());
            Set(handler, "content", Child<RectTransform>(handler.gameObject, "Content"));
            Set(handler, "hiddenObjectItemsData", data);
            Set(handler, "soundHandler", sound);
            Set(handler, "hintAudioData", Sound());
            var particle = handler.GetComponent<Season2HiddenObjectParticle>();
            particle.startBurstParticle = Child<ParticleSystem>(handler.gameObject, "Start");
            particle.movingParticle = Prefab<S2MovingParticle>("Moving");
            particle.movingParticle.targetBurstPrefab = Prefab<ParticleSystem>("TargetBurst");
            Set(particle, "starAudioData", Sound());

            var manager = Obj<S2HiddenObjectLevelManager>("LevelManager");
            Set(manager, "storySceneToLoad", new Season2SceneToLoad {currentScene = ScenesList.ForgingDepot, nextScene = ScenesList.Bridge, gameStatus = GameStatus.MiniGame, season = ZalvaFen.Scene.Season.Season2, s2MissionHasDone = Season2Missions.S2MissionName.FindBridgeItems});
            Set(manager, "miniGameSceneToLoad", new Season2SceneToLoad {nextScene = ScenesList.MiniGameMenu});
            Set(manager, "cameraStatus", new CameraStatus());
            Set(manager, "itemToTake", new[] {Season2Missions.NameItem.BridgeItem});
            Load();

            void Tap(Component item)
            {
                EngineHost.MousePosition = item.transform.position;
                item.gameObject.SendMessage("OnMouseDown");
            }

            Image Icon(int index) => ((List<Season2HiddenObjectUiItems>) Get(handler, "uiPrefabs")).Single(icon => icon.itemIndex == index).GetComponent<Image>();
            Tap(items[0]); // the item bar is not in yet
            EngineHost.Run(1f);
            Assert.True(items[0].gameObject.activeSelf);
            Tap(items[0]);
            EngineHost.Run(2f);
            Assert.False(items[0].gameObject.activeSelf);
            Assert.Equal(Color.white, Icon(0).color);
            Assert.Equal(Color.black, Icon(1).color);
            Tap(items[1]);
            Assert.Equal(GameStatus.WinPopup, Status);
            Assert.True(PlayerPrefsManager.GetMiniGameStatus(Season2Missions.S2MissionName.FindBridgeItems));
            GameManager.Instance.GoNextScene(); // the win popup's continue
            Assert.True(Resources.Load<Season2Missions>("Mission/S2MissionItems").s2Mission[(int) Season2Missions.S2MissionName.FindBridgeItems].infoForMission.missionIsDone);
            Assert.Contains((int) Season2Missions.NameItem.BridgeItem, GameManager.Instance.inventory.itemIndex);
            EngineHost.Run(3f);
            Assert.Equal("Bridge", ActiveScene);
        }
    }

    public class DodgeTests : Season1GamesATest
    {
        Transform character;
        HealthBar healthBar;
        Collider obstacle;

        DodgeLevelManager MakeDodge()
        {
            Persistent();
            Level(ScenesList.Dodge);
            var manager = Obj<DodgeLevelManager>("Dodge", typeof(TouchManager), typeof(CharacterDoge), typeof(DogeCharacterMove), typeof(NextSceneStatus));
            var go = manager.gameObject;
            character = Child<CharacterHit>(go, "Character").transform;
            var skeleton = Child<SkeletonAnimation>(character.gameObject, "Skeleton", typeof(MeshRenderer));
            var endZone = Child<Transform>(go, "EndZone");
            endZone.position = new Vector3(-10f, 0f);
            var touch = go.GetComponent<TouchManager>();
            touch.enabled = false;
            var doge = go.GetComponent<CharacterDoge>();
            touch.swipeUp.AddListener(doge.GoUp);
            touch.swipeDown.AddListener(doge.GoDown);
            Set(doge, "character", character);
            Set(doge, "points", Enumerable.Range(0, 3).Select(i => Child<Transform>(go, "Point" + i)).ToArray());
            for (var i = 0; i < 3; i++) ((Transform[]) Get(doge, "points"))[i].position = new Vector3(0f, 0f, i - 1f);
            Set(doge, "speed", 10f);
            Set(doge, "skeletonAnimation", skeleton);
            Set(doge, "birdSprite", Child<SpriteRenderer>(go, "Bird"));
            Set(go.GetComponent<DogeCharacterMove>(), "character", character);
            Set(manager, "storySceneToLoad", new SceneToLoad {currentScene = ScenesList.Dodge, nextScene = ScenesList.ComicSeason1, gameStatus = GameStatus.MiniGame, missionHasDone = Missions.MissionName.SaveBird});
            Set(manager, "endOfSeasonMission", Missions.MissionName.EndOfSeason1);
            Set(manager, "nameOfTutorial", new TutorialItems.CategoryData {index = 2});
            Set(manager, "character", character);
            Set(manager, "endZone", endZone);
            manager.nextSceneStatus = go.GetComponent<NextSceneStatus>();
            Set(manager.nextSceneStatus, "cameraStatus", new CameraStatus());
            Set(manager, "cameraStatus", new CameraStatus());
            Set(manager, "mists", new MeshRenderer[0]);

            Obj<HealthHandler>();
            healthBar = Obj<HealthBar>();
            healthBar.fullHeartsUi = Enumerable.Range(0, 3).Select(i => Child<UiHeart>(healthBar.gameObject, "Heart" + i, typeof(Animator))).ToArray();
            foreach (var heart in healthBar.fullHeartsUi) heart.animator = heart.GetComponent<Animator>();
            Set(healthBar, "characterAnimation", skeleton);
            Set(healthBar, "hitAudioData", new[] {Sound(), Sound(), Sound()});
            obstacle = Obj<Collider>("Obstacle");
            obstacle.tag = "Obstacles";
            return manager;
        }

        void Hit() => character.gameObject.SendMessage("OnTriggerEnter", obstacle);

        [Fact]
        public void AfterTheTutorialTheCharacterRunsSwipesChangeLaneHitsCostHeartsAndTheEndEndsTheSeason()
        {
            MakeDodge();
            var tutorial = Obj<ZalvaFen.Tutorials.DogeTutorial>("DogeTutorial");
            var canvas = Child<Canvas>(tutorial.gameObject).gameObject;
            Set(tutorial, "canvas", canvas);
            Load();
            EngineHost.Run(1f);
            Assert.Equal(0f, character.position.x); // waits for the tutorial
            tutorial.StartGame(); // the tutorial's start button
            Assert.False(canvas.activeSelf);
            EngineHost.Run(0.5f);
            Assert.True(character.position.x < 0f);

            Swipe(600f, 300f);
            EngineHost.Run(1f);
            Assert.Equal(1f, character.position.z, 1);
            Hit();
            Hit();
            Assert.True(healthBar.fullHeartsUi[1].animator.GetBool("Lost"));
            Assert.NotEqual(GameStatus.LoosPopup, Status);

            EngineHost.Run(5f);
            Assert.True(PlayerPrefsManager.GetEndOfSeasonOneNotification());
            Assert.True(PlayerPrefsManager.GetMiniGameStatus(Missions.MissionName.EndOfSeason1));
            Assert.True(Mission(Missions.MissionName.SaveBird).infoForMission.missionIsDone);
            EngineHost.Run(3f);
            Assert.Equal("ComicSeason1", ActiveScene);
        }

        [Fact]
        public void ASeenTutorialStartsTheRunAtOnceAndTheThirdHitLoses()
        {
            PlayerPrefsManager.SetTutorialDone(TutorialItems.Instance.items[2], true);
            MakeDodge();
            Load();
            EngineHost.Run(0.5f);
            Assert.True(character.position.x < 0f);
            Hit();
            Hit();
            Hit();
            var x = character.position.x;
            EngineHost.Run(1.5f);
            Assert.Equal(x, character.position.x);
            Assert.Equal("walk_enter_fall", ((SkeletonAnimation) Get(healthBar, "characterAnimation")).AnimationName);
            Assert.Equal(GameStatus.LoosPopup, Status);
        }
    }

    public class DresserTests : Season1GamesATest
    {
        [Fact]
        public void TheSavedOutfitLoadsPickingAGroupAndAColourChangesAndSavesItAndConfirmGoesOn()
        {
            PlayerPrefsManager.SetCloth((CharacterClothes) 1);
            PlayerPrefsManager.SetClothesMaterial(2);
            Persistent();
            var manager = Obj<DresserLevelManager>("Dresser");
            var skeleton = manager.skeletonAnimation = Child<SkeletonAnimation>(manager.gameObject, "Character");
            var groups = new DresserGroupButton[3];
            var contents = new DresserContent[3];
            for (var i = 0; i < 3; i++)
            {
                groups[i] = Child<DresserGroupButton>(manager.gameObject, "Group" + i);
                groups[i].lightObject = Child<Transform>(groups[i].gameObject, "Light").gameObject;
                Set(groups[i], "index", i);
                Set(groups[i], "skeletonAnimation", skeleton);
                Set(groups[i], "characterClothes", (CharacterClothes) i);
                Set(groups[i], "clothesAudioData", Sound());
                contents[i] = Child<DresserContent>(manager.gameObject, "Content" + i);
                var buttons = Enumerable.Range(0, 4).Select(j => Child<DresserSelectButton>(contents[i].gameObject, "Colour" + j)).ToArray();
                for (var j = 0; j < 4; j++)
                {
                    buttons[j].buttonIndex = j;
                    buttons[j].selectOn = Child<Transform>(buttons[j].gameObject, "Selected").gameObject;
                }

                Set(contents[i], "dresserSelectButtons", buttons);
                Set(contents[i], "skeletonAnimation", skeleton);
                Set(contents[i], "index", i);
                Set(contents[i], "clothesSelectAudioData", Sound());
            }

            Set(manager, "groupButton", groups);
            Set(manager, "dresserContents", contents.Select(c => c.gameObject).ToArray());
            Set(manager, "sceneToLoad", new SceneToLoad {currentScene = ScenesList.Dresser, nextScene = ScenesList.BusInside, gameStatus = GameStatus.MiniGame, missionHasDone = Missions.MissionName.ChangeClothes});
            Set(manager, "confirmButtonAudioData", Sound());
            Load();
            var data = Resources.Load<DresserContentData>("Dresser/DresserContentData");
            Assert.Equal(new[] {false, true, false}, contents.Select(c => c.gameObject.activeSelf));
            Assert.True(groups[1].lightObject.activeSelf);
            Assert.Equal(((CharacterClothes) 1).ToString(), skeleton.Skeleton.Skin.Name);
            Assert.Same(data.materials[2], skeleton.CustomMaterialOverride[data.currentMaterial]);

            groups[2].SelectItem(); // the group's button
            Assert.Equal(new[] {false, false, true}, contents.Select(c => c.gameObject.activeSelf));
            Assert.Equal(((CharacterClothes) 2).ToString(), skeleton.Skeleton.Skin.Name);
            Assert.Equal(2, (int) PlayerPrefsManager.GetClothes());
            var colour = ((DresserSelectButton[]) Get(contents[2], "dresserSelectButtons"))[3];
            contents[2].ChangeButtonIcon(colour); // the colour's button
            Assert.True(colour.selectOn.activeSelf);
            Assert.Same(data.materials[3], skeleton.CustomMaterialOverride[data.currentMaterial]);
            Assert.Equal(3, PlayerPrefsManager.GetClothesMaterial());
            EngineHost.Run(1.5f);
            Assert.Equal("idle", skeleton.AnimationName);

            manager.ConfirmClothes();
            manager.ConfirmClothes();
            EngineHost.Run(3f);
            Assert.True(Mission(Missions.MissionName.ChangeClothes).infoForMission.missionIsDone);
            Assert.Equal("BusInside", ActiveScene);
        }
    }

    public class EscapeTests : Season1GamesATest
    {
        [Fact]
        public void TapsPushAgainstTheWindFallingBehindFellsTheCharacterAndReachingTheBirdGoesOn()
        {
            Persistent();
            var manager = Obj<EscapeLevelManager>("Escape");
            Set(manager, "sceneToLoad", new SceneToLoad {currentScene = ScenesList.Escape, nextScene = ScenesList.Dodge, gameStatus = GameStatus.MiniGame});
            var move = Obj<EscapeMoveCharacter>("Wind");
            var character = Child<SkeletonAnimation>(move.gameObject, "Character");
            character.transform.position = new Vector3(1f, 0f);
            Set(move, "character", character.gameObject);
            Set(move, "characterAnimation", character);
            Set(move, "firstPos", Child<Transform>(move.gameObject, "First"));
            Set(move, "targetPos", Child<Transform>(move.gameObject, "Bird"));
            ((Transform) Get(move, "targetPos")).position = new Vector3(4f, 0f);
            Set(move, "speedDownCurve", new AnimationCurve(new Keyframe(0f, 1f), new Keyframe(1f, 0.5f)));
            Set(move, "firstPower", -1f);
            Set(move, "secondPower", -1.5f);
            Set(move, "maxTapPower", 0.5f);
            Set(move, "minTapPower", 0.3f);
            Load();
            EngineHost.Run(3f);
            Assert.Equal("walk_enter_fall", character.AnimationName); // the wind pushed it back

            move.MoveToward(); // a tap
            EngineHost.Frame();
            Assert.Equal("walk_exit_fall", character.AnimationName);
            EngineHost.Run(1f);
            Assert.Equal("walk_Wind", character.AnimationName);
            for (var i = 0; i < 40; i++)
            {
                move.MoveToward();
                EngineHost.Run(0.1f);
            }

            EngineHost.Run(2f);
            Assert.Equal("Dodge", ActiveScene);
            Assert.Equal("Dodge", ActiveScene);
        }
    }

    public class GameNameTests : Season1GamesATest
    {
        [Fact]
        public void RightWordsDraggedIntoTheirBoxesTurnGreenWrongOnesRedAndComeBackAndAllRightWordsWin()
        {
            UnityEngine.Random.InitState(5);
            Persistent();
            var level = Obj<GameNameLevel>("GameName");
            level.missionName = Missions.MissionName.PlayGameName;
            Set(level, "storySceneToLoad", new SceneToLoad {currentScene = ScenesList.GameName, nextScene = ScenesList.BusInside, gameStatus = GameStatus.NestedMiniGame, missionHasDone = Missions.MissionName.PlayGameName});
            Set(level, "miniGameSceneToLoad", new SceneToLoad {nextScene = ScenesList.MiniGameMenu});
            Set(level, "firstWord", Child<Text>(level.gameObject, "FirstLetter"));
            Set(level, "firstWordList", new[] {"B", "M", "S"});
            var word = Prefab<GameNameContent>("Word", typeof(RectTransform), typeof(Image), typeof(BoxCollider2D));
            word.rect = word.GetComponent<RectTransform>();
            word.myText = Child<Text>(word.gameObject);
            Set(word, "pickAudioData", Sound());
            Set(level, "wordBox", word.gameObject);
            Set(level, "contents", Child<RectTransform>(level.gameObject, "Contents"));
            var boxes = Enumerable.Range(0, 4).Select(i => Child<GameNameTargetBox>(level.gameObject, "Box" + i, typeof(BoxCollider2D))).ToArray();
            foreach (var box in boxes)
            {
                Set(box, "categoryTitle", Child<Text>(box.gameObject));
                Set(box, "targetPos", Child<Transform>(box.gameObject, "Target"));
                Set(box, "createAudioData", Sound());
            }

            Set(level, "targetBox", boxes);
            Load();
            EngineHost.Run(1.1f);
            Assert.True(Mission(Missions.MissionName.PlayGameName).infoForMission.missionAssigned);
            var words = (GameNameContent[]) Get(level, "characters");
            Assert.Equal(18, words.Length);
            Assert.Equal(new[] {"B", "M", "S"}[(int) Get(boxes[0], "firstWordIndex")], ((Text) Get(level, "firstWord")).text);

            GameNameContent Drop(GameNameContent dragged, GameNameTargetBox box)
            {
                dragged.Click();
                EngineHost.SetMouseButton(0, true);
                EngineHost.MousePosition = box.transform.position;
                EngineHost.Frame();
                dragged.UnClick();
                EngineHost.SetMouseButton(0, false);
                dragged.gameObject.SendMessage("OnTriggerStay2D", box.GetComponent<Collider2D>());
                return ((Transform) Get(box, "targetPos")).GetComponentsInChildren<GameNameContent>().Last();
            }

            bool Right(GameNameContent w, GameNameTargetBox box) => w.categoryIndex == (int) Get(box, "categoryIndex") && w.firstWordIndex == (int) Get(box, "firstWordIndex");
            var right = words.Select(w => (w, box: boxes.FirstOrDefault(b => Right(w, b)))).Where(p => p.box).ToList();
            var total = level.totalTrueWorld;
            Assert.Equal(right.Count, total);
            var wrong = words.First(w => !right.Any(p => p.w == w));
            var clone = Drop(wrong, boxes[0]);
            Assert.Equal(Color.red, clone.GetComponent<Image>().color);
            Assert.False(wrong.gameObject.activeSelf);
            Assert.Equal(total + 1, level.totalTrueWorld);
            clone.Click(); // taken back
            Assert.True(wrong.gameObject.activeSelf);
            Assert.False(clone.gameObject.activeSelf);
            Assert.Equal(total, level.totalTrueWorld);

            foreach (var (w, box) in right)
            {
                Assert.NotEqual(GameStatus.WinPopup, Status);
                Assert.NotEqual(Color.red, Drop(w, box).GetComponent<Image>().color);
            }

            Assert.Equal(GameStatus.WinPopup, Status);
            GameManager.Instance.GoNextScene(); // the win popup's continue
            Assert.True(Mission(Missions.MissionName.PlayGameName).infoForMission.missionIsDone);
            EngineHost.Run(3f);
            Assert.Equal("BusInside", ActiveScene);
        }
    }
}
