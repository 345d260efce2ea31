/*
 * Drives three Season 2 mini-games (the book shelf, the bridge and the cooler channel's screws)
 * through clicks, pointer moves and simulated frames, and checks that finishing each one reports a
 * win. Each test first calls Tablet, which boots the mini-game's scene with its mission listed on
 * the tablet and returns that mission's tick. The test then wires the game's components by hand
 * with Make, Set and Get. Input goes through Click, which sends OnMouseDown, or Press, which
 * invokes a bridge button's listener, and time passes through EngineHost.Frame and Run. The win is
 * read from the shared Status and from whether the tick became active.
 */
using System.Collections.Generic;
using Assets.Season2.MiniGames.BookShelf.Script;
using Season2.MiniGames.BookShelf.Script;
using Season2.MiniGames.Bridge.Script;
using Season2.MiniGames.CoolerChannel.Script;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using ZalvaFen.Managers;
using ZalvaFen.MissionAndItems;
using ZalvaFen.Scene;
using static ZalvaFen.MissionAndItems.Season2Missions;

namespace Game.Tests
{
    /// <summary>Season 2 mini-games: the first scene's GameManager they report to.</summary>
    public abstract class Season2Test : GameTest
    {
        /// <summary>
        /// SendMessage calls the handler synchronously and bypasses raycasting, so a click needs no
        /// collider, camera or pointer position, and its effect is visible to the very next
        /// assertion.
        /// </summary>
        protected static void Click(Component c) => c.SendMessage("OnMouseDown");

        /// <summary>
        /// The scene descriptor each mini-game below is given as storySceneToLoad: status MiniGame,
        /// StadiumSaloon as the next scene and the given mission as the one done.
        /// </summary>
        protected static Season2SceneToLoad Story(S2MissionName mission) => new Season2SceneToLoad
            { gameStatus = GameStatus.MiniGame, nextScene = ScenesList.StadiumSaloon, s2MissionHasDone = mission };

        /// <summary>The start's scene 0, then the mini-game's scene, its mission listed on the tablet; returns the line's tick.</summary>
        protected static GameObject Tablet(S2MissionName mission, ScenesList game)
        {
            // Set before Boot so the start treats the first information as seen, the same flag
            // StartTests uses to route the start to a menu.
            PlayerPrefsManager.SetFirstInformationStatus(true);
            var tablet = Boot(null, game).missionInformationOnTablet;
            // The enum goes in as its int value; the tick is read from controller 0 below, so this
            // must be the only mission added.
            tablet.addSeason2SelectedMission((int) mission);
            // The private controller array is read by reflection. Tests later assert the tick's
            // activeSelf: true after a story win, false when the bridge is entered from the
            // mini-game menu.
            return ((MissionControllerOnUi[]) Get(tablet, "missionControllersOnUi"))[0].checkIcon;
        }
    }

    public class Season2GamesTests : Season2Test
    {
        /// <summary>
        /// Builds a shelf of trueSort.Length books, each with x position and sortingOrder equal to
        /// its index, so both start out as 0, 1, 2 and so on. The shelf is judged solved when the
        /// books' order by x matches trueSort: with {1,0}, one swap of books 0 and 1 gives the
        /// order a1, a0.
        /// </summary>
        static BookShelf Shelf(int[] trueSort, bool tutorial)
        {
            var shelf = Make<BookShelf>();
            var books = new Book[trueSort.Length];
            for (var i = 0; i < books.Length; i++)
            {
                // Each book needs its own Animator and SpriteRenderer: the test reads selection
                // from the Animator's Select bool, and sortingOrder is set on the renderer.
                books[i] = Make("book", typeof(Animator), typeof(SpriteRenderer), typeof(Book)).GetComponent<Book>();
                // Set by reflection because the field is private; every book of this shelf points
                // at the same BookShelf.
                Set(books[i], "shelf", shelf);
                books[i].index = i;
                // Only the first shelf in the test gets tutorial books; library.CheckTutorialDone
                // is called before the second shelf is played.
                books[i].hasTutorialEvent = tutorial;
                books[i].spriteRenderer = books[i].GetComponent<SpriteRenderer>();
                books[i].spriteRenderer.sortingOrder = i;
                books[i].transform.localPosition = new Vector3(i, 0, 0);
            }

            // The shelf's completion effect gets a particle, an end point at (0,1,0) and speed 1;
            // the test later checks that the particle has left the origin once the shelf is
            // solved.
            var complete = Make<CompleteParticle>();
            Set(complete, "particle", Make<ParticleSystem>());
            var end = new GameObject().transform;
            end.position = Vector3.up;
            Set(complete, "endPos", end);
            Set(complete, "speed", 1f);
            Set(shelf, "completeParticle", complete);
            Set(shelf, "trueSort", trueSort);
            // The books are stored last, and the shelf comes back typed as BookShelf.
            return Set(shelf, "books", books);
        }

