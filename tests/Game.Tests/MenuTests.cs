using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using ZalvaFen.Hud;
using ZalvaFen.Managers;
using ZalvaFen.MissionAndItems;
using ZalvaFen.Network;
using ZalvaFen.Scene;
using Season = ZalvaFen.Hud.Season;
using ZalsaZa.Network.Script.Authentication;

namespace Game.Tests
{
    /// <summary>Scene 0's persistent object and HUD menus, built as the first scene holds them.</summary>
    public abstract class HudTest : GameTest
    {
        protected GameManager manager;
        protected ContentServer server;
        protected readonly List<string> log = new List<string>();

        protected HudTest()
        {
            EngineHost.Logged += log.Add;
        }

        public override void Dispose()
        {
            EngineHost.Logged -= log.Add;
            server?.Dispose();
            System.IO.File.AppendAllLines("/tmp/h4log.txt", log);
            base.Dispose();
        }
        protected readonly Dictionary<GameStatus, GameObject> menus = new Dictionary<GameStatus, GameObject>();

        protected static GameObject Go(string name, Component parent = null, bool active = true)
        {
            var go = new GameObject(name);
            if (parent) go.transform.SetParent(parent.transform, false);
            go.SetActive(active);
            return go;
        }

        protected static T Add<T>(Component parent, string name = null, bool active = true) where T : Component
        {
            return Go(name ?? typeof(T).Name, parent, active).AddComponent<T>();
        }

        protected static Button Btn(Component parent = null)
        {
            var button = Add<Button>(parent);
            button.gameObject.AddComponent<Image>();
            button.gameObject.AddComponent<Animator>();
            return button;
        }

        protected static AudioData Fx(float length = 0.5f)
        {
            var data = ScriptableObject.CreateInstance<AudioData>();
            data.audioClip = new AudioClip {length = length};
            return data;
        }

        protected static GameStatus Status => GameStatusData.Instance.StatusOfGame;
        protected static T Asset<T>(string path) where T : Object => Resources.Load<T>(path);
        protected static Missions S1 => Asset<Missions>("Mission/MissionItems");
        protected static Season2Missions S2 => Asset<Season2Missions>("Mission/S2MissionItems");

        /// <summary>The host ends the state of the animator on which a ButtonAnimationControl waits.</summary>
        protected static void EndState(Component animated)
        {
            var animator = animated.GetComponent<Animator>();
            animator.GetBehaviour<ButtonAnimationControl>().OnStateExit(animator, default, 0);
        }

        /// <summary>Scene 0's persistent GameManager object; the HUD shows one canvas per given status.</summary>
        protected GameManager Boot(params GameStatus[] statuses)
        {
            var root = Go("GameManager", null, false);
            manager = root.AddComponent<GameManager>();
            manager.sceneController = root.AddComponent<SceneController>();
            manager.sceneController.loadingPanelData = Asset<LoadingPanelData>("HUD/LoadingPanelData");
            root.AddComponent<AssetLoader>().enabled = false;
            manager.eventManager = root.AddComponent<EventManager>();
            manager.inventory = root.AddComponent<Inventory>();
            Set(manager.inventory, "itemImages", Enumerable.Range(0, 4).Select(i => Add<Image>(root.transform)).ToList());
            manager.inventory.GetComponentsInChildren<Image>().ToList().ForEach(i => i.enabled = false);
            manager.missionInformationOnTablet = root.AddComponent<MissionInformationOnTablet>();
            Set(manager.missionInformationOnTablet, "lineIndex", new int[4]);
            Set(manager.missionInformationOnTablet, "missionControllersOnUi", Enumerable.Range(0, 4).Select(i =>
            {
                var row = Add<MissionControllerOnUi>(root.transform);
                row.text = row.gameObject.AddComponent<Text>();
                row.boxIcon = Go("box", row, false);
                row.checkIcon = Go("check", row, false);
                return row;
            }).ToArray());
            foreach (var source in new[] {"musicSource", "fxSource", "dialogSource"}) Set(manager, source, root.AddComponent<AudioSource>());
            var hud = Add<GameHud>(root.transform, "Hud");
            manager.gameHud = hud;
            hud.hudMenuStatus = hud.gameObject.AddComponent<HudMenuStatus>();
            hud.fadeScreen = Add<FadeScreen>(hud);
            Set(hud.fadeScreen, "fadeAnimator", hud.fadeScreen.gameObject.AddComponent<Animator>());
            foreach (var status in statuses)
            {
                var action = Add<UiAction>(hud, status.ToString());
                action.statusGame = status;
                menus[status] = action.canvas = Go("Canvas", action, false);
            }

            root.SetActive(true);
            return manager;
        }

