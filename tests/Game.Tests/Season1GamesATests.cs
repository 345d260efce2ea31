/*
 * Assembles the scenes of several Season 1 mini-games, plus the Season 2 forging depot and the
 * Bridge, in code, then checks them as a player would meet them. Each test names its scene objects
 * and sets their serialized fields by name through With and Set, activates them with Load, then
 * drives input and advances time with EngineHost. Input comes as Swipe, Tap, SendMessage or direct
 * calls. The asserts cover positions, animation names, game status, saved prefs and the active
 * scene. Persistent has to run before a scene's own objects are made, because objects made after
 * it belong to the mini-game's scene. Level and NextScene add the pieces that scene changes go
 * through.
 */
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
using Season2.MiniGames.Bridge.Script;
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
using ZalvaFen.Tutorials;
using static ZalvaFen.MissionAndItems.Missions;

namespace Game.Tests
{
    /// <summary>Scene building of the Season 1 mini-games of issue 5: objects made inactive, their fields set
    /// as the scene sets them, then all activated at once as a scene load does.</summary>
    public abstract class Season1GamesATest : GameTest
    {
        /// <summary>
        /// Holder for prefabs, created on the first Prefab call of a test and kept inactive; it
        /// stays null in tests that never make a prefab.
        /// </summary>
        GameObject prefabs;

        /// <summary>A child made under its parent before its components, so they wake up with the parent.</summary>
        protected static T Child<T>(Component parent, string name = null, params Type[] more) where T : Component
        {
            // With no name given, the object takes the component type's name, so Child<Text>(x)
            // makes an object called Text.
            var go = new GameObject(name ?? typeof(T).Name);
            // Passing false keeps the new object's local values, so it sits at its parent's origin
            // until a test moves it.
            go.transform.SetParent(parent.transform, false);
            // T is added first and the extra types follow in the order given.
            foreach (var type in more.Prepend(typeof(T))) go.AddComponent(type);
            // Returns the first T found on the new object.
            return go.GetComponent<T>();
        }

        /// <summary>
        /// A plain child object for fields that take a GameObject, such as canvases, lights and
        /// selection marks.
        /// </summary>
        protected static GameObject Child(Component parent, string name) => Child<Transform>(parent, name).gameObject;

        /// <summary>A prefab: kept under an inactive holder, so only its clones run.</summary>
        protected T Prefab<T>(string name = null, params Type[] more) where T : Component
        {
            // Unity's bool conversion is false for both a null and a destroyed object, so the
            // holder is made again in either case.
            if (!prefabs)
            {
                prefabs = new GameObject("Prefabs");
                // The holder is deactivated before any child is added, so no prefab component
                // wakes before the game clones it.
                prefabs.SetActive(false);
            }

            return Child<T>(prefabs.transform, name, more);
        }

        /// <summary>Sets serialized fields as the scene would: name, value, name, value...</summary>
        protected static T With<T>(T target, params object[] fields)
        {
            // Reads the array in name/value pairs. With(x, "a", 1, "b", 2) calls Set(x, "a", 1)
            // and then Set(x, "b", 2). An odd count throws IndexOutOfRangeException on the last
            // name, and a name that is not a string fails the cast.
            for (var i = 0; i < fields.Length; i += 2) Set(target, (string) fields[i], fields[i + 1]);
            // Returns the target, so With calls can nest inside the arguments of other With or Set
            // calls.
            return target;
        }

        /// <summary>The start's scene 0 (the GameManager with its HUD, bag and sound sources), then the mini-game's scene
        /// is loaded: its main camera and the objects made next are that scene's.</summary>
        protected void Persistent(ScenesList game)
        {
            PlayerPrefsManager.SetFirstInformationStatus(true); // a player who has been through the first intro
            Boot(null, game);
            // Camera.main finds a camera by the MainCamera tag, so the scene's scripts that use it
            // get this one.
            Obj<Camera>("Main Camera").tag = "MainCamera";
        }

        /// <summary>A scene's LevelController (the next-scene loads go through it) and its checkpoint.</summary>
        protected void Level(ScenesList scene, MissionName lastMission = MissionName.None)
        {
            // The LevelController gets an empty action-zone array. CheckPointStatus goes on the
            // same object as the LevelController.
            With(Obj<LevelController>("Level", typeof(CheckPointStatus)), "actionZone", new ActionManager[0]);
            // The Level object was just made, so FindLast returns its checkpoint, which records
            // this scene and the last mission done.
            With(FindLast<CheckPointStatus>(), "currentSceneToSave", scene, "lastMissionDoneToSave", lastMission);
        }

        /// <summary>
        /// Takes the last GameObject in the scene list; Last() throws InvalidOperationException if
        /// the list is empty.
        /// </summary>
        T FindLast<T>() where T : Component => scene.Last().GetComponent<T>();

        /// <summary>
        /// Adds a NextSceneStatus with a fresh CameraStatus to the given object and returns it, for
        /// a controller's nextSceneStatus field.
        /// </summary>
        protected static NextSceneStatus NextScene(Component on) => With(on.gameObject.AddComponent<NextSceneStatus>(), "cameraStatus", new CameraStatus());

        /// <summary>
        /// x stays at 500, so only the vertical move counts. toY above fromY is an upward swipe: in
        /// BicycleTests, Swipe(300, 600) moves the player from lane 3 to lane 2.
        /// </summary>
        protected static void Swipe(float fromY, float toY)
        {
            EngineHost.MousePosition = new Vector3(500f, fromY);
            EngineHost.SetMouseButton(0, true);
            // Press and release fall in separate frames, so the touch handler sees the down
            // position and then the up position.
            EngineHost.Frame();
            EngineHost.MousePosition = new Vector3(500f, toY);
            EngineHost.SetMouseButton(0, false);
            // The release frame at toY ends the swipe.
            EngineHost.Frame();
        }

        protected static void Tap(Component item)
        {
            // The pointer is moved onto the item first, so any code reading the mouse position
            // sees the item.
            PointAt(item.transform.position);
            // Sends OnMouseDown straight to the item, so its handler runs at once without a
            // raycast.
            item.gameObject.SendMessage("OnMouseDown");
        }

        /// <summary>
        /// The tests use index 1 for the bicycle tutorial and index 2 for the dodge tutorial,
        /// matching the CategoryData indexes set in those scenes.
        /// </summary>
        protected static TutorialItems.MyItem Tutorial(int index) => TutorialItems.Instance.items[index];
        /// <summary>
        /// Compared with a ScenesList name to check where a next-scene load ended.
        /// </summary>
        protected static string ActiveScene => SceneManager.GetActiveScene().name;
    }

    /// <summary>
    /// A two-racer bicycle race with one player and one AI racer, whose lanes, sensors, sounds and
    /// emoji are wired to the level manager.
    /// </summary>
    public class BicycleTests : Season1GamesATest
    {
        /// <summary>
        /// Placed at x 100. The tests end a race by sending OnTriggerEnter2D to it by hand with a
        /// racer's body.
        /// </summary>
        readonly Transform endLine;
        /// <summary>
        /// Three entries in each array, one per difficulty. At age 13 the AI's minimum speed is 3,
        /// the last entry; the second test, with no age set, ends at a minimum of 2.
        /// </summary>
        readonly SpeedData speedData = ScriptableObject.CreateInstance<SpeedData>();