        [Fact]
        public void BookShelf_SwappedBooksInTrueOrderMoveToTheNextShelfAndTheLastWins()
        {
            // Solves a two-book shelf and then a three-book shelf. Trace for the second, trueSort
            // {1,2,0}: swapping b0 and b1 gives x order b1, b0, b2 (not solved); swapping b0 (now
            // at 1) and b2 gives b1, b2, b0, which matches.
            var tick = Tablet(S2MissionName.ArrangeBookShelf, ScenesList.MasqueLibrary);
            var library = Make<LibraryLevelManager>();
            var first = Shelf(new[] { 1, 0 }, true);
            var second = Shelf(new[] { 1, 2, 0 }, false);
            // Shelves are listed in play order; solving the first sets the camera animator's
            // GoNext to 1.
            Set(library, "bookShelves", new[] { first, second });
            Set(library, "storySceneToLoad", Story(S2MissionName.ArrangeBookShelf));
            Set(library, "itemToTake", new NameItem[0]);
            Set(library, "sfxAudioSource", Make<AudioSource>());
            library.cameraAnimator = Make<Animator>();
            // One frame so the manager's and shelves' Awake and Start run before any click.
            EngineHost.Frame();
            var a = (Book[]) Get(first, "books");
            var b = (Book[]) Get(second, "books");

            // A book on the second shelf can't be selected while the first shelf is unsolved, so
            // its Select bool stays false.
            Click(b[0]);
            Assert.False(b[0].GetComponent<Animator>().GetBool("Select"));
            Click(a[0]);
            Click(a[1]);
            // 0.6 s lets the swap finish: book 0 now sits at x = 1, where book 1 was, and NotReady
            // turns true for the solved shelf.
            EngineHost.Run(0.6f);
            Assert.Equal(new Vector3(1, 0, 0), a[0].transform.localPosition);
            Assert.True(first.NotReady);
            // One more second for the completion sequence: the camera is told to go to the next
            // shelf, and the particle has moved off the origin.
            EngineHost.Run(1f);
            Assert.Equal(1, library.cameraAnimator.GetInteger("GoNext"));
            Assert.NotEqual(Vector3.zero, ((ParticleSystem) Get(Get(first, "completeParticle"), "particle")).transform.position);

            // The solved books are unselected by hand and the tutorial is closed before the second
            // shelf; the test doesn't wait for the game to do either.
            a[0].UnSelectBook();
            a[1].UnSelectBook();
            library.CheckTutorialDone();
            Click(b[0]);
            Click(b[1]);
            // After this first swap the order by x is b1, b0, b2, so NotReady is still false.
            EngineHost.Run(0.6f);
            b[0].UnSelectBook();
            b[1].UnSelectBook();
            Assert.False(second.NotReady);
            // The second swap gives b1 at 0, b2 at 1 and b0 at 2, the order {1,2,0}.
            Click(b[0]);
            Click(b[2]);
            // This is the last shelf, so solving it ends the game: status WinPopup, and the
            // mission's tick on the tablet is on.
            EngineHost.Run(1.6f);
            Assert.True(second.NotReady);
            Assert.Equal(GameStatus.WinPopup, Status);
            Assert.True(tick.activeSelf);
        }
        /// <summary>
        /// Builds a bridge manager with three buttons whose listeners call SelectItem(1), (2) and
        /// (3); Press relies on button i standing for type i + 1. Each button gets its own parent
        /// because the test reads the chosen button's parent scale.
        /// </summary>
        internal static BridgeLevelManager Bridge(params GameObject[] levels)
        {
            var bridge = Make<BridgeLevelManager>();
            var buttons = new Button[3];
            for (var i = 0; i < 3; i++)
            {
                // Copied into a local so each lambda captures its own value; a C# for-loop
                // variable is shared, so capturing i would make all three listeners see 3.
                var type = i + 1;
                (buttons[i] = Make<Button>()).transform.SetParent(new GameObject().transform);
                buttons[i].onClick.AddListener(() => bridge.SelectItem(type));
            }

            Set(bridge, "buttons", buttons);
            Set(bridge, "sfxSource", Make<AudioSource>());
            Set(bridge, "audioClip", new AudioClip[5]);
            Set(bridge, "endAnimator", Make<Animator>());
            bridge.changeColor = Make("colour", typeof(Animator), typeof(ChangeColor)).GetComponent<ChangeColor>();
            Set(bridge, "carMoving", Set(Make<CarMoving>(), "animator", Make<Animator>()));
            Set(bridge, "storySceneToLoad", Story(S2MissionName.RepairBridge));
            Set(bridge, "miniGameSceneToLoad", Story(S2MissionName.RepairBridge));
            Set(bridge, "itemToTake", new NameItem[0]);
            // Passed through as given: the story test passes none, the menu test passes two
            // levels.
            bridge.levels = levels;
            return bridge;
        }