        /// <summary>The first scene's menu router.</summary>
        protected static MainMenuController Router()
        {
            var router = Go("MainMenuController", null, false).AddComponent<MainMenuController>();
            Set(router, "changeSceneData", Asset<ChangeSceneData>("Scene/ChangeSceneData"));
            router.gameObject.SetActive(true);
            return router;
        }

        /// <summary>The HUD's message popup; returns its canvas.</summary>
        protected static MessagePopup Popup(out Dictionary<string, Button> buttons)
        {
            var popup = Go("MessagePopup", null, false).AddComponent<MessagePopup>();
            buttons = new Dictionary<string, Button>();
            foreach (var name in new[] {"yesButton", "yesButtonAction", "noButton", "noButtonAction", "confirmButton", "closeButtonAction", "confirmButtonAction"})
                Set(popup, name, buttons[name] = Btn(popup));
            Set(popup, "canvas", Add<Canvas>(popup, "Canvas", false));
            Set(popup, "messageText", Add<Text>(popup));
            popup.gameObject.SetActive(true);
            return popup;
        }

        protected static float Mixer(string parameter)
        {
            Asset<AudioMixer>("Audio/MainMixer").GetFloat(parameter, out var value);
            return value;
        }

        /// <summary>Scene 0's asset loader, served by the content server stand-in on 127.0.0.1.</summary>
        protected AssetLoader Loader()
        {
            server = ContentServer.Start(0);
            System.Environment.SetEnvironmentVariable("GAME_SERVER_URL", server.Url);
            var loader = manager.GetComponent<AssetLoader>();
            Set(loader, "loading", Go("Loading", loader));
            Set(loader, "slider", Add<Image>(loader));
            Set(loader, "loadingText", Add<Text>(loader));
            Set(loader, "percentageText", Add<Text>(loader));
            loader.enabled = true;
            return loader;
        }

        /// <summary>Frames (in real time too, for the network) until done.</summary>
        protected static void Until(System.Func<bool> done)
        {
            var clock = System.Diagnostics.Stopwatch.StartNew();
            while (!done() && clock.ElapsedMilliseconds < 20000)
            {
                EngineHost.Frame();
                System.Threading.Thread.Sleep(2);
            }

            Assert.True(done());
        }

        protected static bool Loaded(int season) =>
            AssetLoader.Instance.sceneAssetBundle?.name == $"season{season}_scene_v3" && AssetLoader.Instance.clipAssetBundle?.name == $"season{season}_clips_v3";

        /// <summary>The season menu: carousel, dots, three season cards (the third locked) with their checkpoint boards.</summary>
        protected static SeasonMenu Seasons(out Season[] cards)
        {
            var menu = Go("SeasonMenu", null, false).AddComponent<SeasonMenu>();
            var dots = menu.gameObject.AddComponent<ShowDots>();
            var carousel = menu.gameObject.AddComponent<ContentInteraction>();
            var content = Go("content", menu).transform;
            Set(dots, "dotsRoot", Go("dots", menu));
            Set(dots, "dots", Enumerable.Range(0, 3).Select(i => Go("dot", menu, false)).ToArray());
            Set(carousel, "content", content);
            Set(carousel, "distanceX", 800f);
            cards = Enumerable.Range(0, 3).Select(i =>
            {
                var card = Add<Season>(content, "Season" + (i + 1));
                card.index = i;
                card.image = card.gameObject.AddComponent<Image>();
                (card.onSprite, card.offSprite) = (new Sprite(), new Sprite());
                card.checkPointBoard = Go("board", card, false);
                card.lockAnimator = card.gameObject.AddComponent<Animator>();
                card.isLocked = i == 2;
                card.sceneAssetBundleName = $"season{i + 1}_scene_v3";
                card.clipAssetBundleName = $"season{i + 1}_clips_v3";
                foreach (var (field, value) in new (string, object)[] {("lockAudioData", Fx()), ("lockedButton", Btn(card)), ("unlockedButton", Btn(card)), ("seasonMenu", menu), ("buttonFx", Fx())})
                    Set(card, field, value);
                return card;
            }).ToArray();
            foreach (var (field, value) in new (string, object)[] {("content", content), ("seasonList", cards), ("seasonButton", cards.Select(c => Btn(c)).ToArray()), ("backButton", Btn(menu)),
                         ("homeButton", Btn(menu)), ("lockIcon", cards.Select(c => Go("lock", c)).ToArray()), ("buttonFx", Fx()), ("seasonAnimator", menu.gameObject.AddComponent<Animator>())})
                Set(menu, field, value);
            menu.season1Materials = new[] {new Material(Shader.Find("Sprites/Default"))};
            menu.gameObject.SetActive(true);
            return menu;
        }

