using System.Collections;
using ZalvaFen.Hud;
using ZalvaFen.MissionAndItems;
using ZalvaFen.Scene;
using UnityEngine;
using UnityEngine.Events;

namespace ZalvaFen.Managers
{
    /// <summary>
    /// The first scene's persistent object: it keeps the HUD, the scene loader, the bag, the tablet's
    /// mission list and the mission events across scene loads, gives the sound manager its sources,
    /// lets the HUD menus follow the game status, and keeps the scene that a won mini-game leads to
    /// until the win popup's continue.
    /// </summary>
    public class GameManager : MonoBehaviourSingleton<GameManager>
    {
        private static GameManager keptInstance;

        public GameHud gameHud;
        public SceneController sceneController;
        public Inventory inventory;
        public MissionInformationOnTablet missionInformationOnTablet;
        public EventManager eventManager;
        public UnityAction goNextScene;

        [SerializeField] private AudioSource musicSource;
        [SerializeField] private AudioSource fxSource;
        [SerializeField] private AudioSource dialogSource;

        private ChangeSceneData changeSceneData;
        private const string SceneDataPath = "Scene/ChangeSceneData";
        private Season2ChangeSceneData s2ChangeSceneData;
        private const string S2SceneDataPath = "Scene/S2ChangeSceneData";

        private int sceneAfterWin;
        private bool season2Win;

        public override void Awake()
        {
            if (keptInstance && keptInstance != this)
            {
                gameObject.SetActive(false);
                Destroy(gameObject);
                return;
            }

            keptInstance = this;
            base.Awake();
            DontDestroyOnLoad(gameObject);

            SoundManagerData.Instance.Init(musicSource, fxSource, dialogSource);
            GameStatusData.Instance.responseGameStatus += gameHud.hudMenuStatus.SetMenusStatus;

            changeSceneData = Resources.Load<ChangeSceneData>(SceneDataPath);
            s2ChangeSceneData = Resources.Load<Season2ChangeSceneData>(S2SceneDataPath);
            changeSceneData.sceneToChange += SetSceneToChange;
            s2ChangeSceneData.sceneToChange += SetSeason2SceneToChange;
        }

        private IEnumerator Start()
        {
            yield return null;
            if (!PlayerPrefsManager.GetFirstInformationStatus())
            {
                GameStatusData.Instance.responseGameStatus(GameStatus.FirstIntro);
            }
        }

        private void SetSceneToChange(int sceneIndex)
        {
            sceneAfterWin = sceneIndex;
            season2Win = false;
        }

        private void SetSeason2SceneToChange(int sceneIndex)
        {
            sceneAfterWin = sceneIndex;
            season2Win = true;
        }

        /// <summary>
        /// Continue of the win popup: the mini-game's mission is done, its items are taken, then the
        /// kept scene loads.
        /// </summary>
        public void GoNextScene()
        {
            if (season2Win)
            {
                s2ChangeSceneData.ItemTakenAndMissionStatus();
            }
            else
            {
                changeSceneData.ItemTakenAndMissionStatus();
            }

            goNextScene?.Invoke();
            goNextScene = null;
            GameStatusData.Instance.responseGameStatus(GameStatus.InGame);
            sceneController.LoadNextScene(sceneAfterWin);
        }
    }
}