        public BicycleTests()
        {
            Persistent(ScenesList.BicycleMatch);
            endLine = Obj<BicycleEndLine>("EndLine").transform;
            endLine.position = new Vector3(100f, 0f);
            speedData.minSpeed = new[] {1f, 2f, 3f};
            speedData.maxSpeed = new[] {4f, 5f, 6f};
            speedData.reduceSpeed = new[] {1f, 1.5f, 2f};
        }

        /// <summary>
        /// Lane l sits at y = 3 - 2l: lane 0 is at y 3 and lane 3 at y -3.
        /// </summary>
        Racer MakeRacer(int index, int lane, float x, bool ai)
        {
            // Every racer carries the speed, dodge, animation and sound components, whether it is
            // the player or the AI.
            var racer = Obj<Racer>("Racer" + index, typeof(AiSpeedController), typeof(BicycleDoge), typeof(RacerAnimation), typeof(Animator), typeof(RacerSound), typeof(AudioSource));
            racer.tag = "Racer";
            racer.transform.position = new Vector3(x, 3f - 2f * lane);
            Child<BoxCollider2D>(racer, "Body");
            racer.racerIndex = index;
            // The emoji moves between firstPos, at the racer's origin, and secondPos, 100 units to
            // the right.
            var second = Child<RectTransform>(racer);
            second.anchoredPosition = new Vector2(100f, 0f);
            With(racer, "endLine", endLine, "emoji", With(Child<BicycleEmoji>(racer, "Emoji"), "firstPos", Child<RectTransform>(racer), "secondPos", second));
            With(racer.GetComponent<AiSpeedController>(), "speedData", speedData, "character", racer.transform);
            With(racer.GetComponent<BicycleDoge>(), "dodgeSpeed", 5f, "lineIndex", lane);
            With(racer.GetComponent<RacerAnimation>(), "animator", racer.GetComponent<Animator>(), "renderers", new Renderer[] {Child<SpriteRenderer>(racer)});
            With(racer.GetComponent<RacerSound>(), "audioSource", racer.GetComponent<AudioSource>(), "particle", Child<ParticleSystem>(racer), "idleClip", new AudioClip(),
                "waitClip", new AudioClip(), "riddingClip", new AudioClip(), "fastRiddingClip", new AudioClip());
            // The player ends here, with no sensors; it changes lane only through swipes.
            if (!ai) return racer;
            var reaction = racer.gameObject.AddComponent<AiTriggerReactionHandler>();
            // Each sensor child is named after its field, so tests can Find it by that name and
            // send it trigger messages.
            foreach (var point in new[] {"topPoint", "frontPoint", "downPoint", "backPoint"}) Set(reaction, point, Child<BicycleLookAround>(racer, point, typeof(BoxCollider2D)));
            return racer;
        }

        BicycleLevelManager MakeRace(params Racer[] racers)
        {
            var manager = Obj<BicycleLevelManager>();
            // Four lines at y 3, 1, -1 and -3, the same formula as the racers' lanes, so a lane
            // index maps onto a line's y.
            manager.lines = Enumerable.Range(0, 4).Select(i => Child<Transform>(manager, "Line" + i)).ToArray();
            for (var i = 0; i < 4; i++) manager.lines[i].localPosition = new Vector3(0f, 3f - 2f * i);
            // The touch manager goes on the first racer, which acts as the player; its swipe up
            // and swipe down call that racer's dodge moves.
            var touch = racers[0].gameObject.AddComponent<TouchManager>();
            // It starts disabled, yet the first test's swipe after the countdown changes lane, so
            // it is on by the time racing begins.
            touch.enabled = false;
            touch.swipeUp.AddListener(racers[0].GetComponent<BicycleDoge>().GoUp);
            touch.swipeDown.AddListener(racers[0].GetComponent<BicycleDoge>().GoDown);
            // Tutorial index 1 ties the race to Tutorial(1). A win leads to ObnezoRoom with
            // WinBicycleMatch done.
            With(manager, "racers", racers, "touchManager", touch, "countText", Child<Text>(manager), "nameOfTutorial", new TutorialItems.CategoryData {index = 1},
                "storySceneToLoad", new SceneToLoad {gameStatus = GameStatus.MiniGame, nextScene = ScenesList.ObnezoRoom, missionHasDone = MissionName.WinBicycleMatch});
            // The emoji controller gets the same racers array as the level manager.
            Set(Obj<BicycleEmojiController>(), "racers", racers);
            return manager;
        }

        /// <summary>
        /// The Body child is the collider that the AI sensors and the end line receive as the other
        /// collider.
        /// </summary>
        static Collider2D Body(Component racer) => racer.transform.Find("Body").GetComponent<Collider2D>();

        [Fact]
        public void AfterTheCountdownTheRacersRideChangeLanesAndThePlayerFirstOverTheLineWins()
        {
            // Age 13 selects the hardest speed entry. Marking tutorial 1 done lets the countdown
            // start at load.
            PlayerPrefsManager.SetAge(13);
            PlayerPrefsManager.SetTutorialDone(Tutorial(1), true);
            var player = MakeRacer(0, 3, 0f, false);
            var ai = MakeRacer(1, 0, 2f, true);
            var manager = MakeRace(player, ai);
            Load();
            // One frame after load the countdown shows 3, and the AI's sound is in its waiting
            // state.
            EngineHost.Frame();
            Assert.Equal("3", ((Text) Get(manager, "countText")).text);
            Assert.True(ai.GetComponent<RacerSound>().Wait);
            // After 2.5 s the countdown is still running and the player has not moved.
            EngineHost.Run(2.5f);
            Assert.Equal(0f, player.transform.position.x);

            // One more second ends the countdown: the racers move, and the AI, which started 2
            // units ahead, ranks first.
            EngineHost.Run(1f);
            Assert.False(ai.GetComponent<RacerSound>().Wait);
            Assert.Equal(3f, ai.GetComponent<AiSpeedController>().MinSpeed); // Hard, from the age
            Assert.True(player.transform.position.x > 0f && ai.transform.position.x > 2f);
            Assert.Equal(new[] {0, 1}, new[] {ai.RankingIndex, player.RankingIndex});
            Assert.True(ai.transform.Find("Emoji").localPosition.x > 0f);

            // An upward swipe moves the player from lane 3 (y -3) to lane 2 (y -1).
            Swipe(300f, 600f);
            Assert.Equal(2, player.GetComponent<BicycleDoge>().LineIndex);
            // The player's body entering the AI's front sensor sends the AI off its lane, from
            // lane 0 to lane 1 over the next two seconds.
            ai.transform.Find("frontPoint").SendMessage("OnTriggerEnter2D", Body(player));
            EngineHost.Run(2f);
            Assert.Equal(1, ai.GetComponent<BicycleDoge>().LineIndex);
            // Lane 1 sits at y 1 and lane 2 at y -1, checked to one decimal place.
            Assert.Equal(1f, ai.transform.position.y, 1);
            Assert.Equal(-1f, player.transform.position.y, 1);

            // The player crosses first, so the win popup opens and WinBicycleMatch is saved before
            // Continue.
            endLine.SendMessage("OnTriggerEnter2D", Body(player));
            Assert.Equal(GameStatus.WinPopup, Status);
            Assert.True(PlayerPrefsManager.GetMiniGameStatus(MissionName.WinBicycleMatch));
            // Continue marks the mission done, and three seconds later ObnezoRoom is the active
            // scene.
            Continue();
            Assert.True(Mission(MissionName.WinBicycleMatch).infoForMission.missionIsDone);
            EngineHost.Run(3f);
            Assert.Equal("ObnezoRoom", ActiveScene);
        }

