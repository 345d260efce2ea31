/*
 * Plays Season 1 mini-games, and the Season 2 grocery search, from scene load to the win popup and
 * on to the next story scene. Each test first boots the persistent manager for the mini-game's
 * scene and builds that scene's objects, with private fields filled through Set. It then calls
 * Load and drives the game with pointer state, frames and SendMessage calls for the engine
 * callbacks that no physics or input system raises here. Persistent must come before the scene
 * objects and Load before any input, and Continue is what marks the mission done. The base class
 * adds the camera, a wide camera bound and the press and drag helpers these tests share.
 */
using System;
using System.IO;
using System.Linq;
using GameAnalyticsSDK;
using Season1.MiniGames.Obnezo2Plumper.Scripts;
using Season1.MiniGames.OrganizeBag.Script;
using Season1.MiniGames.SamePic.Script;
using Season1.MiniGames.SearchObject.Script;
using Season1.Stadium.Script;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using ZalvaFen.GameCamera;
using ZalvaFen.Managers;
using ZalvaFen.MissionAndItems;
using ZalvaFen.Scene;

namespace Game.Tests
{
    /// <summary>Scene building of the Season 1 mini-games of issue 6: objects made inactive, their fields
    /// set as the scene sets them, then all activated at once as a scene load does.</summary>
    public abstract class Season1GamesBTest : GameTest
    {
        /// <summary>
        /// Makes a named object with the given components and hangs it under parent, for the
        /// sub-objects that scene fields point at.
        /// </summary>
        protected static GameObject Child(GameObject parent, string name, params Type[] components)
        {
            var go = new GameObject(name, components);
            // false keeps the child's local transform as created, so it sits at its parent's
            // origin rather than keeping a world position.
            go.transform.SetParent(parent.transform, false);
            return go;
        }

        /// <summary>The start's scene 0 (the persistent GameManager with the HUD, tablet, bag and sound
        /// sources), then the mini-game's scene is loaded: the objects made next are that scene's.</summary>
        protected static GameManager Persistent(ScenesList game)
        {
            PlayerPrefsManager.SetFirstInformationStatus(true); // a player who has been through the first intro
            return Boot(null, game);
        }

        /// <summary>
        /// Camera always comes first and any extra types follow it, so the first MonoBehaviour on
        /// the result is the first extra type, as the search-object scene relies on.
        /// </summary>
        protected GameObject MainCamera(params Type[] more)
        {
            var go = Obj("Main Camera", more.Prepend(typeof(Camera)).ToArray());
            // The MainCamera tag is what Unity's Camera.main lookup matches, so code that asks for
            // the main camera finds this one.
            go.tag = "MainCamera";
            return go;
        }

        /// <summary>
        /// A box of 5000 by 5000 around the origin, far larger than any point these tests move the
        /// camera or pointer to.
        /// </summary>
        protected GameObject Bound()
        {
            var bound = Obj<BoxCollider2D>("CameraBound");
            bound.size = new Vector2(5000, 5000);
            return bound.gameObject;
        }

        /// <summary>A press on an object: the pointer goes down on it and the engine sends OnMouseDown.</summary>
        protected static void Press(GameObject go)
        {
            // The pointer is placed first so that OnMouseDown code reading the pointer sees it
            // over the object.
            PointAt(go.transform.position);
            // Button 0 stays held until DragTo lets it go, so a Press must come before each
            // DragTo.
            EngineHost.SetMouseButton(0, true);
            go.SendMessage("OnMouseDown");
        }

        /// <summary>The pointer, held, moves to a point over some frames; then it is let go over the object.</summary>
        protected static void DragTo(GameObject go, Vector3 to, float seconds = 0.5f)
        {
            // Every frame run in the following seconds sees the held pointer at the target, so
            // per-frame drag code has time to follow it; the release and OnMouseUp come only
            // afterwards.
            PointAt(to);
            EngineHost.Run(seconds);
            EngineHost.SetMouseButton(0, false);
            go.SendMessage("OnMouseUp");
        }

    }