        protected static void Frames(int count = 2)
        {
            for (var i = 0; i < count; i++) EngineHost.Frame();
        }
    }

    public class MenuTests : HudTest
    {
        [Fact]
        public void FirstPopupAtFirstStartSavesAgeNameAndDetailThenGoesToMainMenu()
        {
            Boot(GameStatus.FirstIntro, GameStatus.MainMenu);
            Router();
            Go("UserInformationManager").AddComponent<UserInformationManager>();
            var canvas = menus[GameStatus.FirstIntro];
            var popup = canvas.AddComponent<FirstPopup>();
            Set(popup, "content", Go("content", canvas.transform).transform);
            popup.contentButton = new[] {6, 9, 12}.Select((age, i) =>
            {
                var card = Add<StartupContentButton>(canvas.transform);
                card.age = age;
                card.index = i;
                card.icon = card.gameObject.AddComponent<Image>();
                return card;
            }).ToArray();
            Button left = Btn(), right = Btn(), confirm = Btn(), exit = Btn();
            foreach (var (field, value) in new (string, object)[] {("leftButton", left), ("rightButton", right), ("confirmButton", confirm),
                         ("exitButton", exit), ("confirmAnimator", Go("anim").AddComponent<Animator>()), ("buttonFx", Fx()), ("nameText", Add<Text>(canvas.transform))})
                Set(popup, field, value);
            var nameHandler = canvas.AddComponent<UserNameHandler>();
            nameHandler.nameInputField = Add<InputField>(canvas.transform);

            Frames(4);
            Assert.Equal(GameStatus.FirstIntro, Status);
            Assert.True(canvas.activeSelf);
            Assert.False(menus[GameStatus.MainMenu].activeSelf);

            right.onClick.Invoke();
            nameHandler.nameInputField.text = ((Text) Get(popup, "nameText")).text = "Sara";
            nameHandler.SaveName();
            confirm.onClick.Invoke();
            EndState(confirm);
            Frames();

            Assert.Equal(GameStatus.MainMenu, Status);
            Assert.False(canvas.activeSelf);
            Assert.True(menus[GameStatus.MainMenu].activeSelf);
            Assert.Equal(9, PlayerPrefs.GetInt("userAge"));
            Assert.Equal("Sara", PlayerPrefs.GetString("userName"));
            Assert.Equal(1, PlayerPrefs.GetInt("userInfo"));
            Assert.Contains("\"userName\":\"Sara\",\"userAge\":9", PlayerPrefs.GetString("Detail"));

            // The next start: the information is given, so the popup stays closed.
            EngineHost.Reset();
            PlayerPrefs.SetInt("userInfo", 1);
            Boot(GameStatus.FirstIntro, GameStatus.MainMenu);
            Router();
            Frames(3);
            Assert.Equal(GameStatus.MainMenu, Status);
            Assert.False(menus[GameStatus.FirstIntro].activeSelf);
        }