        /// <summary>
        /// Creates one bridge part of the given type, parented under the level when one is given
        /// and at the root when level is null. Only a screw gets the tutorial flag. Every part
        /// starts tinted green, and the story test sees the part turn white once it is set up.
        /// </summary>
        internal static BridgeItem Part(BridgeItemType type, GameObject level = null)
        {
            var part = Make("part", typeof(SpriteRenderer), typeof(Animator), typeof(BridgeItem)).GetComponent<BridgeItem>();
            part.itemType = type;
            part.transform.SetParent(level?.transform);
            Set(part, "spriteRenderer", part.GetComponent<SpriteRenderer>());
            Set(part, "setupAnimator", part.GetComponent<Animator>());
            Set(part, "hasTutorial", type == BridgeItemType.Screw);
            part.GetComponent<SpriteRenderer>().color = Color.green;
            Set(part, "particleSystem", Make<ParticleSystem>());
            ((ParticleSystem) Get(part, "particleSystem")).gameObject.SetActive(false);
            return part;
        }

        /// <summary>
        /// True when the component's Animator is in the named state on layer 0.
        /// </summary>
        static bool Plays(Component c, string state) => c.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName(state);

        /// <summary>
        /// The button index is the enum value minus one, matching the 1-based types the buttons
        /// were given in Bridge.
        /// </summary>
        internal static void Press(BridgeLevelManager bridge, BridgeItemType type) => ((Button[]) Get(bridge, "buttons"))[(int) type - 1].onClick.Invoke();

        [Fact]
        public void Bridge_PartsOfTheChosenMaterialAreSetThenTheCarCrossesAndWins()
        {
            var tick = Tablet(S2MissionName.RepairBridge, ScenesList.Bridge);
            var bridge = Bridge();
            var wood = Part(BridgeItemType.Wood);
            var screw = Part(BridgeItemType.Screw);
            EngineHost.Frame();

            // With the screw's tutorial pending, pressing wood leaves typeOfBridgeItem at None.
            Press(bridge, BridgeItemType.Wood);
            Assert.Equal(BridgeItemType.None, bridge.typeOfBridgeItem);
            Press(bridge, BridgeItemType.Screw);
            // With screw chosen, clicking the wood part does nothing, while clicking the screw
            // starts its SetupItem state and turns it from green to white.
            Click(wood);
            Click(screw);
            Assert.True(Plays(screw, "SetupItem"));
            Assert.Equal(Color.white, screw.GetComponent<SpriteRenderer>().color);
            Assert.False(Plays(wood, "SetupItem"));
            // A second click on the set screw must not add it again; the list checked below holds
            // it once.
            Click(screw);
            bridge.CheckTutorialDone();
            Press(bridge, BridgeItemType.Wood);
            // Choosing a material scales its button's parent to 1.2; index 0 is wood, type 1.
            Assert.Equal(new Vector3(1.2f, 1.2f, 1.2f), ((Button[]) Get(bridge, "buttons"))[0].transform.parent.localScale);
            Click(wood);
            // Parts are kept in the order they were set, and with every part in place the colour
            // animator reaches ColorFull.
            Assert.Equal(new[] { screw, wood }, (List<BridgeItem>) Get(bridge, "_setUpBridgeItems"));
            Assert.True(Plays(bridge.changeColor, "ColorFull"));
            // 1.6 s later the screw's particle object is on and the car plays MoveCar, but the
            // game is not won yet.
            EngineHost.Run(1.6f);
            Assert.True(((ParticleSystem) Get(screw, "particleSystem")).gameObject.activeSelf);
            var car = (CarMoving) Get(bridge, "carMoving");
            Assert.True(Plays((Animator) Get(car, "animator"), "MoveCar"));
            Assert.NotEqual(GameStatus.WinPopup, Status);

            // Called directly instead of waiting for the car's animation; this call is what brings
            // the WinPopup.
            car.CarReachedEnd();
            Assert.Equal(GameStatus.WinPopup, Status);
            Assert.True(tick.activeSelf);
        }