        [Fact]
        public void TheTutorialStartsTheCountdownABoostEndsAndAnotherRacerFirstOverTheLineLoses()
        {
            // Both racers start at x 0, the AI on lane 1.
            var player = MakeRacer(0, 3, 0f, false);
            var ai = MakeRacer(1, 1, 0f, true);
            MakeRace(player, ai);
            // GoToSchool is the mission SetActiveTutorial waits on before it shows the tutorial
            // after its 2 s delay.
            Mission(MissionName.GoToSchool).infoForMission.missionIsDone = true;
            var tutorial = Obj<ZalvaFen.Tutorials.Tutorial>("Tutorial", typeof(BicycleTutorial));
            // The tutorial shares index 1 with the race, so finishing it marks Tutorial(1) done.
            With(tutorial, "menu", Child<Transform>(tutorial), "tutorialName", new TutorialItems.CategoryData {index = 1}, "nextAction", true);
            tutorial.GetComponent<BicycleTutorial>().canvas = Child(tutorial, "Canvas");
            Obj<TutorialManager>().tutorials = new[] {tutorial};
            With(Obj<SetActiveTutorial>(), "missionName", MissionName.GoToSchool, "nameOfTutorial", new TutorialItems.CategoryData {index = 1}, "delayTime", 2f);
            Load();
            EngineHost.Run(1f);
            Assert.Equal(0f, ai.transform.position.x); // the tutorial is not over yet
            // By six seconds the tutorial has finished, marked itself done, and the race has
            // begun.
            EngineHost.Run(5f);
            Assert.True(PlayerPrefsManager.GetTutorialDone(Tutorial(1)));
            Assert.True(ai.transform.position.x > 0f);

            var speed = ai.GetComponent<AiSpeedController>();
            var around = new[] {"frontPoint", "topPoint", "downPoint"}.Select(ai.transform.Find).ToArray();
            Array.ForEach(around, point => point.SendMessage("OnTriggerEnter2D", Body(player))); // boxed in past the two-second slowdown
            // 2.5 s boxed in on three sides.
            EngineHost.Run(2.5f);
            Array.ForEach(around, point => point.SendMessage("OnTriggerExit2D", Body(player)));
            var back = ai.transform.Find("backPoint");
            back.SendMessage("OnTriggerEnter2D", Body(player)); // a racer close behind: boost
            EngineHost.Run(2f);
            // A CurrentSpeed above 2.5 shows the boost has lifted the AI above its normal minimum
            // of 2.
            Assert.True(speed.IsBoostForward && speed.CurrentSpeed > 2.5f);
            back.SendMessage("OnTriggerExit2D", Body(player));
            // Six seconds after the racer behind has gone, the boost is over.
            EngineHost.Run(6f);
            Assert.False(speed.IsBoostForward);
            Array.ForEach(around, point => point.SendMessage("OnTriggerEnter2D", Body(player))); // boxed in again: slows down again
            EngineHost.Run(1f);
            Assert.True(speed.CurrentSpeed < 3f);
            Array.ForEach(around, point => point.SendMessage("OnTriggerExit2D", Body(player)));
            EngineHost.Run(10f);
            Assert.False(speed.IsBoostForward);
            Assert.Equal(2f, speed.CurrentSpeed, 1); // Normal (age 10) minimum

            // The AI crosses first, so the player's later crossing brings the lose popup and the
            // win is not saved.
            endLine.SendMessage("OnTriggerEnter2D", Body(ai));
            endLine.SendMessage("OnTriggerEnter2D", Body(player));
            Assert.Equal(GameStatus.LoosPopup, Status);
            Assert.False(PlayerPrefsManager.GetMiniGameStatus(MissionName.WinBicycleMatch));
        }
    }

    /// <summary>
    /// The bus hub that loads four nested games and opens its exit once enough of them are played.
    /// </summary>
    public class BusInsideTests : Season1GamesATest
    {
        /// <summary>
        /// The four games in button order; Buttons[i] loads Games[i].
        /// </summary>
        static readonly MissionName[] Games = {MissionName.PlayGameName, MissionName.PlaySamePic, MissionName.PlayRunner, MissionName.PlayPlumper};
        /// <summary>
        /// The exit button comes last, after the four game buttons.
        /// </summary>
        static readonly string[] Buttons = {"loadGameNamButton", "loadSamePicButton", "loadRunnerButton", "loadPlumperButton", "endGamesButton"};

        BusMiniGameController MakeBus()
        {
            var bus = Obj<BusMiniGameController>("Bus", typeof(Animator));
            foreach (var button in Buttons) Set(bus, button, Child<Button>(bus, button));
            // The exit starts disabled, and the controller enables it once two games count as
            // entered.
            Button(bus, "endGamesButton").enabled = false;
            bus.nextSceneStatus = NextScene(bus);
            With(bus, "gameName", Games[0], "samePic", Games[1], "runner", Games[2], "plumper", Games[3], "endGameDeactivateImage", Child<Image>(bus),
                "sceneToLoad", new SceneToLoad {currentScene = ScenesList.BusInside, nextScene = ScenesList.Stadium, gameStatus = GameStatus.MiniGame},
                "confirmButtonAudioData", Sound(), "startGameAudioData", Sound(), "buttonAnimator", bus.GetComponent<Animator>());
            // The checkpoint records BusInside with PlayGameName as the last mission done.
            Level(ScenesList.BusInside, MissionName.PlayGameName);
            return bus;
        }

        /// <summary>
        /// Reads a button field back by name through Get.
        /// </summary>
        static Button Button(BusMiniGameController bus, string name) => (Button) Get(bus, name);