        [Fact]
        public void ProfileAgeIsClampedWithLabelsAndNameIsSaved()
        {
            PlayerPrefs.SetInt("userInfo", 1);
            PlayerPrefs.SetInt("userAge", 14);
            Go("UserInformationManager").AddComponent<UserInformationManager>();
            var profile = Go("Profile", null, false);
            var age = profile.AddComponent<UserAgeHandler>();
            Button plus = Btn(), minus = Btn();
            var label = Add<Text>(profile.transform);
            Set(age, "userAgeText", label);
            Set(age, "plusButton", plus);
            Set(age, "minusButton", minus);
            Set(age, "buttonFx", Fx());
            var name = profile.AddComponent<UserNameHandler>();
            name.nameInputField = Add<InputField>(profile.transform);
            Boot();
            profile.SetActive(true);
            Frames();
            Assert.Equal("14", label.text);
            Assert.Equal("نام", name.nameInputField.text);

            plus.onClick.Invoke();
            Assert.Equal("15", label.text);
            plus.onClick.Invoke();
            plus.onClick.Invoke();
            Assert.Equal("+15", label.text);
            Assert.Equal(16, PlayerPrefs.GetInt("userAge"));
            for (var i = 0; i < 14; i++) minus.onClick.Invoke();
            Assert.Equal("-5", label.text);
            Assert.Equal(4, PlayerPrefs.GetInt("userAge"));

            name.nameInputField.text = "Reza";
            name.SaveName();
            Assert.Equal("Reza", PlayerPrefs.GetString("userName"));
        }
        [Fact]
        public void MainMenuTapShowsButtonsAndRegisteredDetailsGoOnce()
        {
            PlayerPrefs.SetInt("register", 1);
            Boot(GameStatus.MainMenu);
            var menu = Go("MainMenu", null, false).AddComponent<MainMenu>();
            var touch = Btn();
            var animator = menu.gameObject.AddComponent<Animator>();
            var signIn = Go("GameCenter").AddComponent<GameCenterController>();
            Set(menu, "touchScreen", touch);
            Set(menu, "buttonsIntroAnimator", animator);
            Set(menu, "gameCenterController", signIn);
            menu.gameObject.SetActive(true);
            Frames(3);
            Assert.Single(signIn.SentDetails);
            Assert.Equal(1, PlayerPrefs.GetInt("informationOnServer"));

            touch.onClick.Invoke();
            Assert.True(animator.GetBool("ShowButtons"));
            Assert.False(touch.gameObject.activeSelf);
            Frames();
            Assert.Single(signIn.SentDetails);
        }

        [Fact]
        public void RegisterPopupConfirmKeepsRegistrationAndShowsNameAndAge()
        {
            Boot(GameStatus.MainMenu, GameStatus.NewStatus);
            PlayerPrefs.SetString("userName", "Sara");
            PlayerPrefs.SetInt("userAge", 16);
            var message = Popup(out var answers);
            var signIn = Go("GameCenter").AddComponent<GameCenterController>();
            var register = Go("RegisterPopup", null, false).AddComponent<RegisterPopup>();
            Button exit = Btn(), back = Btn(), close = Btn();
            foreach (var (field, value) in new (string, object)[] {("exitButton", exit), ("backButton", back), ("confirmInfoButton", close), ("buttonFx", Fx()),
                         ("gameCenterController", signIn), ("nameText", Add<Text>(register)), ("userNameText", Add<Text>(register)), ("ageText", Add<Text>(register)),
                         ("userInfoPanel", Go("info", register)), ("emailBoard", Go("email", register, false)), ("passwordBoard", Go("password", register))})
                Set(register, field, value);
            register.gameObject.SetActive(true);
            Frames();
            Assert.True(((GameObject) Get(register, "emailBoard")).activeSelf);
            Assert.False(((GameObject) Get(register, "userInfoPanel")).activeSelf);

            back.onClick.Invoke();
            Assert.False(((GameObject) Get(register, "passwordBoard")).activeSelf);
            signIn.Register("sara99");
            Assert.True(((Canvas) Get(message, "canvas")).gameObject.activeSelf);
            answers["confirmButton"].onClick.Invoke();
            Frames();
            Assert.Equal(1, PlayerPrefs.GetInt("register"));
            Assert.Equal(GameStatus.MainMenu, Status);

            register.gameObject.SetActive(false);
            register.gameObject.SetActive(true);
            Assert.True(((GameObject) Get(register, "userInfoPanel")).activeSelf);
            Assert.Equal("Sara", ((Text) Get(register, "nameText")).text);
            Assert.Equal("sara99", ((Text) Get(register, "userNameText")).text);
            Assert.Equal("+15", ((Text) Get(register, "ageText")).text);

            GameStatusData.Instance.responseGameStatus(GameStatus.NewStatus);
            exit.onClick.Invoke();
            EndState(exit);
            Frames();
            Assert.Equal(GameStatus.MainMenu, Status);
            Assert.True(menus[GameStatus.MainMenu].activeSelf);
        }

