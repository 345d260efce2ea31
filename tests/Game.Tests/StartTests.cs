/*
 * Boots the game from scene 0 against a local ContentServer. It checks the start's routing to
 * menus, downloading and keeping season content, behaviour with no server or a lost connection,
 * scene loading, and pause and quit. Each test gets a fresh server, whose URL the constructor puts
 * in GAME_SERVER_URL; Dispose stops the server and clears the variable. StartGame registers and
 * loads scene 0 and runs a few frames. Tests then read the shared Status, find canvases by object
 * name with Shown, and wait on real downloads with RunUntil. NextStart starts again on the same
 * device with its kept data, while EngineHost.Reset starts again with nothing kept.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Example;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using ZalvaFen.Hud;
using ZalvaFen.Managers;
using ZalvaFen.Scene;
using Season1.ComicScene.Script;
using Object = UnityEngine.Object;

namespace Game.Tests
{
    /// <summary>The start (scene 0 as the example builds it), the content download, scene loading, pause and quit.</summary>
    public class StartTests : GameTest
    {
        /// <summary>
        /// Started with 0; the address it ends up on is read back from server.Url.
        /// </summary>
        private readonly ContentServer server = ContentServer.Start(0);

        public StartTests()
        {
            // Set before any test starts the game, so the start reads this server's address.
            Environment.SetEnvironmentVariable("GAME_SERVER_URL", server.Url);
        }

        public override void Dispose()
        {
            // The server is stopped and the variable cleared before base cleanup, so no later test
            // sees this URL.
            server.Dispose();
            Environment.SetEnvironmentVariable("GAME_SERVER_URL", null);
            base.Dispose();
        }

        /// <summary>Unity's part: the build's scenes, scene 0 loaded, its first frames run.</summary>
        private static void StartGame()
        {
            // Registration has to precede LoadScene(0), which loads by build index.
            SceneZero.Register();
            SceneManager.LoadScene(0);
            EngineHost.Run(0.05f);
        }

        private static bool Shown(string canvas)
        {
            // Matches exact object names. FindObjectsOfType skips inactive objects, so a hidden
            // canvas counts as not shown.
            return Object.FindObjectsOfType<GameObject>().Any(go => go.name == canvas);
        }

        /// <summary>Frames at real pace until the condition holds (downloads take real time).</summary>
        private static void RunUntil(Func<bool> condition, float deltaTime = 1f / 60f)
        {
            // Gives up after 15 s of wall time and then asserts the condition, so a download that
            // never finishes fails the test instead of hanging it.
            var clock = Stopwatch.StartNew();
            while (!condition() && clock.Elapsed < TimeSpan.FromSeconds(15))
            {
                // Each frame advances game time by deltaTime, and callers pass 0 to poll without
                // game time passing; the 5 ms sleep gives the real download time between frames.
                EngineHost.Frame(deltaTime);
                Thread.Sleep(5);
            }

            Assert.True(condition());
        }

        [Fact]
        public void StartRoutesToTheMatchingMenu()
        {
            // Three starts: with first information seen the start goes to the main menu, adding
            // the mini-game menu flag sends it there, and adding end of season one sends it to the
            // season menu.
            PlayerPrefsManager.SetFirstInformationStatus(true);
            StartGame();
            Assert.Equal(GameStatus.MainMenu, Status);
            Assert.True(Shown("MainMenuCanvas"));
            Assert.False(Shown("SeasonMenuCanvas"));

            // Reset between starts so each start's flags apply alone.
            EngineHost.Reset();
            PlayerPrefsManager.SetFirstInformationStatus(true);
            PlayerPrefsManager.SetEnterFromMiniGameMenu(true);
            StartGame();
            Assert.Equal(GameStatus.MiniGameMenu, Status);
            Assert.True(Shown("MiniGameMenuCanvas"));

            EngineHost.Reset();
            PlayerPrefsManager.SetFirstInformationStatus(true);
            PlayerPrefsManager.SetEndOfSeasonOneStatus(true);
            StartGame();
            Assert.Equal(GameStatus.SeasonMenu, Status);
            Assert.True(Shown("SeasonMenuCanvas"));
            // A step right from the main menu's route and one from the season menu's ShowLockedSeason,
            // each loading the season's data from the list (on a device the list is there by then).
            RunUntil(() => AssetLoader.Instance.dataItems.Count > 0, 0f);
            // 1.1 s later the dots are at index 2 and season 1's next season is marked to be
            // shown.
            EngineHost.Run(1.1f);
            Assert.Equal(2, Object.FindObjectOfType<ShowDots>().IndexNow);
            Assert.True(PlayerPrefsManager.GetShowNextSeason((int) ZalvaFen.Scene.Season.Season1));
        }

        [Fact]
        public void ContentIsDownloadedAndKept()
        {
            // The wait ends when season 1's video cache status reaches 1.
            StartGame();
            RunUntil(() => PlayerPrefsManager.GetVideoCacheStatus("Season1") == 1);

            // The stored data status includes the scene bundle's name, the same bundle is loaded,
            // and a Season1 file is written under persistentDataPath.
            Assert.Contains("season1_scene_v3", PlayerPrefsManager.GetDataStatus());
            Assert.Equal("season1_scene_v3", AssetLoader.Instance.sceneAssetBundle.name);
            Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "Season1")));
            RunUntil(() => Resources.Load<ClipData>("Clip/ClipData").clips.Count > 0);
            Assert.Equal("season1_clips_v3", AssetLoader.Instance.clipAssetBundle.name);

            AssetLoader.Instance.CleanAssetCache(); // the kept clip's version goes with the cache
            Assert.Equal(0, PlayerPrefsManager.GetVideoCacheStatus("Season1"));
        }

        [Fact]
        public void WithoutServerTheCachedListIsUsedElseQuitIsOffered()
        {
            // The first start is online and keeps the list, bundle and clip.
            StartGame();
            RunUntil(() => Resources.Load<ClipData>("Clip/ClipData").clips.Count > 0);

            server.Dispose(); // the next start on the same device is offline: the list, bundle and clip kept are used
            NextStart();
            StartGame();
            RunUntil(() => Resources.Load<ClipData>("Clip/ClipData").clips.Count > 0);
            // Offline, the kept list of two entries and the same scene and clip bundles are
            // loaded, with no message and no loading panel.
            Assert.Equal(2, AssetLoader.Instance.dataItems.Count);
            Assert.Equal("season1_scene_v3", AssetLoader.Instance.sceneAssetBundle.name);
            Assert.Equal("season1_clips_v3", AssetLoader.Instance.clipAssetBundle.name);
            Assert.False(Shown("MessageCanvas"));
            Assert.False(Shown("LoadingData"));

            EngineHost.Reset(); // nothing kept
            StartGame();
            RunUntil(() => Shown("MessageCanvas"));
            // With no server and nothing kept, confirming the message requests quit.
            Assert.True(SceneZero.Tap("confirmButtonAction"));
            Assert.True(EngineHost.QuitRequested);
        }

        [Fact]
        public void ALostConnectionShowsTheMessageKeepsTheLoadedSeasonAndTheClipIsFetchedAtTheNextStart()
        {
            PlayerPrefsManager.SetFirstInformationStatus(true);
            StartGame();
            RunUntil(() => AssetLoader.Instance.dataItems.Count > 0, 0f); // the list is in: season 1's bundle is asked for
            // The scene bundle's cache file. No frames run during this wall-clock wait.
            var kept = Path.Combine(Application.persistentDataPath, "UnityCache", "season1_scene_v3_1");
            var clock = Stopwatch.StartNew();
            while (!File.Exists(kept) && clock.Elapsed < TimeSpan.FromSeconds(15)) Thread.Sleep(5);
            server.Dispose(); // the connection is lost before the clip is asked for
            RunUntil(() => Shown("MessageCanvas"));
            Assert.Equal("season1_scene_v3", AssetLoader.Instance.sceneAssetBundle.name);
            // The loaded season 1 bundle stays, while the clip status is 0 because the clip never
            // came.
            Assert.Equal(0, PlayerPrefsManager.GetVideoCacheStatus("Season1"));
            Assert.True(SceneZero.Tap("confirmButtonAction"));
            // Confirming closes the message without quitting, and no loading panel is left.
            Assert.False(Shown("LoadingData") || Shown("MessageCanvas"));

            // From the main menu into the seasons, then one step right; the message comes back and
            // season 1's bundle stays loaded.
            Assert.True(SceneZero.Tap("PlayButton"));
            EngineHost.Frame();
            Assert.True(SceneZero.Tap("RightArrow")); // season 2's bundle can't be fetched either
            RunUntil(() => Shown("MessageCanvas"));
            Assert.Equal("season1_scene_v3", AssetLoader.Instance.sceneAssetBundle.name);

            // A new server at a new address, put in the variable before NextStart; `using` stops
            // it when the test ends.
            using var online = ContentServer.Start(0); // the next start is online: the clip is fetched and kept
            Environment.SetEnvironmentVariable("GAME_SERVER_URL", online.Url);
            NextStart();
            StartGame();
            RunUntil(() => Resources.Load<ClipData>("Clip/ClipData").clips.Count > 0);
            Assert.Equal(1, PlayerPrefsManager.GetVideoCacheStatus("Season1"));
        }

        [Fact]
        public void LoadingASceneFadesShowsTheLoadingPanelAndLoadsItByName()
        {
            StartGame();
            var fade = Object.FindObjectOfType<FadeScreen>().GetComponent<Animator>();
            // Loaded by the enum's int value. 0.5 s in, the fade is in FadeIn and the loading
            // canvas shows Bike but not Obnezo.
            GameManager.Instance.sceneController.LoadNextScene((int) ScenesList.BicycleMatch);
            EngineHost.Run(0.5f);
            Assert.True(fade.GetCurrentAnimatorStateInfo(0).IsName("FadeIn"));
            Assert.True(Shown("LoadingCanvas"));
            Assert.True(Shown("Bike"));
            Assert.False(Shown("Obnezo"));

            // After 2 s more the active scene is named BicycleMatch, the loading canvas is gone, a
            // game HUD is set and the main menu controller no longer exists.
            EngineHost.Run(2f);
            Assert.Equal("BicycleMatch", SceneManager.GetActiveScene().name);
            Assert.False(Shown("LoadingCanvas"));
            Assert.NotNull(GameManager.Instance.gameHud);
            Assert.Null(Object.FindObjectOfType<MainMenuController>());
        }

        [Fact]
        public void PauseResumeAndQuit()
        {
            PlayerPrefsManager.SetFirstInformationStatus(true);
            StartGame();
            // The game is put InGame before the pause button is tapped.
            GameStatusData.Instance.responseGameStatus(GameStatus.InGame);
            EngineHost.Frame();
            Assert.True(SceneZero.Tap("PauseButton"));
            EngineHost.Frame();
            Assert.Equal(GameStatus.PausePopup, Status);
            // Pausing stops time, with timeScale at 0, and shows both the pause popup and the grey
            // canvas.
            Assert.Equal(0f, Time.timeScale);
            Assert.True(Shown("PausePopupCanvas"));
            Assert.True(Shown("GrayCanvas"));

            // Escape held over two frames resumes: status InGame, timeScale 1, grey canvas gone.
            EngineHost.SetKey(KeyCode.Escape, true);
            EngineHost.Frame();
            EngineHost.Frame();
            Assert.Equal(GameStatus.InGame, Status);
            Assert.Equal(1f, Time.timeScale);
            Assert.False(Shown("GrayCanvas"));

            // Escape is released, status is set to None, and Escape pressed again; this time the
            // quit message opens, and yes requests quit.
            EngineHost.SetKey(KeyCode.Escape, false);
            GameStatusData.Instance.responseGameStatus(GameStatus.None);
            EngineHost.SetKey(KeyCode.Escape, true);
            EngineHost.Frame();
            Assert.True(Shown("MessageCanvas"));
            Assert.True(SceneZero.Tap("yesButton"));
            Assert.True(EngineHost.QuitRequested);
        }
    }
}