        [Fact]
        public void TheHubLoadsTheChosenGameAndItsExitOpensAfterTwoGamesAndLeavesForTheNextScene()
        {
            Persistent(ScenesList.BusInside);
            // With PlaySamePic assigned, one game counts as entered.
            Mission(MissionName.PlaySamePic).infoForMission.missionAssigned = true;
            var bus = MakeBus();
            Load();
            Assert.False(Button(bus, "endGamesButton").enabled); // one game entered so far
            EngineHost.Run(1f);
            // After a second, the animator's ShowButton flag is on.
            Assert.True(bus.GetComponent<Animator>().GetBool("ShowButton"));
            // Loading a game from the hub clears the enter-from-menu flag.
            PlayerPrefsManager.SetEnterFromMiniGameMenu(true);
            Button(bus, "loadGameNamButton").onClick.Invoke();
            Assert.False(PlayerPrefsManager.GetEnterFromMiniGameMenu());
            EngineHost.Run(3f);
            Assert.Equal("GameName", ActiveScene);

            Mission(MissionName.PlayGameName).infoForMission.missionAssigned = true; // as the game name game does
            Mission(MissionName.PlayGameName).infoForMission.missionIsDone = true;
            // A second bus is built and loaded as a new BusInside scene. With two games assigned
            // and PlayGameName done, the exit opens.
            bus = MakeBus();
            Load();
            // The button sits on top, the exit is enabled, and its deactivated overlay image is
            // hidden.
            Assert.True(bus.GetComponent<Animator>().GetBool("ButtonOnTop"));
            Assert.True(Button(bus, "endGamesButton").enabled);
            Assert.False(((Image) Get(bus, "endGameDeactivateImage")).enabled);
            // Leaving saves the BusInside checkpoint and marks all four games played and done, not
            // only the two entered.
            Button(bus, "endGamesButton").onClick.Invoke();
            EngineHost.Run(3f);
            Assert.Equal("Stadium", ActiveScene);
            Assert.True(PlayerPrefsManager.GetCheckpointStatus(ScenesList.BusInside));
            Assert.All(Games, game => Assert.True(PlayerPrefsManager.GetMiniGameStatus(game) && Mission(game).infoForMission.missionIsDone));
        }
    }

    /// <summary>
    /// Hidden-object scenes: the Season 1 depot in story and menu form, and the Season 2 forging
    /// depot leading to the Bridge.
    /// </summary>
    public class HiddenObjectTests : Season1GamesATest
    {
        /// <summary>The hidden items, their item data with one icon prefab each, and the sound handler's clips.</summary>
        T[] Items<T>(int count, HiddenObjectItemsData data, Component sound, Action<T, int> index, Action<GameObject, int> icon) where T : Component
        {
            // Items sit three units apart along x, each with an Animator that holds the hint's
            // Show flag.
            var items = Enumerable.Range(0, count).Select(i => Obj<T>("Item" + i, typeof(Animator))).ToArray();
            data.itemInfo = new ItemInfo[count];
            for (var i = 0; i < count; i++)
            {
                items[i].transform.position = new Vector3(3f * i, 0f);
                index(items[i], i);
                // Each icon is a black Image prefab; finding an item turns its icon white.
                var image = Prefab<Image>("Icon" + i);
                image.color = Color.black;
                icon(image.gameObject, i);
                // ItemInfo i ties icon prefab i to item i.
                data.itemInfo[i] = new ItemInfo {index = i, prefabs = image.gameObject};
            }

            // The sound handler gets two search clips and one clip for each other cue, and its
            // item-bar animator goes on the handler's own object.
            With(sound, "startAudioDatas", Sound(), "itemBarAudioData", Sound(), "lastAudioDatas", Sound(), "searchAudioDatas", new[] {Sound(), Sound()},
                "itemBarAnimator", sound.gameObject.AddComponent<Animator>());
            return items;
        }

        HiddenObjectItems[] items;
        HiddenObjectItemHandler handler;
        SwitchButton lightSwitch;

        /// <summary>
        /// baseItems and menuItems set how many of the same items the story game and the menu game
        /// use. Items are made for the larger of the two.
        /// </summary>
        void MakeDepot(int baseItems, int menuItems)
        {
            lightSwitch = Obj<SwitchButton>();
            // The switch starts on, with dark and light backgrounds as children.
            With(lightSwitch, "switchOn", true, "darkBackGround", Child(lightSwitch, "Dark"), "lightBackGround", Child(lightSwitch, "Light"), "hintParticle", Child<ParticleSystem>(lightSwitch));
            var camera = Obj<CameraController>();
            // The camera starts disabled; switching the light enables it.
            camera.enabled = false;
            With(camera, "cameraType", CameraController.CameraType.StandAlone, "cameraBound", Child<BoxCollider2D>(camera),
                "targetPosition", camera.transform, "nextTypeAfterMoving", CameraController.CameraType.StandAlone); // from the menu it moves there first
            var data = ScriptableObject.CreateInstance<HiddenObjectItemsData>();
            var sound = With(Obj<HiddenObjectSoundHandler>(), "switchButton", lightSwitch);
            // Both lists take a prefix of the same items: for (3, 0) the story list holds three
            // and the menu list none, and for (0, 6) it is the other way round.
            items = Items<HiddenObjectItems>(Math.Max(baseItems, menuItems), data, sound, (item, i) => item.itemIndex = i, (icon, i) =>
            {
                icon.AddComponent<HiddenObjectUiItems>().itemIndex = i;
                With(icon.GetComponent<HiddenObjectUiItems>(), "image", icon.GetComponent<Image>(), "animator", icon.AddComponent<Animator>());
            });
            handler = Obj<HiddenObjectItemHandler>("Handler", typeof(HiddenObjectParticle));
            With(handler, "cameraController", camera, "objectsForBaseGame", items.Take(baseItems).ToArray(), "objectsForMiniGame", items.Take(menuItems).ToArray(),
                "uiPrefabs", new List<HiddenObjectUiItems>(), "content", Child<RectTransform>(handler), "hiddenObjectItemsData", data, "soundHandler", sound, "hintAudioData", Sound());
            var particle = With(handler.GetComponent<HiddenObjectParticle>(), "starAudioData", Sound());
            particle.startBurstParticle = Child<ParticleSystem>(handler, "Start");
            particle.movingParticle = Child<ParticleSystem>(handler, "Moving");
            particle.targetBurstPrefab = Child<ParticleSystem>(handler, "Target");
            // A story win adds DepotKey to the inventory and goes on to ObnezoOutDoorHouse. A menu
            // win goes to MainMenu.
            With(Obj<HiddenObjectLevelManager>(), "cameraStatus", new CameraStatus(), "itemToTake", new[] {NameItem.DepotKey},
                "storySceneToLoad", new SceneToLoad {currentScene = ScenesList.Depot, nextScene = ScenesList.ObnezoOutDoorHouse, gameStatus = GameStatus.MiniGame, missionHasDone = MissionName.GetDepotKey},
                "miniGameSceneToLoad", new SceneToLoad {nextScene = ScenesList.MainMenu});
        }

        /// <summary>
        /// Starts empty; the handler adds the icons it creates.
        /// </summary>
        List<HiddenObjectUiItems> Icons => (List<HiddenObjectUiItems>) Get(handler, "uiPrefabs");