        [Fact]
        public void SettingsToggleSoundOpenLinksAndCloseToMainMenu()
        {
            Boot(GameStatus.MainMenu, GameStatus.NewStatus);
            var settings = Go("SettingMenu", null, false).AddComponent<SettingMenu>();
            var buttons = new[] {"soundOnButton", "soundOffButton", "soundButton", "telegramButton", "instagramButton", "infoButton", "webSiteButton", "closeInfoButton", "closeMenu"}
                .ToDictionary(n => n, n => (Button) Get(Set(settings, n, Btn(settings)), n));
            Set(settings, "soundOnImage", Add<Image>(settings));
            Set(settings, "soundOffImage", Add<Image>(settings));
            Set(settings, "infoBoard", Go("info", settings, false));
            Set(settings, "settingAnimator", settings.gameObject.AddComponent<Animator>());
            Set(settings, "soundAnimator", Add<Animator>(settings));
            Set(settings, "buttonFx", Fx());
            settings.gameObject.SetActive(true);
            Frames();
            Assert.Equal(0f, Mixer("volume"));

            buttons["soundButton"].onClick.Invoke();
            Assert.Equal(0, PlayerPrefs.GetInt("soundKey"));
            Assert.Equal(-80f, Mixer("volume"));
            Assert.True(((Image) Get(settings, "soundOffImage")).enabled);
            buttons["soundOffButton"].onClick.Invoke();
            Assert.Equal(0, PlayerPrefs.GetInt("soundKey"));
            buttons["soundOnButton"].onClick.Invoke();
            Assert.Equal(1, PlayerPrefs.GetInt("soundKey"));
            Assert.Equal(0f, Mixer("volume"));
            Assert.True(((Animator) Get(settings, "soundAnimator")).GetCurrentAnimatorStateInfo(0).IsName("SoundOn"));

            buttons["telegramButton"].onClick.Invoke();
            buttons["instagramButton"].onClick.Invoke();
            buttons["webSiteButton"].onClick.Invoke();
            Assert.Equal(3, EngineHost.OpenedUrls.Count);
            buttons["infoButton"].onClick.Invoke();
            Assert.True(((GameObject) Get(settings, "infoBoard")).activeSelf);
            buttons["closeInfoButton"].onClick.Invoke();
            Assert.False(((GameObject) Get(settings, "infoBoard")).activeSelf);

            GameStatusData.Instance.responseGameStatus(GameStatus.NewStatus);
            Frames();
            buttons["closeMenu"].onClick.Invoke();
            EndState(settings);
            Frames();
            Assert.Equal(GameStatus.MainMenu, Status);
            Assert.False(menus[GameStatus.NewStatus].activeSelf);

            PlayerPrefs.SetInt("soundKey", 0);
            var icon = Go("SoundIcon").AddComponent<SoundAnimationHandler>();
            icon.soundAnimator = icon.gameObject.AddComponent<Animator>();
            Frames(1);
            Assert.True(icon.soundAnimator.GetCurrentAnimatorStateInfo(0).IsName("SoundOff"));
        }
        [Fact]
        public void SeasonMenuBrowsesUnlocksAndEntersASeasonBoard()
        {
            Boot(GameStatus.MainMenu, GameStatus.SeasonMenu);
            var message = Popup(out _);
            Loader();
            var menu = Seasons(out var cards);
            PlayerPrefs.SetInt("levelIndexForSavingObnezoRoom", 1);
            var board = cards[0].checkPointBoard.AddComponent<CheckPointMenu>();
            board.checkpointImage = Enumerable.Range(0, 2).Select(i => Add<Image>(board)).ToList();
            board.checkpointButton = board.checkpointImage.Select(i => Btn(i)).ToList();
            board.checkpointButton.ForEach(b => b.gameObject.AddComponent<CheckPointButton>().button = b);
            board.checkpointImage.ForEach(i => i.enabled = false);
            board.checkpointIndex = new List<int>();
            Set(board, "firstLoadButton", Btn(board));
            Set(board, "sceneToLoadFirstIntro", ScenesList.ObnezoRoom);
            Until(() => Loaded(1));

            var carousel = menu.GetComponent<ContentInteraction>();
            carousel.RightButton();
            Assert.Equal(1, menu.GetComponent<ShowDots>().IndexNow);
            Assert.True(((GameObject[]) Get(menu.GetComponent<ShowDots>(), "dots"))[1].activeSelf);
            Until(() => Loaded(2));
            carousel.RightButton();
            carousel.RightButton();
            Assert.Equal(2, menu.GetComponent<ShowDots>().IndexNow);

            cards[2].LockAnimation();
            EngineHost.Run(0.6f);
            Assert.True(cards[2].lockAnimator.GetBool("Lock"));
            Assert.True(((Canvas) Get(message, "canvas")).gameObject.activeSelf);
            cards[1].LockAnimation();
            EngineHost.Run(1.1f);
            Assert.Equal(1, PlayerPrefs.GetInt("season"));
            Assert.Same(cards[1].onSprite, cards[1].image.sprite);
            Assert.False(((Button) Get(cards[1], "lockedButton")).enabled);

            carousel.LeftButton();
            carousel.LeftButton();
            Until(() => Loaded(1));
            cards[0].GotoSeason();
            Frames();
            Assert.True(cards[0].checkPointBoard.activeSelf);
            Assert.False(cards[1].checkPointBoard.activeSelf);
            Assert.True(menu.GetComponent<Animator>().GetBool("GoOut"));
            Assert.True(board.checkpointImage[0].enabled);
            Assert.False(board.checkpointImage[1].enabled);
            Assert.Equal(ScenesList.ObnezoRoom, board.checkpointButton[0].GetComponent<CheckPointButton>().sceneName);
            Assert.False(((Button) Get(board, "firstLoadButton")).gameObject.activeSelf);

            var back = (Button) Get(menu, "backButton");
            back.onClick.Invoke();
            Assert.True(menu.GetComponent<Animator>().GetBool("GoIn"));
            back.onClick.Invoke();
            EndState(back);
            Frames();
            Assert.Equal(GameStatus.MainMenu, Status);
        }

