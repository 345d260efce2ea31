using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using ZalvaFen.Hud;
using ZalvaFen.Managers;
using ZalvaFen.MissionAndItems;
using ZalvaFen.Network;
using ZalvaFen.Scene;
using ZalsaZa.Network.Script.Authentication;

namespace Game.Tests
{
    /// <summary>Scene 0's persistent object and HUD menus, built as the first scene holds them.</summary>
    public abstract class HudTest : GameTest
    {
        protected GameManager manager;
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

            Frames(3);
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
    }
}