        [Fact]
        public void TheLightStartsTheSearchFoundItemsMarkTheirIconsAHintShowsAndTheLastItemWinsTheKey()
        {
            Persistent(ScenesList.Depot);
            // Three items, all used by the story game.
            MakeDepot(3, 0);
            Load();
            Tap(items[0]); // dark: nothing to find yet
            Assert.True(items[0].gameObject.activeSelf);

            lightSwitch.SetActionBehaviour(null); // the light switch's action zone is tapped
            Assert.False(lightSwitch.gameObject.activeSelf);
            // The camera that was disabled at build time is now enabled.
            Assert.True(((CameraController) Get(handler, "cameraController")).enabled);
            // Switching the light creates one icon per base item.
            Assert.Equal(3, Icons.Count);
            // After a second, a tap finds item 0, and it is gone two seconds later.
            EngineHost.Run(1f);
            Tap(items[0]);
            EngineHost.Run(2f);
            Assert.False(items[0].gameObject.activeSelf);
            // Sorted by itemIndex, only item 0's icon has turned white.
            Assert.Equal(new[] {Color.white, Color.black}, Icons.OrderBy(i => i.itemIndex).Take(2).Select(i => i.GetComponent<Image>().color));

            // After 45 idle seconds a hint sets Show on at least one of the remaining items.
            EngineHost.Run(45f);
            Assert.Contains(items.Skip(1), item => item.GetComponent<Animator>().GetBool("Show"));
            // Finding the last two items wins, and Continue adds DepotKey to the inventory.
            Tap(items[1]);
            Tap(items[2]);
            Assert.Equal(GameStatus.WinPopup, Status);
            Assert.True(PlayerPrefsManager.GetMiniGameStatus(MissionName.GetDepotKey));
            Continue();
            Assert.True(Mission(MissionName.GetDepotKey).infoForMission.missionIsDone);
            Assert.Contains((int) NameItem.DepotKey, GameManager.Instance.inventory.itemIndex);
            EngineHost.Run(3f);
            Assert.Equal("ObnezoOutDoorHouse", ActiveScene);
        }

        [Fact]
        public void FromTheMiniGameMenuFourRandomItemsArePlayableAtOnceAndTheWinLeadsBackToTheMenu()
        {
            PlayerPrefsManager.SetMiniGameStatus(MissionName.GetDepotKey, true); // won in the story
            Persistent(ScenesList.MainMenu);
            // The Depot scene is registered as a builder that runs when the menu loads it. It
            // makes its own camera and a depot with six menu items, then activates everything as
            // Load would.
            EngineHost.RegisterScene(ScenesList.Depot.ToString(), () =>
            {
                Obj<Camera>("Main Camera").tag = "MainCamera";
                MakeDepot(0, 6);
                scene.ForEach(go => go.SetActive(true));
            });
            EngineHost.Frame();
            // The menu's buttons come from scene 0; Tap reports whether the button was found.
            Assert.True(Example.SceneZero.Tap("MiniGamesButton"));
            EngineHost.Run(0.1f);
            Assert.True(Example.SceneZero.Tap("DepotCard"));
            EngineHost.Run(3f);
            Assert.Equal("Depot", ActiveScene);
            // Coming from the menu, the light switch is already off.
            Assert.False(lightSwitch.gameObject.activeSelf);
            // The menu game shows four icons out of six items.
            Assert.Equal(4, Icons.Count);
            // Taps the item behind each icon, in icon order.
            foreach (var icon in Icons) Tap(items[icon.itemIndex]);
            Assert.Equal(GameStatus.WinPopup, Status);
            Continue();
            EngineHost.Run(3f);
            Assert.Equal("MainMenu", ActiveScene);
            // The win returns to MainMenu with the game in its mini-game-menu state.
            Assert.Equal(GameStatus.MiniGameMenu, Status);
        }

        /// <summary>The forging depot (two items), whose win finds the bridge items and leads on to the Bridge.</summary>
        (Season2HiddenObjectItems[], Season2HiddenObjectItemHandler) MakeForgingDepot()
        {
            var data = ScriptableObject.CreateInstance<HiddenObjectItemsData>();
            var sound = Obj<Season2HiddenObjectSoundHandler>();
            // Two items. Their icons get Season2HiddenObjectUiItems, with the image and index set.
            var s2Items = Items<Season2HiddenObjectItems>(2, data, sound, (item, i) => item.itemIndex = i,
                (icon, i) => With(icon.AddComponent<Season2HiddenObjectUiItems>(), "image", icon.GetComponent<Image>(), "itemIndex", i));
            var s2Handler = Obj<Season2HiddenObjectItemHandler>("Handler", typeof(Season2HiddenObjectParticle));
            With(s2Handler, "objectsForBaseGame", s2Items, "uiPrefabs", new List<Season2HiddenObjectUiItems>(), "content", Child<RectTransform>(s2Handler),
                "hiddenObjectItemsData", data, "soundHandler", sound, "hintAudioData", Sound());
            var particle = With(s2Handler.GetComponent<Season2HiddenObjectParticle>(), "starAudioData", Sound());
            particle.startBurstParticle = Child<ParticleSystem>(s2Handler, "Start");
            // The moving particle and its target burst are made as prefabs rather than scene
            // children.
            particle.movingParticle = Prefab<S2MovingParticle>("Moving");
            particle.movingParticle.targetBurstPrefab = Prefab<ParticleSystem>("TargetBurst");
            // A win adds BridgeItem to the inventory and leads on to Bridge, marking the Season 2
            // FindBridgeItems mission done.
            With(Obj<S2HiddenObjectLevelManager>(), "cameraStatus", new CameraStatus(), "itemToTake", new[] {Season2Missions.NameItem.BridgeItem},
                "storySceneToLoad", new Season2SceneToLoad {currentScene = ScenesList.ForgingDepot, nextScene = ScenesList.Bridge, gameStatus = GameStatus.MiniGame,
                    season = ZalvaFen.Scene.Season.Season2, s2MissionHasDone = Season2Missions.S2MissionName.FindBridgeItems});
            return (s2Items, s2Handler);
        }

        [Fact]
        public void Season2FoundItemsMarkTheirIconsAndTheLastOneWinsThroughTheSeason2LevelManager()
        {
            Persistent(ScenesList.ForgingDepot);
            var (s2Items, s2Handler) = MakeForgingDepot();
            Load();
            Tap(s2Items[0]); // the item bar is not in yet
            // After a second, a tap finds item 0, and it is gone two seconds later.
            EngineHost.Run(1f);
            Assert.True(s2Items[0].gameObject.activeSelf);
            Tap(s2Items[0]);
            EngineHost.Run(2f);
            Assert.False(s2Items[0].gameObject.activeSelf);
            var icons = (List<Season2HiddenObjectUiItems>) Get(s2Handler, "uiPrefabs");
            // Item 0's icon is white and item 1's is still black.
            Assert.Equal(new[] {Color.white, Color.black}, icons.OrderBy(i => i.itemIndex).Select(i => i.GetComponent<Image>().color));
            Tap(s2Items[1]);
            Assert.Equal(GameStatus.WinPopup, Status);
            Assert.True(PlayerPrefsManager.GetMiniGameStatus(Season2Missions.S2MissionName.FindBridgeItems));
            Continue();
            // The Season 2 mission list is read from Resources at Mission/S2MissionItems.
            Assert.True(Resources.Load<Season2Missions>("Mission/S2MissionItems").s2Mission[(int) Season2Missions.S2MissionName.FindBridgeItems].infoForMission.missionIsDone);
            Assert.Contains((int) Season2Missions.NameItem.BridgeItem, GameManager.Instance.inventory.itemIndex);
            EngineHost.Run(3f);
            Assert.Equal("Bridge", ActiveScene);
        }