        [Fact]
        public void NewGameOfEachSeasonResetsProgressWritesStartKeysAndLoadsItsFirstScene()
        {
            Boot(GameStatus.MainMenu, GameStatus.SeasonMenu, GameStatus.InGame);
            Loader();
            var menu = Seasons(out _);
            S1.mission[5].infoForMission.missionIsDone = true;
            S1.mission[6].items[0].itemIsTaken = true;
            PlayerPrefs.SetInt("clothesKey", 2);
            PlayerPrefs.SetInt("doorSound", 1);
            Until(() => Loaded(1));
            menu.NewGame();
            Until(() => SceneManager.GetActiveScene().name == "ComicSeason1");
            Assert.False(S1.mission[5].infoForMission.missionIsDone);
            Assert.False(S1.mission[6].items[0].itemIsTaken);
            Assert.True(S1.mission[0].infoForMission.missionIsDone);
            foreach (var (key, value) in new[] {("clothesKey", 0), ("doorSound", 0), ("Comic", 0), ("SceneName", 3), ("PositionKey", 1), ("dialogStatus", 1), ("posState", 1)})
                Assert.Equal(value, PlayerPrefs.GetInt(key));
            Assert.Equal(GameStatus.InGame, Status);
            Assert.True(menus[GameStatus.InGame].activeSelf);
            Assert.Equal("Spine/Skeleton", menu.season1Materials[0].shader.name);

            var season2 = Seasons(out _);
            S2.s2Mission[3].infoForMission.missionIsDone = true;
            season2.Season2FirstLoad();
            Until(() => SceneManager.GetActiveScene().name == "StadiumClinic");
            Assert.False(S2.s2Mission[3].infoForMission.missionIsDone);
            Assert.True(S2.s2Mission[0].infoForMission.missionIsDone);
            foreach (var (key, value) in new[] {("bagInventoryActivate", 1), ("SceneName", 21), ("PositionKey", 0), ("dialogStatus", 1), ("posState", 0)})
                Assert.Equal(value, PlayerPrefs.GetInt(key));
            Assert.Equal(GameStatus.InCutScene, Status);
        }
    }
}
