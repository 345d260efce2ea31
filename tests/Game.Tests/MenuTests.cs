/*
 * Drives the game's menu and HUD with scripted taps, typed text and stepped frames, then checks
 * the game status, which objects are shown, saved PlayerPrefs, mixer values and animator states.
 * HudTest loads scene 0 against a local content server whose URL it puts in GAME_SERVER_URL. It
 * also provides helpers to find objects, tap buttons, raise statuses, build inactive components
 * with preset fields and advance frames. MenuTests builds each case from those helpers. StartGame
 * must run before any tap or lookup, because it loads the scene and stores the GameManager
 * instance. Several cases call NextStart or EngineHost.Reset between two StartGame calls to check
 * what survives a restart.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using Example;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using ZalsaZa.Network.Script.Authentication;
using ZalvaFen.Hud;
using ZalvaFen.Managers;
using ZalvaFen.MissionAndItems;
using ZalvaFen.Scene;
using ZalvaFen.Sound;
using Object = UnityEngine.Object;
using Season = ZalvaFen.Hud.Season;

namespace Game.Tests
{
    /// <summary>Scene 0 as the start builds it (example SceneZero), served by the content server stand-in.</summary>
    public abstract class HudTest : GameTest
    {
        /// <summary>
        /// Created by the first StartGame of a test and reused by later calls in the same test, so
        /// a restart keeps the same URL.
        /// </summary>
        private ContentServer server;
        /// <summary>
        /// Reassigned by every StartGame; tests reach gameHud, eventManager and
        /// missionInformationOnTablet through it.
        /// </summary>
        protected GameManager manager;

        /// <summary>
        /// Stops the server before the variable is cleared and base cleanup runs; the
        /// null-conditional covers tests that never started the game.
        /// </summary>
        public override void Dispose()
        {
            server?.Dispose();
            // Clearing the variable keeps this test's server URL from being read by the next test.
            Environment.SetEnvironmentVariable("GAME_SERVER_URL", null);
            base.Dispose();
        }

        /// <summary>
        /// With the default true, the first-information flag is saved, so the start skips the first
        /// popup; false leaves the saved flag as it is, so a fresh store opens in FirstIntro. The
        /// server and URL are set before scene 0 loads, so start-up code reading the variable sees
        /// them.
        /// </summary>
        protected GameManager StartGame(bool informationGiven = true)
        {
            if (informationGiven) PlayerPrefsManager.SetFirstInformationStatus(true);
            // Only the first call in a test starts a server; a second call keeps the existing one.
            server ??= ContentServer.Start(0);
            Environment.SetEnvironmentVariable("GAME_SERVER_URL", server.Url);
            // Registers how scene 0 is built; this must happen before LoadScene(0) asks for it.
            SceneZero.Register();
            SceneManager.LoadScene(0);
            // Six frames let the scene's start-up run before GameManager.Instance is read and
            // returned.
            Frames(6);
            return manager = GameManager.Instance;
        }

        /// <summary>A scene's object, shown or not.</summary>
        protected static T Find<T>(string name = null) where T : Object =>
            Resources.FindObjectsOfTypeAll<T>().First(o => name == null || o.name == name);

        /// <summary>
        /// Uses activeInHierarchy, so an object that is active itself but sits under an inactive
        /// parent counts as hidden. Find, and so Shown, throws when no object has that name,
        /// because First has no default.
        /// </summary>
        protected static bool Shown(string name) => Find<GameObject>(name).activeInHierarchy;
        /// <summary>
        /// The button name is the failure message, so a tap the host reports as not done fails the
        /// test at once and says which button it was.
        /// </summary>
        protected static void Tap(string button) => Assert.True(SceneZero.Tap(button), button);
        /// <summary>
        /// Raises the shared status event as if the game had changed status, so every listener
        /// reacts just as it would in play.
        /// </summary>
        protected static void Send(GameStatus status) => GameStatusData.Instance.responseGameStatus(status);
        protected static T Asset<T>(string path) where T : Object => Resources.Load<T>(path);
        /// <summary>
        /// The new-game test sets flags through S1 and S2 and then checks that starting a game
        /// clears them in these same assets.
        /// </summary>
        protected static Missions S1 => Asset<Missions>("Mission/MissionItems");
        protected static Season2Missions S2 => Asset<Season2Missions>("Mission/S2MissionItems");
        /// <summary>
        /// Joins the integer prefs with commas, in key order. For example, userAge 6 and userInfo 1
        /// give "6,1". A key that was never set reads as 0.
        /// </summary>
        protected static string Prefs(params string[] keys) => string.Join(",", keys.Select(k => PlayerPrefs.GetInt(k)));

        /// <summary>
        /// The object is deactivated before AddComponent, so T's Awake and OnEnable do not run
        /// until the caller activates it, and by then every listed field has been set through Set.
        /// </summary>
        protected static T Level<T>(string name, params (string Field, object Value)[] fields) where T : Component
        {
            var go = new GameObject(name);
            go.SetActive(false);
            var component = go.AddComponent<T>();
            foreach (var (field, value) in fields) Set(component, field, value);
            return component;
        }

        /// <summary>
        /// Each step is one EngineHost frame. The default two is enough for the single-step
        /// reactions these tests wait on.
        /// </summary>
        protected static void Frames(int count = 2)
        {
            for (var i = 0; i < count; i++) EngineHost.Frame();
        }

        /// <summary>Frames, at real pace too (downloads take real time), until done.</summary>
        protected static void Until(Func<bool> done)
        {
            // Polls done once per frame and sleeps 2 ms between frames, because downloads need
            // real time. It gives up after 20000 ms of wall time.
            var clock = Stopwatch.StartNew();
            while (!done() && clock.ElapsedMilliseconds < 20000)
            {
                EngineHost.Frame();
                Thread.Sleep(2);
            }

            // Checks done once more, so a timeout fails here instead of letting the test go on
            // with nothing loaded.
            Assert.True(done());
        }

        /// <summary>
        /// True only when both the scene bundle and the clip bundle are the ones for that season.
        /// For season 2 that means "season2_scene_v3" and "season2_clips_v3". The null-conditionals
        /// make an unloaded bundle compare false instead of throwing.
        /// </summary>
        protected static bool Loaded(int season) =>
            AssetLoader.Instance.sceneAssetBundle?.name == $"season{season}_scene_v3" && AssetLoader.Instance.clipAssetBundle?.name == $"season{season}_clips_v3";

        /// <summary>
        /// Reads an exposed parameter of the main mixer. The tests expect -80 after muting and 0
        /// after unmuting.
        /// </summary>
        protected static float Mixer(string parameter)
        {
            Asset<AudioMixer>("Audio/MainMixer").GetFloat(parameter, out var value);
            return value;
        }
    }

    /// <summary>
    /// Each fact starts the game itself. Most pass the default true so the first popup stays
    /// closed.
    /// </summary>
    public class MenuTests : HudTest
    {
        [Fact]
        public void FirstPopupAtFirstStartSavesAgeNameAndDetailThenGoesToMainMenu()
        {
            // False keeps the first-information flag unset, so the start stops at the FirstIntro
            // popup.
            StartGame(false);
            Assert.Equal(GameStatus.FirstIntro, Status);
            Assert.True(Shown("FirstPopupCanvas"));
            Assert.False(Shown("MainMenuCanvas"));
            // Confirming before a name is typed neither changes the status nor closes the popup.
            Tap("confirmButton"); // no name yet
            Frames();
            Assert.Equal(GameStatus.FirstIntro, Status);
            Assert.True(Shown("FirstPopupCanvas"));

            // The exit case below saves age 4 with no taps. Here two right taps give the 6 that is
            // checked after confirming.
            Tap("rightButton");
            Tap("rightButton");
            Assert.True(SceneZero.Type("NameField", "Sara"));
            Tap("confirmButton");
            Frames();
            Assert.Equal(GameStatus.MainMenu, Status);
            Assert.False(Shown("FirstPopupCanvas"));
            Assert.True(Shown("MainMenuCanvas"));
            // userInfo 1 records that the first information was given, alongside the chosen age.
            Assert.Equal("6,1", Prefs("userAge", "userInfo"));
            Assert.Equal("Sara", PlayerPrefs.GetString("userName"));
            // Detail holds the name and age as JSON, written in this field order.
            Assert.Contains("\"userName\":\"Sara\",\"userAge\":6", PlayerPrefs.GetString("Detail"));

            // The next start on the same device: the information is given, the popup stays closed.
            NextStart();
            // NextStart keeps the saved prefs, so even with false the game goes straight to
            // MainMenu.
            StartGame(false);
            Assert.Equal(GameStatus.MainMenu, Status);
            Assert.False(Shown("FirstPopupCanvas"));

            // A first start left without confirming: a new user of the chosen age.
            EngineHost.Reset();
            // After EngineHost.Reset nothing is saved, so the popup returns. Leaving with the exit
            // button still saves a user with the default age 4 and the default name checked below.
            StartGame(false);
            Tap("exitButton");
            Frames();
            Assert.Equal(GameStatus.MainMenu, Status);
            Assert.Equal("4,1", Prefs("userAge", "userInfo"));
            Assert.Contains("\"userName\":\"کاربر جدید\",\"userAge\":4", PlayerPrefs.GetString("Detail"));
        }

        [Fact]
        public void ProfileAgeIsClampedWithLabelsAndNameIsSavedLater()
        {
            // Set before the start, so the profile label first shows the saved 14.
            PlayerPrefs.SetInt("userAge", 14);
            StartGame();
            Tap("ProfileButton");
            Frames();
            var label = Find<UserAgeHandler>().GetComponent<Text>();
            Assert.Equal("14", label.text);
            // Worked trace: from 14, one tap shows "15". Two more taps store 16, but the label
            // stops at "+15", so the label and the stored age differ above 15.
            Tap("plusButton");
            Assert.Equal("15", label.text);
            Tap("plusButton");
            Tap("plusButton");
            Assert.Equal("+15", label.text);
            Assert.Equal(16, PlayerPrefs.GetInt("userAge"));
            // Fourteen taps from 16 would reach 2, but the stored age stops at 4, and below 5 the
            // label reads "-5".
            for (var i = 0; i < 14; i++) Tap("minusButton");
            Assert.Equal("-5", label.text);
            Assert.Equal(4, PlayerPrefs.GetInt("userAge"));

            // The field's placeholder text before anything is typed.
            Assert.Equal("نام", Find<Text>("ProfileNameFieldText").text);
            // Typing alone saves the name; no confirm tap is needed.
            Assert.True(SceneZero.Type("ProfileNameField", "Reza"));
            Assert.Equal("Reza", PlayerPrefs.GetString("userName"));
        }

        [Fact]
        public void MainMenuTapShowsButtonsAndRegisteredDetailsGoOnce()
        {
            // With register already 1, the start sends the player's details to the server once by
            // itself.
            PlayerPrefs.SetInt("register", 1);
            StartGame();
            var signIn = Find<GameCenterController>();
            // One send on start, and informationOnServer marks it as done.
            Assert.Single(signIn.SentDetails);
            Assert.Equal(1, PlayerPrefs.GetInt("informationOnServer"));

            // The first tap on the touch screen raises ShowButtons and hides the touch screen, so
            // it cannot be tapped again.
            Tap("TouchScreen");
            Assert.True(Find<Animator>("Buttons").GetBool("ShowButtons"));
            Assert.False(Shown("TouchScreen"));
            Frames();
            // Later frames do not send the details a second time.
            Assert.Single(signIn.SentDetails);
        }

        [Fact]
        public void RegisterPopupConfirmKeepsRegistrationAndShowsNameAndAge()
        {
            PlayerPrefs.SetString("userName", "Sara");
            PlayerPrefs.SetInt("userAge", 16);
            // register is not set here, so the profile opens on the email board instead of the
            // info panel.
            StartGame();
            Tap("ProfileButton");
            Frames();
            Assert.True(Shown("emailBoard"));
            Assert.False(Shown("userInfoPanel"));
            // Going back from the email board leaves the password board hidden.
            Tap("backButton");
            Assert.False(Shown("passwordBoard"));

            Assert.True(SceneZero.Type("UserNameField", "sara99"));
            // Registering asks for confirmation through the shared message canvas; confirming
            // saves register 1 and returns to MainMenu.
            Tap("registerButton");
            Assert.True(Shown("MessageCanvas"));
            Tap("confirmButton");
            Frames();
            Assert.Equal(1, PlayerPrefs.GetInt("register"));
            Assert.Equal(GameStatus.MainMenu, Status);

            // The status is first moved off MainMenu, so the MainMenu checked after the exit tap
            // comes from that tap.
            Send(GameStatus.NewStatus);
            Tap("exitButton");
            Frames();
            Assert.Equal(GameStatus.MainMenu, Status);
            Assert.False(Shown("RegisterPopup"));

            // The next start: the profile shows the registered player.
            NextStart();
            StartGame();
            Tap("ProfileButton");
            Assert.True(Shown("userInfoPanel"));
            // Once registered, the panel shows name, user name and age. The saved 16 reads "+15",
            // the same cap as the age label.
            Assert.Equal("Sara sara99 +15", string.Join(" ", new[] {"nameText", "userNameText", "ageText"}.Select(t => Find<Text>(t).text)));
        }

        [Fact]
        public void SettingsToggleSoundOpenLinksAndCloseToMainMenuAndTheSoundStaysOffAtTheNextStart()
        {
            StartGame();
            Tap("SettingButton");
            // Opening settings plays the PopUp state on the settings animator.
            Assert.True(Find<Animator>("SettingMenu").GetCurrentAnimatorStateInfo(0).IsName("PopUp"));
            // The first tap on the sound button mutes, driving the mixer volume to -80.
            Tap("soundButton");
            Assert.Equal(-80f, Mixer("volume"));
            Tap("soundOffButton");
            // Turning sound on saves soundKey 1, sets volume 0, plays SoundOn and shows the on
            // image; turning it off reverses the volume and the image.
            Tap("soundOnButton");
            Assert.Equal(1, PlayerPrefs.GetInt("soundKey"));
            Assert.Equal(0f, Mixer("volume"));
            Assert.True(Find<Animator>("SoundAnimator").GetCurrentAnimatorStateInfo(0).IsName("SoundOn"));
            Assert.True(Find<Image>("SoundOnImage").enabled);
            Tap("soundOffButton");
            Assert.Equal(-80f, Mixer("volume"));
            Assert.False(Find<Image>("SoundOnImage").enabled);

            Tap("telegramButton");
            Tap("instagramButton");
            Tap("webSiteButton");
            // Each of the three link buttons opens one URL through the host, so three taps give
            // exactly three entries.
            Assert.Equal(3, EngineHost.OpenedUrls.Count);
            Tap("infoButton");
            Assert.True(Shown("InfoBoard"));
            Tap("closeInfoButton");
            Assert.False(Shown("InfoBoard"));

            // The status leaves MainMenu first, so the MainMenu after closing the menu comes from
            // the close tap, which also sets PopDown.
            Send(GameStatus.NewStatus);
            Tap("closeMenu");
            Frames();
            Assert.Equal(GameStatus.MainMenu, Status);
            Assert.True(Find<Animator>("SettingMenu").GetBool("PopDown"));

            // The next start: muted, and the icon says so, before the settings are opened.
            NextStart();
            StartGame();
            // After the restart the mute is already in force, and the sound icon shows SoundOff
            // before settings are opened.
            Assert.Equal(-80f, Mixer("volume"));
            Assert.True(Find<Animator>("SoundIcon").GetCurrentAnimatorStateInfo(0).IsName("SoundOff"));
        }

        [Fact]
        public void SeasonMenuBrowsesUnlocksAndEntersASeasonBoard()
        {
            StartGame();
            // The season menu is opened only after season 1's bundles are in, so browsing starts
            // from loaded content.
            Until(() => Loaded(1));
            Tap("PlayButton");
            Frames();
            var dots = Find<ShowDots>();
            // One right tap moves the dots to index 1 and shows Dot1.
            Tap("RightArrow");
            Assert.Equal(1, dots.IndexNow);
            Assert.True(Shown("Dot1"));
            // Waits for season 2's bundles after moving to that card, before browsing on.
            Until(() => Loaded(2));
            Tap("RightArrow");
            Tap("RightArrow");
            // From index 1, two more right taps end at 2, so the index does not pass the last
            // card.
            Assert.Equal(2, dots.IndexNow);

            Tap("Season3Locked");
            // Tapping a locked season 3 sets its Lock flag and, after the 0.6 s run, shows the
            // shared message.
            EngineHost.Run(0.6f);
            Assert.True(Find<Animator>("Season3").GetBool("Lock"));
            Assert.True(Shown("MessageCanvas"));
            Tap("confirmButton");
            Tap("Season2Locked");
            // Tapping locked season 2 unlocks it within the 1.1 s run. It saves season 1, swaps
            // the card to its on sprite and disables the lock button so it cannot be tapped again.
            EngineHost.Run(1.1f);
            Assert.Equal(1, PlayerPrefs.GetInt("season"));
            Assert.Equal("Season2On", Find<Season>("Season2").image.sprite.name);
            Assert.False(Find<Button>("Season2Locked").enabled);

            Tap("LeftArrow");
            Tap("LeftArrow");
            // Back on the first card, waits until season 1's bundles are current again before
            // entering it.
            Until(() => Loaded(1));
            Tap("Season1Button");
            Frames();
            // Entering a season shows only that season's checkpoint board and moves the menu out
            // with GoOut.
            Assert.True(Find<Season>("Season1").checkPointBoard.activeSelf);
            Assert.False(Find<Season>("Season2").checkPointBoard.activeSelf);
            Assert.True(Find<Animator>("SeasonMenuCanvas").GetBool("GoOut"));

            // The first back tap brings the season menu in again; the second leaves to MainMenu
            // with a fade in.
            Tap("backButton");
            Assert.True(Find<Animator>("SeasonMenuCanvas").GetBool("GoIn"));
            Tap("backButton");
            Frames();
            Assert.Equal(GameStatus.MainMenu, Status);
            Assert.True(Find<Animator>("FadeScreen").GetCurrentAnimatorStateInfo(0).IsName("FadeIn"));
        }

        [Fact]
        public void NewGameOfEachSeasonResetsProgressWritesStartKeysAndLoadsItsFirstScene()
        {
            StartGame();
            // Progress is set here so the new game can be checked for clearing it.
            S1.mission[5].infoForMission.missionIsDone = S1.mission[6].items[0].itemIsTaken = true;
            PlayerPrefs.SetInt("clothesKey", 2);
            // Nonzero start keys that the new game must overwrite.
            PlayerPrefs.SetInt("doorSound", 1);
            Until(() => Loaded(1));
            Tap("PlayButton");
            Frames();
            Tap("Season1Button");
            Frames();
            Tap("NewGameSeason1");
            // Waits in real time until the first scene of season 1 is active.
            Until(() => SceneManager.GetActiveScene().name == "ComicSeason1");
            Assert.False(S1.mission[5].infoForMission.missionIsDone || S1.mission[6].items[0].itemIsTaken);
            Assert.True(S1.mission[0].infoForMission.missionIsDone);
            // After the new game the seven keys read 0,0,0,3,1,1,1 in the order listed. Only
            // mission 0 stays done, and the status is InGame.
            Assert.Equal("0,0,0,3,1,1,1", Prefs("clothesKey", "doorSound", "Comic", "SceneName", "PositionKey", "dialogStatus", "posState"));
            Assert.Equal(GameStatus.InGame, Status);

            S2.s2Mission[3].infoForMission.missionIsDone = true;
            // Called directly, without the menu taps; it clears season 2's mission 3, marks
            // mission 0 done and ends in InCutScene with the keys checked below.
            Find<SeasonMenu>().Season2FirstLoad();
            Until(() => SceneManager.GetActiveScene().name == "StadiumClinic");
            Assert.False(S2.s2Mission[3].infoForMission.missionIsDone);
            Assert.True(S2.s2Mission[0].infoForMission.missionIsDone);
            Assert.Equal("1,21,0,1,0", Prefs("bagInventoryActivate", "SceneName", "PositionKey", "dialogStatus", "posState"));
            Assert.Equal(GameStatus.InCutScene, Status);
        }

        [Fact]
        public void TabletButtonOpensTheTabletItsButtonsGoBackToItsRootAndCloseIt()
        {
            StartGame();
            var hud = manager.gameHud;
            // Both the stored status and the event are set to InGame, so the tablet button acts as
            // it does in play.
            GameStatusData.Instance.CurrentGameStatus = GameStatus.InGame;
            Send(GameStatus.InGame);
            Tap("TabletButton");
            // Opening switches to TabletPopup and hides the tablet button until the open animation
            // reaches its next state.
            Assert.Equal(GameStatus.TabletPopup, Status);
            Assert.True(Shown("Tablet"));
            Assert.False(Shown("TabletButton"));
            EngineHost.Run(0.6f); // the open animation plays; its next state shows the tablet button again
            Assert.True(Shown("TabletButton"));

            Tap("MissionMenuButton");
            // Adding a mission fills the first row with its name while the mission menu is open.
            manager.missionInformationOnTablet.addSelectedMission((int) Missions.MissionName.GoToSchool);
            var row = Find<MissionControllerOnUi>("Mission0");
            Assert.True(Shown("missionMenu") && row.text.text == "GoToSchool");
            // Inside a sub-menu the tablet button only returns to the tablet's root and leaves the
            // tablet open.
            Tap("TabletButton");
            Assert.False(Shown("missionMenu"));
            Assert.True(hud.IsOnTabletRoot && hud.TabletIsOpen);

            // At the root the same button closes the tablet, restores InGame and plays
            // CloseTablet.
            Tap("TabletButton");
            Assert.False(hud.TabletIsOpen);
            Assert.Equal(GameStatus.InGame, Status);
            Assert.True(Find<Animator>("TabletHud").GetCurrentAnimatorStateInfo(0).IsName("CloseTablet"));
            Assert.True(Shown("TabletButton"));
        }

        [Fact]
        public void TabletMissionRowsStayTrueWhenMissionsAreRemovedClearedAndAddedAgain()
        {
            StartGame();
            var tablet = manager.missionInformationOnTablet;
            // Reads all four rows in order; a row with no mission reads as an empty string.
            var rows = new Func<string>(() => string.Join(",", Enumerable.Range(0, 4).Select(i => Find<MissionControllerOnUi>("Mission" + i).text.text)));
            void Add(Season2Missions.S2MissionName mission) => tablet.addSeason2SelectedMission((int) mission);
            Add(Season2Missions.S2MissionName.Recovery);
            Add(Season2Missions.S2MissionName.TalkAfterRecovery);
            Add(Season2Missions.S2MissionName.FindTorch);
            // Clearing empties every row, so the two later additions take rows 0 and 1 and the
            // rest stay empty.
            tablet.clearMission();
            Add(Season2Missions.S2MissionName.PushTable);
            Add(Season2Missions.S2MissionName.TableIsMoved);
            Assert.Equal("PushTable,TableIsMoved,,", rows());

            // After the two removals and one addition, only FindFuse is left, both in the rows and
            // in missionInfos.
            tablet.removeSelectedMission(0);
            Add(Season2Missions.S2MissionName.FindFuse);
            tablet.removeSelectedMission(1);
            Assert.Equal("FindFuse,,,", rows());
            Assert.Equal(new[] {"FindFuse"}, tablet.missionInfos);

            Add(Season2Missions.S2MissionName.RepairFusBox);
            Add(Season2Missions.S2MissionName.TurnPowerOn);
            Add(Season2Missions.S2MissionName.SleepInClinic);
            Add(Season2Missions.S2MissionName.RepairFusBox); // already on the full tablet
            // Three new missions fill the remaining rows. Adding RepairFusBox again creates no
            // duplicate, so the count stays at 4.
            Assert.Equal("FindFuse,RepairFusBox,TurnPowerOn,SleepInClinic", rows());
            Assert.Equal(4, tablet.missionInfos.Count);
        }

        [Fact]
        public void TabletGalleryChoosesTheWallpaperKeptForTheNextStartAndCameraPicturesOpenOnceTheirMissionIsDone()
        {
            StartGame();
            Tap("TabletButton");
            // The 0.6 s run lets the open animation finish before the gallery is used.
            EngineHost.Run(0.6f);
            var background = Find<Image>("Tablet");
            var points = new Func<string>(() => string.Join(" ", Enumerable.Range(0, 4).Select(i => Find<Image>("SelectPoint" + i).enabled)));
            Assert.Equal("Wallpaper0", background.sprite.name);
            Tap("GalleryButton");
            // Tapping a picture previews it as the tablet background before anything is saved.
            Tap("TabletImage2");
            Assert.Equal("Wallpaper2", background.sprite.name);
            Tap("ConfirmImageButton");
            // Answering no puts back the saved Wallpaper0, keeps the mark on point 0 and closes
            // the popup.
            Tap("ImageNoButton");
            Assert.Equal("Wallpaper0", background.sprite.name);
            Assert.Equal("True False False False", points());
            Assert.False(Shown("galleryPopup"));
            Tap("TabletImage2");
            Tap("ConfirmImageButton");
            // Answering yes saves index 2 under backgroudImage and closes the gallery.
            Tap("ImageYesButton");
            Assert.Equal(2, PlayerPrefs.GetInt("backgroudImage"));
            Assert.False(Shown("galleryMenu"));

            Tap("CameraPictureButton");
            // The camera picture menu stays closed until EndOfSeason1 is marked done.
            Assert.False(Shown("cameraPictureMenu"));
            manager.eventManager.SetMissionStatus(false, (int) Missions.MissionName.EndOfSeason1, 0); // as the season's last mini-game does
            Tap("CameraPictureButton");
            Assert.True(Shown("cameraPictureMenu"));
            // The tablet button leaves the camera pictures for the root while the tablet stays
            // open.
            Tap("TabletButton");
            Assert.False(Shown("cameraPictureMenu"));
            Assert.True(manager.gameHud.TabletIsOpen);

            NextStart();
            StartGame();
            Tap("TabletButton");
            Frames();
            // After the restart the saved index picks both the background and the marked point,
            // here 2.
            Assert.Equal("Wallpaper2", Find<Image>("Tablet").sprite.name);
            Assert.Equal("False False True False", points());
        }

        [Fact]
        public void MessagePopupAnswersNotificationsAndTheNewMiniGameBell()
        {
            // A pending mini-game bell, saved before the start, is what the touch-screen part
            // below plays.
            PlayerPrefs.SetInt("newMiniGame", 1);
            StartGame();
            var data = Asset<MessageData>("Manager/MessageData");
            var answers = new List<string>();
            // Records answers in order, with the message type appended, so the final list shows
            // which callback each button ran.
            data.yesAction += t => answers.Add("yes " + t);
            data.noAction += t => answers.Add("no " + t);
            data.messageAction(false, "Quit?", MessageType.ExitGame);
            // An ExitGame message shows yes and no but not confirm; no closes the canvas and calls
            // noAction.
            Assert.True(Shown("MessageCanvas") && Shown("yesButton") && !Shown("confirmButton"));
            Assert.Equal("Quit?", Find<Text>("MessageText").text);
            Tap("noButton");
            Assert.False(Shown("MessageCanvas"));
            // With true, only a confirm button is offered, and it runs the first callback; with
            // false, the close button runs the second.
            data.messageActionResponse(true, "Retry", () => answers.Add("submit"), null);
            Tap("confirmButtonAction");
            data.messageActionResponse(false, "Sure?", () => answers.Add("submit"), () => answers.Add("cancel"));
            Tap("closeButtonAction");
            Assert.Equal(new[] {"no ExitGame", "submit", "cancel"}, answers);

            // Marks these missions done before the notifications are enabled.
            S1.mission[2].infoForMission.missionIsDone = S2.s2Mission[6].infoForMission.missionIsDone = true;
            Level<ZalvaFen.InGameNotification>("Note", ("missionName", Missions.MissionName.GoToSchool), ("messageType", MessageType.NewMiniGame),
                ("notification", "A new mini-game!"), ("isConfirmMessage", true)).gameObject.SetActive(true);
            // The notification shows its text once the 1.1 s run is over.
            EngineHost.Run(1.1f);
            Assert.Equal("A new mini-game!", Find<Text>("MessageText").text);
            // Cleared first, so the 1 read after confirming comes from the confirm tap.
            PlayerPrefs.SetInt("newMiniGame", 0);
            Tap("confirmButton");
            Assert.Equal(1, PlayerPrefs.GetInt("newMiniGame"));
            Level<Season2InGameNotification>("Note2", ("s2MissionName", Season2Missions.S2MissionName.FindFuse),
                ("messageType", MessageType.InGamePurchaseMessage)).gameObject.SetActive(true);
            EngineHost.Run(1.1f);
            // Yes on the season 2 purchase message switches the status to InAppPurchase.
            Tap("yesButton");
            Assert.Equal(GameStatus.InAppPurchase, Status);

            Send(GameStatus.MainMenu);
            Frames();
            // Returning to MainMenu shows the notification marker, because newMiniGame is 1.
            Assert.True(Shown("Notification"));
            var fx = Find<AudioSource>("fxSource");
            fx.clip = null;
            Tap("TouchScreen");
            Frames();
            // The bell waits for the buttons' intro: nothing has played one frame after the tap.
            Assert.Null(fx.clip);
            EngineHost.Run(0.6f); // the buttons' intro has played: the bell rings, once
            Assert.Equal("ButtonFx", fx.clip.name);
            fx.clip = null;
            EngineHost.Run(1f);
            // Another second passes without a second bell.
            Assert.Null(fx.clip);
            Tap("MiniGamesButton");
            // Opening the mini-game menu clears the pending bell.
            Assert.Equal(0, PlayerPrefs.GetInt("newMiniGame"));
        }

        [Fact]
        public void APurchaseAnswerStartsThePurchaseOnceHoweverManyNotificationsAndSeasonCardsListen()
        {
            StartGame();
            var purchases = 0;
            // Counts only InAppPurchase statuses, so each answer that starts a purchase adds
            // exactly one.
            GameStatusData.Instance.responseGameStatus += (status, time) => purchases += status == GameStatus.InAppPurchase ? 1 : 0;
            S1.mission[2].infoForMission.missionIsDone = S2.s2Mission[6].infoForMission.missionIsDone = true;
            var notes = new Component[]
            {
                Level<ZalvaFen.InGameNotification>("Note", ("missionName", Missions.MissionName.GoToSchool), ("messageType", MessageType.IAP)),
                Level<ZalvaFen.InGameNotification>("OtherNote", ("missionName", Missions.MissionName.GoToSchool), ("messageType", MessageType.IAP)),
                Level<Season2InGameNotification>("Note2", ("s2MissionName", Season2Missions.S2MissionName.FindFuse), ("messageType", MessageType.InGamePurchaseMessage))
            };
            foreach (var note in notes) note.gameObject.SetActive(true);
            // Each note is disabled and enabled again before answering. One purchase per answer
            // shows that re-enabling adds no second reaction.
            notes[0].gameObject.SetActive(false); // turned off and on again
            notes[2].gameObject.SetActive(false);
            notes[0].gameObject.SetActive(true);
            notes[2].gameObject.SetActive(true);
            EngineHost.Run(1.1f);
            Asset<MessageData>("Manager/MessageData").messageAction(false, "Buy?", MessageType.IAP);
            Tap("yesButton");
            Assert.Equal(1, purchases);
            Asset<MessageData>("Manager/MessageData").messageAction(false, "Buy?", MessageType.InGamePurchaseMessage);
            Tap("yesButton");
            Assert.Equal(2, purchases);
            // Entering the season menu enables its season cards, which answer the NewSeason
            // message.
            Send(GameStatus.SeasonMenu); // its three season cards
            Frames();
            Asset<MessageData>("Manager/MessageData").messageAction(false, "Next season?", MessageType.NewSeason);
            Tap("yesButton");
            Assert.Equal(3, purchases);
        }

        [Fact]
        public void HudPartsOfAnUnloadedSceneNoLongerAnswerTheSharedMessageStatusAgeAndName()
        {
            StartGame(false);
            MessagePopup popup = null;
            Canvas gray = null;
            UserAgeHandler age = null;
            UserNameHandler name = null;
            // The level scene builds its own popup, gray effect, age handler and name handler, all
            // wired to the shared message, status and user-information events.
            EngineHost.RegisterScene(ScenesList.StadiumSaloon.ToString(), () =>
            {
                popup = Level<MessagePopup>("LevelPopup", ("canvas", Level<Canvas>("LevelMessageCanvas")), ("messageText", Level<Text>("LevelText")));
                foreach (var button in new[] {"yesButton", "yesButtonAction", "noButton", "noButtonAction", "confirmButton", "closeButtonAction", "confirmButtonAction"})
                    Set(popup, button, Level<Button>("Level" + button));
                gray = Level<Canvas>("LevelGrayCanvas");
                var effect = Level<BackgroundGrayEffect>("LevelGray", ("grayScaleCanvas", gray));
                age = Level<UserAgeHandler>("LevelAge", ("userAgeText", Level<Text>("LevelAgeText")), ("plusButton", Level<Button>("LevelPlus")), ("minusButton", Level<Button>("LevelMinus")));
                name = Level<UserNameHandler>("LevelName");
                name.nameInputField = Level<InputField>("LevelNameField");
                foreach (var part in new Component[] {popup, effect, age, name}) part.gameObject.SetActive(true);
            });
            SceneManager.LoadScene(ScenesList.StadiumSaloon.ToString());
            Frames();
            // Loading an empty scene unloads the level scene; its popup then compares false,
            // because its object has been destroyed.
            EngineHost.RegisterScene(ScenesList.Depot.ToString(), () => { });
            SceneManager.LoadScene(ScenesList.Depot.ToString());
            Frames();
            Assert.False(popup);

            // Raises every shared event after the unload. Only scene 0's message canvas reacts,
            // and none of the destroyed parts change.
            Asset<MessageData>("Manager/MessageData").messageAction(true, "Hi", MessageType.NewSeason);
            Send(GameStatus.PausePopup);
            Asset<UserInformationEvent>("UserInfo/UserInformationData").userAge(9);
            Asset<UserInformationEvent>("UserInfo/UserInformationData").userName("Sara");
            Assert.True(Shown("MessageCanvas") && Find<Text>("MessageText").text == "Hi");
            Assert.False(((Canvas) Get(popup, "canvas")).gameObject.activeSelf);
            Assert.False(gray.gameObject.activeSelf);
            // The destroyed age and name parts keep their empty texts, even though age 9 and a
            // name were raised.
            Assert.Equal("", ((Text) Get(age, "userAgeText")).text);
            Assert.Equal("", name.nameInputField.text);
        }

        [Fact]
        public void MiniGameMenuCardsPlayWonMiniGamesInMenuModeAndLockedOnesSaySo()
        {
            // Marks one mini-game as won before the start, so only its card opens.
            PlayerPrefsManager.SetMiniGameStatus(Missions.MissionName.PlaySamePic, true);
            StartGame();
            Tap("MiniGamesButton");
            Frames();
            Assert.Equal(GameStatus.MiniGameMenu, Status);
            // The won card has no lock; the unwon card is locked and shows its lock image.
            Assert.False(Find<MiniGameContent>("SamePicCard").isLocked || Shown("SamePicLock"));
            Assert.True(Find<MiniGameContent>("BridgeCard").isLocked && Shown("BridgeLock"));

            // A locked card plays its Lock state and does not leave MainMenu, and the entry flag
            // stays false.
            Tap("BridgeCard");
            Assert.True(Find<Animator>("BridgeCard").GetBool("Lock"));
            Assert.False(Find<Animator>("SamePicCard").GetBool("Lock"));
            EngineHost.Run(2.5f);
            Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
            Assert.False(PlayerPrefsManager.GetEnterFromMiniGameMenu());

            Tap("SamePicCard");
            // A won card loads its scene within 2.5 s and records that it was entered from the
            // menu.
            EngineHost.Run(2.5f);
            Assert.Equal("SamePic", SceneManager.GetActiveScene().name);
            Assert.True(PlayerPrefsManager.GetEnterFromMiniGameMenu());
        }

        [Fact]
        public void SoundFollowsMusicEffectsVoicesAndMute()
        {
            StartGame();
            var music = Find<AudioSource>("musicSource");
            // Sound comes from the shared base and makes sound data with the given clip length.
            var song = Sound("", 60f);
            var play = Level<PlayMusic>("Music", ("musicData", song), ("hasLoop", true));
            var zone = Level<AudioSource>("Zone");
            // The zone's InitMixer is pointed at its own source and the Ambiance group before
            // activation, so it routes the source when enabled.
            Set(zone.gameObject.AddComponent<InitMixer>(), "audioSource", zone);
            Set(zone.GetComponent<InitMixer>(), "mixerGroup", MixerGroups.Ambiance);
            play.gameObject.SetActive(true);
            zone.gameObject.SetActive(true);
            Frames(3);
            // After three frames the looping music plays its clip through the Music group, and the
            // zone uses the Ambiance group.
            Assert.True(music.isPlaying && music.loop && music.clip == song.audioClip);
            Assert.Same(Asset<AudioMixerGroup>("Audio/Music"), music.outputAudioMixerGroup);
            Assert.Same(Asset<AudioMixerGroup>("Audio/Ambiance"), zone.outputAudioMixerGroup);
            // Disabling the music object stops the music source.
            play.gameObject.SetActive(false);
            Assert.False(music.isPlaying);

            Level<PlayWinMenuSound>("WinSound", ("musicData", Sound("", 5f))).gameObject.SetActive(true);
            // The win sound replaces the music clip, which is why the clip now lasts 5 s.
            Assert.Equal(5f, music.clip.length);
            SoundManagerData.Instance.PlayCharacterBg(Sound("", 2f));
            SoundManagerData.Instance.PlayFx(Sound("", 1f));
            // Each timing read matches the length of the clip that was played last on that
            // channel.
            Assert.Equal((2f, 1f), (SoundManagerData.Instance.GetCharacterBgTime(), SoundManagerData.Instance.GetFxTime()));
            Assert.True(Find<AudioSource>("dialogSource").isPlaying);

            Send(GameStatus.InGame);
            Frames();
            Tap("PauseButton");
            // Pausing mutes MainFx; closing the pause brings it back to 0.
            Frames();
            Assert.Equal(-80f, Mixer("MainFx"));
            // The pause sound button toggles the same soundKey and volume as settings, and shows
            // the off image while muted.
            Tap("PauseSoundButton");
            Assert.Equal(0, PlayerPrefs.GetInt("soundKey"));
            Assert.Equal(-80f, Mixer("volume"));
            Assert.True(((Image) Get(Find<PausePopup>(), "offImage")).gameObject.activeSelf);
            Tap("PauseSoundButton");
            Assert.Equal(0f, Mixer("volume"));
            Tap("PauseButton");
            Assert.Equal(0f, Mixer("MainFx"));
        }
        [Fact]
        public void BackHomeSceneZeroKeepsOneManagerAndItsMenusWork()
        {
            StartGame();
            var hud = manager.gameHud;
            Send(GameStatus.InGame);
            // Loads scene 0 again while a manager already exists.
            SceneManager.LoadScene(0);
            Frames(6);
            // The existing manager stays and no second one survives, so its hud and menus keep
            // working.
            Assert.Same(manager, GameManager.Instance);
            Assert.Single(Object.FindObjectsOfType<GameManager>());
            Assert.True(hud && Shown("MainMenuCanvas"));
            Asset<MessageData>("Manager/MessageData").messageAction(true, "Hi", MessageType.NewSeason);
            Assert.True(Shown("MessageCanvas"));
            // No log entries were recorded during the reload or the message.
            Assert.Empty(Log);
        }
    }
}