        [Fact]
        public void TheForgingDepotsWinOpensTheBridgeCardWhoseGameIsPlayedFromTheMenuAndLeadsBackToIt()
        {
            Persistent(ScenesList.ForgingDepot);
            var s2Items = MakeForgingDepot().Item1;
            Load();
            // Wins the forging depot: both items are tapped after one second, then Continue.
            EngineHost.Run(1f);
            Tap(s2Items[0]);
            Tap(s2Items[1]);
            Continue();

            // A second start of the game follows, from which the Bridge card is tapped in the
            // menu.
            NextStart();
            BridgeLevelManager bridge = null;
            BridgeItem iron = null;
            // The Bridge scene builder uses Season2GamesTests' helpers and sends the menu game's
            // win to MainMenu with RepairBridge.
            EngineHost.RegisterScene(ScenesList.Bridge.ToString(), () =>
            {
                bridge = Season2GamesTests.Bridge();
                Set(bridge, "miniGameSceneToLoad", new Season2SceneToLoad {nextScene = ScenesList.MainMenu, s2MissionHasDone = Season2Missions.S2MissionName.RepairBridge});
                iron = Season2GamesTests.Part(BridgeItemType.Iron);
            });
            Boot(null, ScenesList.MainMenu);
            Assert.True(Example.SceneZero.Tap("MiniGamesButton"));
            EngineHost.Run(0.1f);
            Assert.True(Example.SceneZero.Tap("BridgeCard"));
            EngineHost.Run(3f);
            Assert.Equal("Bridge", ActiveScene);
            // The tutorial is checked, the iron part is chosen and placed, and after 1.6 s the car
            // is told it has reached the end.
            bridge.CheckTutorialDone();
            Season2GamesTests.Press(bridge, BridgeItemType.Iron);
            iron.SendMessage("OnMouseDown");
            EngineHost.Run(1.6f);
            ((CarMoving) Get(bridge, "carMoving")).CarReachedEnd();
            // Continue after the bridge win returns to MainMenu in its mini-game-menu state.
            Continue();
            EngineHost.Run(3f);
            Assert.Equal("MainMenu", ActiveScene);
            Assert.Equal(GameStatus.MiniGameMenu, Status);
        }
    }

    /// <summary>
    /// A lane-running game in which swipes change lane along z, obstacle hits cost hearts, and the
    /// end zone ends Season 1.
    /// </summary>
    public class DodgeTests : Season1GamesATest
    {
        Transform character;
        HealthBar healthBar;
        Collider obstacle;

        void MakeDodge()
        {
            // The Dodge scene, with its checkpoint but no last mission.
            Persistent(ScenesList.Dodge);
            Level(ScenesList.Dodge);
            var manager = Obj<DodgeLevelManager>("Dodge", typeof(TouchManager), typeof(CharacterDoge), typeof(DogeCharacterMove));
            character = Child<CharacterHit>(manager, "Character").transform;
            // A Spine skeleton with the MeshRenderer that draws it.
            var skeleton = Child<SkeletonAnimation>(character, "Skeleton", typeof(MeshRenderer));
            var endZone = Child<Transform>(manager, "EndZone");
            // The end zone is at x -10, and the character runs toward negative x.
            endZone.position = new Vector3(-10f, 0f);
            var touch = manager.GetComponent<TouchManager>();
            touch.enabled = false;
            var doge = manager.GetComponent<CharacterDoge>();
            touch.swipeUp.AddListener(doge.GoUp);
            touch.swipeDown.AddListener(doge.GoDown);
            var points = Enumerable.Range(0, 3).Select(i => Child<Transform>(manager, "Point" + i)).ToArray();
            // Three lane points at z -1, 0 and 1: lanes run along z, not y.
            for (var i = 0; i < 3; i++) points[i].position = new Vector3(0f, 0f, i - 1f);
            With(doge, "character", character, "points", points, "speed", 10f, "skeletonAnimation", skeleton, "birdSprite", Child<SpriteRenderer>(manager));
            Set(manager.GetComponent<DogeCharacterMove>(), "character", character);
            manager.nextSceneStatus = NextScene(manager);
            // Reaching the end saves EndOfSeason1 and goes to ComicSeason1 with SaveBird done.
            // Tutorial index 2 ties the scene to Tutorial(2).
            With(manager, "endOfSeasonMission", MissionName.EndOfSeason1, "nameOfTutorial", new TutorialItems.CategoryData {index = 2}, "character", character,
                "endZone", endZone, "cameraStatus", new CameraStatus(), "mists", new MeshRenderer[0],
                "storySceneToLoad", new SceneToLoad {currentScene = ScenesList.Dodge, nextScene = ScenesList.ComicSeason1, gameStatus = GameStatus.MiniGame, missionHasDone = MissionName.SaveBird});
            // A HealthHandler sits in the scene with no fields set.
            Obj<HealthHandler>();
            healthBar = With(Obj<HealthBar>(), "characterAnimation", skeleton, "hitAudioData", new[] {Sound(), Sound(), Sound()});
            // Three hearts, each with its own Animator, and three hit sounds.
            healthBar.fullHeartsUi = Enumerable.Range(0, 3).Select(i => Child<UiHeart>(healthBar, "Heart" + i, typeof(Animator))).ToArray();
            foreach (var heart in healthBar.fullHeartsUi) heart.animator = heart.GetComponent<Animator>();
            obstacle = Obj<Collider>("Obstacle");
            // Tagged Obstacles, the tag used for the obstacle that Hit sends.
            obstacle.tag = "Obstacles";
        }

        /// <summary>
        /// Sends OnTriggerEnter with the obstacle to the character, whose CharacterHit receives it.
        /// </summary>
        void Hit() => character.SendMessage("OnTriggerEnter", obstacle);

