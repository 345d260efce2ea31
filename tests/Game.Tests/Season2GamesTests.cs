using System.Collections.Generic;
using Assets.Season2.MiniGames.BookShelf.Script;
using Season2.MiniGames.BookShelf.Script;
using Season2.MiniGames.Bridge.Script;
using Season2.MiniGames.CoolerChannel.Script;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using ZalvaFen.Hud;
using ZalvaFen.Managers;
using ZalvaFen.MissionAndItems;
using ZalvaFen.Scene;
using static ZalvaFen.MissionAndItems.Season2Missions;

namespace Game.Tests
{
    /// <summary>Season 2 mini-games: the first scene's GameManager they report to, and engine errors kept.</summary>
    public abstract class Season2Test : GameTest
    {
        protected readonly List<string> Errors = new List<string>();

        protected Season2Test() { EngineHost.Logged += Keep; }

        void Keep(string line) { if (line.StartsWith("Error")) Errors.Add(line); }

        public override void Dispose()
        {
            EngineHost.Logged -= Keep;
            base.Dispose();
        }

        protected static GameStatus Status => GameStatusData.Instance.StatusOfGame;

        protected static void Click(Component c) => c.SendMessage("OnMouseDown");

        protected static Season2SceneToLoad Story(S2MissionName mission) => new Season2SceneToLoad
            { gameStatus = GameStatus.MiniGame, nextScene = ScenesList.StadiumSaloon, s2MissionHasDone = mission };

        /// <summary>The persistent GameManager of the first scene, its tablet listing the mission; returns the line's tick.</summary>
        protected static GameObject Tablet(S2MissionName mission)
        {
            var go = new GameObject("GameManager");
            go.SetActive(false);
            var gm = go.AddComponent<GameManager>();
            foreach (var source in new[] { "musicSource", "fxSource", "dialogSource" }) Set(gm, source, go.AddComponent<AudioSource>());
            gm.gameHud = Make<GameHud>();
            gm.gameHud.hudMenuStatus = Make<HudMenuStatus>();
            gm.gameHud.fadeScreen = Set(Make<FadeScreen>(), "fadeAnimator", Make<Animator>());
            var line = Make<MissionControllerOnUi>();
            line.text = Make<Text>();
            line.boxIcon = new GameObject();
            line.checkIcon = new GameObject();
            line.checkIcon.SetActive(false);
            var tablet = gm.missionInformationOnTablet = Make<MissionInformationOnTablet>();
            Set(tablet, "missionControllersOnUi", new[] { line });
            Set(tablet, "lineIndex", new int[1]);
            tablet.missionInfos = new List<string>();
            go.SetActive(true);
            EngineHost.Frame();
            tablet.addSeason2SelectedMission((int) mission);
            return line.checkIcon;
        }
    }

    public class Season2GamesTests : Season2Test
    {
        static BookShelf Shelf(int[] trueSort, bool tutorial)
        {
            var shelf = Make<BookShelf>();
            var books = new Book[trueSort.Length];
            for (var i = 0; i < books.Length; i++)
            {
                books[i] = Make("book", typeof(Animator), typeof(SpriteRenderer), typeof(Book)).GetComponent<Book>();
                Set(books[i], "shelf", shelf);
                books[i].index = i;
                books[i].hasTutorialEvent = tutorial;
                books[i].spriteRenderer = books[i].GetComponent<SpriteRenderer>();
                books[i].spriteRenderer.sortingOrder = i;
                books[i].transform.localPosition = new Vector3(i, 0, 0);
            }

            var complete = Make<CompleteParticle>();
            Set(complete, "particle", Make<ParticleSystem>());
            var end = new GameObject().transform;
            end.position = Vector3.up;
            Set(complete, "endPos", end);
            Set(complete, "speed", 1f);
            Set(shelf, "completeParticle", complete);
            Set(shelf, "trueSort", trueSort);
            return Set(shelf, "books", books);
        }

        [Fact]
        public void BookShelf_SwappedBooksInTrueOrderMoveToTheNextShelfAndTheLastWins()
        {
            var tick = Tablet(S2MissionName.ArrangeBookShelf);
            var library = Make<LibraryLevelManager>();
            var first = Shelf(new[] { 1, 0 }, true);
            var second = Shelf(new[] { 1, 2, 0 }, false);
            Set(library, "bookShelves", new[] { first, second });
            Set(library, "storySceneToLoad", Story(S2MissionName.ArrangeBookShelf));
            Set(library, "itemToTake", new NameItem[0]);
            Set(library, "sfxAudioSource", Make<AudioSource>());
            library.cameraAnimator = Make<Animator>();
            EngineHost.Frame();
            var a = (Book[]) Get(first, "books");
            var b = (Book[]) Get(second, "books");

            Click(b[0]);
            Assert.False(b[0].GetComponent<Animator>().GetBool("Select"));
            Click(a[0]);
            Click(a[1]);
            EngineHost.Run(0.6f);
            Assert.Equal(new Vector3(1, 0, 0), a[0].transform.localPosition);
            Assert.True(first.NotReady);
            EngineHost.Run(1f);
            Assert.Equal(1, library.cameraAnimator.GetInteger("GoNext"));
            Assert.NotEqual(Vector3.zero, ((ParticleSystem) Get(Get(first, "completeParticle"), "particle")).transform.position);

            a[0].UnSelectBook();
            a[1].UnSelectBook();
            library.CheckTutorialDone();
            Click(b[0]);
            Click(b[1]);
            EngineHost.Run(0.6f);
            b[0].UnSelectBook();
            b[1].UnSelectBook();
            Assert.False(second.NotReady);
            Click(b[0]);
            Click(b[2]);
            EngineHost.Run(1.6f);
            Assert.True(second.NotReady);
            Assert.Equal(GameStatus.WinPopup, Status);
            Assert.True(tick.activeSelf);
            Assert.Empty(Errors);
        }
    }
}