        [Fact]
        public void Bridge_FromTheMiniGameMenuPlaysItsLevelsInTurn()
        {
            // Entered from the mini-game menu with two levels, the second inactive until the first
            // is done; the win must not tick the story mission.
            PlayerPrefsManager.SetEnterFromMiniGameMenu(true);
            var tick = Tablet(S2MissionName.RepairBridge, ScenesList.Bridge);
            var levels = new[] { new GameObject("level1"), new GameObject("level2") };
            levels[1].SetActive(false);
            var bridge = Bridge(levels);
            var iron = Part(BridgeItemType.Iron, levels[0]);
            var wood = Part(BridgeItemType.Wood, levels[1]);
            var car = (CarMoving) Get(bridge, "carMoving");
            // Ending the tutorial up front lets iron be chosen at once.
            bridge.CheckTutorialDone();
            EngineHost.Frame();

            Press(bridge, BridgeItemType.Iron);
            Click(iron);
            EngineHost.Run(1.6f);
            // 0.6 s after the car arrives, the first level is hidden and the second shown, with no
            // win yet.
            car.CarReachedEnd();
            EngineHost.Run(0.6f);
            Assert.False(levels[0].activeSelf);
            Assert.True(levels[1].activeSelf);
            Assert.NotEqual(GameStatus.WinPopup, Status);

            Press(bridge, BridgeItemType.Wood);
            Click(wood);
            EngineHost.Run(1.6f);
            car.CarReachedEnd();
            Assert.Equal(GameStatus.WinPopup, Status);
            // A win reached from the menu leaves the mission's tick off.
            Assert.False(tick.activeSelf);
        }
        /// <summary>Holds the finger down and circles it around the screw, a turn each 12 frames (minus: the other way).</summary>
        static void Turn(Screw screw, int turns)
        {
            EngineHost.SetMouseButton(0, true);
            // Twelve 30° steps make one full turn. The angle is 15° + sign·step·30°, so turns = 2
            // runs from 45° to 735°, and turns = -1 runs from -15° down to -345°, the other way
            // round.
            for (var step = 1; step <= System.Math.Abs(turns) * 12; step++)
            {
                var angle = (15 + System.Math.Sign(turns) * step * 30) * System.MathF.PI / 180;
                // The point lies on a unit circle around the screw, shifted by -0.25 on x and y.
                // The button stays held after the loop, so callers release it themselves.
                PointAt(screw.transform.position + new Vector3(System.MathF.Cos(angle) - .25f, System.MathF.Sin(angle) - .25f));
                EngineHost.Frame();
            }
        }