        [Fact]
        public void AfterTheTutorialTheCharacterRunsSwipesChangeLaneHitsCostHeartsAndTheEndEndsTheSeason()
        {
            MakeDodge();
            var tutorial = Obj<DogeTutorial>();
            var canvas = Child(tutorial, "Canvas");
            // The tutorial's canvas is hidden when the tutorial's start is called.
            Set(tutorial, "canvas", canvas);
            Load();
            EngineHost.Run(1f);
            Assert.Equal(0f, character.position.x); // waits for the tutorial
            tutorial.StartGame(); // the tutorial's start button
            Assert.False(canvas.activeSelf);
            EngineHost.Run(0.5f);
            // The run has begun: x has gone negative, toward the end zone.
            Assert.True(character.position.x < 0f);

            Swipe(600f, 300f);
            Swipe(600f, 300f); // a second quick swipe the same way: there is no lane past the last
            EngineHost.Run(1f);
            // Two downward swipes leave the character at z 1, the last lane point.
            Assert.Equal(1f, character.position.z, 1);
            // Two hits: heart 1 shows Lost, and the game goes on.
            Hit();
            Hit();
            Assert.True(healthBar.fullHeartsUi[1].animator.GetBool("Lost"));
            Assert.NotEqual(GameStatus.LoosPopup, Status);

            // Five more seconds reach the end zone. The season-end notice and EndOfSeason1 are
            // saved and SaveBird is done, then ComicSeason1 loads.
            EngineHost.Run(5f);
            Assert.True(PlayerPrefsManager.GetEndOfSeasonOneNotification());
            Assert.True(PlayerPrefsManager.GetMiniGameStatus(MissionName.EndOfSeason1));
            Assert.True(Mission(MissionName.SaveBird).infoForMission.missionIsDone);
            EngineHost.Run(3f);
            Assert.Equal("ComicSeason1", ActiveScene);
        }

        [Fact]
        public void ASeenTutorialStartsTheRunAtOnceAndTheThirdHitLoses()
        {
            // Tutorial 2 is already seen, so the run starts at load.
            PlayerPrefsManager.SetTutorialDone(Tutorial(2), true);
            MakeDodge();
            Load();
            EngineHost.Run(0.5f);
            Assert.True(character.position.x < 0f);
            // Three hits use up all three hearts.
            Hit();
            Hit();
            Hit();
            // The character stops: its x does not change over 1.5 s.
            var x = character.position.x;
            EngineHost.Run(1.5f);
            Assert.Equal(x, character.position.x);
            // The health bar plays the falling animation on the skeleton, and the lose popup
            // opens.
            Assert.Equal("walk_enter_fall", ((SkeletonAnimation) Get(healthBar, "characterAnimation")).AnimationName);
            Assert.Equal(GameStatus.LoosPopup, Status);
        }
    }

    /// <summary>
    /// A dresser with three clothes groups of four colours each, started from the saved outfit.
    /// </summary>
    public class DresserTests : Season1GamesATest
    {
        [Fact]
        public void TheSavedOutfitLoadsPickingAGroupAndAColourChangesAndSavesItAndConfirmGoesOn()
        {
            // The saved outfit: clothes group 1 with material 2.
            PlayerPrefsManager.SetCloth((CharacterClothes) 1);
            PlayerPrefsManager.SetClothesMaterial(2);
            Persistent(ScenesList.Dresser);
            var manager = Obj<DresserLevelManager>();
            var skeleton = manager.skeletonAnimation = Child<SkeletonAnimation>(manager);
            var groups = new DresserGroupButton[3];
            var contents = new DresserContent[3];
            for (var i = 0; i < 3; i++)
            {
                // Each group button knows its index, the skeleton and the clothes it puts on.
                groups[i] = With(Child<DresserGroupButton>(manager), "index", i, "skeletonAnimation", skeleton, "characterClothes", (CharacterClothes) i, "clothesAudioData", Sound());
                groups[i].lightObject = Child(groups[i], "Light");
                contents[i] = Child<DresserContent>(manager, "Content" + i);
                // Four colour buttons per group, each with a Selected child marking it.
                var buttons = Enumerable.Range(0, 4).Select(j => Child<DresserSelectButton>(contents[i])).ToArray();
                for (var j = 0; j < 4; j++)
                {
                    buttons[j].buttonIndex = j;
                    buttons[j].selectOn = Child(buttons[j], "Selected");
                }

                With(contents[i], "dresserSelectButtons", buttons, "skeletonAnimation", skeleton, "index", i, "clothesSelectAudioData", Sound());
            }

            With(manager, "groupButton", groups, "dresserContents", contents.Select(c => c.gameObject).ToArray(), "confirmButtonAudioData", Sound(),
                "sceneToLoad", new SceneToLoad {currentScene = ScenesList.Dresser, nextScene = ScenesList.BusInside, gameStatus = GameStatus.MiniGame, missionHasDone = MissionName.ChangeClothes});
            Load();
            // The dresser's materials come from Resources at Dresser/DresserContentData.
            var data = Resources.Load<DresserContentData>("Dresser/DresserContentData");
            // At load only group 1's content shows and its light is on. The skin is named after
            // clothes 1, and currentMaterial is overridden with material 2.
            Assert.Equal(new[] {false, true, false}, contents.Select(c => c.gameObject.activeSelf));
            Assert.True(groups[1].lightObject.activeSelf);
            Assert.Equal(((CharacterClothes) 1).ToString(), skeleton.Skeleton.Skin.Name);
            Assert.Same(data.materials[2], skeleton.CustomMaterialOverride[data.currentMaterial]);

            // Choosing group 2 shows its content, puts on its skin and saves clothes 2. The shown
            // colour resets to material 0, and that is saved too.
            groups[2].SelectItem(); // the group's button
            Assert.Equal(new[] {false, false, true}, contents.Select(c => c.gameObject.activeSelf));
            Assert.Equal(((CharacterClothes) 2).ToString(), skeleton.Skeleton.Skin.Name);
            Assert.Equal(2, (int) PlayerPrefsManager.GetClothes());
            Assert.Same(data.materials[0], skeleton.CustomMaterialOverride[data.currentMaterial]);
            Assert.Equal(0, PlayerPrefsManager.GetClothesMaterial()); // the shown colour is saved with the group
            var colour = ((DresserSelectButton[]) Get(contents[2], "dresserSelectButtons"))[3];
            // Choosing colour 3 marks its button and applies and saves material 3.
            contents[2].ChangeButtonIcon(colour); // the colour's button
            Assert.True(colour.selectOn.activeSelf);
            Assert.Same(data.materials[3], skeleton.CustomMaterialOverride[data.currentMaterial]);
            Assert.Equal(3, PlayerPrefsManager.GetClothesMaterial());
            // 1.5 s later the skeleton is back to idle.
            EngineHost.Run(1.5f);
            Assert.Equal("idle", skeleton.AnimationName);

            // Confirm is pressed twice. The scene still ends in BusInside, and ChangeClothes is
            // done.
            manager.ConfirmClothes();
            manager.ConfirmClothes();
            EngineHost.Run(3f);
            Assert.True(Mission(MissionName.ChangeClothes).infoForMission.missionIsDone);
            Assert.Equal("BusInside", ActiveScene);
        }
    }