    /// <summary>
    /// Two levels of the sliding-pipe game: the JSON level file sets each grid, and a tap on a pipe
    /// next to the free cell slides it there.
    /// </summary>
    public class PlumberTests : Season1GamesBTest
    {
        [Fact]
        public void SlidingThePipesIntoPlaceLetsTheWaterThroughEachLevelAndTheLastLevelWins()
        {
            // The mission assignment is checked right after Load, so the scene needs the
            // persistent manager to exist first.
            Persistent(ScenesList.Obnezo2Plumper);
            MainCamera();
            // Seven pipe prefabs, one for each tile type from 0 to 6.
            var prefabs = Enumerable.Range(0, 7).Select(type => Obj<MiniGamePlumberPipeScript>("Pipe" + type, typeof(BoxCollider2D), typeof(AudioSource))).ToArray();
            // Each prefab's tileType equals its index, so a type number from the level data picks
            // the prefab at that index.
            for (var type = 0; type < prefabs.Length; type++) prefabs[type].tileType = type;

            var ground = Obj<MiniGamePlumberGroundScript>("Ground");
            // The levels come from the JSON file copied beside the test assembly, the same data
            // the game reads from its TextAsset.
            Set(ground, "plumberLevelsJsonText", new TextAsset(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources/Plumber/PlumberLevels.json"))));
            Set(ground, "prefabMiniGamePlumberPipeScripts", prefabs);
            foreach (var field in new[] {"shortWheatSpriteRenderer", "longWheatSpriteRenderer"}) Set(ground, field, Child(ground.gameObject, field, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>());
            foreach (var field in new[] {"borderGameObject", "leftInputLineGameObject", "topInputLineGameObject", "rightExportLineGameObject", "bottomExportLineGameObject"}) Set(ground, field, Child(ground.gameObject, field));
            Set(ground, "winAudioSource", Child(ground.gameObject, "win", typeof(AudioSource)).GetComponent<AudioSource>());
            var end = Child(ground.gameObject, "end", typeof(AudioSource)).GetComponent<AudioSource>();
            // A one-second end clip makes the wait before the popup measurable: after the last
            // slide there is no popup at 0.5 s and there is one by 1.5 s.
            end.clip = new AudioClip {length = 1f};
            Set(ground, "endAudioSource", end);
            // The test wins after the second level, so with 1 here the second level is the last
            // one in story mode.
            Set(ground, "maxLevelInStoryMode", 1);
            Set(ground, "missionName", Missions.MissionName.PlayPlumper);
            // The story target for Continue: the school indoors, with PlayPlumper reported done.
            Set(ground, "storySceneToLoad", new SceneToLoad {gameStatus = GameStatus.NestedMiniGame, nextScene = ScenesList.SchoolIndoor, missionHasDone = Missions.MissionName.PlayPlumper});
            Set(ground, "miniGameSceneToLoad", new SceneToLoad {nextScene = ScenesList.MiniGameMenu});
            Load();
            Assert.True(Mission(Missions.MissionName.PlayPlumper).infoForMission.missionAssigned);

            // Read again at every use, because loading the next level replaces the grid array.
            MiniGamePlumberPipeScript[,] Grid() => (MiniGamePlumberPipeScript[,]) Get(ground, "miniGamePlumberPipeScripts");
            // The first level's grid has 3 along its first dimension; the second one has 2.
            Assert.Equal(3, Grid().GetLength(0));
            Grid()[0, 1].gameObject.SendMessage("OnMouseDown"); // nothing free beside it: nothing moves
            Assert.Equal(0, Grid()[0, 1].tileType);
            Grid()[1, 1].gameObject.SendMessage("OnMouseDown"); // slides up into the free cell and closes the row
            Assert.Equal(5, Grid()[1, 1].tileType);
            Assert.True(Grid()[1, 0].hasOpenGateInLeft && Grid()[1, 0].hasOpenGateInRight);
            // Four seconds give the water and the level change time to finish before the new grid
            // is read.
            EngineHost.Run(4f);
            Assert.Equal(2, Grid().GetLength(0)); // the next level is loaded
            Assert.NotEqual(GameStatus.WinPopup, Status);

            Grid()[1, 1].gameObject.SendMessage("OnMouseDown"); // slides left under the inlet pipe
            EngineHost.Run(0.5f);
            Assert.NotEqual(GameStatus.WinPopup, Status); // the end sound plays first
            EngineHost.Run(1f);
            Assert.Equal(GameStatus.WinPopup, Status);

            // Continue on the popup finishes the mission and, three seconds later, the story scene
            // from storySceneToLoad is the active one.
            Continue();
            Assert.True(Mission(Missions.MissionName.PlayPlumper).infoForMission.missionIsDone);
            EngineHost.Run(3f);
            Assert.Equal("SchoolIndoor", SceneManager.GetActiveScene().name);
        }
    }

    /// <summary>
    /// Items are dragged into a 4 by 4 bag; an item dropped over another turns red, and the game is
    /// won once none overlap.
    /// </summary>
    public class OrganizeBagTests : Season1GamesBTest
    {
        [Fact]
        public void ItemsDraggedIntoTheBagWithoutOverlapWinTheGame()
        {
            Persistent(ScenesList.OrganizeBag);
            MainCamera();
            var bag = Obj<OrganizeBag>("Bag", typeof(BoxCollider2D));
            // Centred on the origin, the bag covers x and y from -2 to 2, so (-1, 0) and (1, 1)
            // lie inside it and x = 10 does not.
            bag.GetComponent<BoxCollider2D>().size = new Vector2(4, 4);
            var items = new OrganizeBagItem[2];
            for (var i = 0; i < items.Length; i++)
            {
                items[i] = Obj<OrganizeBagItem>("Item" + i, typeof(BoxCollider2D), typeof(SpriteRenderer), typeof(OrganizeBagCheckTrigger));
                // Items start outside the bag at (10, 0) and (10, 3).
                items[i].transform.position = new Vector3(10, 3 * i);
                items[i].targetScale = new Vector2(1.1f, 1.1f);
                // The same shadow object goes to the item and to its check trigger.
                var shadow = Child(items[i].gameObject, "Shadow");
                Set(items[i], "shadow", shadow);
                Set(items[i], "pickUpAudioData", Sound());
                Set(items[i], "pickDownAudioData", Sound());
                Set(items[i].GetComponent<OrganizeBagCheckTrigger>(), "spriteRenderer", items[i].GetComponent<SpriteRenderer>());
                Set(items[i].GetComponent<OrganizeBagCheckTrigger>(), "shadow", shadow);
            }

            // The bag is given each item's check trigger and, on the next line, the matching
            // collider, index for index.
            Set(bag, "items", items.Select(i => i.GetComponent<OrganizeBagCheckTrigger>()).ToArray());
            bag.itemsCollider2D = items.Select(i => (Collider2D) i.GetComponent<BoxCollider2D>()).ToArray();
            var level = Obj<OrganizeBagLevelManager>("LevelManager");
            level.organizeBag = bag;
            Set(level, "storySceneToLoad", new SceneToLoad {gameStatus = GameStatus.MiniGame, nextScene = ScenesList.ObnezoRoom, missionHasDone = Missions.MissionName.OrganizeBag});
            Load();

            Press(items[0].gameObject);
            // Nothing else is in the bag yet, so the first item stays where it was dropped.
            DragTo(items[0].gameObject, new Vector3(-1, 0));
            Assert.Equal(new Vector3(-1, 0), items[0].transform.position);
            // Drags the second item to a point and reports the given trigger message both ways
            // between the two items, after one frame, as physics would after the move; only then
            // is it let go.
            void Overlap(string message, Vector3 to)
            {
                Press(items[1].gameObject);
                PointAt(to);
                EngineHost.Frame();
                items[0].SendMessage(message, items[1].GetComponent<Collider2D>()); // the physics step after the move
                items[1].SendMessage(message, items[0].GetComponent<Collider2D>());
                DragTo(items[1].gameObject, to);
            }

            // Item 0 is at (-1, 0), so a drop at (-0.5, 0.5) overlaps it: the dropped item turns
            // red and no win follows.
            Overlap("OnTriggerEnter2D", new Vector3(-0.5f, 0.5f)); // dropped over the other item
            Assert.Equal(Color.red, items[1].GetComponent<SpriteRenderer>().color);
            Assert.NotEqual(GameStatus.WinPopup, Status);
            // After the exit message the item is dropped at (1, 1), inside the bag and clear of
            // item 0, so both items fit and the game is won.
            Overlap("OnTriggerExit2D", new Vector3(1, 1));
            Assert.Equal(GameStatus.WinPopup, Status);
            Assert.Equal(Color.white, items[1].GetComponent<SpriteRenderer>().color);
            Press(items[0].gameObject); // no more dragging once won
            DragTo(items[0].gameObject, new Vector3(9, 9));
            Assert.Equal(new Vector3(-1, 0), items[0].transform.position);

            // Continue then reports OrganizeBag done.
            Continue();
            Assert.True(Mission(Missions.MissionName.OrganizeBag).infoForMission.missionIsDone);
        }
    }

    /// <summary>
    /// Pictures are sorted into three bowls, one per category; a wrong picture goes in black and
    /// can be taken out again, and the game is won when every bowl counts as filled.
    /// </summary>
    public class SamePicTests : Season1GamesBTest
    {
        [Fact]
        public void PicturesDroppedIntoTheBowlOfTheirCategoryFillAllThreeBowlsAndWin()
        {
            Persistent(ScenesList.SamePic);
            MainCamera();
            var imageBox = Obj<SamePictureImages>("ImageBox", typeof(RectTransform), typeof(Image), typeof(BoxCollider2D));
            // The template picture is cloned for each entry in categoryContents.
            imageBox.myImage = imageBox.GetComponent<Image>();
            Set(imageBox, "audioData", Sound());
            var boxes = new SamePictureTargetBox[3];
            for (var i = 0; i < boxes.Length; i++)
            {
                boxes[i] = Obj<SamePictureTargetBox>("Bowl" + i, typeof(Image), typeof(BoxCollider2D));
                Set(boxes[i], "titleImage", boxes[i].GetComponent<Image>());
                Set(boxes[i], "targetPos", Child(boxes[i].gameObject, "Inside").transform);
                Set(boxes[i], "audioData", Sound());
            }

            var level = Obj<SamePictureLevel>("Level");
            var content = Child(level.gameObject, "Content");
            Set(level, "imageBox", imageBox.gameObject);
            Set(level, "content", content.transform);
            Set(level, "targetBox", boxes);
            Set(level, "missionName", Missions.MissionName.PlaySamePic);
            Set(level, "sceneToLoad", new SceneToLoad {gameStatus = GameStatus.NestedMiniGame, nextScene = ScenesList.SchoolIndoor, missionHasDone = Missions.MissionName.PlaySamePic});
            Set(level, "sceneToLoadInMiniGame", new SceneToLoad {nextScene = ScenesList.MiniGameMenu});
            // Three categories, 0 to 2, with one bowl for each.
            level.categoryList = Enumerable.Range(0, 3).Select(i => new SamePicsItems.SamePicContent {categoryIndex = i, categoryImage = new Sprite()}).ToArray();
            // picIndex is i % 2, so the 18 pictures are nine of kind 0 and nine of kind 1, and
            // category 2 gets none.
            level.categoryContents = Enumerable.Range(0, 18).Select(i => new SamePicsItems.CategoryContent {picIndex = i % 2, picture = new Sprite()}).ToArray();
            Load();
            // The pictures are created under content on load, one for each of the 18 entries.
            var pictures = content.GetComponentsInChildren<SamePictureImages>();
            Assert.Equal(18, pictures.Length);

            // The bowl's private imageIndex is the category it takes.
            int Kind(SamePictureTargetBox bowl) => (int) Get(bowl, "imageIndex");
            // One drag and drop of a picture onto a bowl: the pointer goes down on the picture,
            // moves over the bowl for a frame and is let go, and then the trigger stay that
            // physics would report is sent.
            void Drop(SamePictureImages picture, SamePictureTargetBox bowl)
            {
                picture.Click(); // pointer down on the picture
                EngineHost.SetMouseButton(0, true);
                PointAt(bowl.transform.position);
                EngineHost.Frame();
                EngineHost.SetMouseButton(0, false);
                picture.UnClick();
                picture.SendMessage("OnTriggerStay2D", bowl.GetComponent<Collider2D>());
            }

            // The kind of pictures[0] is kept aside so that this picture can be dropped later,
            // first into the wrong bowl.
            var first = pictures[0].imageIndex;
            // Every picture of the other kind goes to its bowl, nine drops in all.
            foreach (var picture in pictures.Where(p => p.imageIndex != first)) Drop(picture, boxes.Single(b => Kind(b) == picture.imageIndex)); // one bowl filled before two seconds
            EngineHost.Run(2.5f);
            var wrong = boxes.Single(b => Kind(b) == 2); // no picture of its kind: counted filled after two seconds
            Drop(pictures[0], wrong); // a wrong picture goes in, shown black, and opens the bowl again
            // The bowl now holds a copy of the dropped picture, while the original is hidden.
            var clone = wrong.GetComponentsInChildren<SamePictureImages>().Single();
            Assert.Equal(Color.black, clone.myImage.color);
            Assert.False(pictures[0].gameObject.activeSelf);
            clone.Click(); // taken out again: the picture slides home and does not drop by itself
            pictures[0].SendMessage("OnTriggerStay2D", wrong.GetComponent<Collider2D>());
            Assert.True(pictures[0].gameObject.activeSelf);
            // The other eight pictures of the first kind go to their bowl, leaving pictures[0]
            // outside, so there is no win yet.
            foreach (var picture in pictures.Skip(1).Where(p => p.imageIndex == first)) Drop(picture, boxes.Single(b => Kind(b) == first));
            Assert.NotEqual(GameStatus.WinPopup, Status);
            // Its drop into the right bowl is the ninth of that kind and completes the last bowl.
            Drop(pictures[0], boxes.Single(b => Kind(b) == pictures[0].imageIndex));
            Assert.Equal(GameStatus.WinPopup, Status);
            // Counting only the white pictures in each bowl and sorting from most to fewest gives
            // 9, 9 and 0, since the category with no pictures holds nothing white.
            Assert.Equal(new[] {9, 9, 0}, boxes.Select(b => b.GetComponentsInChildren<SamePictureImages>().Count(p => p.myImage.color == Color.white)).OrderBy(n => -n));

            Continue();
            Assert.True(Mission(Missions.MissionName.PlaySamePic).infoForMission.missionIsDone);
        }
    }

    /// <summary>
    /// The hidden-object game in its Season 1 and Season 2 class sets: items are dragged off a key
    /// and the key is tapped, and the second tap, with no item left on it, wins.
    /// </summary>
    public class SearchObjectTests : Season1GamesBTest
    {
        /// <summary>The hidden-object scene: two items lie on the key; the camera zooms in on load as the
        /// story scene before asked; season 2 uses the season 2 classes.</summary>
        (GameObject[] items, GameObject key) Scene(bool season2)
        {
            Persistent(season2 ? ScenesList.GroceryDepot : ScenesList.SearchObject);
            // The scene before asked for a zoom from 6 to 4 on load; items cannot be dragged until
            // that zoom has run.
            PlayerPrefsManager.SetZoomStatus(true);
            PlayerPrefsManager.SetFirstCameraZoom(6);
            PlayerPrefsManager.SetTargetCameraZoom(4);
            // Camera is not a MonoBehaviour, so index 0 is the added camera controller.
            var camera = MainCamera(season2 ? typeof(Season2CameraController) : typeof(CameraController)).GetComponents<MonoBehaviour>()[0];
            Set(camera, "cameraBound", Bound().GetComponent<BoxCollider2D>());
            Set(camera, "cameraType", 2); // stand alone
            var items = Enumerable.Range(0, 2).Select(i => Obj("Item" + i, season2 ? typeof(Season2SearchObjectItems) : typeof(SearchObjectItems))).ToArray();
            foreach (var item in items) Set(item.GetComponents<MonoBehaviour>()[0], "itemAudioData", Sound());
            // Item 0 stays at the origin and item 1 sits at (0.5, 0).
            items[1].transform.position = new Vector3(0.5f, 0);
            var key = Obj("Key", typeof(BoxCollider2D), typeof(Animator), season2 ? typeof(Season2SearchObjectTarget) : typeof(SearchObjectTarget));
            // Index 0 again picks the level-manager script, the only MonoBehaviour on the object.
            var level = Obj("Level", season2 ? typeof(Season2SearchObjectLevelManager) : typeof(SearchObjectLevelManager)).GetComponents<MonoBehaviour>()[0];
            Set(key.GetComponents<MonoBehaviour>()[0], "glowingKey", key.GetComponent<Animator>());
            Set(level, "cameraController", camera);
            if (season2)
            {
                Set(level, "storySceneToLoad", new Season2SceneToLoad {season = ZalvaFen.Scene.Season.Season2, gameStatus = GameStatus.MiniGame, nextScene = ScenesList.GroceryIndoor, s2MissionHasDone = Season2Missions.S2MissionName.FindTorch});
            }
            else
            {
                // Only the Season 1 target has its level manager set here.
                Set(key.GetComponent<SearchObjectTarget>(), "levelManager", level);
                Set(level, "storySceneToLoad", new SceneToLoad {gameStatus = GameStatus.MiniGame, nextScene = ScenesList.Depot, missionHasDone = Missions.MissionName.GetDepotKey});
            }

            Load();
            foreach (var item in items) key.SendMessage("OnTriggerEnter2D", item.GetComponent<Collider2D>()); // they lie on the key
            return (items, key);
        }

        /// <summary>Moves the items off the key (the engine reports each leaving its trigger) and taps the key.</summary>
        static void Play(GameObject[] items, GameObject key)
        {
            Press(items[0]); // before the camera has zoomed in: nothing moves
            DragTo(items[0], new Vector3(5, 3));
            Assert.Equal(Vector3.zero, items[0].transform.position);
            // 2.5 seconds let the zoom finish, after which items can be dragged.
            EngineHost.Run(2.5f);
            // Item i goes to (5, 3i): (5, 0) and then (5, 3).
            for (var i = 0; i < items.Length; i++)
            {
                Press(items[i]);
                DragTo(items[i], new Vector3(5, 3 * i));
                // Within one unit of the target, so a small lag in the drag still passes.
                Assert.True((items[i].transform.position - new Vector3(5, 3 * i)).magnitude < 1f);
                key.SendMessage("OnTriggerExit2D", items[i].GetComponent<Collider2D>());
                key.SendMessage("OnTriggerExit2D", key.GetComponent<Collider2D>()); // no item: not counted
                // 1.1 seconds pass before the tap on the key.
                EngineHost.Run(1.1f);
                key.SendMessage("OnMouseDown");
                // After the first item one is still on the key, so the game goes on; after the
                // second the key is free and the tap wins.
                Assert.Equal(i == 0 ? GameStatus.MiniGame : GameStatus.WinPopup, Status);
            }

            // The win also leaves the key's animator in the GlowingKey state.
            Assert.True(key.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("GlowingKey"));
        }

        [Fact]
        public void MovingTheItemsOffTheKeyAndTappingItWins()
        {
            var (items, key) = Scene(false);
            Play(items, key);
            // While the popup shows, the stored game status is still MiniGame.
            Assert.Equal(GameStatus.MiniGame, GameStatusData.Instance.CurrentGameStatus);
            Continue();
            Assert.True(Mission(Missions.MissionName.GetDepotKey).infoForMission.missionIsDone);
            Assert.Contains((int) Missions.NameItem.DepotKey, GameManager.Instance.inventory.itemIndex); // the key is in the bag
            Assert.False(PlayerPrefsManager.GetZoomStatus()); // the level's camera status for the next scene
            EngineHost.Run(3f);
            Assert.Equal("Depot", SceneManager.GetActiveScene().name);
        }

        [Fact]
        public void Season2TheWinIsTimedByAnalyticsAndItsMissionIsDoneThroughTheSeason2Events()
        {
            // The next scene is stored before the boot; the Start progression event carries its
            // name, as checked below.
            PlayerPrefsManager.SetNextScene((int) ScenesList.GroceryIndoor);
            var (items, key) = Scene(true);
            Assert.Equal(ZalvaFen.Scene.Season.Season2, GameStatusData.Instance.Season);
            Play(items, key);
            // The first analytics event is a Start for GroceryIndoor, and the second is a
            // Complete.
            Assert.Equal(new object[] {GAProgressionStatus.Start, "GroceryIndoor"}, GameAnalytics.Events[0].Args);
            Assert.Equal(GAProgressionStatus.Complete, GameAnalytics.Events[1].Args[0]);
            // The third argument is the elapsed time as a string. Play runs 0.5 s for the blocked
            // drag, 2.5 s of zoom, then 0.5 s of drag and 1.1 s of wait for each of two items, 6.2
            // s in all, so with frame steps it falls between 6 and 7.
            Assert.InRange(float.Parse((string) GameAnalytics.Events[1].Args[2]), 6f, 7f);

            // The FindTorch entry of the Season 2 mission asset loaded from Resources, checked
            // before and after Continue.
            var mission = Resources.Load<Season2Missions>("Mission/S2MissionItems").s2Mission[(int) Season2Missions.S2MissionName.FindTorch];
            Assert.False(mission.infoForMission.missionIsDone);
            Continue();
            Assert.True(mission.infoForMission.missionIsDone);
            EngineHost.Run(3f);
            Assert.Equal("GroceryIndoor", SceneManager.GetActiveScene().name);
        }
    }

    /// <summary>
    /// A timed stadium cut scene: the camera moves, the music stops, thunder plays and the next
    /// scene is loaded with a stored character position.
    /// </summary>
    public class StadiumTests : Season1GamesBTest
    {
        [Fact]
        public void TheTimedCutSceneChangesTheMusicThenLeavesForTheNextScene()
        {
            var gm = Persistent(ScenesList.Stadium);
            // Set before the scene objects, so the camera moves toward its target on load.
            PlayerPrefsManager.SetCameraPosStatus(true); // the camera moves on load, as the scene before asked
            var camera = MainCamera(typeof(CameraController)).GetComponent<CameraController>();
            // The camera starts at x = 0 and moves toward the target at x = 12, at speed 0.1.
            camera.transform.position = new Vector3(0, 0, -10);
            Set(camera, "cameraBound", Bound().GetComponent<BoxCollider2D>());
            var target = Obj("CameraTarget").transform;
            target.position = new Vector3(12, 0, -10);
            Set(camera, "targetPosition", target);
            Set(camera, "changePosSpeed", 0.1f);
            Set(camera, "nextTypeAfterMoving", CameraController.CameraType.StandAlone);
            Obj<LevelController>("LevelController");
            var thunder = Sound();
            var stadium = Obj<StadiumLevelManager>("Stadium", typeof(NextSceneStatus));
            stadium.nextSceneStatus = stadium.GetComponent<NextSceneStatus>();
            Set(stadium, "cameraController", camera);
            Set(stadium, "thunderMusic", thunder);
            // posToLoad 2 is the character position that is stored for Escape and read back as 2
            // at the end.
            Set(stadium, "sceneToLoad", new SceneToLoad {gameStatus = GameStatus.InGame, nextScene = ScenesList.Escape, posToLoad = (ScenePos) 2});
            Load();
            // The manager's private music and effects sources are read so that the test can check
            // what plays on them.
            var music = (AudioSource) Get(gm, "musicSource");
            var fx = (AudioSource) Get(gm, "fxSource");
            // The music is started so that its stop can be seen.
            music.Play();

            // After 12.6 s the music has stopped; by 18.6 s thunder is on the effects source and
            // the scene is still Stadium; by 28.6 s Escape is loaded.
            EngineHost.Run(12.6f);
            Assert.False(music.isPlaying);
            EngineHost.Run(6f);
            Assert.Same(thunder.audioClip, fx.clip);
            Assert.Equal("Stadium", SceneManager.GetActiveScene().name);
            EngineHost.Run(10f);
            Assert.Equal("Escape", SceneManager.GetActiveScene().name);
            Assert.Equal(2, PlayerPrefsManager.GetCharacterPos());
            // Leaving through the story path stores that the next scene was not entered from the
            // mini-game menu.
            Assert.False(PlayerPrefsManager.GetEnterFromMiniGameMenu());
        }
    }
}
