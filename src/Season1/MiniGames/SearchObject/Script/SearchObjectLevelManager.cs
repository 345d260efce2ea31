/*
 * Runs the story version of the hidden-object game. Start reports the status, loads mission and
 * scene data from Resources, stores next-scene information and subscribes to the game manager's
 * scene-change event. Play is allowed once the camera zoom finishes. A target calls Win, which
 * records the win, checks the mission on the tablet and shows the win popup.
 */
using ZalvaFen.GameCamera;
using ZalvaFen.Hud;
using ZalvaFen.Managers;
using ZalvaFen.MissionAndItems;
using ZalvaFen.Scene;
using UnityEngine;
using UnityEngine.UI;

namespace Season1.MiniGames.SearchObject.Script
{
    public class SearchObjectLevelManager : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake so other objects can reach the running manager; a later instance replaces
        /// it.
        /// </summary>
        public static SearchObjectLevelManager instance;

        [SerializeField] private CameraController cameraController;

        private Missions missionsSource;
        private const string MissionPath = "Mission/MissionItems";

        [Header("MiniGame In Story")]
        [SerializeField] private SceneToLoad storySceneToLoad;

        public bool CanPlay { get; private set; }

        private ChangeSceneData changeSceneData;
        private const string SceneDataPath = "Scene/ChangeSceneData";

        [Space]
        [SerializeField] private CameraStatus cameraStatus;

        [SerializeField] private Missions.NameItem nameItem;

        private void Awake()
        {
            instance = this;
        }

        private void Start()
        {
            GameStatusData.Instance.responseGameStatus.Invoke(storySceneToLoad.gameStatus, 0f);
            
            GameStatusData.Instance.CurrentGameStatus = GameStatus.MiniGame;

            // Both assets must exist at these Resources paths, since SetSceneToChange and Win use
            // them without checks.
            missionsSource = Resources.Load<Missions>(MissionPath);
            changeSceneData = Resources.Load<ChangeSceneData>(SceneDataPath);

            storySceneToLoad.SetNextSceneInformation(storySceneToLoad.nextScene, storySceneToLoad.comicName,
                storySceneToLoad.sceneToLoadAfterComic, storySceneToLoad.posToLoad);

            SetSceneToChange();

            GameManager.Instance.goNextScene += SetCameraForNextScene;
        }

        private void SetSceneToChange()
        {
            // A mission that is already done leaves the scene-change setting as it is; only an
            // unfinished one points it at nextScene.
            if (missionsSource.mission[(int) storySceneToLoad.missionHasDone].infoForMission.missionIsDone) return;
            changeSceneData.sceneToChange((int) storySceneToLoad.nextScene);
        }

        private void Update()
        {
            // CanPlay only goes from false to true, so the zoom is no longer checked once play is
            // allowed.
            if (CanPlay) return;

            if (cameraController.ZoomIsDone)
            {
                CanPlay = true;
            }
        }

        public void Win()
        {
            // The item won is the scene's nameItem.
            changeSceneData.SetWinStatus(true, storySceneToLoad.missionHasDone, new[] {nameItem});
            GameManager.Instance.missionInformationOnTablet.checkSelectedMission((int) storySceneToLoad.missionHasDone);
            GameStatusData.Instance.responseGameStatus.Invoke(GameStatus.WinPopup, 0f);
        }

        private void SetCameraForNextScene()
        {
            cameraStatus.SetStatusForNextScene();
        }
    }
}