    /// <summary>
    /// A walk against the wind: taps push the character toward the bird, and falling behind makes
    /// it fall.
    /// </summary>
    public class EscapeTests : Season1GamesATest
    {
        [Fact]
        public void TapsPushAgainstTheWindFallingBehindFellsTheCharacterAndReachingTheBirdGoesOn()
        {
            Persistent(ScenesList.Escape);
            Set(Obj<EscapeLevelManager>(), "sceneToLoad", new SceneToLoad {currentScene = ScenesList.Escape, nextScene = ScenesList.Dodge, gameStatus = GameStatus.MiniGame});
            var move = Obj<EscapeMoveCharacter>();
            var character = Child<SkeletonAnimation>(move);
            // The character starts at x 1 and the bird target is at x 4.
            character.transform.position = new Vector3(1f, 0f);
            var bird = Child<Transform>(move);
            bird.position = new Vector3(4f, 0f);
            // The wind's two powers are negative, pushing the character back, and a tap adds
            // between 0.3 and 0.5. The speed-down curve falls from 1 at time 0 to 0.5 at time 1.
            With(move, "character", character.gameObject, "characterAnimation", character, "firstPos", Child<Transform>(move), "targetPos", bird,
                "speedDownCurve", new AnimationCurve(new Keyframe(0f, 1f), new Keyframe(1f, 0.5f)), "firstPower", -1f, "secondPower", -1.5f, "maxTapPower", 0.5f, "minTapPower", 0.3f);
            Load();
            EngineHost.Run(3f);
            Assert.Equal("walk_enter_fall", character.AnimationName); // the wind pushed it back

            // A tap gets the character up: the exit-fall animation plays on the next frame, and
            // the wind walk a second later.
            move.MoveToward(); // a tap
            EngineHost.Frame();
            Assert.Equal("walk_exit_fall", character.AnimationName);
            EngineHost.Run(1f);
            Assert.Equal("walk_Wind", character.AnimationName);
            // Forty taps, one every 0.1 s, carry the character to the bird.
            for (var i = 0; i < 40; i++)
            {
                move.MoveToward();
                EngineHost.Run(0.1f);
            }

            // Reaching the bird loads Dodge, the sceneToLoad's next scene.
            EngineHost.Run(2f);
            Assert.Equal("Dodge", ActiveScene);
        }
    }

    /// <summary>
    /// A word-sorting game: words are dragged into four category boxes, each tied to one of the
    /// first words.
    /// </summary>
    public class GameNameTests : Season1GamesATest
    {
        [Fact]
        public void RightWordsDraggedIntoTheirBoxesTurnGreenWrongOnesRedAndComeBackAndAllRightWordsWin()
        {
            // The fixed random seed makes the word layout and the first-word choice repeat from
            // run to run.
            UnityEngine.Random.InitState(5);
            Persistent(ScenesList.GameName);
            var level = Obj<GameNameLevel>();
            level.missionName = MissionName.PlayGameName;
            // The word prefab that the level clones, with a RectTransform, an Image and a 2D
            // collider.
            var word = With(Prefab<GameNameContent>("Word", typeof(RectTransform), typeof(Image), typeof(BoxCollider2D)), "pickAudioData", Sound());
            word.rect = word.GetComponent<RectTransform>();
            word.myText = Child<Text>(word);
            // Four boxes, each with a title text, a target point for placed words, and a sound.
            var boxes = Enumerable.Range(0, 4).Select(i => With(Child<GameNameTargetBox>(level, "Box" + i, typeof(BoxCollider2D)),
                "categoryTitle", Child<Text>(level), "targetPos", Child<Transform>(level), "createAudioData", Sound())).ToArray();
            With(level, "firstWord", Child<Text>(level), "firstWordList", new[] {"B", "M", "S"}, "wordBox", word.gameObject, "contents", Child<RectTransform>(level), "targetBox", boxes,
                "storySceneToLoad", new SceneToLoad {currentScene = ScenesList.GameName, nextScene = ScenesList.BusInside, gameStatus = GameStatus.NestedMiniGame, missionHasDone = MissionName.PlayGameName},
                "miniGameSceneToLoad", new SceneToLoad {nextScene = ScenesList.MiniGameMenu});
            Load();
            // After 1.1 s the mission is assigned and 18 words are out.
            EngineHost.Run(1.1f);
            Assert.True(Mission(MissionName.PlayGameName).infoForMission.missionAssigned);
            var words = (GameNameContent[]) Get(level, "characters");
            Assert.Equal(18, words.Length);
            // The first word shown is the one at box 0's firstWordIndex.
            Assert.Equal(new[] {"B", "M", "S"}[(int) Get(boxes[0], "firstWordIndex")], ((Text) Get(level, "firstWord")).text);

            // Clicks the word and holds the pointer on the box for a frame, then releases and
            // sends the box's collider as a trigger stay. It returns the last word under the box's
            // targetPos, which is the clone the drop made.
            GameNameContent Drop(GameNameContent dragged, GameNameTargetBox box)
            {
                dragged.Click();
                EngineHost.SetMouseButton(0, true);
                PointAt(box.transform.position);
                EngineHost.Frame();
                dragged.UnClick();
                EngineHost.SetMouseButton(0, false);
                dragged.SendMessage("OnTriggerStay2D", box.GetComponent<Collider2D>());
                return ((Transform) Get(box, "targetPos")).GetComponentsInChildren<GameNameContent>().Last();
            }

            // A word fits a box only when both its category index and its first-word index match
            // the box's.
            bool Right(GameNameContent w, GameNameTargetBox box) => w.categoryIndex == (int) Get(box, "categoryIndex") && w.firstWordIndex == (int) Get(box, "firstWordIndex");
            // Pairs each word with the first box it fits and drops words with no such box.
            var right = words.Select(w => (w, box: boxes.FirstOrDefault(b => Right(w, b)))).Where(p => p.box).ToList();
            // totalTrueWorld starts out as the number of right words.
            var total = level.totalTrueWorld;
            Assert.Equal(right.Count, total);
            // A wrong word dropped gets a red clone, its original is hidden, and the count rises
            // by one.
            var wrong = words.First(w => right.All(p => p.w != w));
            var clone = Drop(wrong, boxes[0]);
            Assert.Equal(Color.red, clone.GetComponent<Image>().color);
            Assert.False(wrong.gameObject.activeSelf);
            Assert.Equal(total + 1, level.totalTrueWorld);
            // Clicking the clone takes the word back: the original shows again, the clone hides,
            // and the count is restored.
            clone.Click(); // taken back
            Assert.True(wrong.gameObject.activeSelf);
            Assert.False(clone.gameObject.activeSelf);
            Assert.Equal(total, level.totalTrueWorld);

            // Each right word dropped gets a clone that is not red, and the win does not come
            // before the last one.
            foreach (var (w, box) in right)
            {
                Assert.NotEqual(GameStatus.WinPopup, Status);
                Assert.NotEqual(Color.red, Drop(w, box).GetComponent<Image>().color);
            }

            // The last right word wins. Continue marks PlayGameName done, and BusInside loads
            // three seconds later.
            Assert.Equal(GameStatus.WinPopup, Status);
            Continue();
            Assert.True(Mission(MissionName.PlayGameName).infoForMission.missionIsDone);
            EngineHost.Run(3f);
            Assert.Equal("BusInside", ActiveScene);
        }
    }
}