        [Fact]
        public void CoolerChannel_ScrewsTurnedOutWithTheScrewdriverFallAndTheFourthWins()
        {
            // Four screws share one screwdriver button and one gate.
            Tablet(S2MissionName.FindFuse, ScenesList.CoolerChannel);
            var camera = Make<Camera>();
            var gate = Make<CoolerGate>();
            var hint = new GameObject("hint");
            hint.SetActive(false);
            Set(gate, "storySceneToLoad", Story(S2MissionName.FindFuse));
            Set(gate, "myCamera", camera);
            Set(gate, "targetZoom", 2f);
            Set(gate, "zoomSpeed", 5f);
            Set(gate, "tutorialObject", hint);
            Set(gate, "itemToTake", new Season2Missions.NameItem[0]);
            var driver = Make("driver", typeof(BoxCollider2D), typeof(SpriteRenderer), typeof(AudioSource), typeof(ScrewButton)).GetComponent<ScrewButton>();
            // Starts disabled; the test expects it enabled after 6.5 s.
            driver.GetComponent<BoxCollider2D>().enabled = false;
            Set(driver, "collider2D", driver.GetComponent<BoxCollider2D>());
            Set(driver, "spriteRenderer", driver.GetComponent<SpriteRenderer>());
            Set(driver, "audioSource", driver.GetComponent<AudioSource>());
            var screws = new Screw[4];
            for (var i = 0; i < 4; i++)
            {
                screws[i] = Make<Screw>();
                // Screws sit 3 units apart on x, at y = 1.
                screws[i].transform.position = new Vector3(3 * i, 1, 0);
                screws[i].screwButton = driver;
                var body = Make<Rigidbody2D>();
                // Kinematic while attached; a screw that comes out has this body unparented and
                // made Dynamic, so it falls.
                body.bodyType = RigidbodyType2D.Kinematic;
                body.transform.SetParent(screws[i].transform);
                Set(screws[i], "screwRigidbody", body);
                Set(screws[i], "newCamera", camera);
                Set(screws[i], "coolerGate", gate);
                Set(screws[i], "screwDriverAnimation", Make<Animator>());
                Set(screws[i], "screwAudioSource", Make<AudioSource>());
                Set(screws[i], "strokeAnimator", Make<Animator>());
                Set(screws[i], "stroke", new GameObject());
            }

            EngineHost.Frame();
            // Before the screwdriver is taken, clicking a screw doesn't zoom in.
            Click(screws[0]);
            Assert.False(gate.ZoomIn);
            // After 6.5 s the driver can be clicked, and clicking it hides it; from then on a
            // screw click zooms.
            EngineHost.Run(6.5f);
            Assert.True(driver.GetComponent<BoxCollider2D>().enabled);
            Click(driver);
            Assert.False(driver.gameObject.activeSelf);

            Click(screws[0]);
            // One second of zoom brings the camera below size 2.1, near targetZoom 2, and the hint
            // is shown.
            EngineHost.Run(1f);
            Assert.True(camera.orthographicSize < 2.1f);
            Assert.True(hint.activeSelf);
            // Net turns count: 2 forward hide the hint, 1 back is seen in the x scale, and 9 more
            // make 10, which still leaves the screw in place.
            Turn(screws[0], 2);
            Assert.False(hint.activeSelf);
            Turn(screws[0], -1);
            Assert.Equal(1.04f, screws[0].transform.localScale.x, 3);
            Turn(screws[0], 9);
            Assert.True(screws[0].gameObject.activeSelf);
            // This turn makes the net count 11, the same number each later screw is given. The
            // screw comes out: its object is inactive, and its body is at the root and Dynamic.
            Turn(screws[0], 1);
            var fallen = (Rigidbody2D) Get(screws[0], "screwRigidbody");
            Assert.False(screws[0].gameObject.activeSelf);
            Assert.Null(fallen.transform.parent);
            Assert.Equal(RigidbodyType2D.Dynamic, fallen.bodyType);
            // Lifting the finger and waiting one second zooms back out past size 4.9.
            EngineHost.SetMouseButton(0, false);
            EngineHost.Run(1f);
            Assert.True(camera.orthographicSize > 4.9f);

            // Screws 1 to 3 take 11 turns each in one go; after the fourth comes out the win is
            // not immediate, only after 1.6 s.
            for (var i = 1; i < 4; i++)
            {
                Click(screws[i]);
                Turn(screws[i], 11);
                EngineHost.SetMouseButton(0, false);
            }

            Assert.NotEqual(GameStatus.WinPopup, Status);
            EngineHost.Run(1.6f);
            Assert.Equal(GameStatus.WinPopup, Status);
            // The win also sets the next scene's door-sound flag.
            Assert.True(PlayerPrefsManager.GetNextSceneDoorSound());
        }
    }
}
