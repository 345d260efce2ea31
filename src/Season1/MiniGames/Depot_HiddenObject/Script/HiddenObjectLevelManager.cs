/*
 * Ends the hidden-object round. On Start it reports the mini-game status and stores the next-scene
 * details. Win picks the scene to load, records the win with the items to take and shows the win
 * popup. Story and menu entries lead to different next scenes, and only story play saves the
 * mission's mini-game status.
 */
using ZalvaFen.GameCamera;
using ZalvaFen.Hud;
using ZalvaFen.Managers;
using ZalvaFen.MissionAndItems;
using ZalvaFen.Scene;
using UnityEngine;

namespace Season1.MiniGames.Depot_HiddenObject.Script
{
    public class HiddenObjectLevelManager : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake; HiddenObjectItemHandler calls Win through it.
        /// </summary>
        public static HiddenObjectLevelManager instance;

        [Header("MiniGame In Story")] [SerializeField]
        private SceneToLoad storySceneToLoad;

        [SerializeField] private CameraStatus cameraStatus;

        [Header("MiniGame In Menu")] [SerializeField]
        private SceneToLoad miniGameSceneToLoad;

        private Missions missionsSource;
        private const string MissionPath = "Mission/MissionItems";

        private ChangeSceneData changeSceneData;
        private const string SceneDataPath = "Scene/ChangeSceneData";

        [SerializeField] private Missions.NameItem[] itemToTake;

        /// <summary>
        /// Latch that makes repeated Win calls from later taps do nothing.
        /// </summary>
        private bool winTheGame;

        private void Awake()
        {
            instance = this;
            missionsSource = Resources.Load<Missions>(MissionPath);
            changeSceneData = Resources.Load<ChangeSceneData>(SceneDataPath);
        }

        private void Start()
        {
            GameStatusData.Instance.responseGameStatus(storySceneToLoad.gameStatus);
            GameStatusData.Instance.CurrentGameStatus = GameStatus.MiniGame;
            storySceneToLoad.SetNextSceneInformation(storySceneToLoad.nextScene, storySceneToLoad.comicName,
                storySceneToLoad.sceneToLoadAfterComic, storySceneToLoad.posToLoad);
            // SetCameraForNextScene runs whenever GameManager raises goNextScene.
            GameManager.Instance.goNextScene += SetCameraForNextScene;
        }

        /// <summary>
        /// Story mode loads storySceneToLoad.nextScene and saves the mission's mini-game status.
        /// Menu mode loads miniGameSceneToLoad.nextScene and saves nothing.
        /// </summary>
        private void SetSceneToChange()
        {
            if (!PlayerPrefsManager.GetEnterFromMiniGameMenu())
            {
                changeSceneData.sceneToChange((int)storySceneToLoad.nextScene);
                PlayerPrefsManager.SetMiniGameStatus(storySceneToLoad.missionHasDone, true);
            }
            else
            {
                changeSceneData.sceneToChange((int)miniGameSceneToLoad.nextScene);
            }
        }

        public void Win()
        {
            if (!winTheGame)
            {
                SetSceneToChange();
                // Uses storySceneToLoad.missionHasDone in both modes.
                changeSceneData.SetWinStatus(true, storySceneToLoad.missionHasDone, itemToTake);
                GameStatusData.Instance.responseGameStatus(GameStatus.WinPopup, 1.5f);
                winTheGame = true;
            }
        }

        private void SetCameraForNextScene()
        {
            cameraStatus.SetStatusForNextScene();
        }
    }
}
